/// <summary>
/// Names operations that can time out, numbered from 0 in declared order.
/// </summary>
public enum TimeoutEvent
{
    FacebookInitSDK = 0,
    FacebookLogin,
    ParseLogin,
    GetFacebookUserInfo,
    GetFacebookFriendList,
    GetInvitableFriendList,
    SaveUserProfileToParse,
    GetUserSettings,
    SyncLocalUserAccount
}
