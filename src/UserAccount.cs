/*
 * Holds a player's account record with the defaults a new account starts from. Its public field
 * names are the keys ParseUnitySdkHelper matches against Parse user fields when copying data in
 * either direction. The constructor overwrites platform, loading-record id, analytics version and
 * username with current values and stamps the puppy-feed and daily-bonus times.
 */
using UnityEngine;
using System;

/// <summary>
/// User account.
/// </summary>
public class UserAccount
{
    public string email = string.Empty;

    public string password = "123456";

    public int currentlevel = 1;

    public int totalcurrentcredits = 1200;

    /// <summary>
    /// Set to the device identifier by the constructor; SetCurrentParseUser never copies it or
    /// password to Parse.
    /// </summary>
    public string username;

    public int totalspinedcredits = 0;

    public int totalboughtcredits = 0;

    public int totalwoncredits = 0;

    public int totalfreespincredits = 0;

    public int totalbonuscredits = 0;

    public int totalfeedpuppycredits = 0;

    public int totalcurrentgems = 0;

    public int totalboughtgems = 0;

    public int totalbonusgems = 0;

    public int totalcostgems = 0;

    public string fbname = string.Empty;

    public string fullname = string.Empty;

    public string location = string.Empty;

    public string gender = string.Empty;

    public string birthday = string.Empty;

    public string relationship = string.Empty;

    public string pictureURL = string.Empty;

    public string Platform = string.Empty;

    public string SceneLoadingUuid = string.Empty;

    public bool IsFirstPlay = true;

    public bool HasnotPlayedTutorial = true;

    public bool OpenMusic = true;

    public bool OpenSound = true;

    public bool IsFirstGetDailyBonus = true;

    public bool IsFirstPlayVideo = true;

    public bool IsFirstLoginFacebook = true;

    public bool IsFirstTimeDeal = true;

    /// <summary>
    /// Set to UtcNow by the constructor, while FirstPlayTime uses local time.
    /// </summary>
    public DateTime getDailyBonusTime;

    public DateTime LatestFeedBackTime = new DateTime();

    public long feedpuppytimeinmillisecond;

    public DateTime FirstPlayTime = System.DateTime.Now;

    public DateTime FirstTimeDealShowTime = new DateTime();

    public string GAVersion = string.Empty;

    public bool IsUserInvitionNotified = false;

    /// <summary>
    /// LoginParseAsync overwrites this, setting it true when the Parse user's CreatedAt equals its
    /// UpdatedAt.
    /// </summary>
    public bool IsNewUser = true;

    public bool IsFacebookLogined = false;

    public UserAccount ()
    {
        Platform = Constants.GetPlatform();
        SceneLoadingUuid = RestHelper.Instance.SceneLoadingRecordUuid;
        GAVersion = Global.GA_Version;
        this.username = Global.DeviceUniqueIdentifier;
        this.feedpuppytimeinmillisecond = Global.GetCurrentUTCTime();
        getDailyBonusTime = System.DateTime.UtcNow;
    }
}
