/*
 * Defines asynchronous Parse backend operations: login from Facebook credentials, logout, user
 * account fetch and save, generic object get and save, and list queries.
 */
using System;
using System.Collections.Generic;
using Parse;
using System.Runtime.CompilerServices;

public interface IParseHelper
{
    /// <summary>
    /// Takes the Facebook id, access token and token expiry to sign in to Parse.
    /// </summary>
    MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt);

    void LogoutParse();

    MyTask<UserAccount> GetRemoteUserAsync();

    MyTask<bool> SaveRemoteUserAsync(UserAccount userAccount);

    /// <summary>
    /// Looks up one object by class name and a key-value match.
    /// </summary>
    MyTask<DataObject> GetParseObjectAsync(string className, string key, string value);

    MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject);

    MyTask<List<DataObject>> GetHelpMeListAsync(bool isNewUser, string[] allFriendIds);

    MyTask<List<DataObject>> GetDynamicInfosAsync(string facebookId);

    MyTask<List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds);

    MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync();
}
