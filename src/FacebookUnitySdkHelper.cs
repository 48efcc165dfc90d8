/*
 * Implements the helper operations on the Facebook Unity SDK's FB class. Each method wraps one FB
 * call whose callback maps the reply to a NetworkingEvent and completes a completion source
 * created for that call alone. Because the sources are local, several requests of the same kind
 * can be pending at once. Login and init both report a live session through the handler given to
 * SetOnFacebookLogined, which must be set before those calls for the session to be passed on.
 * Profile data is written into the static FacebookUserProfile, while friend lists come back as raw
 * response text.
 */
using System;
using System.Collections.Generic;
using Facebook;

public class FacebookUnitySdkHelper : IFacebookHelper
{
    /// <summary>
    /// Called with user id, access token and expiry whenever login succeeds or init finds an
    /// existing session.
    /// </summary>
    private Action<string, string, DateTime> mOnFacebookLogined;

    public void SetOnFacebookLogined(Action<string, string, DateTime> onFacebookLogined)
    {
        mOnFacebookLogined = onFacebookLogined;
    }

    public MyTask<NetworkingEvent> LoginFacebookAsync(string scope)
    {
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        // Checks run in order: an error means failed, then no error but FB.IsLoggedIn false counts
        // as canceled, and only then success.
        FB.Login(scope, result =>
            {
                NetworkingEvent loginResult;
                if (!string.IsNullOrEmpty(result.Error))
                {
                    loginResult = NetworkingEvent.FB_LoginFailed;
                }
                else if (!FB.IsLoggedIn)
                {
                    loginResult = NetworkingEvent.FB_LoginCanceled;
                }
                else
                {
                    loginResult = NetworkingEvent.FB_LoginSuccess;
                    if (mOnFacebookLogined != null)
                    {
                        DateTime accessTokenExpririesAt = FB.AccessTokenExpiresAt;
                        // An expiry equal to default(DateTime) is treated as absent and replaced
                        // with 60 days after the current UTC time.
                        if (accessTokenExpririesAt.Equals(new DateTime()))
                            accessTokenExpririesAt = DateTime.UtcNow + new TimeSpan(60,0,0,0);

                        // The handler runs before the task is completed.
                        mOnFacebookLogined(FB.UserId, FB.AccessToken, accessTokenExpririesAt);
                    }
                }

                taskSource.SetResult(loginResult);
            });

        return taskSource.Task;
    }

    public MyTask<FacebookResult<bool>> InitFacebookSDKAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<bool>>();

        FB.Init(() =>
            {
                // A session left over from before init is reported through the login callback here
                // too, with the same 60-day fallback as the login path.
                if (FB.IsLoggedIn)
                {
                    Logger.LogVerbose("Facebook already logined when Init Facebook SDK.");
                    if (mOnFacebookLogined != null)
                    {
                        DateTime accessTokenExpririesAt = FB.AccessTokenExpiresAt;
                        if (accessTokenExpririesAt.Equals(new DateTime()))
                            accessTokenExpririesAt = DateTime.UtcNow + new TimeSpan(60,0,0,0);

                        mOnFacebookLogined(FB.UserId, FB.AccessToken, accessTokenExpririesAt);
                    }
                }

                // The event is FB_InitSdkSuccess on every callback. Result tells the caller
                // whether a session already exists after init.
                var initResult = new FacebookResult<bool>()
                    {
                        NetworkingEvent = NetworkingEvent.FB_InitSdkSuccess,
                        Result = FB.IsLoggedIn
                    };
                taskSource.SetResult(initResult);
            });

