/*
 * Static front over an IParseHelper, created as ParseUnitySdkHelper on first use, through which
 * the data calls pass. LoginParse logs in with the Facebook profile. On success it runs the
 * callback, then AfterParseLoginedProcessing sets up the local account and starts its sync loop.
 * On failure it tries again after 5 seconds. While mIsParseLogined is set, LoginParse only runs
 * the callback, until LogoutParse clears the flag. A reflection check for DateTime members and
 * dictionary lookups that return null or empty instead of throwing complete it.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// 对IParseHelper进一步进行封装，与具体的App无关，能够适用于不同的App使用。
/// </summary>
public class ParseHelper
{
    /// <summary>
    /// Parse SDK helper instance.
    /// </summary>
    private static IParseHelper mInstance;
    /// <summary>
    /// Set only after a successful login and cleared only by LogoutParse.
    /// </summary>
    private static bool mIsParseLogined;
    private static UserAccount mRemoteUserAccount;
    private static Action mOnParseLogined;
    /// <summary>
    /// 使用Parse官方的Unity SDK接入Parse。
    /// </summary>
    private static IParseHelper Instance
    {
        get
        {
            // Created on first use and kept for later calls.
            if (mInstance == null)
            {
                Logger.Log("mInstance = ParseUnitySdkHelper");
                mInstance = new ParseUnitySdkHelper();
            }
            return mInstance;
        }
    }
    
    /// <summary>
    /// 登录Parse账号。
    /// </summary>
    /// <param name="facebookId"></param>
    /// <param name="accessToken"></param>
    /// <param name="accessTokenExpiresAt"></param>
    /// <returns></returns>
    public static MyTask<UserAccount> LoginParseAsync(string facebookId, string accessToken, DateTime accessTokenExpiresAt)
    {
        Logger.Log("LoginParseAsync");
        return Instance.LoginParseAsync(facebookId, accessToken, accessTokenExpiresAt);
    }
    /// <summary>
    /// 登出Parse账号。
    /// </summary>
    public static void LogoutParse()
    {
        Logger.Log("LogoutParse");
        Instance.LogoutParse();
        // Cleared so the next LoginParse goes to the server again.
        mIsParseLogined = false;
    }
    /// <summary>
    /// 查询远程UserAccount。
    /// </summary>
    /// <returns></returns>
    public static MyTask<UserAccount> GetRemoteUserAsync()
    {
        Logger.Log("GetRemoteUserAsync");
        return Instance.GetRemoteUserAsync();
    }
    /// <summary>
    /// 保存UserAccount到远程服务器。
    /// </summary>
    /// <param name="userAccount"></param>
    /// <returns></returns>
    public static MyTask<bool> SaveRemoteUserAsync(UserAccount userAccount)
    {
        Logger.Log("SaveRemoteUserAsync");
        return Instance.SaveRemoteUserAsync(userAccount);
    }

    /// <summary>
    /// 登入Parse账号，异步操作。
    /// </summary>
    /// <param name="onLogined"></param>
    public static void LoginParse(Action onLogined)
    {
        Logger.Log("LoginParse(Action onLogined)");

        // Once logged in, no network call is made and only the callback runs.
        if (mIsParseLogined == false)
        {
            Logger.LogVerbose("FacebookUserProfile.ID: " + FacebookUserProfile.ID
                + "\nFacebookUserProfile.AccessTokenExpiresAt: " + FacebookUserProfile.AccessTokenExpiresAt);

            LoginParseAsync(FacebookUserProfile.ID, FacebookUserProfile.AccessToken, FacebookUserProfile.AccessTokenExpiresAt).ContinueWith(
                (task) =>
                {
                    if (task.IsSuccess)
                    {
                        Logger.LogVerbose("set mIsParseLogined = true");
                        // The flag is set before the callback, so a LoginParse call made from
                        // inside it only runs its own callback.
                        mIsParseLogined = true;

                        if (onLogined != null)
                        {
                            Logger.LogVerbose("call onLogined() action after LoginParseAsync");
                            onLogined();
                        }
                        else
                        {
                            Logger.LogVerbose("onLogined == null");
                        }

                        var remoteUserAccount = task.Result;
                        // Runs after the callback; it needs the account the server returned at
                        // login.
                        AfterParseLoginedProcessing(remoteUserAccount);
                    }
                    else
                    {
                        Logger.LogVerbose("LoginParse failed. \ttask.IsSuccess is false");
                        // Tried again after a pause, on a task that outlives scene loads.
                        TaskManager.CreateTask(RetryLoginParse()).Start();
                    }
                });
        }
        else
        {
            if (onLogined != null)
            {
                onLogined();
            }
        }

        // Waits 5 seconds, then calls LoginParse again with the same callback, repeating until a
        // login succeeds.
        IEnumerator RetryLoginParse()
        {
            yield return new UnityEngine.WaitForSeconds(5);
            LoginParse(onLogined);
        }
    }
    /// <summary>
    /// 通过好友的Facebook ID获取好友的个人信息。
    /// </summary>
    /// <param name="friendIds"></param>
    /// <returns></returns>
    public static MyTask<List<DataObject>> GetFriendUserInfoListAsync(string[] friendIds)
    {
        return Instance.GetFriendUserInfoListAsync(friendIds);
    }
    /// <summary>
    /// 获取相应的DataObject值
    /// </summary>
    /// <param name="className"></param>
    /// <param name="key"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static MyTask<DataObject> GetParseObjectAsync(string className, string key, string value)
    {
        return Instance.GetParseObjectAsync(className, key, value);
    }
    /// <summary>
    /// 往远程服务器保存DataObject数据。
    /// </summary>
    /// <param name="dataObject"></param>
    /// <returns></returns>
    public static MyTask<DataObject> SaveParseObjectAsync(DataObject dataObject)
    {
        return Instance.SaveParseObjectAsync(dataObject);
    }
    /// <summary>
    /// 获取帮助你的人列表。
    /// </summary>
    /// <param name="allFriendIds"></param>
    /// <returns></returns>
    public static MyTask<List<DataObject>> GetHelpMeListAsync(string[] allFriendIds)
    {
        // Passes whether the local account is new; GetInstance loads that account if it is not yet
        // in memory.
        return Instance.GetHelpMeListAsync(LocalUserAccount.GetInstance().IsNewUser, allFriendIds);
    }
    /// <summary>
    /// 获取DynamicInfo值
    /// </summary>
    /// <param name="facebookId"></param>
    /// <returns></returns>
    public static MyTask<List<DataObject>> GetDynamicInfosAsync(string facebookId)
    {
        return Instance.GetDynamicInfosAsync(facebookId);
    }
    /// <summary>
    /// 获取所有限时优惠。
    /// </summary>
    /// <returns></returns>
    public static MyTask<List<DataObject>> GetAllLimitedTimeOffersAsync()
    {
        return Instance.GetAllLimitedTimeOffersAsync();
    }

    /// <summary>
    /// 更新Parse保存的玩家数据
    /// </summary>
    public static void UpdateMyUserInfo()
    {
        Logger.Log("UpdateMyUserInfo");

        // Built from the current Facebook profile as it stands, empty values included.
        var userInfo = new UserInfo
        {
            FacebookID = FacebookUserProfile.ID,
            Gender = FacebookUserProfile.Gender,
            UserFullName = FacebookUserProfile.UserFullName
        };
        userInfo.Save();
    }

    #region Parse Helper

    /// <summary>
    /// 登录Parse后需要做额外处理一些事情。
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    public static void AfterParseLoginedProcessing(UserAccount remoteUserAccount)
    {
        Logger.LogVerbose("AfterParseLoginedProcessing");

        // Must precede the sync start: it moves the device account's deltas into this account and
        // sets its username. The remote account passed to the loop lets its first round skip the
        // fetch.
        LocalUserAccount.InitLocalUserAccount(remoteUserAccount);
        LocalUserAccount.GetInstance().StartSyncLocalUserAccountService(remoteUserAccount);
    }

    /// <summary>
    /// Looks for a public field first and a property only when no field matches; returns false when
    /// neither exists or the type is not DateTime.
    /// </summary>
    public static bool IsDateTimeType(UserAccount objectClass, string memberName)
    {
        var isDateTimeType = false;

        var fieldInfo = objectClass.GetType().GetField(memberName);
        if (fieldInfo != null)
        {
            if (fieldInfo.FieldType == typeof(DateTime))
            {
                isDateTimeType = true;
            }
        }
        else
        {
            var propertyInfo = objectClass.GetType().GetProperty(memberName);
            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType == typeof(DateTime))
                {
                    isDateTimeType = true;
                }
            }
        }

        return isDateTimeType;
    }

    /// <summary>
    /// A missing key gives null, and so does a stored null; an exception, such as from a null
    /// dictionary or key, also gives null.
    /// </summary>
    public static object getObjectValueForKey(Dictionary<string, object> dict, string key)
    {
        try
        {
            object obj;
            if (dict.TryGetValue(key, out obj))
            {
                return obj;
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
    /// <summary>
    /// A missing key gives an empty string; a stored null makes ToString throw, which is caught and
    /// also gives an empty string.
    /// </summary>
    public static string getDataValueForKey(Dictionary<string, object> dict, string key)
    {
        try
        {
            object obj;
            if (dict.TryGetValue(key, out obj))
            {
                return obj.ToString();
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

    #endregion Parse Helper
}
