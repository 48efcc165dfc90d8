/// <summary>
/// Parse class "DynamicInfo": a feed row from one player (From) to another (To: a Facebook id, an
/// invited friend's name, or "All"), such as a help request or a help-done notice.
/// </summary>
public class DynamicInfo : UserObject<DynamicInfo>
{
    public string From;
    public string To;
    public DynamicInfoType Type;
    public bool Done;
    public string Info;
    public int CreditsForFriend;
    public bool IsInviteNewUser;
    /// <summary>The sender's name.</summary>
    public string UserFullName;
    /// <summary>The sender's gender.</summary>
    public string Gender;

    public DynamicInfo()
    {
    }

    public DynamicInfo(DynamicInfoType type)
    {
        Type = type;
    }

    /// <summary>
    /// When the row was last saved, in local time, for display.
    /// </summary>
    public string InfoUpdateTime
    {
        get { return UpdatedAt.HasValue ? UpdatedAt.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm") : string.Empty; }
    }

    /// <summary>
    /// Sends a new row from the player.
    /// </summary>
    public static void CreateDynamicInfo(DynamicInfo dynamicInfo)
    {
        dynamicInfo.From = FacebookUserProfile.ID;
        dynamicInfo.UserFullName = FacebookUserProfile.UserFullName;
        dynamicInfo.Gender = FacebookUserProfile.Gender;
        dynamicInfo.Done = false;
        dynamicInfo.SaveAsync();
    }
}