        return taskSource.Task;
    }

    public void LogoutFacebook()
    {
        FB.Logout();
    }

    public void API(string url, HttpMethod method, Dictionary<string, string> formData, FacebookDelegate fbDelegate, Action<FBResult> Action)
    {
        Logger.Log("Start to call FB.API");
        // Always issues a GET, and the reply goes to fbDelegate.
        FB.API(url, HttpMethod.GET, fbDelegate);
    }

    /// <summary>
    /// If the SDK reports an error, the result is FB_GetDeepLinkFailed with the error text.
    /// Otherwise the reply text is returned unparsed in Result.
    /// </summary>
    public MyTask<FacebookResult<string>> GetDeepLinkAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        FacebookDelegate callback = result =>
            {
                FacebookResult<string> getDeepLinkResult = new FacebookResult<string>();
                if (!string.IsNullOrEmpty(result.Error))
                {
                    getDeepLinkResult.NetworkingEvent = NetworkingEvent.FB_GetDeepLinkFailed;
                    getDeepLinkResult.Error = result.Error;
                }
                else
                {
                    getDeepLinkResult.NetworkingEvent = NetworkingEvent.FB_GetDeepLinkSuccess;
                    getDeepLinkResult.Result = result.Text;
                }

                taskSource.SetResult(getDeepLinkResult);
            };

        FB.GetDeepLink(callback);
        return taskSource.Task;
    }

    /// <summary>
    /// Copies the same /me fields as the JavaScript helper. It also sets ID and PictureUrl from the
    /// SDK's current user id and token rather than from the /me reply.
    /// </summary>
    public MyTask<NetworkingEvent> GetUserProfileAsync()
    {
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();

        FacebookDelegate callback = result =>
            {
                NetworkingEvent profileResult;
                if (!string.IsNullOrEmpty(result.Error))
                {
                    profileResult = NetworkingEvent.FB_GetUserProfileFailed;
                }
                else
                {
                    var resultData = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
                    if (resultData == null)
                    {
                        profileResult = NetworkingEvent.FB_GetUserProfileFailed;
                    }
                    else
                    {
                        profileResult = NetworkingEvent.FB_GetUserProfileSuccess;
                        if (resultData.ContainsKey("email"))
                        {
                            FacebookUserProfile.UserEmail = resultData["email"].ToString();
                        }

                        if (resultData.ContainsKey("name"))
                        {
                            FacebookUserProfile.UserFullName = resultData["name"].ToString();
                        }

                        if (resultData.ContainsKey("gender"))
                        {
                            FacebookUserProfile.Gender = resultData["gender"].ToString();
                        }

                        if (resultData.ContainsKey("birthday"))
                        {
                            FacebookUserProfile.Birthday = resultData["birthday"].ToString();
                        }

                        if (resultData.ContainsKey("relationship_status"))
                        {
                            FacebookUserProfile.Relationship = resultData["relationship_status"].ToString();
                        }

                        // The picture url embeds the access token that is current at this moment
                        // as a query parameter.
                        FacebookUserProfile.PictureUrl = string.Format(@"https://graph.facebook.com/{0}/picture?type=normal&return_ssl_resources=1", FB.UserId)
                                                         + "&access_token=" + FB.AccessToken;
                        FacebookUserProfile.ID = FB.UserId;

                        object locationObject;
                        if (resultData.ContainsKey("location") && resultData.TryGetValue("location", out locationObject))
                        {
                            // Expects location to be a JSON object whose name member is a string.
                            FacebookUserProfile.Location = (string)((Dictionary<string, object>)locationObject)["name"];
                        }
                    }
                }

                taskSource.SetResult(profileResult);
            };

        FB.API("/me", HttpMethod.GET, callback);

        return taskSource.Task;
    }

    /// <summary>
    /// If the SDK reports an error, the request failed. Otherwise any reply text containing
    /// "cancel" counts as canceled, and anything else as success.
    /// </summary>
    public MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
    {
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();

        FacebookDelegate callback = result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    taskSource.SetResult(NetworkingEvent.FB_InviteFriendFailed);
                }
                else
                {
                    if (result.Text.Contains("cancel"))
                    {
                        taskSource.SetResult(NetworkingEvent.FB_InviteFriendCanceled);
                    }
                    else
                    {
                        taskSource.SetResult(NetworkingEvent.FB_InviteFriendSuccess);
                    }
                }
            };

        // Every parameter is forwarded unchanged to FB.AppRequest.
        FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);

        return taskSource.Task;
    }

    public MyTask<NetworkingEvent> FeedAsync(string toId = "", 
                           string link = "", 
                           string linkName = "", 
                           string linkCaption = "", 
                           string linkDescription = "", 
                           string picture = "", 
                           string mediaSource = "", 
                           string actionName = "", 
                           string actionLink = "", 
                           string reference = "", 
                           Dictionary<string, string[]> properties = null)
    {
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();

        // If the SDK reports an error, the post failed. Otherwise any reply text containing
        // "cancel" counts as canceled, and anything else as success.
        FacebookDelegate callback = result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    taskSource.SetResult(NetworkingEvent.FB_PostFailed);
                }
                else
                {
                    if (result.Text.Contains("cancel"))
                    {
                        taskSource.SetResult(NetworkingEvent.FB_PostCanceled);
                    }
                    else
                    {
                        taskSource.SetResult(NetworkingEvent.FB_PostSuccess);
                    }
                }
            };

        // Every parameter is forwarded unchanged to FB.Feed.
        FB.Feed(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, callback);

        return taskSource.Task;
    }

    /// <summary>
    /// On success Result holds the raw /me/invitable_friends text, left unparsed. On failure Error
    /// holds the error text.
    /// </summary>
    public MyTask<FacebookResult<string>> GetInvitableFriendListAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<string>>();

        FacebookDelegate callback = result =>
            {
                var invitableFriendsResult = new FacebookResult<string>();

                if (string.IsNullOrEmpty(result.Error))
                {
                    invitableFriendsResult.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsSuccess;
                    invitableFriendsResult.Result = result.Text;
                }
                else
                {
                    invitableFriendsResult.NetworkingEvent = NetworkingEvent.FB_GetInvitableFriendsFailed;
                    invitableFriendsResult.Error = result.Error;
                }

                taskSource.SetResult(invitableFriendsResult);
            };

        FB.API("/me/invitable_friends", HttpMethod.GET, callback);
        
        return taskSource.Task;
    }

    /// <summary>
    /// On success Result holds the raw /me/friends text, left unparsed. On failure Error holds the
    /// error text.
    /// </summary>
    public MyTask<FacebookResult<string>> GetFriendListAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        FacebookDelegate callback = result =>
            {
                var friendListResult = new FacebookResult<string>();

                if (!string.IsNullOrEmpty(result.Error))
                {
                    friendListResult.NetworkingEvent = NetworkingEvent.FB_GetFriendListFailed;
                    friendListResult.Error = result.Error;
                }
                else
                {
                    friendListResult.NetworkingEvent = NetworkingEvent.FB_GetFriendListSuccess;
                    friendListResult.Result = result.Text;
                }

                taskSource.SetResult(friendListResult);
            };

        FB.API("/me/friends", HttpMethod.GET, callback);

        return taskSource.Task;
    }
}
