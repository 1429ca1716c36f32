/// <summary>
/// Callback type taking one int count and returning nothing.
/// </summary>
public delegate void OnAdsCountChanged(int count);
