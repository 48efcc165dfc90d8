/*
 * Adapts the Parse SDK to the game's MyTask results, turning ParseUser and ParseObject data into
 * UserAccount and DataObject values. The async methods resolve a MyTaskCompletionSource, either at
 * once when a precondition fails or from the ContinueWith of a Parse call. Most of those
 * continuations first move to the main thread through ExecuteTimer.ExecuteInMainThread. Account
 * data moves between UserAccount and ParseUser.CurrentUser through a JSON round trip keyed by
 * UserAccount's field names. The query builders share GetDataFromQueryAsync, which converts each
 * row with ConvertToDataObject so ParseFile values arrive as URL strings.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;
using Parse;
using LitJson;
using Facebook.MiniJSON;

/// <summary>
/// Parse unity sdk helper.
/// </summary>
public class ParseUnitySdkHelper : IParseHelper
{
    /// <summary>
    /// Logins the parse async.
    /// </summary>
    /// <returns>The parse async.</returns>
    /// <param name="facebookId">Facebook identifier.</param>
    /// <param name="accessToken">Access token.</param>
    /// <param name="accessTokenExpiresAt">Access token expires time.</param>
    public MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {
        // Logs into Parse with Facebook credentials and resolves with the matching UserAccount,
        // marked as Facebook-logged-in, or with null on any failure. The caller gets this task
        // back before Parse answers.
        MyTaskCompletionSource<UserAccount> taskSource = new MyTaskCompletionSource<UserAccount>();

        ParseFacebookUtils.LogInAsync(facebookId, accessToken, accessTokenExpiresAt).ContinueWith(OnParseFacebookUtilsLogInCompleted);
        return taskSource.Task;

        void OnParseFacebookUtilsLogInCompleted(Task<ParseUser> t)
        {
            // The completion source is resolved from the main thread, not from the Parse
            // continuation's thread.
            ExecuteTimer.ExecuteInMainThread(() =>
            {
                // Only a task that ran to completion without being cancelled or faulted counts as
                // a login; every other outcome resolves with null instead of throwing.
                if (t.IsCompleted && !(t.IsCanceled) && !(t.IsFaulted))
                {
                    Logger.LogVerbose("Login Parse successfully.");
                    // Success is flagged before SetResult, the same order the other methods here
                    // use when they call SetSuccess.
                    taskSource.SetSuccess();
                    UserAccount userAccount = NewUserAccount(t.Result);
                    // Equal CreatedAt and UpdatedAt means no save has touched the record since it
                    // was created, so the user is treated as new.
                    userAccount.IsNewUser = t.Result.CreatedAt == t.Result.UpdatedAt;
                    userAccount.IsFacebookLogined = true;
                    taskSource.SetResult(userAccount);
                }
                else
                {
                    // Stays empty when the task was cancelled, because a cancelled task carries no
                    // exception.
                    string exceptionInfo = string.Empty;
                    if (t.Exception != null)
                        exceptionInfo = t.Exception.ToString();
                    Logger.LogError("Login parse failed, error: " + exceptionInfo);
                    // The failure path resolves with null and never calls SetSuccess.
                    taskSource.SetResult(null);
                }
            });
        }
    }

    /// <summary>
    /// Logouts the parse.
    /// </summary>
    public void LogoutParse()
    {
        // Clears Parse's current user, so later GetRemoteUserAsync and SaveRemoteUserAsync calls
        // resolve at once with null or false.
        ParseUser.LogOut();
    }

    /// <summary>
    /// Gets the remote user info.
    /// </summary>
    /// <returns>The remote user info.</returns>
    public MyTask<UserAccount> GetRemoteUserAsync()
    {
        // Refetches the current Parse user and resolves with it as a UserAccount. Resolves with
        // null when no user is logged in, the user is not authenticated, its data is unavailable,
        // or the fetch fails.
        MyTaskCompletionSource<UserAccount> taskSource = new MyTaskCompletionSource<UserAccount>();

        // With no logged-in user, the task resolves with null at once and makes no network call.
        if (ParseUser.CurrentUser == null)
        {
            taskSource.SetResult(null);
            return taskSource.Task;
        }

        if (ParseUser.CurrentUser.IsAuthenticated && ParseUser.CurrentUser.IsDataAvailable)
        {
            // Revert drops unsaved local edits so the fetched server values are not mixed with
            // pending changes.
            ParseUser.CurrentUser.Revert();
            ParseUser.CurrentUser.FetchAsync().ContinueWith(OnParseUserFetchCompleted);
        }
        else
        {
            taskSource.SetResult(null);
            Logger.LogError("ParseUser.CurrentUser is not authenticated or data not available");
        }
        return taskSource.Task;

        void OnParseUserFetchCompleted(Task<ParseUser> t)
        {
            // An "error" field on the current user, together with its "code" field, is treated as
            // a server-side failure even when the task completed. Unlike the login path, this
            // continuation resolves the task without ExecuteInMainThread.
            if (t.IsCompleted && !(t.IsCanceled) && !(t.IsFaulted) && !ParseUser.CurrentUser.ContainsKey("error"))
            {
                taskSource.SetSuccess();
                taskSource.SetResult(NewUserAccount(t.Result));
            }
            else
            {
                taskSource.SetResult(null);
                if (ParseUser.CurrentUser.ContainsKey("error"))
                    Logger.LogError(string.Format("GetRemoteUserAsync failed, error: {0}, code: {1}", ParseUser.CurrentUser["error"], ParseUser.CurrentUser["code"]));
                else
                    Logger.LogError("GetRemoteUserAsync failed, exception: " + t.Exception);
            }
        }
    }

    /// <summary>
    /// Copies the account into ParseUser.CurrentUser, then saves only if that made the user dirty.
    /// Resolves true after a successful save or when nothing changed, and false otherwise. The copy
    /// runs before the authentication check, so fields are written locally even when false is then
    /// returned.
    /// </summary>
    public MyTask<bool> SaveRemoteUserAsync(UserAccount remoteUserAccount)
    {
        MyTaskCompletionSource<bool> taskSource = new MyTaskCompletionSource<bool>();
        
        if (ParseUser.CurrentUser == null || !SetCurrentParseUser(remoteUserAccount))
        {
            taskSource.SetResult(false);
            Logger.LogError("ParseUser.CurrentUser is null or SetCurrentParseUser failed");
            return taskSource.Task;
        }
        
        if (ParseUser.CurrentUser.IsAuthenticated && ParseUser.CurrentUser.IsDataAvailable)
        {
            Logger.Log("[IsAuthenticated = true, IsDataAvailable = true]");
            // IsDirty is true only if SetCurrentParseUser assigned a differing value or other
            // unsaved edits exist, so an unchanged account costs no request.
            if (ParseUser.CurrentUser.IsDirty)
            {
                Logger.Log("SaveRemoteUserAsync, value changed, start to save remote async");
                ParseUser.CurrentUser.SaveAsync().ContinueWith((t) =>
                {
                    ExecuteTimer.ExecuteInMainThread(() =>
                    {
                        // The same "error" field check as the fetch path, applied after the save.
                        if (t.IsCompleted && !(t.IsCanceled) && !(t.IsFaulted) && !ParseUser.CurrentUser.ContainsKey("error"))
                        {
                            taskSource.SetResult(true);
                            Logger.LogVerbose("SaveRemoteUserAsync successfully, value changed");
                        }
                        else
                        {
                            taskSource.SetResult(false);
                            if (ParseUser.CurrentUser.ContainsKey("error"))
                                Logger.LogError(string.Format("SaveRemoteUserAsync failed, error: {0}, code: {1}", ParseUser.CurrentUser["error"], ParseUser.CurrentUser["code"]));
                            else
                                Logger.LogError("SaveRemoteUserAsync failed, exception: " + t.Exception);
                        }
                    });
                });
            }
            else
            {
                Logger.LogVerbose("SaveRemoteUserAsync successfully, no value changed");
                // No request is made here; true means the remote copy already matches.
                taskSource.SetResult(true);
            }
        }
        else
        {
            taskSource.SetResult(false);
            Logger.LogError("ParseUser.CurrentUser is not authenticated or data not available");
        }
        return taskSource.Task;
    }
    
    /// <summary>
    /// Looks up the first object of className whose key field equals value. Resolves with it as a
    /// DataObject, or with null when nothing is found or the query fails.
    /// </summary>
    public MyTask<DataObject> GetParseObjectAsync(string className, string key, string value)
    {
        MyTaskCompletionSource<DataObject> taskSource = new MyTaskCompletionSource<DataObject>();
        ParseQuery<ParseObject> targetObjectQuery = ParseObject.GetQuery(className).WhereEqualTo(key, value);
        targetObjectQuery.FirstAsync().ContinueWith(t =>
            {
                ExecuteTimer.ExecuteInMainThread(() =>
                    {
                        // Any() on a ParseObject enumerates its fields, so an object with no
                        // fields is also treated as not found.
                        if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted && t.Result != null && t.Result.Any())
                        {
                            ParseObject targetObjet = t.Result;
                            Logger.Log(string.Format("Successfullly to find object on Parse, ClassName: {0}, Values: {1}", className, JsonMapper.ToJson(targetObjet)));

                            // createdAt, updatedAt and objectId are added explicitly below. Unlike
                            // ConvertToDataObject, ParseFile values are left as ParseFile here.
                            Dictionary<string, object> objectData = targetObjet.ToDictionary(obj => obj.Key, obj => obj.Value);

                            objectData.Add("createdAt", targetObjet.CreatedAt);
                            objectData.Add("updatedAt", targetObjet.UpdatedAt);
                            objectData.Add("objectId", targetObjet.ObjectId);

                            DataObject resultObject = new DataObject(className, objectData);
                            taskSource.SetSuccess();
                            taskSource.SetResult(resultObject);
                        }
                        else
                        {
                            Logger.LogWarning(string.Format("Do NOT find object on Parse, ClassName: {0}, UserName: {1}.", className, value));
                            taskSource.SetResult(null);
                        }
                    });
            });
        return taskSource.Task;
    }

    /// <summary>
    /// Saves a fresh ParseObject copy of dataObject. On success it resolves with a new DataObject
    /// read back from the saved object, now carrying objectId and timestamps; otherwise it resolves
    /// with the unchanged input and no success flag.
    /// </summary>
    public MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject)
    {
        MyTaskCompletionSource<DataObject> taskSource = new MyTaskCompletionSource<DataObject>();

        ParseObject parseObject = ConvertToParseObject(dataObject);
        parseObject.SaveAsync().ContinueWith(t =>
            {
            if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted)
                {
                    dataObject = ConvertToDataObject(parseObject);
                    taskSource.SetSuccess();
                }
            // Runs on both paths, so the task always completes and only the success flag separates
            // the cases. This continuation is not moved to the main thread.
            taskSource.SetResult(dataObject);            
            });

        return taskSource.Task;
    }
    
    /// <summary>
    /// Copies every key and the ObjectId into a new ParseObject of the same class. Because the id
    /// is carried over, saving an object that already has one targets that stored object instead of
    /// creating a new one.
    /// </summary>
    private ParseObject ConvertToParseObject(DataObject dataObject)
    {
        ParseObject parseObject = new ParseObject(dataObject.ClassName);
        foreach(var pair in dataObject)
        {
            parseObject[pair.Key] = pair.Value;
        }

        parseObject.ObjectId = dataObject.ObjectId;

        return parseObject;
    }
    
    /// <summary>
    /// Reads a ParseObject back into a DataObject: its field dictionary plus createdAt, updatedAt
    /// and objectId, with ParseFile values swapped for URL strings.
    /// </summary>
    private DataObject ConvertToDataObject(ParseObject parseObject)
    {
        Dictionary<string, object> data = parseObject.ToDictionary(obj => obj.Key, obj => obj.Value);
        data.Add("createdAt", parseObject.CreatedAt);
        data.Add("updatedAt", parseObject.UpdatedAt);
        data.Add("objectId", parseObject.ObjectId);

        DealWithSpecialType(data);

        return new DataObject(parseObject.ClassName, data);
    }
    
    private static void DealWithSpecialType(Dictionary<string, object> data)
    {
        // Iterates over a copy because assigning into data while enumerating it would invalidate
        // the enumerator.
        Dictionary<string, object> originData = new Dictionary<string, object>(data);
        foreach(KeyValuePair<string, object> pair in originData)
        {
            if(pair.Value is ParseFile)
            {
                // For example, a ParseFile field becomes its absolute URL string; every other
                // value passes through unchanged.
                data[pair.Key] = ((ParseFile)pair.Value).Url.AbsoluteUri;
            }
        }
    }

    /// <summary>
    /// Sets the current parse user.
    /// </summary>
    /// <returns><c>true</c>, if current parse user was set, <c>false</c> otherwise.</returns>
    /// <param name="userAccount">User account.</param>
    private bool SetCurrentParseUser(UserAccount userAccount)
    {
        // Copies every UserAccount field except username and password onto ParseUser.CurrentUser.
        // It serializes the account with LitJson and reads it back as a MiniJSON dictionary keyed
        // by field name. Returns false only when that dictionary cannot be produced, and writes
        // only missing or differing values.
        Logger.Log("SetCurrentParseUser");
        bool result = false;

        string jsonString = JsonMapper.ToJson(userAccount);

        var localData = Facebook.MiniJSON.Json.Deserialize(jsonString) as Dictionary<string, object>;
        if (localData == null)
        {
            Logger.Log("Deserialize json from class failed! ClassName: UserAccount");
            return false;
        }

        // The keys are copied first because the loop reassigns localData entries.
        string[] keys = new string[localData.Keys.Count];
        localData.Keys.CopyTo(keys, 0);

        foreach (var key in keys)
        {
            // The Parse username and password are never overwritten from the local account.
            if (key.Equals("username") || key.Equals("password"))
                continue;

            if (localData.ContainsKey(key))
            {
                DateTime datetimeValue;
                // DateTime fields come out of the JSON round trip as strings. They are parsed back
                // when ParseHelper.IsDateTimeType marks the field, so Parse receives a DateTime
                // again.
                if (ParseHelper.IsDateTimeType(userAccount, key) && DateTime.TryParse(localData[key].ToString(), out datetimeValue))
                {
                    localData[key] = datetimeValue;
                }

                // object.Equals compares boxed values by both type and value, so a number held in
                // a different numeric type counts as changed and is reassigned.
                if (!ParseUser.CurrentUser.ContainsKey(key) || !Equals(localData[key], ParseUser.CurrentUser[key]))
                    ParseUser.CurrentUser[key] = localData[key];
            }
        }

        result = true;
        Logger.Log("SetCurrentParseUser successfully");

        return result;
    }

    /// <summary>
    /// Builds a UserAccount that takes the Parse user's values where it has a matching key and
    /// keeps constructor defaults elsewhere. The default account is flattened to a dictionary,
    /// matching keys are overwritten, and the result is serialized and read back by LitJson.
    /// </summary>
    private UserAccount NewUserAccount(ParseUser parseUser)
    {
        UserAccount userAccount = new UserAccount();
        string userAccountJsonString = JsonMapper.ToJson(userAccount);
        Dictionary<string, object> jsonDictionary = (Dictionary<string, object>)Json.Deserialize(userAccountJsonString);

        // The keys are copied first because the loop assigns into jsonDictionary.
        string[] keys = new string[jsonDictionary.Keys.Count];
        jsonDictionary.Keys.CopyTo(keys, 0);

        foreach (string key in keys)
        {
            if (parseUser.ContainsKey(key))
                jsonDictionary[key] = parseUser[key];
        }

        try
        {
            // For example, a Parse user with only currentlevel set yields an account at that level
            // with every other field at its default. If this conversion throws, the error is
            // logged and the all-default account is returned.
            userAccount = JsonMapper.ToObject<UserAccount>(Json.Serialize(jsonDictionary));
        }
        catch (Exception e)
        {
            Logger.LogError(e);
        }
        return userAccount;
    }

    /// <summary>
    /// Gets the help me list asynchronous.
    /// </summary>
    /// <returns>The help me list asynchronous.</returns>
    /// <param name="isNewUser">If set to <c>true</c> is new user.</param>
    /// <param name="allFriendIds">All friend identifiers.</param>
    public MyTask<List<DataObject>> GetHelpMeListAsync(bool isNewUser, string[] allFriendIds)
    {
        // Queries up to 50 open HelpMeEarn DynamicInfo entries sent by any of the given friends,
        // newest update first.
        Logger.Log("GetHelpMeListAsync");
        // Matching entries may be addressed to the player's Facebook ID or to "All"; for a new
        // user, the full name also matches.
        string[] toIds = isNewUser ? new[] { FacebookUserProfile.ID, FacebookUserProfile.UserFullName, "All" } : new[] { FacebookUserProfile.ID, "All" };

        ParseQuery<ParseObject> helpMeListQuery = ParseObject.GetQuery(nameof(DynamicInfo))
                                                  .WhereContainedIn("From", allFriendIds)
                                                  .WhereContainedIn("To", toIds)
                                                  .WhereEqualTo("Type", (int)DynamicInfoType.HelpMeEarn)
                                                  .WhereEqualTo("Done", false)
                                                  .OrderByDescending("updatedAt")
                                                  .Limit(50);

        return GetDataFromQueryAsync(helpMeListQuery);
    }
    
    /// <summary>
    /// Fetches up to 50 of the newest HelpMeEarn and HelpedMeEarn entries sent by facebookId and
    /// addressed to the current player or to "All".
    /// </summary>
    public MyTask<List<DataObject>> GetDynamicInfosAsync(string facebookId)
    {
        Logger.Log("GetDynamicInfosAsync");
        ParseQuery<ParseObject> friendDynamicInfoQuery = ParseObject.GetQuery(nameof(DynamicInfo))
                                                    .WhereContainedIn("To", new[] { FacebookUserProfile.ID, "All" })
                                                    .WhereContainedIn("Type", new[] { (int)DynamicInfoType.HelpMeEarn, (int)DynamicInfoType.HelpedMeEarn })
                                                    .OrderByDescending("updatedAt")
                                                    .Limit(50)
                                                    .WhereEqualTo("From", facebookId);
        return GetDataFromQueryAsync(friendDynamicInfoQuery);
    }

    /// <summary>
    /// Fetches all UserInfo rows for the given Facebook IDs, newest first; no limit is set here.
    /// </summary>
    public MyTask<List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds)
    {
        Logger.Log("GetFriendUserInfoListAsync");
        ParseQuery<ParseObject> friendUserInfoQuery = ParseObject.GetQuery(nameof(UserInfo))
            .WhereContainedIn("FacebookID", friendIds)
            .OrderByDescending("updatedAt");
        return GetDataFromQueryAsync(friendUserInfoQuery);
    }

    /// <summary>
    /// Fetches every row of the limited-time offers class, unfiltered.
    /// </summary>
    public MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync()
    {
        Logger.Log("GetAllLimitedTimeOffersAsync");
        ParseQuery<ParseObject> getAllOfferQuery = ParseObject.GetQuery(Constants.LimitedTimeOffersClassName);
        return GetDataFromQueryAsync(getAllOfferQuery);
    }

    /// <summary>
    /// Runs a find query and converts each row with ConvertToDataObject. The task always resolves
    /// with a list: filled on success, empty when nothing matched, and empty on failure, plus
    /// SetException when an exception is available. Success must therefore be read from the success
    /// flag, not from the list.
    /// </summary>
    MyTask<List<DataObject>> GetDataFromQueryAsync(ParseQuery<ParseObject> parseQuery)
    {
        MyTaskCompletionSource<List<DataObject>> taskSource = new MyTaskCompletionSource<List<DataObject>>();
        List<DataObject> dataObjectList = new List<DataObject>();

        parseQuery.FindAsync().ContinueWith(t =>
            {
                ExecuteTimer.ExecuteInMainThread(() =>
                    {
                        if (!t.IsCanceled && !t.IsFaulted && t.IsCompleted)
                        {
                            Logger.Log("ParseUnitySdkHelper:GetAsyncFromQuery Successfullly.");
                            if (t.Result != null && t.Result.Any())
                            {
                                foreach (var result in t.Result)
                                {
                                    dataObjectList.Add(ConvertToDataObject(result));
                                }
                            }
                            else
                            {
                                Logger.Log("ParseUnitySdkHelper:GetAsyncFromQuery empty");
                            }
                            taskSource.SetSuccess();
                        }
                        else
                        {
                            Logger.Log("ParseUnitySdkHelper:GetAsyncFromQuery failed");
                            if (t.Exception != null)
                            {
                                Logger.LogError(t.Exception);
                                taskSource.SetException(t.Exception);
                            }
                        }
                        // Runs on both paths, so waiting code is always released.
                        taskSource.SetResult(dataObjectList);
                    });
            });

        return taskSource.Task;
    }
}
