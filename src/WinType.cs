/// <summary>
/// Win tiers with NoWin at -1, so SmallWin is zero and default.
/// </summary>
public enum WinType
{
    NoWin = -1,
    SmallWin,
    NormalWin,
    BigWin,
    HugeWin,

    BonusWin
}
