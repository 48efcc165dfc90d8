/*
 * Drives the level-select screen: it builds the episode buttons' locked, unlocked or download
 * state from the player's achieved episode, and routes clicks to level loading, resource downloads
 * or a Facebook login. Start wires every button and callback, then refreshes pictures and level
 * states, subscribes to networking events and asks for a limited-time offer whose countdown runs
 * by InvokeRepeating. Episode numbers map to buttons through GetLevel and GetLevelIndex: episode 1
 * is OfflineLevels[1], and higher episodes are offset into OnlineLevels by the length of
 * OfflineLevels. OnDestroy undoes the static callback and event subscription that Start made.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainUI : MonoBehaviour
{
    /// <summary>
    /// Index 0 opens the intro scene and is hidden in Start; index 1 is episode 1, and the array's
    /// length sets the offset used to map online buttons to episode numbers.
    /// </summary>
    public GameObject[] OfflineLevels;
    /// <summary>
    /// Entry k stands for episode k plus OfflineLevels.Length, both in GetLevel and in
    /// GetLevelIndex.
    /// </summary>
    public GameObject[] OnlineLevels;
    public GameObject fb_logout_btn;
    public UISprite ProfilePicture;
    public UISprite SocialProfilePicture;
    public GameObject Levels;
    public UIScrollView ScrollView;
    public GameObject SyncDataRemindWindow;
    public UILabel NotifyMessage;
    public GameObject WaitProgress;
    /// <summary>
    /// Delay used by StartIntroAnim before it loads the intro scene.
    /// </summary>
    public float WaitAnimSeconds;

    public GameObject HelpMePopupWindow;
    public GameObject HelpMeNotNowButton;
    public GameObject HelpMeOKButton;

    public GameObject leftArrow;
    public GameObject rightArrow;

    public GameObject DealTimeBtn;
    public UILabel DealTimeLabel;

    public GameObject LimitedTimeOfferPanel;
    public UITexture LimitedTimeOfferPic;
    public UILabel OfferDealTime;
    public GameObject OfferPanelCloseBtn;

    /// <summary>
    /// Seconds left on the current limited-time offer, counted down once per second by
    /// StartOfferCountDown.
    /// </summary>
    private int offerDuration;


    /// <summary>
    /// Static handle set in Awake, so other scripts and closures here, such as the login-failed
    /// popup's onClose, can reach this screen's fields.
    /// </summary>
    public static MainUI Instance = null;

    void Awake()
    {
        // Assigned in Awake so the handle already exists when other objects' Start methods run.
        Instance = this;
    }

    void Start()
    {
        OfflineLevels[0].SetActive(false);
        FunnelHelper.CreateGAFunnelEvent(SceneManager.TargetScene.SceneName + ":start:" + SceneManager.PreviousScene.SceneName, false);
        Logger.LogWarning("Current GA version: " + Global.GA_Version);

        // The popup opens only once, because the flag on User is set after the first display;
        // while it is open, PreUpMenu controls stay disabled until the Not Now button turns them
        // back on.
        User.SetOnHelpMeListGotCallback(helpMeList =>
        {
            if (!User.IsHelpMeListShown)
            {
                PreUpMenu.Instance.SetControlsDisabled();
                HelpMePopupWindow.SetActive(true);
                User.IsHelpMeListShown = true;
            }
        });
        UpdateUserPicture();

        // In the web player with a Facebook helper present, the logout button is hidden and the
        // logged-in refresh is skipped.
        if (FacebookUIHelper.Instance != null && Global.IsWebPlayer)
        {
            fb_logout_btn.SetActive(false);
        }
        else
        {
            if (User.IsLogined)
            {
                showLoggedIn();
            }
        }


        // Click handlers are wired before the level states are painted, so each button is
        // clickable by the time its state is shown.
        RegistListner();
        UpdateLevelStatus();

        UIEventListener.Get(HelpMeNotNowButton).onClick = go =>
        {
            HelpMePopupWindow.SetActive(false);
            PreUpMenu.Instance.SetControlsEnabled();
        };

        UIEventListener.Get(HelpMeOKButton).onClick = go =>
        {
            if (Global.IsWebPlayer)
                SceneManager.LoadSceneInWebPlayer("StrikeBackKing");
            else
                SceneManager.LoadScene(new Scene("StrikeBackKing"));
        };

        if (Global.IsWebPlayer)
            PreUpMenu.Instance.showUserData();


        if (LocalUserAccount.GetInstance().IsFirstLoginFacebook)
            PopupWindowManager.Instance.OpenFirstLoginPopupWindow();

        SoundManager.Instance.PlaySound(Sound.SelectBackground);

        // Subscribing to a static event; the matching unsubscribe in OnDestroy stops the event
        // from calling into a destroyed screen.
        NetworkingHelper.OnNetworkingEvent += OnFacebookEvent;

        // OnLimitedTimeOfferGot runs only when an offer is delivered; with no offer, the deal
        // button and panel stay as they are in the scene.
        LimitedTimeOfferManager.GetLimitedTimeOffer(OnLimitedTimeOfferGot);
    }

    void OnLimitedTimeOfferGot(LimitedTimeOffer limitedTimeOffer)
    {
        // Shows the offer panel straight away and locks the PreUpMenu controls until the countdown
        // ends or the panel is closed.
        PreUpMenu.Instance.SetControlsDisabled();

        DealTimeBtn.SetActive(true);
        LimitedTimeOfferPanel.SetActive(true);

        // First-time and regular deals give a length in hours, for example 24 hours gives 86400
        // seconds; every other type counts the seconds between its calendar start and end.
        if (limitedTimeOffer.Type == LimitedTimeOfferType.FirstTimeDeal || limitedTimeOffer.Type == LimitedTimeOfferType.RegularDeal)
        {
            offerDuration = limitedTimeOffer.Duration * 3600;
        }
        else
        {
            offerDuration = (int)(limitedTimeOffer.CalendarEnd - limitedTimeOffer.CalendarStart).TotalSeconds;
            
        }
        
        LimitedTimeOfferPic.mainTexture = limitedTimeOffer.GetPicture();
        OfferDealTime.text = ConvertSecondsToTime(offerDuration);
        DealTimeLabel.text = ConvertSecondsToTime(offerDuration);

        // The first tick fires after half a second and then every second. The method is named as a
        // string, so renaming StartOfferCountDown would silently stop the countdown.
        InvokeRepeating("StartOfferCountDown", 0.5f, 1f);
    }

    /// <summary>
    /// Takes one second off and redraws both the panel and the button label; it stops the repeat
    /// only when the value reaches exactly zero.
    /// </summary>
    void StartOfferCountDown()
    {
        offerDuration -= 1;
        OfferDealTime.text = ConvertSecondsToTime(offerDuration);
        DealTimeLabel.text = ConvertSecondsToTime(offerDuration);
        if (offerDuration == 0)
        {
            // Records in UTC when the offer ran out before the panel and button are hidden and the
            // controls are enabled again.
            LocalUserAccount.GetInstance().FirstTimeDealShowTime = System.DateTime.UtcNow;
            LimitedTimeOfferPanel.SetActive(false);
            DealTimeBtn.SetActive(false);
            CancelInvoke("StartOfferCountDown");
            PreUpMenu.Instance.SetControlsEnabled();
        }
    }

    /// <summary>
    /// Formats seconds as zero-padded hours, minutes and seconds; 3725 gives 1, 2 and 5, so
    /// "01:02:05". Hours are not capped, so 360000 seconds prints as "100:00:00".
    /// </summary>
    string ConvertSecondsToTime(int seconds)
    {
        int hour = seconds / 3600;
        int min = (seconds % 3600) / 60;
        int sec = seconds % 60;

        string hourString = string.Empty;
        string minString = string.Empty;
        string secString = string.Empty;

        if (hour < 10)
            hourString = "0" + hour;
        else
            hourString = hour.ToString();

        if (min < 10)
            minString = "0" + min;
        else
             minString = min.ToString();

        if (sec < 10)
            secString = "0" + sec;
        else
            secString = sec.ToString();


        return string.Format("{0}:{1}:{2}", hourString, minString, secString);

    }

    /// <summary>
    /// Receives every networking event after Start subscribes; a login success does nothing here
    /// because OnLogined handles a completed login.
    /// </summary>
    void OnFacebookEvent(NetworkingEvent facebookEvent)
    {
        switch (facebookEvent)
        {
            case NetworkingEvent.FB_LoginSuccess:
                break;
            case NetworkingEvent.FB_GetPictureSuccess:
                UpdateUserPicture();
                break;
            // A failed picture download still refreshes the sprites, which falls back to the
            // default or login picture, and closes the sync reminder.
            case NetworkingEvent.FB_GetPictureFailed:
                UpdateUserPicture();
                SyncDataRemindWindow.SetActive(false);
                break;
            // Outside the web player, the message depends on the trial window. After 24 hours
            // without a login, closing the warning leads to the login-required dialog. Otherwise
            // the player learns the whole trial hours left, and closing re-enables controls and
            // scrolling.
            case NetworkingEvent.FB_LoginCanceled:
                SyncDataRemindWindow.SetActive(false);

                if (!Global.IsWebPlayer)
                {
                    if (LocalUserAccount.GetInstance().IsFacebookNotLoginedAfter24Hours())
                    {
                        PopupWindowManager.Instance.ShowWarningPopupWindow(
                            "Login Failed!\n\n" +
                            "You are required to login to Facebook to fully enjoy the features of this game. " +
                            "Please make sure you have network connectivity and try again.",
                            onClose: () =>
                            {
                                PopupFBLogonRequiredDialog();
                            });
                        PopupWindowManager.Instance.ShowCloseButton(true);
                    }
                    else
                    {
                        var leftTrialHours = LocalUserAccount.GetInstance().GetLeftTrialHours();
                        PopupWindowManager.Instance.ShowWarningPopupWindow(
                            string.Format("Login Failed!\n\n" +
                            "It seems that you can’t login to Facebook now due to network issues. " +
                            "You can play now but should login to Facebook within the next {0} hours to continue enjoy this game.\n" +
                            "*************\n" +
                            "If you are invited by a friend to strike back at the King, " +
                            "you’ll need to wait until you can login to Facebook.", (int)leftTrialHours),
                            onClose: () =>
                            {
                                PreUpMenu.Instance.SetControlsEnabled();
                                MainUI.Instance.ScrollView.enabled = true;
                            });
                        PopupWindowManager.Instance.ShowCloseButton(true);
                    }
                }

                break;
            case NetworkingEvent.FB_LoginFailed:
            // Both failures get the same handling: a warning, controls enabled again, and a logout
            // so no half-logged-in state is left.
            case NetworkingEvent.FB_BadAccessToken:
                PopupWindowManager.Instance.ShowWarningPopupWindow("Login facebook failed!");
                SyncDataRemindWindow.SetActive(false);
                PreUpMenu.Instance.SetControlsEnabled();
                User.Logout();
                break;
            default:
                break;
        }
    }


    IEnumerator StartIntroAnim()
    {
        yield return new WaitForSeconds(WaitAnimSeconds);
        SceneManager.LoadScene(new Scene("Intro"));
    }

    /// <summary>
    /// Refreshes both the main profile picture and the one in the social panel.
    /// </summary>
    void UpdateUserPicture()
    {
        UpdateUserPicture(ProfilePicture);
        UpdateUserPicture(SocialProfilePicture);
    }

    /// <summary>
    /// A UITexture is added to the sprite's object the first time, sized to the sprite, so a
    /// downloaded picture can be drawn over the same area. A loaded picture wins whatever the login
    /// state; logged in without a picture shows the default sprite; logged out with none shows the
    /// login prompt.
    /// </summary>
    void UpdateUserPicture(UISprite uiSprite)
    {
        var uiTexture = uiSprite.gameObject.GetComponent<UITexture>();

        if (uiTexture == null)
        {
            uiTexture = uiSprite.gameObject.AddComponent<UITexture>();
            uiTexture.width = uiSprite.width;
            uiTexture.height = uiSprite.height;
        }

        if (FacebookUserProfile.PictureTexture2D == null && User.IsLogined)
        {
            uiSprite.spriteName = Constants.FacebookConstants.DefaultPicSpriteName;
            uiTexture.mainTexture = null;
        }
        else if (FacebookUserProfile.PictureTexture2D != null)
        {
            uiSprite.spriteName = string.Empty;
            uiTexture.mainTexture = FacebookUserProfile.PictureTexture2D;
        }
        else
        {
            uiSprite.spriteName = Constants.FacebookConstants.LoginPicSpriteName;
            uiTexture.mainTexture = null;
        }
    }

    void UpdateUserUIData()
    {
        PreUpMenu.Instance.showUserData();
        UpdateLevelStatus();
    }

    /// <summary>
    /// Episode 1 is skipped. For each episode 2 to 10, anything above AchievedEpisode is locked.
    /// Unlocked ones outside the web player that still lack resources get a red "Download" label in
    /// place of the play sprite.
    /// </summary>
    public void UpdateLevelStatus()
    {
        const int LEVEL_NUM = 10;

        // The first level is offline and unlocked. Do nothing for the first one.
        for (int i = 2; i <= LEVEL_NUM; ++i)
        {
            var level = GetLevel(i);

            if (UpgradeManager.GetCurrentGrade().AchievedEpisode < i)
            {
                LockLevel(i);
            }
            else
            {
                UnlockLevel(i);

                if (!Global.IsWebPlayer && !ResourcesManager.CheckIfAllLevelResourcesDownloaded(i))
                {
                    level.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Red_button_blank";
                    level.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = "Download";
                    level.transform.FindChild("statusText").FindChild("lockRemind").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows the progress slider and the play sprite, hides the padlock, and sets the button's
    /// resting colour to opaque white.
    /// </summary>
    void UnlockLevel(int episodeIndex)
    {
        var level = GetLevel(episodeIndex);
        level.transform.FindChild("downloadProgress").GetComponent<UISlider>().gameObject.SetActive(true);
        level.transform.FindChild("locker").gameObject.SetActive(false);
        level.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Play_button";
        level.transform.FindChild("statusText").GetComponent<UIButton>().defaultColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// The label ends in a fixed "0", so episode 3 reads "Level 20" and episode 10 reads "Level
    /// 90".
    /// </summary>
    void LockLevel(int episodeIndex)
    {
        var level = GetLevel(episodeIndex);
        level.transform.FindChild("locker").gameObject.SetActive(true);
        level.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = "Level " + (episodeIndex - 1) + "0";
        level.transform.FindChild("statusText").FindChild("lockRemind").gameObject.SetActive(true);
        level.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Red_button_blank";
    }

    /// <summary>
    /// Returns null when no button matches. For example, with two offline entries, episode 2 gives
    /// index 0, so OnlineLevels[0], and episode 12 gives 10, which is past the end of a ten-entry
    /// array.
    /// </summary>
    GameObject GetLevel(int levelIndex)
    {
        GameObject level = null;

        if (levelIndex == 1)
        {
            level = OfflineLevels[1];
        }
        else
        {
            var index = levelIndex - OfflineLevels.Length;

            if (index >= 0 && index < OnlineLevels.Length)
            {
                level = OnlineLevels[index];
            }
        }

        return level;
    }

    /// <summary>
    /// Inverse of GetLevel for online buttons, matched by instance ID. It returns 0 when the object
    /// is not an online button, and OnlineLevelClick treats 0 as "no episode".
    /// </summary>
    int GetLevelIndex(GameObject level)
    {
        var levelIndex = 0;

        for (var index = 0; index < OnlineLevels.Length; index++)
        {
            if (OnlineLevels[index].GetInstanceID() == level.GetInstanceID())
            {
                levelIndex = index + OfflineLevels.Length;
                break;
            }
        }

        return levelIndex;
    }

    /// <summary>
    /// Offers the Facebook login reminder only while logged out; accepting it disables controls and
    /// starts the async login, whose result goes to OnLogined.
    /// </summary>
    void PopupFBLogonRequiredDialog()
    {
        if (!User.IsLogined)
        {
            PopupWindowManager
                .Instance
                .ShowLogonFacebookRemindWindow(() =>
                {
                    PreUpMenu.Instance.SetControlsDisabled();
                    User.LoginAsync().ContinueWith(OnLogined);
                });
        }
    }

    /// <summary>
    /// Clicks are ignored while the level icons are sliding. An object not found in the array gives
    /// -1, which only records the funnel event.
    /// </summary>
    void OfflineLevelClick(GameObject level)
    {
        if (Global.isPreIconsMoving)
            return;

        var index = OfflineLevels.ToList().IndexOf(level);

        if (index == 0)
        {
            SceneManager.LoadScene(new Scene("Intro"));
        }
        else
        {
            FunnelHelper.CreateGAFunnelEvent("LevelSelect:GotoEpisode_" + index + ":AchievedEpisode_" + UpgradeManager.GetCurrentGrade().AchievedEpisode, true);

            // Only index 1 loads a level here; other indices past 0 just send the funnel event.
            if (index == 1)
            {
                LevelManager.Instance.LoadLevel(index);
            }
        }
    }

    /// <summary>
    /// Has side effects as well as the answer: it sets the padlock to match the lock state. When
    /// locked, it also shows a message naming the playable range, for example AchievedEpisode 3
    /// gives "episodes 1 - 3", and centres the locked icon.
    /// </summary>
    bool CheckIfEpisodeLocked(int levelIndex)
    {
        bool isLocked = false;

        if (UpgradeManager.GetCurrentGrade().AchievedEpisode >= levelIndex)
        {
            var requiredLevel = GetLevel(levelIndex);
            requiredLevel.transform.FindChild("locker").gameObject.SetActive(false);
        }
        else
        {
            isLocked = true;

            var requiredLevel = GetLevel(levelIndex);
            requiredLevel.transform.FindChild("locker").gameObject.SetActive(true);

            string unlockedLevels = UpgradeManager.GetCurrentGrade().AchievedEpisode == 1 ? "episode 1" : "episodes 1 - " + UpgradeManager.GetCurrentGrade().AchievedEpisode;
            NotifyMessage.text = "This episode is locked. You can play " + unlockedLevels + ".";
            // The coroutine is stopped and restarted by name, which restarts the grow-and-shrink
            // animation if a message is already showing.
            StopCoroutine("ShowNotifyMessage");
            StartCoroutine("ShowNotifyMessage");

            PreScrollView.Instance.MoveIconToCenter(levelIndex);
        }

        return isLocked;
    }


    void OnlineLevelClick(GameObject level)
    {

        // After 24 hours without a Facebook login every online episode is blocked; the popup's
        // only button closes it and starts the same login path as the login button.
        if (LocalUserAccount.GetInstance().IsFacebookNotLoginedAfter24Hours())
        {
            PopupWindowManager.Instance.ShowWarningPopupWindow("Login facebook to continue to enjoy the game!");
            PopupWindowManager.Instance.ShowCloseButton(false);
            PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green,
                () =>
                {
                    PopupWindowManager.Instance.ClosePopupWindow();
                    OnFBLoginBtnClick(null);
                });
            return;
        }


        var episodeIndex = GetLevelIndex(level);

        if (episodeIndex != 0)
        {
            if (CheckIfEpisodeLocked(episodeIndex))
            {
                return;
            }

            // Outside the web player a missing resource starts a download in place of loading. The
            // web player skips this check and loads directly.
            if (!Global.IsWebPlayer && !ResourcesManager.CheckIfAllLevelResourcesDownloaded(episodeIndex))
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    var levelGameObject = GetLevel(episodeIndex);
                    levelGameObject.transform.FindChild("downloadProgress").gameObject.SetActive(true);
                    levelGameObject.transform.FindChild("statusText").GetComponent<UISprite>().spriteName = "Downloading_status";
                    levelGameObject.transform.FindChild("statusText").FindChild("lockRemind").GetComponent<UILabel>().text = string.Empty;

                    // AddOrGetResource returns existing entries for names already known, so a
                    // second click finds them loading and returns before anything is re-linked.
                    var levelResourceGroup = new List<Resource>();
                    var levelResourceNames = ResourcesManager.GetLevelMainResourceNames(episodeIndex);

                    foreach (var resourceName in levelResourceNames)
                    {
                        var resource = ResourcesManager.Instance.AddOrGetResource(resourceName, Resource.Type.Remote, episodeIndex);
                        levelResourceGroup.Add(resource);
                    }

                    if (levelResourceGroup.Any(r => r.IsLoading))
                    {
                        Logger.Log("Already loading level " + episodeIndex + " resources");
                        return;
                    }

                    // Chains each resource to the next one and gives each the shared group and
                    // status callback. Loading starts at the first resource still on the server
                    // and moves on through NextResource.
                    for (var index = 0; index < levelResourceGroup.Count; index++)
                    {
                        if(index < levelResourceGroup.Count - 1)
                            levelResourceGroup[index].NextResource = levelResourceGroup[index + 1];
                        
                        levelResourceGroup[index].ResourceGroup = levelResourceGroup;
                        levelResourceGroup[index].OnRemoteResourceStatusUpdated = OnRemoteResourceStatusUpdated;
                    }
                    // The slider starts from the progress the group already has, so a resumed
                    // download does not begin at zero.
                    levelGameObject.transform.FindChild("downloadProgress").GetComponent<UISlider>().value = levelResourceGroup.First().GetResourceGroupDownloadProgress();
                    ResourcesManager.Instance.LoadResourceAnsyc(levelResourceGroup.First(r => r.ResourceStatus == Resource.Status.OnServer));
                }
                else
                {
                    PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
                }
            }
            else
            {
                FunnelHelper.CreateGAFunnelEvent("LevelSelect:GotoEpisode_" + episodeIndex + ":AchievedEpisode_" + UpgradeManager.GetCurrentGrade().AchievedEpisode, true);
                LevelManager.Instance.LoadLevel(episodeIndex);
            }
        }
    }

    /// <summary>
    /// Called by each resource in a download group as its remote status changes; LevelIndex tells
    /// it which episode button to update.
    /// </summary>
    private void OnRemoteResourceStatusUpdated(Resource resource)
    {

        switch (resource.ResourceRemoteDownloadStatus)
        {
            // A failed download puts the padlock back and re-enables the button's collider so the
            // player can retry.
            case Resource.RemoteDownloadStatus.Failed:
                LockLevel(resource.LevelIndex);
                GetLevel(resource.LevelIndex).GetComponent<BoxCollider>().enabled = true;
                break;

            case Resource.RemoteDownloadStatus.PreDownload:
                break;

            case Resource.RemoteDownloadStatus.Downloading:
                if (resource.ResourceDownloadTask != null)
                {
                    GetLevel(resource.LevelIndex).transform.FindChild("downloadProgress").GetComponent<UISlider>().value = resource.GetResourceGroupDownloadProgress();
                }
                break;

            // In the web player one success loads the level. Elsewhere the button unlocks only
            // when the whole group's progress is exactly 1.0, so earlier resources finishing does
            // not unlock it early.
            case Resource.RemoteDownloadStatus.Success:
                if (Global.IsWebPlayer)
                {
                    LevelManager.Instance.LoadLevel(resource.LevelIndex);
                }
                else
                {
                    if (resource.GetResourceGroupDownloadProgress() == 1.0f)
                    {
                        UnlockLevel(resource.LevelIndex);
                        GetLevel(resource.LevelIndex).GetComponent<BoxCollider>().enabled = true;
                    }
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Each handler is assigned with "=", which replaces any earlier handler, so calling this again
    /// does not stack duplicate clicks.
    /// </summary>
    void RegistListner()
    {
        for (var i = 0; i < OfflineLevels.Length; i++)
        {
            UIEventListener.Get(OfflineLevels[i]).onClick = OfflineLevelClick;
        }

        for (int i = 0; i < OnlineLevels.Length; i++)
        {
            UIEventListener.Get(OnlineLevels[i]).onClick = OnlineLevelClick;
        }

        UIEventListener.Get(fb_logout_btn).onClick = OnFBLogoutBtnClick;

        UIEventListener.Get(ProfilePicture.gameObject).onClick = OnProfilePictureClick;

        UIEventListener.Get(leftArrow.gameObject).onClick = OnLeftArrowBtnClick;
        UIEventListener.Get(rightArrow.gameObject).onClick = OnRightArrowBtnClick;

        UIEventListener.Get(DealTimeBtn).onClick = OnDealTimeBtnClick;
        UIEventListener.Get(OfferPanelCloseBtn).onClick = OnOfferPanelBtnClick;
    }

    /// <summary>
    /// Reopens the offer panel from the countdown button while the offer is still running; controls
    /// stay disabled until the close button is pressed.
    /// </summary>
    void OnDealTimeBtnClick(GameObject gameObject)
    {
        PreUpMenu.Instance.SetControlsDisabled();
        LimitedTimeOfferPanel.SetActive(true);
    }

    void OnOfferPanelBtnClick(GameObject gameObject)
    {
        LimitedTimeOfferPanel.SetActive(false);
        PreUpMenu.Instance.SetControlsEnabled();
    }

    /// <summary>
    /// Asks the scroll view to centre the next episode, then resets the arrow's colour state so it
    /// does not stay highlighted after the click.
    /// </summary>
    void OnRightArrowBtnClick(GameObject obj)
    {
        PreScrollView.Instance.MoveIconToCenter(PreScrollView.Instance.currentLevelIndex + 1);
        rightArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }


    void OnLeftArrowBtnClick(GameObject obj)
    {
        PreScrollView.Instance.MoveIconToCenter(PreScrollView.Instance.currentLevelIndex - 1);
        leftArrow.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }

    /// <summary>
    /// Also called from OnlineLevelClick with a null argument, which is never read. The sync
    /// reminder and disabled controls stay up until OnLogined or a failure event clears them.
    /// </summary>
    void OnFBLoginBtnClick(GameObject fb_login_btn)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SyncDataRemindWindow.SetActive(true);
            PreUpMenu.Instance.SetControlsDisabled();
            User.LoginAsync().ContinueWith(OnLogined);
        }
        else
        {
            PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
        }
    }

    /// <summary>
    /// Re-enables the controls and closes the social menu before logging out, then redraws the
    /// pictures for the logged-out state.
    /// </summary>
    void OnFBLogoutBtnClick(GameObject fb_logout_btn)
    {
        PreUpMenu.Instance.SetControlsEnabled();

        PreUpMenu.Instance.CloseSocialMenu();

        User.Logout();

        UpdateUserPicture();
    }

    /// <summary>
    /// The same picture toggles between starting a login while logged out and opening the social
    /// menu while logged in.
    /// </summary>
    void OnProfilePictureClick(GameObject profilePicture)
    {
        if (!User.IsLogined)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                SyncDataRemindWindow.SetActive(true);
                PreUpMenu.Instance.SetControlsDisabled();

                User.LoginAsync().ContinueWith(OnLogined);

                // Cleared as soon as the login request starts, not when it finishes.
                GamePlayer.IsFirstSync = false;
                WaitProgress.SetActive(false);
            }
            else
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow();
            }
        }
        else
        {
            PreUpMenu.Instance.SetControlsDisabled();
            PreUpMenu.Instance.OpenSocialMenu(FacebookUserProfile.UserFullName);
        }
    }

    /// <summary>
    /// Only a true result is handled; it refreshes the pictures, user data and level states, clears
    /// the sync reminder, and shows the first-login popup when the target scene is MainGame or Pre.
    /// </summary>
    void OnLogined(MyTask<bool> t)
    {
        if (t.Result)
        {
            showLoggedIn();
            UpdateUserUIData();

            SyncDataRemindWindow.SetActive(false);
            PreUpMenu.Instance.SetControlsEnabled();

            if (LocalUserAccount.GetInstance().IsFirstLoginFacebook)
            {
                if (SceneManager.TargetScene.SceneName.Equals("MainGame") || SceneManager.TargetScene.SceneName.Equals("Pre"))
                    PopupWindowManager.Instance.OpenFirstLoginPopupWindow();
            }

            PreUpMenu.Instance.myName.text = FacebookUserProfile.UserFullName;
            PreUpMenu.Instance.CheckDailyBonus();
        }
    }

    /// <summary>
    /// Turns off the collider on the Levels container and on each of its direct children.
    /// </summary>
    void SetLevelsBoxColliderDisabled()
    {
        Levels.gameObject.GetComponent<BoxCollider>().enabled = false;

        for (int i = 0; i < Levels.transform.childCount; ++i)
        {
            var currentObj = Levels.transform.GetChild(i).gameObject;

            if (currentObj != null)
            {
                currentObj.gameObject.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Turns back on the container's collider and each direct child's collider.
    /// </summary>
    void SetLevelsBoxColliderEnabled()
    {
        Levels.gameObject.GetComponent<BoxCollider>().enabled = true;

        for (int i = 0; i < Levels.transform.childCount; ++i)
        {
            var currentObj = Levels.transform.GetChild(i).gameObject;

            if (currentObj != null)
            {
                currentObj.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public void showLoggedIn()
    {
        UpdateUserPicture();
    }

    /// <summary>
    /// Besides the pictures, it redraws credits, grade progress and grade level from the local
    /// player data.
    /// </summary>
    public void showLoggedOut()
    {
        UpdateUserPicture();
        PreUpMenu.Instance.ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
        PreUpMenu.Instance.ShowGradeProgress(UpgradeManager.GetCurrentGrade().Progress);
        PreUpMenu.Instance.ShowCurrentGrade(UpgradeManager.GetCurrentGrade().Level);
    }

    /// <summary>
    /// Takes the two TweenScale components by tween group. It grows the message, holds it for three
    /// seconds, then shrinks it again.
    /// </summary>
    IEnumerator ShowNotifyMessage()
    {
        var tweenLarger = NotifyMessage.GetComponents<TweenScale>().First(t => t.tweenGroup == (int)TweenGroup.Larger);
        var tweenSmaller = NotifyMessage.GetComponents<TweenScale>().First(t => t.tweenGroup == (int)TweenGroup.Smaller);

        tweenLarger.ResetToBeginning();
        tweenLarger.enabled = true;
        tweenSmaller.enabled = false;
        yield return new WaitForSeconds(3.0f);
        tweenSmaller.ResetToBeginning();
        tweenLarger.enabled = false;
        tweenSmaller.enabled = true;
    }

    /// <summary>
    /// Undoes Start's registrations: clears the help-me callback and unsubscribes from the static
    /// networking event, so neither calls into this destroyed object. It then logs the scene-end
    /// funnel event and stops the message animation.
    /// </summary>
    void OnDestroy()
    {
        GamePlayer.IsFirstSync = false;

        User.SetOnHelpMeListGotCallback(null);

        NetworkingHelper.OnNetworkingEvent -= OnFacebookEvent;

        FunnelHelper.CreateGAFunnelEvent(SceneManager.PreviousScene.SceneName + ":end:" + SceneManager.PrePreScene.SceneName, true);

        StopCoroutine("ShowNotifyMessage");
    }
}
