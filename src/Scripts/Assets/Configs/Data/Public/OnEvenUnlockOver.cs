/// <summary>
/// Callback signature that takes one EventData and returns nothing.
/// </summary>
public delegate void OnEvenUnlockOver(EventData eventData);
