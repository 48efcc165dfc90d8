/// <summary>
/// Numbers feed post kinds contiguously from 0 to 29: wins, strikes, level-ups, login, credit and
/// help events. None is 26 rather than 0, so a zero-initialized FeedType means HugeWin.
/// </summary>
public enum FeedType
{
    HugeWin = 0,
    BigWin = 1,
    FreeSpin = 2,
    BonusWin = 3,

    StrikeBigDog = 4,
    StrikeDuctTape = 5,
    StrikeKetchup = 6,
    StrikeSpank = 7,
    StrikeWaterBucket = 8,

    CommonLevelup = 9,
    NewEpisodeUnlocked = 10,
    LevelUp2 = 11,
    LevelUp3 = 12,
    LevelUp4 = 13,
    LevelUp5 = 14,
    LevelUp6 = 15,
    LevelUp7 = 16,
    LevelUp8 = 17,
    LevelUp9 = 18,
    LevelUp10 = 19,
    LevelUp11 = 20,

    FirstTimeLogin = 21,
    OutOfCredit = 22,
    HelpMeEarn = 23,
    HelpedMeEarn = 24,
    NoChips = 25,

    None = 26,

    //Facebook Login
    FirstLoginFaceBook = 27,

    //Share
    MultipleHelpMeEarn = 28,

    //Daily Bonus
    DailyBonus = 29,
}
