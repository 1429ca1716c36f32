/// <summary>
/// Delegate type with a single EventData parameter and a void return.
/// </summary>
public delegate void OnEventRefreshOver(EventData eventData);
