/// <summary>
/// Callback signature that receives a single hide flag when the node changes.
/// </summary>
public delegate void OnHealthNodeChanged(bool hide);
