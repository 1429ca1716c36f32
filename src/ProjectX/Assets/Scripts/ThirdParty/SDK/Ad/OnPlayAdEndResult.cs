/// <summary>
/// Callback that gets one boolean outcome once ad playback ends.
/// </summary>
public delegate void OnPlayAdEndResult(bool result);
