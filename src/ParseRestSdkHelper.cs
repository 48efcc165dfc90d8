/*
 * Connects the game's user account and data objects to a Parse REST backend. Each method builds a
 * request body or query string, hands it to ParseRestHelper.CallParseRestAPI, and completes a
 * MyTaskCompletionSource from the reply callback. A login reply stores the session token, the
 * user's objectId and the returned user fields in instance fields. GetRemoteUserAsync and the
 * single-object read and save send that token, and SaveRemoteUserAsync refuses to run until a
 * login has filled the user data. Replies are parsed twice, because the outer JSON holds a JSON
 * string under "result" that carries the real payload, an "error" field or a "results" list. Date
 * and file columns arrive as typed dictionaries and become DateTime values or URL strings before
 * callers see them.
 */
using System;
using System.Runtime.CompilerServices;
using Facebook.MiniJSON;
using JetBrains.Annotations;
using LitJson;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Implements IParseHelper over REST calls. The session state lives in instance fields, so only
/// calls made through the instance that logged in carry that login.
/// </summary>
public class ParseRestSdkHelper : IParseHelper
{
    public GameObject restObject;
    /// <summary>
    /// Set by the first instance constructed; later instances leave it pointing at the first.
    /// </summary>
    public static ParseRestSdkHelper Instance;
    /// <summary>
    /// Session token from the last parsed login reply, null before login and after LogoutParse;
    /// user and single-object requests send it along.
    /// </summary>
    private string sessionToken;
    /// <summary>
    /// The user row's objectId from login; SaveRemoteUserAsync appends it to userURL to address its
    /// PUT.
    /// </summary>
    private string objectId;
    /// <summary>
    /// Every user field from the login reply, later merged with local changes by
    /// SetCurrentParseUser and sent whole as the PUT body. Null until a login reply parses, and
    /// again after LogoutParse.
    /// </summary>
    private Dictionary<string, object> parseUserData;
    /// <summary>
    /// Set when SetCurrentParseUser changes any field in parseUserData. Cleared after a confirmed
    /// PUT, or when a save finds nothing changed, so an unchanged account costs no request.
    /// </summary>
    private bool isDirty;

