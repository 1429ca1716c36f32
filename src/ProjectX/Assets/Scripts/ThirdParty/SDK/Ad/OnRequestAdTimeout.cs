/// <summary>
/// Gets only the AdsType, reward video or interstitial, whose load timed out.
/// </summary>
public delegate void OnRequestAdTimeout(AdsType type);
