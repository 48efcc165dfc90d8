// Stand-in for the Facebook Unity SDK's FB, FB.Canvas, FBResult and HttpMethod, answered by FacebookSignIn.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;

public static class FB
{
    private static int mLastPostId;

    public static bool IsLoggedIn { get; private set; }

    public static string UserId { get; private set; } = string.Empty;

    public static string AccessToken { get; private set; } = string.Empty;

    public static DateTime AccessTokenExpiresAt { get; private set; }

    public static void Init(InitDelegate onInitComplete)
    {
        onInitComplete();
    }

    /// <summary>
    /// The scope is ignored and no dialog opens. Unless RefuseLogin is set, the player from
    /// player.json is logged in at once with a made-up token that lasts 60 days, where the real SDK
    /// asks the user to log in.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback)
    {
        if (FacebookSignIn.RefuseLogin)
        {
            callback(new FBResult(string.Empty, "Login refused"));
            return;
        }
        IsLoggedIn = true;
        UserId = FacebookSignIn.Player.id;
        AccessToken = "stand-in-token-" + UserId;
        AccessTokenExpiresAt = DateTime.UtcNow.AddDays(60);
        callback(new FBResult(Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "user_id", UserId }, { "access_token", AccessToken } }), null));
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        UserId = string.Empty;
        AccessToken = string.Empty;
        AccessTokenExpiresAt = new DateTime();
    }

    /// <summary>
    /// The HTTP method is ignored, and the callback runs before API returns, unlike the real SDK,
    /// which answers once the request completes.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback)
    {
        object answer = IsLoggedIn ? FacebookSignIn.Graph(query) : null;
        if (callback != null)
        {
            callback(answer == null
                ? new FBResult(string.Empty, IsLoggedIn ? "Unsupported graph path: " + query : "Not logged in")
                : new FBResult(Facebook.MiniJSON.Json.Serialize(answer), null));
        }
    }

    /// <summary>
    /// The link is always empty with no error here, where the real SDK passes the link the app was
    /// opened with.
    /// </summary>
    public static void GetDeepLink(FacebookDelegate callback)
    {
        callback(new FBResult(string.Empty, null));
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            callback(new FBResult(string.Empty, "Not logged in"));
            return;
        }
        Console.WriteLine("[Facebook] app request to " + string.Join(",", to ?? new string[0]) + ": " + message);
        var answer = new Dictionary<string, object> { { "request", (++mLastPostId).ToString() }, { "to", (to ?? new string[0]).ToList() } };
        callback(new FBResult(Facebook.MiniJSON.Json.Serialize(answer), null));
    }

    public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
        string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
    {
        if (!IsLoggedIn)
        {
            callback(new FBResult(string.Empty, "Not logged in"));
            return;
        }
        Console.WriteLine("[Facebook] feed post" + (string.IsNullOrEmpty(toId) ? string.Empty : " to " + toId) + ": " + linkName);
        var answer = new Dictionary<string, object> { { "post_id", UserId + "_" + (++mLastPostId) } };
        callback(new FBResult(Facebook.MiniJSON.Json.Serialize(answer), null));
    }

    public static class Canvas
    {
        private static bool mPayNext;

        /// <summary>
        /// For tests only: the next order is paid.
        /// </summary>
        public static void PayNextOrder()
        {
            mPayNext = true;
        }

        /// <summary>
        /// Billing: an order is not paid (the answer is Facebook's cancelled-order reply), except the one after
        /// a test calls PayNextOrder.
        /// </summary>
        public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId,
            string pricepointId, string testCurrency, FacebookDelegate callback)
        {
            bool paid = mPayNext;
            mPayNext = false;
            Console.WriteLine("[Facebook] payment for " + product + (paid ? " made" : " not made"));
            callback(new FBResult(paid
                ? "{\"payment_id\":" + (++mLastPostId) + ",\"quantity\":\"" + quantity + "\",\"status\":\"completed\"}"
                : "{\"error_code\":1383010,\"error_message\":\"User canceled the order.\"}", null));
        }
    }
}

public class FBResult
{
    public FBResult(WWW www)
    {
        Text = www.text;
        Error = www.error;
    }

    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }

    public string Error { get; private set; }
}

namespace Facebook
{
    public enum HttpMethod
    {
        GET
    }
}
