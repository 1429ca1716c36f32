/// <summary>
/// Handler signature passed the BuffData instance, returning nothing.
/// </summary>
public delegate void OnBuffCountChanged(BuffData buffData);
