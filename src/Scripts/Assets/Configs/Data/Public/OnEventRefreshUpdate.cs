/// <summary>
/// Handler signature that receives an EventData and returns no value.
/// </summary>
public delegate void OnEventRefreshUpdate(EventData eventData);
