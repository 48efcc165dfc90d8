/// <summary>
/// Pairs unlock kinds with display text: UnlockItemNames holds the strings and UnlockItem the
/// numbers. NA sits at 6 and NextEpisode follows at 7, and NA has no name string.
/// </summary>
public struct UnlockItemNames
{
    public const string MaxBet = "Higher Max Bet";
    public const string InviteFriend = "Invite Friends";
    public const string MoneyRain = "Mega Bonus";
    public const string Gems = "Mega Gems";
    public const string MaxAutoSpin = "Max AutoSpin";
    public const string HourlyBonus = "Higher Hourly Bonus";
    public const string NextEpisode = "Next Episode Unlocked";
}

public enum UnlockItem
{
    MaxBet = 0,
    InviteFriend = 1,
    MoneyRain = 2,
    Gems = 3,
    MaxAutoSpin = 4,
    HourlyBonus = 5,

    NA = 6,
    NextEpisode = 7
}
