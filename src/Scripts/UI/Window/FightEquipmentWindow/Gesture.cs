/// <summary>
/// Declares three callback delegate types and a three-state status enum.
/// </summary>
public delegate void OnTicketAdsCountChanged(int count);
public delegate void OnEnergyAdsCountChanged(int count);
public delegate void OnRankHttpObjectAction<T>(T obj);

public enum HeroAttackMissStatus
{
    None,
    Anime,
    Over,
}
