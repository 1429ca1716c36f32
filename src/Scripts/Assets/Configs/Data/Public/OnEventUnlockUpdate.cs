/// <summary>
/// Callback type taking one EventData argument and returning nothing.
/// </summary>
public delegate void OnEventUnlockUpdate(EventData eventData);
