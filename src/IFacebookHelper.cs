/*
 * Defines the asynchronous Facebook operations used by the game: SDK init, login and logout, deep
 * link, profile, friend lists, invites and feed posts. Most calls return a MyTask carrying either
 * a NetworkingEvent outcome or a FacebookResult payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using LitJson;
using Facebook;
using Parse;
using UnityEngine;

interface IFacebookHelper
{
    /// <summary>
    /// The handler receives two strings and a DateTime once a Facebook login completes.
    /// </summary>
    void SetOnFacebookLogined(Action<string, string, DateTime> onFacebookLogined);

    MyTask<NetworkingEvent> LoginFacebookAsync(string scope);

    MyTask<FacebookResult<bool>> InitFacebookSDKAsync();

    void LogoutFacebook();

    MyTask<FacebookResult<string>> GetDeepLinkAsync();

    MyTask<NetworkingEvent> GetUserProfileAsync();

    /// <summary>
    /// Reports through a FacebookDelegate and an Action&lt;FBResult&gt;, each given an FBResult,
    /// instead of returning a task.
    /// </summary>
    void API(string url, HttpMethod method, Dictionary<string, string> formData, FacebookDelegate fbDelegate, Action<FBResult> Action);

    /// <summary>
    /// Optional parameters default to null or empty strings, so callers pass only what they set.
    /// </summary>
    MyTask<NetworkingEvent> InviteFriendsAsync(
        string message,
        string[] to = null,
        List<object> filters = null,
        string[] excludeIds = null,
        int? maxRecipients = null,
        string data = "",
        string title = "");

    MyTask<NetworkingEvent> FeedAsync(
        string toId = "",
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        string mediaSource = "",
        string actionName = "",
        string actionLink = "",
        string reference = "",
        Dictionary<string, string[]> properties = null);

    MyTask<FacebookResult<string>> GetInvitableFriendListAsync();

    MyTask<FacebookResult<string>> GetFriendListAsync();
}
