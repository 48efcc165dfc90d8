/// <summary>
/// Values run 0 to 34 without gaps, so default(AnimClip) is None.
/// </summary>
public enum AnimClip
{
    None = 0,
    LevelGreeting = 1,
    GameWin = 2,
    KingPuppyIdle = 3,
    KingPuppyStop = 4,
    KingRunBack = 5,
    FeatherDust = 6,
    Level2Coin = 7,
    Level3Puppy = 8,
    Level3PuppyIcon = 9,
    Level4Banana = 10,
    Level5Lobster = 11,
    Level6Pirate = 12,
    Level7TurkeyLeg = 13,
    Level8Trophy = 14,
    Level9Ball = 15,
    Level10Poster = 16,

    /// <summary>
    /// Each WhenCatched clip is its plain clip + 6, in the same order; Spank 17 becomes 23.
    /// </summary>
    StrikeBackSpank = 17,
    StrikeBackDuctTape = 18,
    StrikeBackBigDog = 19,
    StrikeBackWaterBucket = 20,
    StrikeBackKetchup = 21,
    StrikeBackLoopIdle = 22,
    StrikeBackSpankWhenCatched = 23,
    StrikeBackDuctTapeWhenCatched = 24,
    StrikeBackBigDogWhenCatched = 25,
    StrikeBackWaterBucketWhenCatched = 26,
    StrikeBackKetchupWhenCatched = 27,

    KingRandomRun = 28,

    PuppyEating = 29,
    PuppyHappy = 30,
    PuppyHungry = 31,
    PuppySad = 32,
    PuppyStarving = 33,
    PuupyVeryHungry = 34,
}
