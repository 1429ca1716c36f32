/// <summary>
/// Callback type that takes the ResourceMultipleData it is about.
/// </summary>
public delegate void OnExpireOver(ResourceMultipleData data);
