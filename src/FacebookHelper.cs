/*
 * Wraps one Facebook helper, created on first use, behind static calls: the script bridge in the
 * web player, or the Unity SDK helper elsewhere. Every outcome is raised as a NetworkingEvent.
 * LoginFacebook chains SDK init and login, then starts the profile, picture and both friend-list
 * requests. These are not chained to each other, and each fills FacebookUserProfile when its own
 * reply comes in. FeedAsync and InviteFriendsAsync return the helper's task after hooking the
 * event onto it, so callers can add their own continuations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;

/// <summary>
/// Static front over IFacebookHelper: the page-script bridge in the web player, the Facebook SDK
/// elsewhere. Each outcome is also raised as a NetworkingEvent.
/// </summary>
public static class FacebookHelper
{
    private static IFacebookHelper mInstance;

    private static IFacebookHelper Instance
    {
        get
        {
            if (mInstance == null)
            {
                // The login callback is registered only here, on creation, so FacebookUserProfile
                // always receives the id, token and expiry.
                mInstance = Global.IsWebPlayer ? (IFacebookHelper)new FacebookJavaScriptSdkHelper() : new FacebookUnitySdkHelper();
                mInstance.SetOnFacebookLogined((userId, accessToken, accessTokenExpiresAt) =>
                {
                    FacebookUserProfile.ID = userId;
                    FacebookUserProfile.AccessToken = accessToken;
                    FacebookUserProfile.AccessTokenExpiresAt = accessTokenExpiresAt;
                });
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Inits the SDK, logs in, then fetches the profile, picture, friends and invitable friends.
    /// </summary>
    public static void LoginFacebook(Action<bool> onLogined)
    {
        Instance.InitFacebookSDKAsync().ContinueWith(init =>
        {
            Instance.LoginFacebookAsync(Constants.FacebookConstants.Permission).ContinueWith(login =>
            {
                // The login event is raised before any profile request starts and before onLogined
                // runs.
                NetworkingHelper.InvokeNetworkingEvent(login.Result);
                bool isLogined = login.Result == NetworkingEvent.FB_LoginSuccess;
                if (isLogined)
                {
                    GetUserProfile();
                    GetFriendLists();
                }
                if (onLogined != null)
                {
                    // onLogined does not wait for the fetches above. The IsFriendListGot flags and
                    // their events tell when the lists are filled.
                    onLogined(isLogined);
                }
            });
        });
    }

    public static void LogoutFacebook()
    {
        Instance.LogoutFacebook();
        FacebookUserProfile.Clear();
    }

    public static void GetDeepLink()
    {
        Instance.GetDeepLinkAsync().ContinueWith(t => NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent));
    }

    public static void API(string url, HttpMethod method, Dictionary<string, string> formData, FacebookDelegate fbDelegate, Action<FBResult> action)
    {
        Instance.API(url, method, formData, fbDelegate, action);
    }

    public static MyTask<NetworkingEvent> FeedAsync(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties)
    {
        var task = Instance.FeedAsync(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties);
        task.ContinueWith(t => NetworkingHelper.InvokeNetworkingEvent(t.Result));
        return task;
    }

    public static MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title)
    {
        var task = Instance.InviteFriendsAsync(message, to, filters, excludeIds, maxRecipients, data, title);
        task.ContinueWith(t => NetworkingHelper.InvokeNetworkingEvent(t.Result));
        return task;
    }

    private static void GetUserProfile()
    {
        Instance.GetUserProfileAsync().ContinueWith(profile =>
        {
            NetworkingHelper.InvokeNetworkingEvent(profile.Result);
            // The Graph answers with JSON naming the picture's address when asked not to redirect.
            Action<FBResult> onPicture = result =>
            {
                // Each step gives null on an error, a missing key or a wrong type, so a bad reply
                // reaches GetPictureAsync as a null url.
                var reply = string.IsNullOrEmpty(result.Error) ? Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object> : null;
                var data = reply != null && reply.ContainsKey("data") ? reply["data"] as Dictionary<string, object> : null;
                var url = data != null && data.ContainsKey("url") ? data["url"] as string : null;
                ResourcesManager.GetPictureAsync(url).ContinueWith(t =>
                {
                    FacebookUserProfile.PictureTexture2D = t.Result;
                    NetworkingHelper.InvokeNetworkingEvent(t.Result != null ? NetworkingEvent.FB_GetPictureSuccess : NetworkingEvent.FB_GetPictureFailed);
                });
            };
            // onPicture is passed both as the delegate and as the action.
            Instance.API("/me/picture?type=normal&redirect=false", HttpMethod.GET, null, result => onPicture(result), onPicture);
        });
    }

    private static void GetFriendLists()
    {
        Instance.GetFriendListAsync().ContinueWith(t =>
        {
            // On failure the previous list and flag are kept.
            if (t.Result.NetworkingEvent == NetworkingEvent.FB_GetFriendListSuccess)
            {
                FacebookUserProfile.FriendList = ToUserInfoList(t.Result.Result);
                FacebookUserProfile.IsFriendListGot = true;
            }
            NetworkingHelper.InvokeNetworkingEvent(t.Result.NetworkingEvent);
        });

        Instance.GetInvitableFriendListAsync().ContinueWith(t =>
        {
            var networkingEvent = t.Result.NetworkingEvent;
            if (networkingEvent == NetworkingEvent.FB_GetInvitableFriendsSuccess)
            {
                FacebookUserProfile.InvitableFriendList = ToUserInfoList(t.Result.Result);
                FacebookUserProfile.IsInvitableFriendListGot = true;
                // A successful but empty reply still sets the list and the flag; only the event
                // raised changes.
                if (!FacebookUserProfile.InvitableFriendList.Any())
                {
                    networkingEvent = NetworkingEvent.FB_GetInvitableFriendsEmpty;
                }
            }
            NetworkingHelper.InvokeNetworkingEvent(networkingEvent);
        });
    }

    /// <summary>
    /// Reads the "data" list of a Graph friends reply.
    /// </summary>
    private static List<FacebookUserInfo> ToUserInfoList(string graphText)
    {
        var reply = Facebook.MiniJSON.Json.Deserialize(graphText) as Dictionary<string, object>;
        var data = reply != null && reply.ContainsKey("data") ? reply["data"] as List<object> : null;
        // A missing "data" gives an empty list, and entries that are not objects are skipped. An
        // entry without "id" or "name" throws. Example: {"data":[{"id":"1","name":"Ann"}]} gives
        // one FacebookUserInfo("1", "Ann", "").
        return (data ?? new List<object>()).OfType<Dictionary<string, object>>()
            .Select(friend => new FacebookUserInfo(friend["id"].ToString(), friend["name"].ToString(), string.Empty))
            .ToList();
    }
}
