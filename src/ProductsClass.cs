/// <summary>
/// Defines monetization trigger kinds and a purchase pack catalog of constants, each pack pairing
/// an int index with a name string; MonetizationType None is 0 while the pack none index is -1.
/// </summary>
public enum MonetizationType
{
    None = 0,
    GetStrikeBack = 1,
    GetMoreChips = 2,
    IdleForAWhile = 3,
    GoToNextMission = 4
    
}

/// <summary>
/// Pack indexes run 0 to 15 in three groups: base 0 to 5, strike 6 to 10, episode 11 to 15. Names
/// are not unique across groups, so a name alone does not identify one pack; resolve it only
/// together with its group.
/// </summary>
public struct ProductItem
{
    public const int Pack_None = -1;
    public const string PackName_None = "None";

    public const int Pack_499USD = 0;
    public const string PackName_499USD = "499USD";
    public const int Pack_999USD = 1;
    public const string PackName_999USD = "999USD";
    public const int Pack_1999USD = 2;
    public const string PackName_1999USD = "1999USD";
    public const int Pack_3999USD = 3;
    public const string PackName_3999USD = "3999USD";
    public const int Pack_5999USD = 4;
    public const string PackName_5999USD = "5999USD";
    public const int Pack_9999USD = 5;
    public const string PackName_9999USD = "9999USD";

    /// <summary>
    /// Strike names 499USD and 9999USD equal the base names of packs 0 and 5.
    /// </summary>
    public const int Pack_Strike_499USD = 6;
    public const string PackName_Strike_499USD = "499USD";
    public const int Pack_Strike_2999USD = 7;
    public const string PackName_Strike_2999USD = "2999USD";
    public const int Pack_Strike_4999USD = 8;
    public const string PackName_Strike_4999USD = "4999USD";
    public const int Pack_Strike_6999USD = 9;
    public const string PackName_Strike_6999USD = "6999USD";
    public const int Pack_Strike_9999USD = 10;
    public const string PackName_Strike_9999USD = "9999USD";

    /// <summary>
    /// Episode names 3999USD, 4999USD, 5999USD and 9999USD also appear in other groups.
    /// </summary>
    public const int Pack_Episode_3999USD = 11;
    public const string PackName_Episode_3999USD = "3999USD";
    public const int Pack_Episode_4999USD = 12;
    public const string PackName_Episode_4999USD = "4999USD";
    public const int Pack_Episode_5999USD = 13;
    public const string PackName_Episode_5999USD = "5999USD";
    public const int Pack_Episode_7999USD = 14;
    public const string PackName_Episode_7999USD = "7999USD";
    public const int Pack_Episode_9999USD = 15;
    public const string PackName_Episode_9999USD = "9999USD";
}
