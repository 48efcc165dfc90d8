/// <summary>
/// Kinds of dynamic info, numbered in separate ranges: 1–2, 11–12, 100–101.
/// </summary>
public enum DynamicInfoType
{
    HelpMeEarn = 1,
    HelpedMeEarn = 2,

    SendGift = 11,
    SendMessage = 12,

    AutoHelp_NoCredits = 100,
    AutoHelp_FirstPlay = 101
}
