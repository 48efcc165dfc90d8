/*
 * Keeps the player's account on the device as JSON, stored per username, with a list of usernames
 * whose first entry is the one loaded at start, and merges it with the server copy. Play adds to
 * the Delta fields. SyncSlotsData adds them to the server totals, and RecordSyncingDeltaData
 * snapshots the amount being sent. After a successful save, SyncDataAfterSavingToRemote subtracts
 * only that snapshot, so play during the upload carries over to the next round. One static
 * instance is shared: GetInstance loads it lazily, and InitLocalUserAccount must run after login
 * and before StartSyncLocalUserAccountService, whose loop uploads, then waits Constants.SyncPeriod
 * seconds, while mIsSyncingUserAccount keeps rounds from overlapping.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// 本地玩家账号信息。
/// 本地玩家账号信息与远程玩家账号信息的合并后的内容，才是真正的玩家账号信息。
/// </summary>
public class LocalUserAccount : UserAccount
{
    #region datas
    /// <summary>
    /// Each Delta field holds change made on this device that the server has not yet taken in;
    /// SyncSlotsData adds it to the matching server total and the field drops back by the uploaded
    /// amount only after a save succeeds.
    /// </summary>
    public int DeltaSpinedCredits;
    public int DeltaBoughtCredits;
    public int DeltaWonCredits;
    /// <summary>
    /// Bonus credits only raise totalbonuscredits; they are not added to totalcurrentcredits in
    /// SyncSlotsData.
    /// </summary>
    public int DeltaBonusCredits;
    public int DeltaFeedPuppyCredits;
    /// <summary>
    /// Free-spin credits likewise only raise totalfreespincredits and leave current credits
    /// unchanged.
    /// </summary>
    public int DeltaFreeSpinCredits;
    public int DeltaBoughtGems;
    /// <summary>
    /// Bonus gems raise both totalbonusgems and totalcurrentgems.
    /// </summary>
    public int DeltaBonusGems;
    public int DeltaCostGems;
    /// <summary>
    /// Replaced only when the Facebook profile reports a non-default time, so an unset profile
    /// value keeps the stored expiry.
    /// </summary>
    public DateTime AccessTokenExpiresAt;
    public bool IsLastLoginWithFacebook;
    public int FreeSpinSymbolCount;
    /// <summary>
    /// Access token.
    /// </summary>
    public string AccessToken = string.Empty;

    #endregion
    #region LocalUserAccount内部存储各种变量
    /// <summary>
    /// The one account held in memory; ReadLocalUserAccount replaces it, and most instance methods
    /// read or write it rather than this.
    /// </summary>
    private static LocalUserAccount mInstance;
    /// <summary>
    /// Set when a round starts and cleared only after a successful save or when the player is found
    /// logged out; the service loop waits frame by frame while it is set.
    /// </summary>
    private bool mIsSyncingUserAccount;
    /// <summary>
    /// Makes the before-save merge run once per round, so a retried save does not add the same
    /// deltas to the server totals a second time.
    /// </summary>
    private bool mIsDataSyncedBeforeSavingToRemote;
    private TaskManager.TaskState mSyncLocalUserAccountTask;
    /// <summary>
    /// Snapshot of each Delta field taken by RecordSyncingDeltaData; after a successful save these
    /// amounts, not the live fields, are subtracted.
    /// </summary>
    private int mSyncingDeltaSpinedCredits;
    private int mSyncingDeltaBoughtCredits;
    private int mSyncingDeltaWonCredits;
    private int mSyncingDeltaBonusCredits;
    private int mSyncingDeltaFeedPuppyCredits;
    private int mSyncingDeltaFreeSpinCredits;
    private int mSyncingDeltaBoughtGems;
    private int mSyncingDeltaBonusGems;
    private int mSyncingDeltaCostGems;
    #endregion
    /// <summary>
    /// 获取LocalUserAccount实例。
    /// </summary>
    /// <returns></returns>
    public static LocalUserAccount GetInstance()
    {
        // Null only before the first load; then the account at the head of the name list is read,
        // which is the device id when the list is new.
        if (mInstance == null)
        {
            // GetLocalUserAccountNameList never returns an empty list, so First does not throw
            // here.
            ReadLocalUserAccount(GetLocalUserAccountNameList().First());
        }
        return mInstance;
    }
    /// <summary>
    /// 切换LocalUserAccount为本设备的玩家账号。
    /// </summary>
    public void SwitchAccount()
    {
        Logger.Log("SwitchAccount");
        
        // Writes the current account out before ReadLocalUserAccount replaces the shared instance
        // below.
        SaveLocalUserAccount();

        // 停止同步该账号信息
        if (mInstance != null)
        {
            // Stops the upload loop so it does not keep pushing the account being switched away
            // from.
            mInstance.StopSyncLocalUserAccountService();
        }

        // 读取本设备的玩家账号信息
        ReadLocalUserAccount(Global.DeviceUniqueIdentifier);
    }
    /// <summary>
    /// 读取本地玩家账号信息
    /// </summary>
    /// <param name="localUserName"></param>
    private static void ReadLocalUserAccount(string localUserName)
    {
        Logger.Log("ReadLocalUserAccount, localUserName: " + localUserName);

        // Same key SaveLocalUserAccount writes under, so a saved account is found again by its
        // username.
        var key = localUserName + Constants.LocalUserAccountSuffix;
        var value = DataAccess.Read(key);
        // Without a readable file the account starts anew below, instead of keeping the one loaded before.
        mInstance = null;
        if (!string.IsNullOrEmpty(value))
        {
            try
            {
                mInstance = JsonMapper.ToObject<LocalUserAccount>(value);
            }
            catch (JsonException e)
            {
                // An unparsable file is deleted, so later reads of this key also start fresh
                // instead of failing again.
                DataAccess.Delete(key);
                Logger.LogWarning(e);
            }
        }

        // Null when the file was missing, empty or unparsable: a new account is made and saved at
        // once, which also adds its username to the name list.
        if (mInstance == null)
        {
            mInstance = new LocalUserAccount();
            mInstance.SaveLocalUserAccount();
        }
        else
        {
            // An account read back from file has the flag cleared and saved at once, so IsNewUser
            // reads false for any account loaded from storage.
            if (mInstance.IsNewUser)
            {
                mInstance.IsNewUser = false;
                mInstance.SaveLocalUserAccount();
            }
        }
    }
    /// <summary>
    /// 从远程更新本地玩家账号信息。
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    public void UpdateLocalUserAccount(UserAccount remoteUserAccount)
    {
        Logger.Log("UpdateLocalUserAccount");
        
        // A null remote account is logged and the local account is left untouched.
        if (remoteUserAccount == null)
        {
            Logger.LogError("remoteUserAccount should not be null in UpdateLocalUserAccount");
            return;
        }

        Logger.Log("SyncSlotsData from remote to local");
        // Local totals become server totals plus unsent deltas; the deltas stay in place, so the
        // shown totals include play the server has not received.
        SyncSlotsData(remoteUserAccount, mInstance);
        GamePlayer.UpdateSlotsUIData();

        SaveLocalUserAccount();
    }
    /// <summary>
    /// 第一次从服务器获取UserAccount值。
    /// 将本机的本地玩家账号信息更新到本机内存中。
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    public static void InitLocalUserAccount(UserAccount remoteUserAccount)
    {
        Logger.Log("InitLocalUserAccount");
        
        // The device account's deltas go into the Facebook account now: its own file keeps none of them,
        // or the next login would merge them again.
        if (mInstance.username != remoteUserAccount.username)
        {
            // A deep copy made through JSON, so zeroing its deltas leaves mInstance's deltas for
            // merging into the Facebook account. RecordSyncingDeltaData then
            // SyncDataAfterSavingToRemote subtracts each delta from itself, e.g. DeltaWonCredits
            // 40 becomes 40 − 40 = 0.
            var deviceUserAccount = JsonMapper.ToObject<LocalUserAccount>(JsonMapper.ToJson(mInstance));
            deviceUserAccount.RecordSyncingDeltaData();
            deviceUserAccount.SyncDataAfterSavingToRemote();
            // Written under the device username before UpdateUserInfoFromRemoteToLocal overwrites
            // mInstance.username with the remote one.
            DataAccess.Write(mInstance.username + Constants.LocalUserAccountSuffix, JsonMapper.ToJson(deviceUserAccount));
        }
        // Copies the server's username and flags into the shared instance; later saves go under
        // the new username.
        mInstance.UpdateUserInfoFromRemoteToLocal(remoteUserAccount);
    }
    /// <summary>
    /// 本地玩家账号信息。用户信息更新。
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    private void UpdateUserInfo(UserAccount from, UserAccount to)
    {
        Logger.Log("UpdateUserInfo(UserAccount from, UserAccount to) Start");
        
        // The target takes the source's identity, and with it the key SaveLocalUserAccount writes
        // under.
        to.username = from.username;

        to.IsFirstPlay = from.IsFirstPlay;

        to.HasnotPlayedTutorial = from.HasnotPlayedTutorial;
        to.OpenMusic = from.OpenMusic;
        to.OpenSound = from.OpenSound;

        to.IsFirstGetDailyBonus = from.IsFirstGetDailyBonus;
        to.IsFirstPlayVideo = from.IsFirstPlayVideo;
        to.IsUserInvitionNotified = from.IsUserInvitionNotified;
        to.IsFirstLoginFacebook = from.IsFirstLoginFacebook;
        to.FirstPlayTime = from.FirstPlayTime;
        to.IsFacebookLogined = from.IsFacebookLogined;
        to.LatestFeedBackTime = from.LatestFeedBackTime;
        to.FirstTimeDealShowTime = from.FirstTimeDealShowTime;

        to.IsNewUser = from.IsNewUser;

        to.getDailyBonusTime = from.getDailyBonusTime;

        // Feed-puppy time only moves forward: local 5000 and remote 3000 keeps 5000, while remote
        // 7000 replaces it.
        if (from.feedpuppytimeinmillisecond > to.feedpuppytimeinmillisecond)
        {
            to.feedpuppytimeinmillisecond = from.feedpuppytimeinmillisecond;
        }

        Logger.Log("UpdateUserInfo(UserAccount from, UserAccount to) Complete");
    }
    /// <summary>
    /// UserAccount value from service.
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    private void UpdateUserInfoFromRemoteToLocal(UserAccount remoteUserAccount)
    {
        Logger.Log("UpdateUserInfoFromRemoteToLocal");
        UpdateUserInfo(remoteUserAccount, mInstance);
    }
    /// <summary>
    /// 用户信息自本地更新到远程。
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    private void UpdateUserInfoFromLocalToRemote(UserAccount remoteUserAccount)
    {
        Logger.Log("UpdateUserInfoFromLocalToRemote");

        // Platform, version, scene-loading id and level go only from local to remote; the
        // remote-to-local path copies none of them.
        remoteUserAccount.Platform = mInstance.Platform;
        remoteUserAccount.GAVersion = mInstance.GAVersion;
        remoteUserAccount.SceneLoadingUuid = mInstance.SceneLoadingUuid;

        remoteUserAccount.currentlevel = mInstance.currentlevel;

        // With no stored email the server gets the Facebook id plus Constants.EmailDefaultSuffix;
        // the local email stays empty.
        remoteUserAccount.email = string.IsNullOrEmpty(mInstance.email) ? FacebookUserProfile.ID + Constants.EmailDefaultSuffix : mInstance.email;

        // The shared fields then go the opposite way from UpdateUserInfoFromRemoteToLocal, with
        // the local values winning.
        UpdateUserInfo(mInstance, remoteUserAccount);
    }
    /// <summary>
    /// 启动同步本地玩家账号信息
    /// </summary>
    public void StartSyncLocalUserAccountService()
    {
        Logger.Log("StartSyncLocalUserAccountService");
        
        // A null remote account makes every round fetch the server copy before uploading.
        StartSyncLocalUserAccountService(null);
    }
    /// <summary>
    /// 启动同步本地玩家账号信息
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    public void StartSyncLocalUserAccountService(UserAccount remoteUserAccount)
    {
        Logger.Log("StartSyncLocalUserAccountService(remoteUserAccount)");

        // Any earlier loop is stopped first, so only one loop uploads at a time.
        StopSyncLocalUserAccountService();
		// The loop is created and started inside ExecuteTimer.ExecuteInMainThread, so it is set up
		// on the main thread whichever thread calls this.
		ExecuteTimer.ExecuteInMainThread(()=> {
			Logger.Log("TaskManager.CreateTask(SyncLocalUserAccountService(remoteUserAccount))");

	        mSyncLocalUserAccountTask = TaskManager.CreateTask(SyncLocalUserAccountService(remoteUserAccount));
	        mSyncLocalUserAccountTask.Start();
		});
	}
    /// <summary>
    /// 停止启动同步本地玩家账号信息
    /// </summary>
    private void StopSyncLocalUserAccountService()
    {
        Logger.Log("StopSyncLocalUserAccountService");

        if (mSyncLocalUserAccountTask != null)
        {
            // Only a running task is stopped; a finished or never-started one is left alone.
            if (mSyncLocalUserAccountTask.Running)
            {
                mSyncLocalUserAccountTask.Stop();
            }
        }
    }
    /// <summary>
    /// 本地玩家账号信息同步服务
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    /// <returns></returns>
    public IEnumerator SyncLocalUserAccountService(UserAccount remoteUserAccount)
    {
        Logger.Log("IEnumerator: SyncLocalUserAccountService");

        // A given remote account is used for the first round only, sparing one fetch; later rounds
        // fetch again.
        bool isFirstTimeSync = remoteUserAccount != null;

        while (true)
        {
            // Holds the loop while an earlier round's asynchronous fetch or save is still pending.
            while (mIsSyncingUserAccount)
            {
                yield return null;
            }

            if (isFirstTimeSync)
            {
                Logger.Log("isFirstTimeSync == true, SyncLocalUserAccount(remoteUserAccount)");
                SyncLocalUserAccount(remoteUserAccount);
                isFirstTimeSync = false;
            }
            else
            {
                Logger.Log("isFirstTimeSync == false, SyncLocalUserAccount(null)");
                SyncLocalUserAccount(null);
            }

            // The wait starts once a round has been started, not when its save finishes; the loop
            // above covers rounds that run longer.
            yield return new WaitForSeconds(Constants.SyncPeriod);
        }
    }
    /// <summary>
    /// 本地玩家账号信息同步到远程
    /// </summary>
    public void SyncLocalUserAccount()
    {
        Logger.Log("SyncLocalUserAccount()");

        // The local save happens every time, even when the player is not logged in.
        SaveLocalUserAccount();

        if (!User.IsLogined)
        {
            Logger.Log("[User.IsLogined = false] in SyncLocalUserAccount()");
            return;
        }

        // Web Player
        if (Global.IsWebPlayer)
        {
            // Only in the web player does this start the loop, which stops any earlier one. While
            // a round is in flight, the saved deltas are left for the next round.
            if (mIsSyncingUserAccount == false)
            {
                Logger.Log("[mIsSyncingUserAccount = false] in SyncLocalUserAccount");
                StartSyncLocalUserAccountService();
            }
            else
            {
                Logger.Log("mIsSyncingUserAccount == true, wait for next sync");
            }
        }
    }
    /// <summary>
    /// 本地玩家账号信息同步到远程
    /// </summary>
    /// <param name="remoteUserAccount"></param>
    private void SyncLocalUserAccount(UserAccount remoteUserAccount)
    {
        Logger.Log("SyncLocalUserAccount(UserAccount remoteUserAccount)");

        if (!User.IsLogined)
        {
            Logger.Log("[User.IsLogined = false] in SyncLocalUserAccount(remoteUserAccount)");
            // A retry that finds the player logged out ends the sync, so later syncs are not held back.
            mIsSyncingUserAccount = false;
            return;
        }
        Logger.Log("[User.IsLogined = true] in SyncLocalUserAccount");

        // Set before any asynchronous work, so the service loop cannot start a second round
        // meanwhile.
        mIsSyncingUserAccount = true;

        // A remote account passed in means the fetch below is skipped.
        bool isFirstTimeSync = remoteUserAccount != null;

        Action onRemoteUserGot = () =>
        {
            // The merge runs once per round; a retry after a failed save reuses the already merged
            // remoteUserAccount.
            if (mIsDataSyncedBeforeSavingToRemote == false)
            {
                SyncDataBeforeSavingToRemote(remoteUserAccount);
                mIsDataSyncedBeforeSavingToRemote = true;
            }

            // Uploads the remote object, whose totals now include the snapshot deltas and whose
            // profile and user info come from this device.
            ParseHelper.SaveRemoteUserAsync(remoteUserAccount).ContinueWith(
                (t) =>
                {
                    if (t.Result == true)
                    {
                        Logger.LogVerbose("SaveRemoteUserAsync successfully");

                        // Subtracts only the snapshot, so play recorded during the upload stays in
                        // the Delta fields.
                        SyncDataAfterSavingToRemote();

                        // Resets the round's state so the next round fetches and merges afresh,
                        // then lets the loop continue.
                        remoteUserAccount = null;
                        mIsDataSyncedBeforeSavingToRemote = false;
                        mIsSyncingUserAccount = false;
                    }
                    else
                    {
                        Logger.LogError("SaveRemoteUserAsync Failed");

                        // 保存失败则重试
                        SyncLocalUserAccount(remoteUserAccount);
                    }
                });
        };

        if (isFirstTimeSync)
        {
            onRemoteUserGot();
        }
        else
        {
            ParseHelper.GetRemoteUserAsync().ContinueWith(
                (task) =>
                {
                    if (task.IsSuccess)
                    {
                        Logger.LogVerbose("GetRemoteUserAsync successfully");
                        remoteUserAccount = task.Result;
                        onRemoteUserGot();
                    }
                    else
                    {
                        Logger.LogError("GetRemoteUserAsync failed");
                        // A failed fetch is retried at once with the same null argument, so it
                        // fetches again while mIsSyncingUserAccount stays set.
                        SyncLocalUserAccount(remoteUserAccount);
                    }
                });
        }
    }
    /// <summary>
    /// 本机给服务端上传数据之前所做的同步操作
    /// </summary>
    /// <param name="remoteUserAccount">Remote user account.</param>
    private void SyncDataBeforeSavingToRemote(UserAccount remoteUserAccount)
    {
        // Local totals are first rebuilt from the server copy plus the deltas and saved on the
        // device.
        UpdateLocalUserAccount(remoteUserAccount);

        Logger.Log("SyncDataBeforeSavingToRemote from remote to remote");
        // Source and target are the same object; each line reads only the field it writes, so e.g.
        // remote totalwoncredits 500 with DeltaWonCredits 40 becomes 540.
        SyncSlotsData(remoteUserAccount, remoteUserAccount);
        // Taken right after the sums, so the amount later subtracted matches what was added to the
        // upload.
        RecordSyncingDeltaData();

        // Profile fields and user info go in after the totals, filling the same remote object that
        // is then saved.
        UpdateFacebookUserProfileInfo(remoteUserAccount);
        UpdateUserInfoFromLocalToRemote(remoteUserAccount);
    }

    /// <summary>
    /// 从账号A同步数据到账号B
    /// </summary>
    /// <param name="fromUserAccount">账号A</param>
    /// <param name="toUserAccount">账号B</param>
    private void SyncSlotsData(UserAccount fromUserAccount, UserAccount toUserAccount)
    {
        // Every server total becomes the source total plus the matching delta; the Delta fields
        // themselves are not changed here.
        toUserAccount.totalspinedcredits = fromUserAccount.totalspinedcredits + DeltaSpinedCredits;
        toUserAccount.totalwoncredits = fromUserAccount.totalwoncredits + DeltaWonCredits;
        toUserAccount.totalfreespincredits = fromUserAccount.totalfreespincredits + DeltaFreeSpinCredits;
        toUserAccount.totalbonuscredits = fromUserAccount.totalbonuscredits + DeltaBonusCredits;
        toUserAccount.totalboughtcredits = fromUserAccount.totalboughtcredits + DeltaBoughtCredits;

        toUserAccount.totalfeedpuppycredits = fromUserAccount.totalfeedpuppycredits + DeltaFeedPuppyCredits;

        // Bought and won credits add, while spins and puppy feeding subtract. For example, 1000 +
        // 0 + 50 − 30 − 0 = 1020.
        toUserAccount.totalcurrentcredits =
            fromUserAccount.totalcurrentcredits + DeltaBoughtCredits + DeltaWonCredits - DeltaSpinedCredits - DeltaFeedPuppyCredits;
        // Gems work the same way: 20 current + 5 bought + 2 bonus − 3 spent = 24.
        toUserAccount.totalcurrentgems =
            fromUserAccount.totalcurrentgems + DeltaBoughtGems + DeltaBonusGems - DeltaCostGems;
        toUserAccount.totalbonusgems = fromUserAccount.totalbonusgems + DeltaBonusGems;
        toUserAccount.totalcostgems = fromUserAccount.totalcostgems + DeltaCostGems;

        // The level comes from UpgradeManager, not from either account.
        toUserAccount.currentlevel = UpgradeManager.GetCurrentGrade().Level;
    }
    /// <summary>
    /// 记录同步到本机的账号信息
    /// </summary>
    private void RecordSyncingDeltaData()
    {
        Logger.Log("RecordSyncingDeltaData");

        mSyncingDeltaSpinedCredits = DeltaSpinedCredits;
        mSyncingDeltaBonusCredits = DeltaBonusCredits;
        mSyncingDeltaBoughtCredits = DeltaBoughtCredits;
        mSyncingDeltaFeedPuppyCredits = DeltaFeedPuppyCredits;
        mSyncingDeltaFreeSpinCredits = DeltaFreeSpinCredits;
        mSyncingDeltaWonCredits = DeltaWonCredits;
        mSyncingDeltaBoughtGems = DeltaBoughtGems;
        mSyncingDeltaBonusGems = DeltaBonusGems;
        mSyncingDeltaCostGems = DeltaCostGems;
    }
    /// <summary>
    /// 消除同步到本机的账号信息
    /// </summary>
    private void SyncDataAfterSavingToRemote()
    {
        Logger.Log("SyncDataAfterSavingToRemote");

        // Subtracting instead of zeroing keeps later play: DeltaWonCredits 40 snapshotted, then 15
        // more won, leaves 55 − 40 = 15.
        DeltaSpinedCredits -= mSyncingDeltaSpinedCredits;
        DeltaBonusCredits -= mSyncingDeltaBonusCredits;
        DeltaBoughtCredits -= mSyncingDeltaBoughtCredits;
        DeltaFeedPuppyCredits -= mSyncingDeltaFeedPuppyCredits;
        DeltaFreeSpinCredits -= mSyncingDeltaFreeSpinCredits;
        DeltaWonCredits -= mSyncingDeltaWonCredits;
        DeltaBoughtGems -= mSyncingDeltaBoughtGems;
        DeltaBonusGems -= mSyncingDeltaBonusGems;
        DeltaCostGems -= mSyncingDeltaCostGems;
    }
    /// <summary>
    /// 更新本机的玩家Facebook账号资料
    /// </summary>
    public void UpdateLocalFacebookUserProfileInfo()
    {
        Logger.Log("UpdateLocalFacebookUserProfileInfo");

        UpdateFacebookUserProfileInfo(mInstance);

        // An empty profile token keeps the stored one.
        mInstance.AccessToken = string.IsNullOrEmpty(FacebookUserProfile.AccessToken) ? mInstance.AccessToken : FacebookUserProfile.AccessToken;
        // default(DateTime) counts as no value and keeps the stored expiry.
        mInstance.AccessTokenExpiresAt = FacebookUserProfile.AccessTokenExpiresAt == default(DateTime) ? mInstance.AccessTokenExpiresAt : FacebookUserProfile.AccessTokenExpiresAt;

        SaveLocalUserAccount();
    }
    /// <summary>
    /// 判断是否到了24小时的游戏时间，是否应该显示登录Facebook的弹窗。
    /// </summary>
    /// <returns></returns>
    public bool IsFacebookNotLoginedAfter24Hours()
    {
        // True only after more than 24 hours of local clock time since FirstPlayTime while not
        // logged in to Facebook.
        return (DateTime.Now - FirstPlayTime).TotalHours > 24d && !IsFacebookLogined;
    }
    /// <summary>
    /// 获取到体验版试玩时间结束的时间
    /// </summary>
    /// <returns></returns>
    public double GetLeftTrialHours()
    {
        // Goes negative once the 24 hours have passed: 30 hours after FirstPlayTime it returns −6.
        return 24d - (DateTime.Now - FirstPlayTime).TotalHours;
    }
    /// <summary>
    /// 更新Facebook账号资料
    /// </summary>
    /// <param name="userAccount"></param>
    private void UpdateFacebookUserProfileInfo(UserAccount userAccount)
    {
        Logger.Log("UpdateFacebookUserProfileInfo");

        // Each profile value replaces the account's value only when non-empty, so a partly loaded
        // profile does not blank stored fields.
        userAccount.fbname = string.IsNullOrEmpty(FacebookUserProfile.ID) ? userAccount.fbname : FacebookUserProfile.ID;
        userAccount.fullname = string.IsNullOrEmpty(FacebookUserProfile.UserFullName) ? userAccount.fullname : FacebookUserProfile.UserFullName;
        userAccount.email = string.IsNullOrEmpty(FacebookUserProfile.UserEmail) ? userAccount.email : FacebookUserProfile.UserEmail;
        userAccount.gender = string.IsNullOrEmpty(FacebookUserProfile.Gender) ? userAccount.gender : FacebookUserProfile.Gender;
        userAccount.location = string.IsNullOrEmpty(FacebookUserProfile.Location) ? userAccount.location : FacebookUserProfile.Location;
        userAccount.relationship = string.IsNullOrEmpty(FacebookUserProfile.Relationship) ? userAccount.relationship : FacebookUserProfile.Relationship;
        userAccount.pictureURL = string.IsNullOrEmpty(FacebookUserProfile.PictureUrl) ? userAccount.pictureURL : FacebookUserProfile.PictureUrl;
        userAccount.birthday = string.IsNullOrEmpty(FacebookUserProfile.Birthday) ? userAccount.birthday : FacebookUserProfile.Birthday;
    }
    /// <summary>
    /// 保存本机玩家账号信息到本机
    /// </summary>
    public void SaveLocalUserAccount()
    {
        Logger.Log("SaveLocalUserAccount");

        // Serializes the shared instance, while the key and the name list below use this.username;
        // they agree when called on the shared instance.
        var value = JsonMapper.ToJson(mInstance);

        List<string> localUserAccountNameList = GetLocalUserAccountNameList();
        // A username not yet listed is appended at the end.
        if (!localUserAccountNameList.Contains(username))
        {
            localUserAccountNameList.Add(username);
        }

        // Moves this username to the front so GetInstance loads it next start: saving B with list
        // [A, B] gives [B, A]. The list is only rewritten when its order changes.
        if (!localUserAccountNameList.First().Equals(username))
        {
            localUserAccountNameList.Remove(username);
            var localUserAccountNameListNew = new List<string>();
            localUserAccountNameListNew.Add(username);
            localUserAccountNameListNew.AddRange(localUserAccountNameList);
            SaveLocalUserAccountNameList(localUserAccountNameListNew);
        }

        var key = username +  Constants.LocalUserAccountSuffix;
        DataAccess.Write(key, value);
    }
    /// <summary>
    /// 获取本机所有玩家账号名列表
    /// </summary>
    /// <returns></returns>
    private static List<string> GetLocalUserAccountNameList()
    {
        Logger.Log("GetLocalUserAccountNameList");

        List<string> localUserAccountNameList = null;
        // The name list lives under this fixed key.
        var value = DataAccess.Read("LocalUserAccountNameList.dat");
        if (!string.IsNullOrEmpty(value))
        {
            try
            {
                localUserAccountNameList = JsonMapper.ToObject<List<string>>(value);
            }
            catch (Exception e)
            {
                // A parse failure is logged and treated as having no list.
                Logger.LogWarning(e);
            }
        }

        //如果取不到正确的List，直接保存一个新的。
        if (localUserAccountNameList == null || !localUserAccountNameList.Any())
        {
            // A missing, unreadable or empty list is replaced by one holding only the device id
            // and saved, so callers never see an empty list.
            localUserAccountNameList = new List<string>();
            localUserAccountNameList.Add(Global.DeviceUniqueIdentifier);
            SaveLocalUserAccountNameList(localUserAccountNameList);
        }

        return localUserAccountNameList;
    }
    /// <summary>
    /// 保存本机所有玩家账号名列表
    /// </summary>
    /// <param name="localUserAccountNameList"></param>
    private static void SaveLocalUserAccountNameList(List<string> localUserAccountNameList)
    {
        Logger.Log("SaveLocalUserAccountNameList");

        // The old entry is deleted before the new one is written.
        DataAccess.Delete("LocalUserAccountNameList.dat");
        DataAccess.Write("LocalUserAccountNameList.dat", JsonMapper.ToJson(localUserAccountNameList));
    }
}
