/// <summary>
/// Static flag that `AdsManager` sets on every show request.
/// </summary>
public class AdsUtils
{
    public static bool PlayAds = false;
}

public class AdvertisersName
{
    public const string Mopub = "Mopub";
    public const string BUAd = "BUAd";
    public const string Test = "Test";
}
