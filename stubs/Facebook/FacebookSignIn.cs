// Stand-in for Facebook's sign-in service and Graph API: one player, read from player.json beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using LitJson;

public static class FacebookSignIn
{
    public class Person
    {
        public string id;
        public string name;
    }

    public class PlayerSettings
    {
        public string id;
        public string name;
        public string gender;
        public string picture;
        public List<Person> friends = new List<Person>();
        public List<Person> invitable_friends = new List<Person>();
    }

    private static PlayerSettings mPlayer;

    /// <summary>
    /// For tests: while true, FB.Login answers with an error and nobody is logged in.
    /// </summary>
    public static bool RefuseLogin;

    public static string Folder
    {
        get { return Path.Combine(Path.GetDirectoryName(typeof(FacebookSignIn).Assembly.Location), "stubs", "Facebook"); }
    }

    public static PlayerSettings Player
    {
        get { return mPlayer ?? (mPlayer = JsonMapper.ToObject<PlayerSettings>(File.ReadAllText(Path.Combine(Folder, "player.json")))); }
    }

    /// <summary>
    /// The Graph reply for a path the game asks for, or null for any other path.
    /// </summary>
    internal static object Graph(string query)
    {
        string path = query.Split('?')[0].TrimEnd('/');
        if (path == "/me")
            return new Dictionary<string, object> { { "id", Player.id }, { "name", Player.name }, { "gender", Player.gender } };
        if (path == "/me/friends")
            return new Dictionary<string, object> { { "data", Player.friends.Select(Entry).ToList() }, { "summary", new Dictionary<string, object> { { "total_count", Player.friends.Count } } } };
        if (path == "/me/invitable_friends")
            return new Dictionary<string, object> { { "data", Player.invitable_friends.Select(Entry).ToList() } };
        if (path == "/me/picture" || path == "/" + Player.id + "/picture")
            return new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", PictureUrl }, { "is_silhouette", false } } } };
        return null;
    }

    /// <summary>
    /// The Graph API over HTTP, as the web build reads it through WWW: the JSON reply to the URL's path, or
    /// Graph's error reply (error set) when the URL's access_token is not the signed-in player's or the path is
    /// not one the stand-in answers.
    /// </summary>
    internal static string Graph(Uri url, out string error)
    {
        bool signedIn = FB.IsLoggedIn && HttpUtility.ParseQueryString(url.Query)["access_token"] == FB.AccessToken;
        object answer = signedIn ? Graph(url.AbsolutePath) : null;
        error = answer == null ? "400 Bad Request" : null;
        return Facebook.MiniJSON.Json.Serialize(answer ?? new Dictionary<string, object>
        {
            { "error", new Dictionary<string, object> { { "message", signedIn ? "Unsupported get request" : "Invalid OAuth access token" }, { "type", "OAuthException" } } }
        });
    }

    private static string PictureUrl
    {
        get { return new Uri(Path.Combine(Folder, Player.picture)).AbsoluteUri; }
    }

    private static Dictionary<string, object> Entry(Person person)
    {
        return new Dictionary<string, object> { { "id", person.id }, { "name", person.name } };
    }
}
