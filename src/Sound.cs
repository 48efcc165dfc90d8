/// <summary>
/// Values run 0 to 49 without gaps.
/// </summary>
public enum Sound
{
    NormalClick = 0,
    SpinClick = 1,
    SmallWin = 2,
    NormalWin = 3,
    BigWin = 4,
    HugeWin = 5,
    WheelMoving = 6,
    SpinStop = 7,
    CoinFly = 8,
    CoinIncrease = 9,
    BigHugeWinBgm = 10,
    BigHugeWinCoinsFall = 11,
    HugeWinFireworks = 12,
    PuppyBark = 13,
    KingAttack = 14,
    UnderSea = 15,
    SelectBackground = 16,

    /// <summary>
    /// Only some levels have their own effect sound, and one effect serves both levels 4 and 7.
    /// </summary>
    Level1FeatherDuster = 17,
    Level2Coin = 18,
    Level3PuppyGrowls = 19,
    Level47KingGulp = 20,
    Level5LobsterAttack = 21,
    Level6PirateBoo = 22,
    Level9DogGrowls = 23,
    Level10CleanPoster = 24,

    StrikeBackBigDog = 25,
    StrikeBackKetchup = 26,
    StrikeBackWaterBucket = 27,

    /// <summary>
    /// LevelNSpinClick equals N + 27, so Level5SpinClick is 32.
    /// </summary>
    Level1SpinClick = 28,
    Level2SpinClick = 29,
    Level3SpinClick = 30,
    Level4SpinClick = 31,
    Level5SpinClick = 32,
    Level6SpinClick = 33,
    Level7SpinClick = 34,
    Level8SpinClick = 35,
    Level9SpinClick = 36,
    Level10SpinClick = 37,

    /// <summary>
    /// LevelNBackground equals N + 37, so Level5Background is 42.
    /// </summary>
    Level1Background = 38,
    Level2Background = 39,
    Level3Background = 40,
    Level4Background = 41,
    Level5Background = 42,
    Level6Background = 43,
    Level7Background = 44,
    Level8Background = 45,
    Level9Background = 46,
    Level10Background = 47,

    LevelUpStart = 48,
    LevelUpEnd = 49,
}
