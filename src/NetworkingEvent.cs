/// <summary>
/// Outcome codes for networking calls, numbered 0 to 23: Facebook results per operation as success,
/// failed, canceled or empty, a bad access token code, then Parse login at 22 and 23. Zero is
/// FB_LoginSuccess, so a default value reads as success.
/// </summary>
public enum NetworkingEvent
{
    FB_LoginSuccess = 0,
    FB_LoginFailed = 1,
    FB_LoginCanceled = 2,

    FB_InitSdkSuccess = 3,
    FB_GetDeepLinkSuccess = 4,
    FB_GetDeepLinkFailed = 5,
    FB_GetUserProfileSuccess = 6,
    FB_GetUserProfileFailed = 7,
    FB_GetPictureSuccess = 8,
    FB_GetPictureFailed = 9,
    FB_InviteFriendSuccess = 10,
    FB_InviteFriendFailed = 11,
    FB_InviteFriendCanceled = 12,
    FB_PostSuccess = 13,
    FB_PostCanceled = 14,
    FB_PostFailed = 15,
    FB_GetInvitableFriendsSuccess = 16,
    FB_GetInvitableFriendsFailed = 17,
    FB_GetInvitableFriendsEmpty = 18,
    FB_BadAccessToken = 19,
    FB_GetFriendListFailed = 20,
    FB_GetFriendListSuccess = 21,

    Parse_LoginSuccess = 22,
    Parse_LoginFailed = 23
}
