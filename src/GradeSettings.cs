/// <summary>
/// Three internal enums give auto amounts 1 to 5, pattern indexes 0 to 6 keyed by level band, and
/// turning-level caps 5, 14, 24, 34 and 99.
/// </summary>
enum ActiveAutoAmount
{
    Num1 = 1,
    Num2 = 2,
    Num3 = 3,
    Num4 = 4,
    Num5 = 5,
}

enum AutoOptionPatternIndex
{
    Level1To44 = 0,
    Level45To54 = 1,
    Level55To64 = 2,
    Level65To74 = 3,
    Level75To84 = 4,
    Level85To94 = 5,
    Level95To99 = 6,
}

enum MaxTurningLevel
{
    Turning1 = 5,
    Turning2 = 14,
    Turning3 = 24,
    Turning4 = 34,
    Turning5 = 99,
}
