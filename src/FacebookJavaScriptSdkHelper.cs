/*
 * Bridges Facebook calls to JavaScript running in the host web page. Dialog-style calls (login,
 * deep link, app request, feed) work in three steps: each stores a new completion source in a
 * public field, calls a page function through Application.ExternalCall, and returns that source's
 * task. The page's reply later arrives at a callback method of FacebookJavaScriptSdkHelperObject,
 * which reaches the pending source through the static Instance and completes it. Graph queries
 * (profile, friends, invitable friends) instead go through FacebookRestHelper.API and complete a
 * source local to the call. Because each dialog kind has a single shared field, starting a second
 * request of the same kind replaces the source the next reply will complete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public class FacebookJavaScriptSdkHelper : IFacebookHelper
{
    /// <summary>
    /// Only the first helper constructed sets this, and later instances leave it unchanged. The
    /// callback object reads every completion source and the login handler through it, so replies
    /// always go to the first instance.
    /// </summary>
    public static FacebookJavaScriptSdkHelper Instance;

    public FacebookJavaScriptSdkHelper()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Each constructor call creates a new receiver object for the page's replies. Its Awake
        // marks it DontDestroyOnLoad.
        loginObject = new GameObject("FacebookJavaScriptSdkHelperObject");
        loginObject.AddComponent<FacebookJavaScriptSdkHelperObject>();
        Logger.Log("FacebookJavaScriptSdkHelperObject has been created");
    }

    /// <summary>
    /// Public so the callback object can invoke it with user id, access token and local expiry time
    /// after a successful login reply.
    /// </summary>
    public Action<string, string, DateTime> mOnFacebookLogined;

    public void SetOnFacebookLogined(Action<string, string, DateTime> onFacebookLogined)
    {
        mOnFacebookLogined = onFacebookLogined;
    }

    /// <summary>
    /// Completed by FacebookLoginCallback. It is replaced on every LoginFacebookAsync call.
    /// </summary>
    public MyTaskCompletionSource<NetworkingEvent> loginTaskSource;

    /// <summary>
    /// The returned task completes only when the page's reply reaches FacebookLoginCallback, with
    /// FB_LoginSuccess or FB_LoginFailed.
    /// </summary>
    public MyTask<NetworkingEvent> LoginFacebookAsync(string scope)
    {
        // Assigned before the page is called, so the source already exists when the reply handler
        // looks it up.
        loginTaskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Application.ExternalCall("FBLogin");
        return loginTaskSource.Task;
    }

    /// <summary>
    /// Completes at once with FB_InitSdkSuccess and nothing is sent to the page. Result keeps its
    /// default of false because no existing session is checked here.
    /// </summary>
    public MyTask<FacebookResult<bool>> InitFacebookSDKAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<bool>>();

        FacebookResult<bool> initResult = new FacebookResult<bool>();
        initResult.NetworkingEvent = NetworkingEvent.FB_InitSdkSuccess;
        taskSource.SetResult(initResult);

        return taskSource.Task;
    }

    public void LogoutFacebook()
    {
    }

    /// <summary>
    /// Sends the Graph request through FacebookRestHelper.API with no form data. The FBResult is
    /// handed to Action when the request ends, whether or not it succeeded.
    /// </summary>
    public void API(string url, HttpMethod method, Dictionary<string, string> formData, FacebookDelegate fbDelegate, Action<FBResult> Action)
    {
        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        FacebookRestHelper.API(url, null, Action);
    }

    /// <summary>
    /// Completed by FacebookDeepLinkCallback. It is replaced on every GetDeepLinkAsync call.
    /// </summary>
    public MyTaskCompletionSource<FacebookResult<string>> deepLinkTaskSource;


    public MyTask<FacebookResult<string>> GetDeepLinkAsync()
    {
        deepLinkTaskSource = new MyTaskCompletionSource<FacebookResult<string>>();
        Application.ExternalCall("FBGetDeepLink");
        return deepLinkTaskSource.Task;
    }

    /// <summary>
    /// Requests /me through FacebookRestHelper, which adds FacebookUserProfile.AccessToken to the
    /// url. Returned fields are copied into the static FacebookUserProfile, and the task reports
    /// only success or failure.
    /// </summary>
    public MyTask<NetworkingEvent> GetUserProfileAsync()
    {
        var taskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        FacebookRestHelper.API("/me", null, (result) =>
        {
            NetworkingEvent profileResult;
            // Failure when the request reports an error or the body is not a JSON object. Any JSON
            // object counts as success, even one holding none of the known keys.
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
                    // Each field is copied only when its key is present, so a field missing from
                    // the reply keeps its earlier value.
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

                    object locationObject;
                    // Expects location to be a nested object: a reply containing
                    // "location":{"name":"X"} sets Location to X.
                    if (resultData.ContainsKey("location") && resultData.TryGetValue("location", out locationObject))
                    {
                        FacebookUserProfile.Location = (string)((Dictionary<string, object>)locationObject)["name"];
                    }
                }
            }

            taskSource.SetResult(profileResult);
        });

        return taskSource.Task;
    }



    /// <summary>
    /// Completed by FacebookAppRequestCallback. It is replaced on every InviteFriendsAsync call.
    /// </summary>
    public MyTaskCompletionSource<NetworkingEvent> appRequestTaskSource;

    /// <summary>
    /// Completes from FacebookAppRequestCallback, which maps the page's reply to canceled, failed
    /// or success.
    /// </summary>
    public MyTask<NetworkingEvent> InviteFriendsAsync(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
    {
        appRequestTaskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Application.ExternalCall("FBAppRequest", message, to, filters);
        return appRequestTaskSource.Task;
    }


    /// <summary>
    /// Completed by FacebookFeedCallback. It is replaced on every FeedAsync call.
    /// </summary>
    public MyTaskCompletionSource<NetworkingEvent> feedTaskSource;
    /// <summary>
    /// Completes from FacebookFeedCallback, which maps the page's reply to canceled, failed or
    /// success.
    /// </summary>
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
        feedTaskSource = new MyTaskCompletionSource<NetworkingEvent>();
        Application.ExternalCall("FBFeed", toId, link, linkName, linkCaption, linkDescription, picture, reference);
        return feedTaskSource.Task;
    }

    /// <summary>
    /// On success Result holds the raw /me/invitable_friends response text, left unparsed for the
    /// caller. On failure Error holds the error text and the event is FB_GetInvitableFriendsFailed.
    /// </summary>
    public MyTask<FacebookResult<string>> GetInvitableFriendListAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<string>>();

        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        FacebookRestHelper.API("/me/invitable_friends", null, (result) =>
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
        });

        return taskSource.Task;
    }


    /// <summary>
    /// Same pattern for /me/friends: on success Result holds the raw response text, otherwise Error
    /// holds the error text with FB_GetFriendListFailed.
    /// </summary>
    public MyTask<FacebookResult<string>> GetFriendListAsync()
    {
        var taskSource = new MyTaskCompletionSource<FacebookResult<string>>();

        Logger.Log("Start to call FacebookRestHelper.Instance.API");
        FacebookRestHelper.API("/me/friends", null, (result) =>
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
        });

        return taskSource.Task;
    }

    public GameObject graphObject;
    /// <summary>
    /// The receiver object created by the constructor.
    /// </summary>
    public GameObject loginObject;

}

/// <summary>
/// Receives the page's replies and completes the matching completion source on
/// FacebookJavaScriptSdkHelper.Instance. A helper must have been constructed, and the matching
/// request started, before any reply arrives, because each handler reads these fields directly.
/// </summary>
public class FacebookJavaScriptSdkHelperObject : MonoBehaviour
{
    void Awake()
    {
        // Keeps the receiver alive across scene loads, so a reply that arrives after a scene
        // change still finds it.
        DontDestroyOnLoad(gameObject);
    }

    public void FacebookLoginCallback(string result)
    {
        Logger.LogVerbose("The FacebookLoginCallback is called, result: " + (result == null ? "null" : "received"));
        // If result is not a JSON object, resultData is null and each lookup returns empty; a reply
        // without a user id or access token is a failed login.
        var resultData = Facebook.MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
        string error = getDataValueForKey(resultData, "error");
        string accessToken = getDataValueForKey(resultData, "accessToken");
        string userID = getDataValueForKey(resultData, "userID");
        double expiresIn = System.Convert.ToDouble(getObjectValueForKey(resultData, "expiresIn"));
        DateTime accessTokenExpririesAt = DateTime.Now.AddSeconds(expiresIn);

        NetworkingEvent loginResult;
        if (!string.IsNullOrEmpty(error) || string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(accessToken))
        {
            loginResult = NetworkingEvent.FB_LoginFailed;
        }
        else
        {
            loginResult = NetworkingEvent.FB_LoginSuccess;
            // The login handler runs before the task is completed.
            if (FacebookJavaScriptSdkHelper.Instance.mOnFacebookLogined != null)
            {
                FacebookJavaScriptSdkHelper.Instance.mOnFacebookLogined(userID, accessToken, accessTokenExpririesAt);
            }
        }

        FacebookJavaScriptSdkHelper.Instance.loginTaskSource.SetResult(loginResult);
    }

    /// <summary>
    /// Any error key means failed and takes precedence over a cancel key. A non-empty cancel key
    /// means canceled, and anything else, including an unparsable reply, counts as success.
    /// </summary>
    public void FacebookAppRequestCallback(string result)
    {
        Logger.LogVerbose("The FacebookAppRequestCallback is called, result: " + (result ?? "null"));
        // This is a substring test on the raw text. A null or empty reply, or one containing
        // "cancel" anywhere, is treated as canceled without parsing.
        if (string.IsNullOrEmpty(result) || result.Contains("cancel"))
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendCanceled);
            return;
        }
        var resultData = Facebook.MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
        string error = getDataValueForKey(resultData, "error");
        string cancel = getDataValueForKey(resultData, "cancel");
        string request = getDataValueForKey(resultData, "request");

        if (!string.IsNullOrEmpty(error))
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendFailed);
        }
        else if (!string.IsNullOrEmpty(cancel))
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendCanceled);
        }
        else
        {
            FacebookJavaScriptSdkHelper.Instance.appRequestTaskSource.SetResult(NetworkingEvent.FB_InviteFriendSuccess);
        }
    }

    /// <summary>
    /// An empty or null reply counts as canceled. Otherwise an error key means failed, a non-empty
    /// cancel key means canceled, and anything else counts as success.
    /// </summary>
    public void FacebookFeedCallback(string result)
    {
        Logger.LogVerbose("The FacebookFeedCallback is called, result: " + (result ?? "null"));
        if (string.IsNullOrEmpty(result))
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostCanceled);
            return;
        }
        // Unlike the app-request handler, "cancel" in the raw text is not checked here. Only a
        // non-empty string under the cancel key counts.
        var resultData = Facebook.MiniJSON.Json.Deserialize(result) as Dictionary<string, object>;
        string error = getDataValueForKey(resultData, "error");
        string cancel = getDataValueForKey(resultData, "cancel");
        string postid = getDataValueForKey(resultData, "post_id");

        if (!string.IsNullOrEmpty(error))
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostFailed);
        }
        else if (!string.IsNullOrEmpty(cancel))
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostCanceled);
        }
        else
        {
            FacebookJavaScriptSdkHelper.Instance.feedTaskSource.SetResult(NetworkingEvent.FB_PostSuccess);
        }
    }

    /// <summary>
    /// Always reports FB_GetDeepLinkSuccess and passes the page's reply through unparsed as Result,
    /// so an empty reply is returned as an empty Result.
    /// </summary>
    public void FacebookDeepLinkCallback(string result)
    {
        Logger.LogVerbose("The FacebookDeepLinkCallback is called.");
        var deepLinkResult = new FacebookResult<string>();
        deepLinkResult.NetworkingEvent = NetworkingEvent.FB_GetDeepLinkSuccess;
        deepLinkResult.Result = result;

        FacebookJavaScriptSdkHelper.Instance.deepLinkTaskSource.SetResult(deepLinkResult);
    }
    /// <summary>
    /// Returns an empty string in three cases: dict is null, key is absent, or the value is not a
    /// string, where the cast throws and is caught. So a numeric JSON value such as 3600 comes back
    /// empty, and numbers must be read with getObjectValueForKey.
    /// </summary>
    public static string getDataValueForKey(Dictionary<string, object> dict, string key)
    {
        try
        {
            object objectForKey;
            if (dict.TryGetValue(key, out objectForKey))
            {
                return (string)objectForKey;
            }
            else
            {
                return string.Empty;
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Returns the value uncast. It returns null when dict is null or the key is absent.
    /// </summary>
    public static object getObjectValueForKey(Dictionary<string, object> dict, string key)
    {
        try
        {
            object objectForKey;
            if (dict.TryGetValue(key, out objectForKey))
            {
                return objectForKey;
            }
            else
            {
                return null;
            }
        }
        catch (Exception)
        {
            return null;
        }
    }
}
