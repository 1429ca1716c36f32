/// <summary>
/// Callback signature that receives a single flag for the new hidden state.
/// </summary>
public delegate void OnChangeHidden(bool hidden);
