// Stand-in for the Parse Unity SDK's ParseUser and ParseFacebookUtils: the signed-in "_User" record of ParseStore.
using System;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseUser : ParseObject
    {
        internal ParseUser() : base("_User")
        {
        }

        public static ParseUser CurrentUser { get; internal set; }

        public bool IsAuthenticated
        {
            get { return this == CurrentUser; }
        }

        public bool IsDataAvailable
        {
            get { return ObjectId != null; }
        }

        /// <summary>
        /// Drops the changes not yet saved.
        /// </summary>
        public void Revert()
        {
            ParseStore.Fetch(this);
        }

        public static void LogOut()
        {
            CurrentUser = null;
        }
    }

    public static class ParseFacebookUtils
    {
        /// <summary>
        /// Signs in the user whose Facebook id is given, creating it on first sign-in (then createdAt equals updatedAt).
        /// </summary>
        public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration)
        {
            if (string.IsNullOrEmpty(userId) || string.IsNullOrEmpty(accessToken))
                return Task.FromException<ParseUser>(new ParseException("Facebook id and access token are required."));
            ParseUser user = ParseStore.LogInWithFacebook(userId, accessToken, expiration);
            ParseUser.CurrentUser = user;
            return Task.FromResult(user);
        }
    }
}