    public ParseRestSdkHelper()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    #region Parse User API
    /// <summary>
    /// Logs in or signs up with Facebook auth data. Resolves to the account built from the returned
    /// user, or to null when the reply is empty, the payload is not a JSON object, or an error
    /// comes with neither a token nor an objectId.
    /// </summary>
    public MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {
        var taskSource = new MyTaskCompletionSource<UserAccount>();
        try
        {
            Logger.LogVerbose("LoginParseAsync(facebookId, accessToken, accessTokenExpiresAt)");
            Logger.LogVerbose("facebookId:" + facebookId);
            Logger.LogVerbose("accessToken:" + (string.IsNullOrEmpty(accessToken) ? "<empty>" : "<redacted>"));
            Logger.LogVerbose("accessTokenExpiresAt:" + accessTokenExpiresAt.ToLocalTime());
            Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");

            // The expiry goes out as UTC ISO 8601 with milliseconds, so a 23:05 expiry at UTC-5 is
            // sent as 04:05 of the next day with a trailing Z.
            var utcTime = accessTokenExpiresAt.ToUniversalTime();
            var dateString = utcTime.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'");

            var facebookData = new Dictionary<string, string>
            {
                {"access_token", accessToken},
                {"expiration_date", dateString},
                {"id", facebookId}
            };

            // The body ends up as
            // {"authData":{"facebook":{"access_token":…,"expiration_date":…,"id":…}}}.
            var authData = new Dictionary<string, object> { { "facebook", facebookData } };
            var body = new Dictionary<string, object> { { "authData", authData } };
            ParseRestHelper.CallParseRestAPI(ParseRestHelper.userURL, body, "POST",
                (string t) =>
                {
                    // An empty reply resolves to null without touching the stored session.
                    if (string.IsNullOrEmpty(t))
                    {
                        taskSource.SetResult(null);
                        return;
                    }

                    // The payload sits as a JSON string under "result" and is parsed a second time
                    // below; a payload that is not a JSON object gives null through the as cast
                    // and resolves the task to null.
                    var resultObject = Json.Deserialize(t) as Dictionary<string, object>;
                    var result = ParseHelper.getDataValueForKey(resultObject, "result");
                    var resultData = new Dictionary<string, object>();
                    try
                    {
                        resultData = Json.Deserialize(result) as Dictionary<string, object>;
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e);
                    }
                    if (resultData == null)
                    {
                        taskSource.SetResult(null);
                        return;
                    }
                    // The user fields, objectId and token are stored before the error check, so
                    // any reply that parses replaces the stored session, even one carrying an
                    // error.
                    parseUserData = resultData;

                    var error = ParseHelper.getDataValueForKey(resultData, "error");
                    var createdAt = ParseHelper.getDataValueForKey(resultData, "createdAt");
                    var updatedAt = ParseHelper.getDataValueForKey(resultData, "updatedAt");
                    objectId = ParseHelper.getDataValueForKey(resultData, "objectId");
                    sessionToken = ParseHelper.getDataValueForKey(resultData, "sessionToken");
                    // The token is also kept inside the user data under "SessionToken", the key
                    // SaveRemoteUserAsync refreshes before each PUT.
                    parseUserData["SessionToken"] = sessionToken;

                    var status = string.IsNullOrEmpty(error) ? "success" : "fail";
                    Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + status);
                    Logger.LogVerbose("sessionToken: " + (string.IsNullOrEmpty(sessionToken) ? string.Empty : "<redacted>") + ", objectId" + (objectId ?? string.Empty));

                    // The login counts as successful when there is no error, or when a token or
                    // objectId came back beside an error text.
                    if (string.IsNullOrEmpty(error) || !string.IsNullOrEmpty(sessionToken) || !string.IsNullOrEmpty(objectId))
                    {
                        taskSource.SetSuccess();                        
                        var userAccount = NewUserAccount(resultData);
                        // A user just created by this login has equal createdAt and updatedAt
                        // strings, and any later update makes them differ, so equality marks a
                        // first sign-in.
                        userAccount.IsNewUser = createdAt.Equals(updatedAt);
                        userAccount.IsFacebookLogined = true;
                        taskSource.SetResult(userAccount);
                        Logger.Log(JsonMapper.ToJson(userAccount));
                    }
                    else
                    {
                        taskSource.SetResult(null);
                    }

                });
        }

        catch (Exception ex)
        {
            Logger.LogError("LoginParseAsync failed, exception: " + ex.StackTrace);
        }
        return taskSource.Task;
    }

    /// <summary>
    /// After this, GetRemoteUserAsync and object calls send a null token, and SaveRemoteUserAsync
    /// fails its parseUserData check until the next login.
    /// </summary>
    public void LogoutParse()
    {
        objectId = null;
        sessionToken = null;
        parseUserData = null;
    }

    /// <summary>
    /// Reads the current user from meURL with the stored token. Resolves to a fresh UserAccount, or
    /// to null on an empty reply, an error at either JSON level, or a parse exception. The stored
    /// user data and token are left unchanged.
    /// </summary>
    public MyTask<UserAccount> GetRemoteUserAsync()
    {
        var taskSource = new MyTaskCompletionSource<UserAccount>();
        Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");

        var headers = new Dictionary<string, object>();
        headers.Add("SessionToken", sessionToken);

        ParseRestHelper.CallParseRestAPI(ParseRestHelper.meURL, headers, "GET",
            (string t) =>
            {
                // CheckErrorForResult covers an error in the outer reply; the error inside
                // "result" is checked separately below.
                if (string.IsNullOrEmpty(t) || CheckErrorForResult(t))
                {
                    Logger.LogError("GetRemoteUserAsync in ParseRestSdkHelper failed, t is null or empty.");
                    taskSource.SetResult(null);
                    return;
                }
                try
                {
                    var resultObject = JsonMapper.ToObject<Dictionary<string, object>>(t);
                    var result = ParseHelper.getDataValueForKey(resultObject, "result");
                    var resultData =  Json.Deserialize(result) as Dictionary<string, object>;

                    var error = ParseHelper.getDataValueForKey(resultData, "error");
                    var status = string.IsNullOrEmpty(error) ? "success" : "fail";
                    Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + status);

                    // The outer reply had no error by this point, so only the payload's own error
                    // field decides the outcome.
                    if (string.IsNullOrEmpty(error))
                    {
                        taskSource.SetSuccess();
                        taskSource.SetResult(NewUserAccount(resultData));
                    }
                    else
                    {
                        taskSource.SetResult(null);
                        Logger.LogError("GetRemoteUserAsync failed, exception: " + error);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError("GetRemoteUserAsync failed, exception: " + ex.StackTrace);
                    taskSource.SetResult(null);
                }
            });

        return taskSource.Task;
    }

    /// <summary>
    /// Merges the given account into the stored user data and, only if something changed, PUTs the
    /// whole data set to the user's row. Resolves true when the write is confirmed or not needed,
    /// and false otherwise.
    /// </summary>
    public MyTask<bool> SaveRemoteUserAsync(UserAccount remoteUserAccount)
    {
        var taskSource = new MyTaskCompletionSource<bool>();
        // SetCurrentParseUser runs only when a login has stored user data, and its merge sets the
        // isDirty flag tested next.
        if (parseUserData != null && SetCurrentParseUser(remoteUserAccount))
        {
            if (isDirty)
            {
                Logger.Log("[isDirty = true] in ParseRestSdkHelper:SaveRemoteUserAsync");
                // Addresses the logged-in user's own row by the objectId taken from login.
                var url = ParseRestHelper.userURL+"/"+ objectId;
                parseUserData["SessionToken"] = sessionToken;

                ParseRestHelper.CallParseRestAPI(url, parseUserData, "PUT",
                    (string t) =>
                    {
                        // Any failure leaves isDirty set, so the next save sends the same changes
                        // again.
                        if (string.IsNullOrEmpty(t) || CheckErrorForResult(t))
                        {
                            Logger.LogError("SaveRemoteUserAsync in ParseRestSdkHelper failed, t is null or empty.");
                            taskSource.SetResult(false);
                            return;
                        }
                        try
                        {
                            var resultObject = Json.Deserialize(t) as Dictionary<string, object>;
                            if (resultObject == null)
                            {
                                Logger.LogError("Failed to Deserialize in ParseRestSdkHelper:SaveRemoteUserAsync");
                                taskSource.SetResult(false);
                                return;
                            }
                            var result = ParseHelper.getDataValueForKey(resultObject, "result");
                            var resultData = Json.Deserialize(result) as Dictionary<string, object>;
                            if (resultData == null)
                            {
                                Logger.LogError("Failed to Deserialize result in ParseRestSdkHelper:SaveRemoteUserAsync");
                                taskSource.SetResult(false);
                                return;
                            }
                            var error = ParseHelper.getDataValueForKey(resultData, "error");
                            var status = string.IsNullOrEmpty(error) ? "success" : "fail";
                            Logger.LogVerbose("ParseRestHelper.CallParseRestAPI completed. The result is: " + status);
                            if (string.IsNullOrEmpty(error))
                            {
                                // Only a confirmed write clears isDirty.
                                isDirty = false;
                                taskSource.SetResult(true);
                                Logger.LogVerbose("SaveRemoteUserAsync successfully, value changed");
                            }
                            else
                            {
                                taskSource.SetResult(false);
                                Logger.LogError("SaveRemoteUserAsync failed, exception: " + error);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("SaveRemoteUserAsync failed, exception: " + ex);
                            taskSource.SetResult(false);
                        }
                    });
            }
            else
            {
                // Nothing differed from the stored data, so no request is made and the save counts
                // as done.
                isDirty = false;
                taskSource.SetResult(true);
                Logger.LogVerbose("SaveRemoteUserAsync successfully, no value changed");
            }
        }
        else
        {
            taskSource.SetResult(false);
            Logger.LogError("ParseUser.CurrentUser is null or SetCurrentParseUser failed");
        }
        return taskSource.Task;
    }

    #region private methods
    /// <summary>
    /// Copies each field of the account except username and password into parseUserData when the
    /// field is missing there, null or unequal, and sets isDirty on any change. Returns false when
    /// the account does not serialize into a dictionary or an exception occurs; changes made before
    /// an exception stay in place.
    /// </summary>
    private bool SetCurrentParseUser(UserAccount userAccount)
    {
        Logger.Log("SetCurrentParseUser");
        var status = false;
        try
        {
            // The account is round-tripped through JSON to get its fields as a name-to-value
            // dictionary, the same key set NewUserAccount reads.
            var jsonStr = JsonMapper.ToJson(userAccount);
            var obj = Json.Deserialize(jsonStr);
            var dictObj = obj as Dictionary<string, object>;
            if (dictObj == null)
            {
                Logger.Log("Deserialize json from class failed! ClassName: " + "UserAccount");
            }
            else
            {
                Logger.Log("Deserialize json from class successfully");
                // The keys are copied first so the loop never enumerates the dictionary it writes
                // to.
                var keysArr = new string[dictObj.Keys.Count];
                dictObj.Keys.CopyTo(keysArr, 0);

                foreach (var key in keysArr)
                {
                    // Credentials are skipped, so the stored user data keeps whatever the server
                    // returned for them.
                    if (key.Equals("username") || key.Equals("password"))
                    {
                        continue;
                    }
                    if (dictObj.ContainsKey(key))
                    {
                        //deal with dateTime type
                        if (ParseHelper.IsDateTimeType(userAccount, key))
                        {
                            Logger.Log("This is a dateTime type: " + key);
                            // Date fields are rewritten into the typed form
                            // {"__type":"Date","iso":…}, the shape NewUserAccount and
                            // DealWithSpecialType read back.
                            var parseDateTime = new Dictionary<string, object>() { { "__type", "Date" } };
                            DateTime dateTimeValue;
                            // A value that does not parse as a date stays as its plain JSON value.
                            if (DateTime.TryParse(dictObj[key].ToString(), out dateTimeValue))
                            {
                                try
                                {
                                    // The time is converted to UTC before the literal 'Z' is
                                    // appended. A 14:30 at UTC+2 is sent as "...T12:30:00.000Z".
                                    parseDateTime.Add("iso", dateTimeValue.ToUniversalTime().ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'"));
                                    dictObj[key] = parseDateTime;
                                }
                                catch (Exception e)
                                {
                                    Logger.LogError(e);
                                }
                            }
                        }

                        //compare existing data, not replace
                        if (!parseUserData.ContainsKey(key) || parseUserData[key] == null || !parseUserData[key].Equals(dictObj[key]))
                        {
                            parseUserData[key] = dictObj[key];
                            if (!isDirty)
                            {
                                isDirty = true;
                            }
                        }
                    }
                }
                status = true;
                Logger.Log("SetCurrentParseUser successfully");
            }
        }
        catch (Exception ex)
        {
            Logger.LogError("SetCurrentParseUser failed, exception: " + ex);
        }
        return status;
    }

    /// <summary>
    /// Builds a UserAccount from a server user dictionary. It starts from a default account's field
    /// set, copies in each field the reply also has, and maps the result back through LitJson.
    /// Fields absent from the reply keep their defaults, and on any exception the untouched default
    /// account is returned.
    /// </summary>
    private UserAccount NewUserAccount(Dictionary<string, object> resultObject)
    {
        var userAccount = new UserAccount();
        try
        {
            var jsonStr = JsonMapper.ToJson(userAccount);
            var dictObj = (Dictionary<string, object>)Json.Deserialize(jsonStr);
            var keysArr = new string[dictObj.Keys.Count];
            dictObj.Keys.CopyTo(keysArr, 0);

            foreach (var key in keysArr)
            {
                if (resultObject.ContainsKey(key))
                {
                    //deal with dateTime type
                    if (ParseHelper.IsDateTimeType(userAccount, key))
                    {
                        // A date field arrives as {"__type":"Date","iso":…}. Re-serializing and
                        // parsing it with MiniJSON gives a plain dictionary from which the "iso"
                        // text is read.
                        var dateJsonStr = JsonMapper.ToJson(resultObject[key]);
                        var dateDictObj = (Dictionary<string, object>)Json.Deserialize(dateJsonStr);
                        var datetime = DateTime.Parse(dateDictObj["iso"].ToString());
                        dictObj[key] = datetime;
                    }
                    else
                    {
                        dictObj[key] = resultObject[key];
                    }
                }
            }

            // Mapping the merged dictionary back fills UserAccount by field name; reply keys that
            // UserAccount lacks were never copied in.
            var newJsonStr = JsonMapper.ToJson(dictObj);
            userAccount = JsonMapper.ToObject<UserAccount>(newJsonStr);
        }
        catch (Exception ex)
        {
            Logger.LogError("NewUserAccount failed, exception: " + ex.StackTrace);
        }

        return userAccount;
    }
    #endregion
    #endregion

    #region Parse Data Object API
    /// <summary>
    /// Fetches rows of className whose key equals value, sending the stored token, and wraps the
    /// decoded payload in a DataObject. Resolves to null on an empty reply or an error in the
    /// payload.
    /// </summary>
    public MyTask<DataObject> GetParseObjectAsync(string className, string key, string value)
    {
        var taskSource = new MyTaskCompletionSource<DataObject>();
        try
        {
            Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");
            var headers = new Dictionary<string, object>();
            headers.Add("SessionToken", sessionToken);
            // For key Name and value Bob the where JSON is {"Name":"Bob"}. The value is always
            // quoted, so it is always compared as a string.
            var query = "{\"" + key + "\":\"" + value + "\"}";
            // Only the JSON is escaped; "where=" stays literal so the service sees it as one query
            // parameter.
            query = "where=" + WWW.EscapeURL(query);
            var url = ParseRestHelper.classURL + "/" + className + "?" + query;
            ParseRestHelper.CallParseRestAPI(url, headers, "GET",
                (string t) =>
                {
                    if (string.IsNullOrEmpty(t))
                    {
                        taskSource.SetResult(null);
                        return;
                    }
                    var resultObject = Json.Deserialize(t) as Dictionary<string, object>;
                    var result = ParseHelper.getDataValueForKey(resultObject, "result");
                    var resultData = Json.Deserialize(result) as Dictionary<string, object>;

                    var error = ParseHelper.getDataValueForKey(resultData, "error");
                    var status = string.IsNullOrEmpty(error) ? "success" : "fail";
                    Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + status);

                    if (string.IsNullOrEmpty(error))
                    {
                        var dataObject = new DataObject(className, resultData);
                        taskSource.SetSuccess();
                        taskSource.SetResult(dataObject);
                    }
                    else
                    {
                        Logger.LogWarning(string.Format("Do NOT find object on Parse, ClassName: {0}, UserName: {1}.", className, value));
                        taskSource.SetResult(null);
                    }
                });
        }
        catch (Exception ex)
        {
            Logger.LogError("GetParseObjectAsync failed, exception: " + ex.StackTrace);
        }
        return taskSource.Task;
    }

    /// <summary>
    /// Updates an existing row of the object's class with all of its entries and, on success,
    /// writes the server's updatedAt back into the same object. Each failure inside the callback
    /// also resolves to the unchanged object, but without SetSuccess.
    /// </summary>
    public MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject)
    {
        var taskSource = new MyTaskCompletionSource<DataObject>();
        try
        {
            if (dataObject != null && dataObject.ObjectId != null)
            {
                Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI");

                var url = ParseRestHelper.classURL + "/" + dataObject.ClassName + "/" + dataObject.ObjectId;
                // The entries are copied, so the session token added next goes with the request
                // without being stored in the caller's object.
                var parameters = dataObject.ToDictionary(o => o.Key, o => o.Value);
                parameters["SessionToken"] = sessionToken;

                ParseRestHelper.CallParseRestAPI(url, parameters, "PUT",
                    (string t) =>
                    {
                        if (string.IsNullOrEmpty(t))
                        {
                            Logger.LogError("SaveParseObjectAsync failed.");
                            taskSource.SetResult(dataObject);
                            return;
                        }
                        var resultObject = new object();
                        try
                        {
                            // The reply wraps the real payload as a JSON string under "result".
                            resultObject = Json.Deserialize(ParseHelper.getDataValueForKey(Json.Deserialize(t) as Dictionary<string, object>, "result"));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(ex);
                            taskSource.SetResult(dataObject);
                            return;
                        }

                        var resultDict = resultObject as Dictionary<string, object>;
                        DateTime updatedAt;
                        // A reply without updatedAt, such as an error, is a failed save.
                        if (resultDict == null || !DateTime.TryParse(ParseHelper.getDataValueForKey(resultDict, "updatedAt"), out updatedAt))
                        {
                            Logger.LogError("Failed to Deserialize in ParseRestSdkHelper:SaveParseObjectAsync");
                            taskSource.SetResult(dataObject);
                            return;
                        }
                        // The server's time replaces any earlier updatedAt entry, so later reads
                        // of the object see when it was saved.
                        dataObject.Remove("updatedAt");
                        dataObject.Add("updatedAt", updatedAt);
                        taskSource.SetSuccess();
                        taskSource.SetResult(dataObject);
                    });
            }
            else
            {
                // With no ObjectId there is no row to update, so the save fails at once.
                taskSource.SetResult(dataObject);
            }
        }
        catch (Exception ex)
        {
            Logger.LogError("SaveParseObjectAsync failed, exception: " + ex);
        }
        return taskSource.Task;
    }
    #endregion

    #region Data Query API

    /// <summary>
    /// Lists open HelpMeEarn requests sent by any of the given friends to this player or to
    /// everyone, newest first, at most 50.
    /// </summary>
    public MyTask<List<DataObject>> GetHelpMeListAsync(bool isNewUser, string[] allFriendIds)
    {
        Logger.Log("GetHelpMeListAsync");
        // For a new user, rows whose To holds the player's full name also match, beside the id and
        // "All".
        var toUserIds = isNewUser ? new[] { FacebookUserProfile.ID, FacebookUserProfile.UserFullName, "All" } : new[] { FacebookUserProfile.ID, "All" };
        var fromUserIds = "[";
        foreach (var id in allFriendIds)
        {
            fromUserIds = fromUserIds + "\"" + id + "\", ";
        }
        // Builds a JSON array. Ids a and b give ["a", "b", and cutting the trailing ", " leaves
        // ["a", "b"]. With no friends the string is just "[" of length 1, so nothing is cut and
        // the result is [].
        fromUserIds = (fromUserIds.Length > 1 ? fromUserIds.Substring(0, fromUserIds.Length - 2) : fromUserIds) + "]";
        var toUserIdsStr = "[";
        foreach (var id in toUserIds)
        {
            toUserIdsStr = toUserIdsStr + "\"" + id + "\", ";
        }
        // toUserIds always has at least two entries, so there is always a trailing separator to
        // cut.
        toUserIdsStr = toUserIdsStr.Substring(0, toUserIdsStr.Length - 2) + "]";
        // order and limit are query parameters of their own, beside the escaped where JSON. Type
        // is sent as the number 1, as it is saved.
        var paramString = "where=" + WWW.EscapeURL("{\"From\":{\"$in\":"+fromUserIds+"}, \"To\":{\"$in\":"+ toUserIdsStr + "}, \"Type\":" + (int)DynamicInfoType.HelpMeEarn + ", \"Done\":false}") + "&order=-updatedAt&limit=" + 50;
        return GetDataFromQueryAsync(typeof(DynamicInfo).Name, paramString);
    }

    /// <summary>
    /// Lists HelpMeEarn and HelpedMeEarn rows sent by facebookId to this player or to everyone,
    /// newest first, at most 50.
    /// </summary>
    public MyTask<List<DataObject>> GetDynamicInfosAsync(string facebookId)
    {
        Logger.Log("GetDynamicInfosAsync");
        var toUserIds = new[] { FacebookUserProfile.ID, "All" };
        var typeIds = new[] { (int)DynamicInfoType.HelpMeEarn, (int)DynamicInfoType.HelpedMeEarn };
        var typeIdsStr = "[";
        foreach (var typeId in typeIds)
        {
            // Type ids are numbers, as they are saved.
            typeIdsStr = typeIdsStr + typeId + ", ";
        }
        // Two type ids give "[n, m, ", which is cut to "[n, m]"; the array is fixed, so the cut
        // never meets an empty list.
        typeIdsStr = typeIdsStr.Substring(0, typeIdsStr.Length - 2) + "]";
        var toUserIdsStr = "[";
        foreach (var id in toUserIds)
        {
            toUserIdsStr = toUserIdsStr + "\"" + id + "\", ";
        }
        toUserIdsStr = toUserIdsStr.Substring(0, toUserIdsStr.Length - 2) + "]";
        // facebookId is quoted as an exact match on From, while To and Type are matched against
        // $in lists.
        var paramString = "where=" + WWW.EscapeURL("{\"To\":{\"$in\":"+ toUserIdsStr + "}, \"Type\":{\"$in\":"+typeIdsStr+"}, \"From\":\"" + facebookId + "\"}") + "&order=-updatedAt&limit=" + 50;
        return GetDataFromQueryAsync(typeof(DynamicInfo).Name, paramString);
    }

    /// <summary>
    /// Fetches the UserInfo rows whose FacebookID is in friendIds, newest first, with no limit in
    /// the query.
    /// </summary>
    public MyTask<List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds)
    {
        Logger.Log("GetFriendUserInfoListAsync");
        var friendIdsStr = "[";
        foreach (var id in friendIds)
        {
            friendIdsStr = friendIdsStr + "\"" + id + "\", ";
        }
        // As in GetHelpMeListAsync, an empty friend list yields [] rather than losing the opening
        // bracket.
        friendIdsStr = (friendIdsStr.Length > 1 ? friendIdsStr.Substring(0, friendIdsStr.Length - 2) : friendIdsStr) + "]";
        var paramString = "where=" + WWW.EscapeURL("{\"FacebookID\":{\"$in\":" + friendIdsStr + "}}") + "&order=-updatedAt";
        // The players' cards are the rows of UserInfo.
        return GetDataFromQueryAsync(typeof(UserInfo).Name, paramString);
    }

	public MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync()
	{
        Logger.Log("GetAllLimitedTimeOffersAsync");
        // With an empty query the URL ends in "?", so no where filter, order or limit is sent.
        return GetDataFromQueryAsync(Constants.LimitedTimeOffersClassName, string.Empty);
	}

    /// <summary>
    /// The shared GET behind the list queries. It sends no session token, unwraps "results" from
    /// the payload under "result" and converts typed columns. It resolves to a list of DataObjects,
    /// or to null when the reply fails, cannot be parsed, or matches no rows.
    /// </summary>
    private MyTask<List<DataObject>> GetDataFromQueryAsync(string className, string query)
    {
        var taskSource = new MyTaskCompletionSource<List<DataObject>>();
        try
        {
            Logger.Log("Start to call ParseRestHelper.Instance.CallParseRestAPI, className: " + className);
            var headers = new Dictionary<string, object>();
            // Each caller escapes the values of its query, so "=" and "&" reach the service as they are.
            var url = ParseRestHelper.classURL + "/" + className + "?" + query;
            ParseRestHelper.CallParseRestAPI(url, headers, "GET",
                (string t) =>
                {
                    if (string.IsNullOrEmpty(t) || CheckErrorForResult(t))
                    {
                        taskSource.SetResult(null);
                        return;
                    }
                    try
                    {
                        Logger.LogVerbose("parseRestHelperInstance.CallParseRestAPI completed. The result is: " + t);
                        var resultObj = Json.Deserialize(t) as Dictionary<string, object>;
                        var result = ParseHelper.getDataValueForKey(resultObj, "result");
                        resultObj = Json.Deserialize(result) as Dictionary<string, object>;
                        // A payload without "results", or one that did not parse, throws here, and
                        // the catch below resolves the task to null.
                        var results = resultObj["results"] as List<object>;

                        var dataDicts = new List<Dictionary<string, object>>();

                        foreach (var obj in results)
                        {
                            dataDicts.Add(obj as Dictionary<string, object>);
                        }

                        // SetSuccess comes before the empty check, so a query with no matches is a
                        // success with a null result, whereas failures never call it.
                        taskSource.SetSuccess();
                        if (!dataDicts.Any())
                        {
                            taskSource.SetResult(null);
                        }
                        else
                        {
                            var dataObjects = new List<DataObject>();
                            foreach (var datadict in dataDicts)
                            {
                                // Date and File columns are flattened in place before each row
                                // becomes a DataObject.
                                DealWithSpecialType(datadict);
                                dataObjects.Add(new DataObject(className, datadict));
                            }
                            taskSource.SetResult(dataObjects);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("GetDataFromQueryAsync in ParseRestSdkHelper failed, exception: " + ex + "\nresult: " + t);
                        taskSource.SetResult(null);
                    }
                });
        }
        catch (Exception ex)
        {
            Logger.LogError("GetParseObjectAsync failed, exception: " + ex.StackTrace);
        }

        return taskSource.Task;
    }

    /// <summary>
    /// Replaces typed column values in place. A Date dictionary becomes a DateTime parsed from
    /// "iso", a File dictionary becomes its "url" string, and all other values, including other
    /// __type kinds, stay as they are.
    /// </summary>
    private static void DealWithSpecialType(Dictionary<string, object> data)
    {
        Logger.Log("Start DealWithSpecialType");
        // The loop runs over a copy so it never enumerates the dictionary it assigns into.
        var copydata = new Dictionary<string, object>(data);
        foreach (var column in copydata)
        {
            if (column.Value as Dictionary<string, object> == null)
                continue;

            if (!((Dictionary<string, object>)column.Value).ContainsKey("__type"))
                continue;

            if (((Dictionary<string, object>)column.Value)["__type"].Equals("Date"))
            {
                var datetimestr = ((Dictionary<string, object>)column.Value)["iso"].ToString();
                // DateTime.Parse converts an "iso" text ending in Z to local time, so a stored
                // 12:30 UTC reads back as 14:30 on a UTC+2 device.
                var datetobj = DateTime.Parse(datetimestr);
                data[column.Key] = datetobj;
            }
            else if (((Dictionary<string, object>) column.Value)["__type"].Equals("File"))
            {
                var fileurl = ((Dictionary<string, object>)column.Value)["url"].ToString();
                data[column.Key] = fileurl;
            }
        }
        Logger.Log("Complete DealWithSpecialType");
    }

    /// <summary>
    /// Returns true for an empty reply, a reply that is not JSON, or a top-level "error" field.
    /// </summary>
    private static bool CheckErrorForResult(string result)
    {
        Logger.Log("CheckError for result: " + result);
        var status = false;
        if (!string.IsNullOrEmpty(result))
        {
            try
            {
                // LitJson reports malformed text with a JsonException, which the catch below turns
                // into an error result.
                var resultObj = JsonMapper.ToObject<Dictionary<string, object>>(result);
                var error = ParseHelper.getDataValueForKey(resultObj, "error");
                if (!string.IsNullOrEmpty(error))
                {
                    Logger.LogError("CheckError, error: " + error);
                    status = true;
                }
            }
            catch (JsonException e)
            {
                Logger.LogError("CheckError, the reply is not JSON: " + e.Message);
                status = true;
            }
        }else
        {
            status = true;
        }
        return status;
    }

    #endregion
}
