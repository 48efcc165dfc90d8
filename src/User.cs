/*
 * Holds the player's session as static state: login through Facebook and then Parse, logout, the
 * lazily created Slots, and friend data fetched once the Facebook friend list arrives. LoginAsync
 * subscribes OnFacebookEvent, which starts StartGetHelpMeList and StartGetFriendUserInfoList.
 * These fill HelpMeList and FriendUserInfoList, set their got flags and call the registered
 * callback. A callback registered after a fetch is replayed at once from the stored list, so
 * registration and fetch may finish in either order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// User.
/// </summary>
public class User
{
    /// <summary>
    /// Backing field for Slots; InitSlots also writes it directly.
    /// </summary>
    private static Slots mSlots;
    public static bool IsHelpMeListShown = false;
    public static List<DynamicInfo> HelpMeList = new List<DynamicInfo>();
    public static List<UserInfo> FriendUserInfoList = new List<UserInfo>();

    /// <summary>
    /// Gets a value indicating whether this instance is logined.
    /// </summary>
    /// <value><c>true</c> if this instance is logined; otherwise, <c>false</c>.</value>
    public static bool IsLogined { get; private set; }


    /// <summary>
    /// Gets or sets the slots.
    /// </summary>
    /// <value>The slots.</value>
    public static Slots Slots
    {
        // Created on first read, with the return rate chosen by InitSlots.
        get
        {
            if(mSlots == null)
            {
                mSlots = InitSlots();
            }
            return mSlots;
        }
        set
        {
            mSlots = value;
        }
    }

    /// <summary>
    /// Gets the local user account.
    /// </summary>
    /// <value>The local user account.</value>
    public static LocalUserAccount LocalUserAccount { get; private set; }

	/// <summary>
	/// Logins the user async.
	/// </summary>
	/// <returns><c>true</c>, if the login succeeded, <c>false</c> otherwise.</returns>
    public static MyTask<bool> LoginAsync()
    {
        MyTaskCompletionSource<bool> taskSource = new MyTaskCompletionSource<bool>();

        // Removing before adding keeps exactly one subscription from this method, even when
        // LoginAsync runs more than once.
        NetworkingHelper.OnNetworkingEvent -= OnFacebookEvent;
        NetworkingHelper.OnNetworkingEvent += OnFacebookEvent;
        FacebookHelper.LoginFacebook((isLogined) =>
            {
                if (isLogined)
                {
                    FunnelHelper.CreateGAFunnelEvent("LoginFB:Complete", true);
                    Logger.LogVerbose("AccessToken: " + FacebookUserProfile.AccessToken);
                    Logger.SetUserAccessToken(FacebookUserProfile.AccessToken);
					RestHelper.Instance.UpdateLoadingSceneUserInfo();
                    // The task resolves true only inside this callback, after the Parse login; a
                    // failed Facebook login resolves false right away.
                    ParseHelper.LoginParse(() =>
                        {
                            // IsLogined is already true when the result is delivered, and the
                            // post-login setup runs afterwards.
                            IsLogined = true;
                            taskSource.SetResult(true);
                            AfterUserLoginProcessing();
                        });
                }
                else
                {
                    taskSource.SetResult(false);
                }
            });
        return taskSource.Task;
    }

    public static void Logout()
    {
        Logger.Log("User Logout");
        // The flags and lists are reset below so the next login's fetches start from empty lists
        // and a replayed callback does not see the previous account's data.
        IsLogined = false;
        FacebookHelper.LogoutFacebook();
        ParseHelper.LogoutParse();
        LocalUserAccount.GetInstance().SwitchAccount();
        GamePlayer.UpdateSlotsUIData();
        LimitedTimeOfferManager.StartGetLimitedTimeOffer();
        // The slot return rate is chosen again because the experience grade may differ after
        // switching accounts.
        InitSlots();
        IsHelpMeListShown = false;
        mIsHelpMeListGot = false;
        HelpMeList.Clear();
        mIsFriendUserInfoListGot = false;
        FriendUserInfoList.Clear();
    }

    /// <summary>
    /// Runs once the Parse login callback fires. It initialises the game player, checks for a deep
    /// link, records new users, registers the device on mobile, reports the login to the loading
    /// record and starts fetching limited-time offers.
    /// </summary>
    private static void AfterUserLoginProcessing()
    {
        Logger.Log("User:AfterUserLoginProcessing");
        GamePlayer.InitInstance();
        Logger.LogVerbose("Check deep link after user login!");
        FacebookHelper.GetDeepLink();
        
        if (LocalUserAccount.GetInstance().IsNewUser)
        {
            UserPostHelper.Create_GA_NewUserHistoryObject(FacebookUserProfile.ID, FacebookUserProfile.UserFullName, FacebookUserProfile.Gender, FacebookUserProfile.PictureUrl);
        }

        // Device registration with the push hardware ID happens only on Android and iOS players.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DeviceHelper.CreateUpdateRemoteDevice(PushwooshNotificationService.hwid, null, null, FacebookUserProfile.ID);
            Debug.Log("the device info updated in parse with facebook info");
        }

        Dictionary<string, object> userInfoData = new Dictionary<string, object>();
        userInfoData.Add("IsNewFacebookUser", LocalUserAccount.GetInstance().IsNewUser);
        userInfoData.Add("IsParseLogined", true);
		RestHelper.Instance.UpdateLoadingSceneRestRecord(userInfoData, null);

        Logger.LogVerbose(string.Format("This is a {0} user! FacebookID: {1}\nParseUserName: {2}", 
            LocalUserAccount.GetInstance().IsNewUser ? "new" : "old", FacebookUserProfile.ID, LocalUserAccount.GetInstance().username));

        LimitedTimeOfferManager.StartGetLimitedTimeOffer();
    }

    /// <summary>
    /// Grade 0 or 1 gets Rate200 and any higher grade gets Rate80; with no ExperienceManager
    /// instance the rate is Rate80. The method assigns mSlots as well as returning it.
    /// </summary>
    private static Slots InitSlots()
    {
        //Rate of new user.
        if (ExperienceManager.Instance != null && ExperienceManager.Instance.GetCurrentGrade() <= 1)
            mSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate200);
        else
            mSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate80);

        return mSlots;
    }

    /// <summary>
    /// A friend-list event starts both friend-data fetches, and a profile event triggers
    /// ParseHelper.UpdateMyUserInfo; other events are ignored.
    /// </summary>
    private static void OnFacebookEvent(NetworkingEvent facebookEvent)
    {
        switch (facebookEvent)
        {
            case NetworkingEvent.FB_GetFriendListSuccess:
                string[] allFriendIds = FacebookUserProfile.FriendList.Select(f => f.UserID).ToArray();
				// A player with no friends starts neither fetch.
				if (allFriendIds.Length != 0)
				{
					StartGetHelpMeList(allFriendIds);
                    StartGetFriendUserInfoList(allFriendIds);
				}
                break;

            case NetworkingEvent.FB_GetUserProfileSuccess:
				ParseHelper.UpdateMyUserInfo();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Resolves with the picture texture stored on disk for facebookId, or with null when the file
    /// is missing; the web player always gets null. When the file exists, the task completes only
    /// when the resource's local load callback fires.
    /// </summary>
    public MyTask<Texture2D> LoadPictureFromLocalDiskAsync(string facebookId)
    {
        MyTaskCompletionSource<Texture2D> getPictureTask = new MyTaskCompletionSource<Texture2D>();

        if (!Global.IsWebPlayer)
        {
            //change picture to local file
            Resource resource = ResourcesManager.Instance.AddOrGetResource(facebookId + ".png", Resource.Type.Remote);
            if (DataAccess.Exists(resource.ResourceLocalFilePath))
            {
                // The callback is attached before the load starts so its firing is not missed.
                resource.OnLocalResourceLoaded = (www) =>
                {
                    getPictureTask.SetResult(www.texture);
                };
                ResourcesManager.Instance.DownloadResourceFromLocalDisk(resource);
            }
            else
            {
                getPictureTask.SetResult(null);
            }
        }
        else
        {
            getPictureTask.SetResult(null);
        }

        return getPictureTask.Task;
    }

    /// <summary>
    /// Set by the first successful help-me fetch; it lets a later callback registration be served
    /// from HelpMeList.
    /// </summary>
    static bool mIsHelpMeListGot = false;
    static Action<List<DynamicInfo>> mOnHelpMeListGot;
    /// <summary>
    /// Only one callback is kept, and a new registration replaces the previous one. It is invoked
    /// at once only if the list was already fetched and at least one entry is not Done.
    /// </summary>
    public static void SetOnHelpMeListGotCallback(Action<List<DynamicInfo>> onHelpMeListGot)
    {
        mOnHelpMeListGot = onHelpMeListGot;
        if (mIsHelpMeListGot && onHelpMeListGot != null)
        {
            if (HelpMeList.Any(info => !info.Done))
            {
                onHelpMeListGot(HelpMeList);
            }
        }
    }

    static bool mIsFriendUserInfoListGot = false;
    static Action<List<UserInfo>> mOnFriendUserInfoListGot;
    /// <summary>
    /// Uses the same replay rule as the help-me callback, but is invoked even when the list is
    /// empty.
    /// </summary>
    public static void SetOnFriendUserInfoListGot(Action<List<UserInfo>> onFriendUserInfoGot)
    {
        mOnFriendUserInfoListGot = onFriendUserInfoGot;
        if (mIsFriendUserInfoListGot && onFriendUserInfoGot != null)
        {
            onFriendUserInfoGot(FriendUserInfoList);
        }
    }

    /// <summary>
    /// Retries by calling itself whenever the fetch fails, with no delay or attempt limit.
    /// </summary>
    public static void StartGetFriendDynamicInfoList(UserInfo userInfo)
    {
        userInfo.GetDynamicInfosAsync().ContinueWith(t =>
        {
            if (!t.IsSuccess)
            {
                StartGetFriendDynamicInfoList(userInfo);
            }
        });
    }

    public static void StartGetFriendUserInfoList(string[] allFriendIds)
    {
        Logger.Log("GetFriendUserInfoList, allFriendIds: " + string.Join(",", allFriendIds));
        if (allFriendIds == null || allFriendIds.Length == 0)
        {
            Logger.LogWarning("allFriendIds is null or length is 0 when StartGetHelpMeEarnedDynamicInfos");
            return;
        }

        ParseHelper.GetFriendUserInfoListAsync(allFriendIds).ContinueWith(t =>
        {
            if (t.IsSuccess)
            {
                if (t.Result != null && t.Result.Any())
                {
                    var list = t.Result;
                    foreach(var friend in list)
                    {
                        UserInfo userInfo = UserObject<UserInfo>.GetUserObject(friend);
                        // Results are appended; the list is cleared only by Logout.
                        FriendUserInfoList.Add(userInfo);
                        // Each friend's dynamic infos are fetched separately, each with its own
                        // retry loop.
                        StartGetFriendDynamicInfoList(userInfo);
                    }
                    Logger.LogVerbose("StartGetHelpMeList successfully, got mHelpMeList");
				}
				else
				{
                    Logger.Log("There is no friend in HelpMeList.");
				}
                // Set even when no rows came back, so later registrations still receive the empty
                // list.
                mIsFriendUserInfoListGot = true;
                if (mOnFriendUserInfoListGot != null)
                {
                    mOnFriendUserInfoListGot(FriendUserInfoList);
                }
            }
            else
            {
                // On failure the whole request is retried immediately, without a limit.
                StartGetFriendUserInfoList(allFriendIds);
            }
        });
    }
	
	public static void StartGetHelpMeList(string[] allFriendIds)
	{
		Logger.Log("StartGetHelpMeList, allFriendIds: " + string.Join(",", allFriendIds));
		if (allFriendIds == null || allFriendIds.Length == 0)
		{
			Logger.LogWarning("allFriendIds is null or length is 0 when StartGetHelpMeEarnedDynamicInfos");
			return;
		}

		ParseHelper.GetHelpMeListAsync(allFriendIds).ContinueWith(t =>
		{
			if (t.IsSuccess)
			{
				if (t.Result != null && t.Result.Any())
				{
                    var helpMeList = t.Result;
                    foreach (var friend in helpMeList)
					{
						DynamicInfo info = UserObject<DynamicInfo>.GetUserObject(friend);
                        HelpMeList.Add(info);
					}
					Logger.LogVerbose("StartGetHelpMeList successfully, got mHelpMeList");
				}
				else 
				{
                    Logger.Log("There is no friend in HelpMeList.");
                }
                mIsHelpMeListGot = true;
                if(mOnHelpMeListGot != null)
                {
                    // The callback fires only when some entry is still open, that is, Done is
                    // false.
                    if(HelpMeList.Any(info => !info.Done))
                    {
                        mOnHelpMeListGot(HelpMeList);
                    }
                }
                // For a new user, every fetched entry, including those matched through the full
                // name or "All", is re-addressed to the player's Facebook ID and saved without
                // waiting for the save to finish.
                if (LocalUserAccount.GetInstance().IsNewUser)
				{
					foreach (var info in HelpMeList)
					{
						info.To = FacebookUserProfile.ID;
						info.SaveAsync();
					}
				}
			}
			else
			{
                StartGetHelpMeList(allFriendIds);
			}
		});
	}
}
