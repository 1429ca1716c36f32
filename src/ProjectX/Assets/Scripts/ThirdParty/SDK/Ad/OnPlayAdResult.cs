/// <summary>
/// Reports a played ad's scene, clicked button, AdsType and boolean outcome.
/// </summary>
public delegate void OnPlayAdResult(string adScene, string adClickButton, AdsType type, bool result);
