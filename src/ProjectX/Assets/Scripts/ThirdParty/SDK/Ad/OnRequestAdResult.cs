/// <summary>
/// Same arguments as OnPlayAdResult, but reports the outcome of loading an ad.
/// </summary>
public delegate void OnRequestAdResult(string adScene, string adClickButton, AdsType type, bool result);
