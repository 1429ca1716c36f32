/// <summary>
/// Callback type that takes the ResourceMultipleData it is about.
/// </summary>
public delegate void OnExpireChange(ResourceMultipleData data);
