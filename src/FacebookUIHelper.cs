/*
 * Drives sharing to the Facebook feed and inviting friends through one persistent object reached
 * via Instance. FeedAsync either posts at once or first shows a share popup. The popup's text and
 * king artwork depend on the feed type. Every path logs in when needed before running one shared
 * post action. That action calls FacebookHelper.FeedAsync, grants credits on success, records a
 * funnel event for each outcome and then hands off to AfterPostProcessing. The feed type and the
 * caller's result callback are kept in fields until the post result arrives, so a second FeedAsync
 * before the first finishes replaces both.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class FacebookUIHelper : MonoBehaviour
{
    #region Variables
    public static FacebookUIHelper Instance;

    public bool IsFriendListGot;

    /// <summary>
    /// Holds one callback at a time. FeedAsync sets it only after passing the offline check, and
    /// AfterPostProcessing invokes it and then clears it, so it fires at most once per finished
    /// post.
    /// </summary>
    private System.Action<bool> mOnPostResult;

    /// <summary>
    /// Read when the post result arrives to pick the reward, and later by AfterPostProcessing and
    /// CloseDailyBonusWindow. It is reset to None after each finished post.
    /// </summary>
    public FeedType PostToFaceBookFeedType;
    
    /// <summary>
    /// Set true when the share button of a FreeSpin popup is pressed.
    /// </summary>
    public bool isClickFreeSpinShare = false;
    #endregion

    #region Functions
    void Awake()
    {
        // The first instance survives scene loads. Any later instance destroys its own GameObject,
        // so only one object handles posts and callbacks.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }

    void Start()
    {

    }

    public void FeedAsync(
        bool showPopupWindow = true,

        FeedType feedType = FeedType.None,
        string popupMessage = "",
        string postButton = "SHARE",
        System.Action onOkButtonClicked = null,
        System.Action onPopupWindowClosed = null,
        System.Action<bool> onPostResult = null,

        int bonusCredits = 0,
        string toId = "",
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        string mediaSource = "",
        string actionName = "",
        string actionLink = "",
        string reference = "",
        Dictionary<string, string[]> properties = null)
    {
        Logger.Log("The facebook share window is opened");
        // Stored before the offline check so that every funnel event name below carries the feed
        // type.
        FunnelHelper.Post_Type = feedType.ToString();
        // When offline, only the offline popup is shown. The method returns before the callback is
        // stored, so onPostResult is not called for this attempt.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null,null);
            return;
        }
        FunnelHelper.CreateGAFunnelEvent("Post1_DialogShown:" + FunnelHelper.Post_Type, true);
        mOnPostResult = onPostResult;

        //Post to Facebook Event:FeedAction
        System.Action feedAction = () =>
        {
            // Controls stay disabled from here until the post task completes and its continuation
            // re-enables them.
            EnableControls(false);
            Logger.Log("Start to ask to post to facebook wall");
            // The link argument passed by the caller is overwritten here with an app link built
            // from the player's Facebook ID, so the link parameter does not reach the post.
            link = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID;
            FunnelHelper.CreateGAFunnelEvent("Post2_ShareClicked:" + FunnelHelper.Post_Type, true);
            // Results other than the three handled ones still re-enable the controls and reach
            // AfterPostProcessing with false.
            FacebookHelper.FeedAsync(toId,link,linkName,linkCaption,linkDescription,picture,mediaSource,actionName,actionLink,reference,properties).ContinueWith(t =>
            {
                EnableControls(true);
                if (t.Result == NetworkingEvent.FB_PostSuccess)
                {
                    Logger.LogVerbose("User post Success..........");
                    FunnelHelper.CreateGAFunnelEvent("Post3_FBPost:success:" + FunnelHelper.Post_Type, true);

                    // The stored feed type is read when the result arrives, not when FeedAsync
                    // ran. Example: BigWin with bonusCredits 300 adds 200 and then 300, 500 in
                    // all. FirstLoginFaceBook with bonusCredits 0 adds only 5000.
                    if (PostToFaceBookFeedType == FeedType.FirstLoginFaceBook)
                    {
                        GamePlayer.Instance.AddBonusCreditsToAccount(5000);
                    }
                    else
                    {
                        GamePlayer.Instance.AddBonusCreditsToAccount(200);
                    }

                    if (bonusCredits != 0)
                    {
                        GamePlayer.Instance.AddBonusCreditsToAccount(bonusCredits);
                    }
                }
                else if (t.Result == NetworkingEvent.FB_PostCanceled)
                {
                    Logger.Log("User post canceled........");
                    FunnelHelper.CreateGAFunnelEvent("Post3_FBPost:cancel:" + FunnelHelper.Post_Type, true);
                }
                else if (t.Result == NetworkingEvent.FB_PostFailed)
                {
                    Logger.LogError("User post Error........");
                    FunnelHelper.CreateGAFunnelEvent("Post3_FBPost:failure:" + FunnelHelper.Post_Type, true);
                }

                AfterPostProcessing(t.Result == NetworkingEvent.FB_PostSuccess);
            });
            Logger.Log("End post to facebook wall");

        };

        // With no popup the feed type is stored here, for AfterPostProcessing and the reward.
        if (!showPopupWindow)
        {
            PostToFaceBookFeedType = feedType;
            // If login fails, the post action never runs. AfterPostProcessing is then skipped, and
            // the stored feed type and callback stay set.
            if (User.IsLogined)
            {
                feedAction.Invoke();
            }
            else
            {
                Logger.Log("Feed failed due to facebook not logged in yet.");
                if (PreUpMenu.Instance != null)
                {
                    PreUpMenu.Instance.SetControlsDisabled();
                }
                User.LoginAsync().ContinueWith(t =>
                {
                    if (t.Result) feedAction.Invoke();
                });
            }
            return;
        }

        // Text for the popup body. Feed types without a case, FirstLoginFaceBook among them, get
        // an empty body.
        var content = string.Empty;
        switch (feedType)
        {
                
            case FeedType.BigWin:
                content = "HEY, HAVE YOU HACKED MY MACHINE?!";
                break;
            case FeedType.BonusWin:
                content = "HEY, NOBODY LIKES A GREEDY PERSON LIKE YOU!";
                break;
            case FeedType.FreeSpin:
                content = "KEEP WINNING LIKE THIS, AND SOMETHING MIGHT HAPPEN TO YOUR PET!";
                FreeSpinManager.Instance.isShowFreeSpinWindow = true;
                break;
            case FeedType.HugeWin:
                content = "CALL THE DOCTORS!  I'M HAVIING A HEART ATTACK!";
                break;
            case FeedType.StrikeBigDog:
            case FeedType.StrikeDuctTape:
            case FeedType.StrikeKetchup:
            case FeedType.StrikeSpank:
            case FeedType.StrikeWaterBucket:
                content = "Ok, fine, I’ll be quiet! – I thought you might need my help to win anything!";
                break;
            case FeedType.NoChips:
                content = "Your chips is not enough, share to your friends to get {0} chips.";
                break;
            case FeedType.DailyBonus:
                content = "Like this mini-game? You can play it again when a strike button shows up next to King Bling. Better yet, you collect chips each time you play.";
                break;
            default:
                content = string.Empty;
                break;
        }

        PostToFaceBookFeedType = feedType;
        // FirstLoginFaceBook skips the popup even when showPopupWindow is true and posts at once,
        // logging in first if needed.
        if (feedType == FeedType.FirstLoginFaceBook)
        {
            if (User.IsLogined)
            {
                feedAction.Invoke();
            }
            else
            {
                Logger.Log("Feed failed due to facebook not logged in yet.");
                User.LoginAsync().ContinueWith(t =>
                {
                    if (t.Result) feedAction.Invoke();
                });
            }
            return;
        }

        // The daily bonus and the five strike types use the animated king photo. Every other type
        // uses the static king icon instead.
        if (feedType == FeedType.DailyBonus || feedType == FeedType.StrikeWaterBucket || feedType == FeedType.StrikeSpank || feedType == FeedType.StrikeKetchup || feedType == FeedType.StrikeDuctTape || feedType == FeedType.StrikeBigDog)
        {
            // The action passed here disables the top and bottom menus before setting the king
            // artwork. This includes the BoxCollider of the pay table's close button.
            PopupWindowManager.Instance.ShowShareFacebookPopupWindow(popupMessage, content, postButton, () =>
            {
                if (UpMenu.Instance != null)
                {
                    UpMenu.Instance.SetControlsDisabled();
                }
                if (DownMenu.Instance != null)
                {
                    DownMenu.Instance.payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                    DownMenu.Instance.SetControlsDisabled();
                }

                // KingPhoto is switched off, configured (renderer on, scale 130 by 130, animator
                // on) and switched back on before typeNumber is set below.
                PopupWindowManager.Instance.KingPhoto.SetActive(false);
                PopupWindowManager.Instance.KingPhoto.GetComponent<SpriteRenderer>().enabled = true;
                PopupWindowManager.Instance.KingPhoto.transform.localScale = new Vector3(130, 130, 1);
                PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().enabled = true;
                PopupWindowManager.Instance.KingPhoto.SetActive(true);
                PopupWindowManager.Instance.KingIcon.SetActive(false);
                // typeNumber values: DuctTape 0, BigDog 1, Spank 2, Ketchup 3, WaterBucket 4.
                // DailyBonus shares 0 with DuctTape.
                switch (feedType)
                {
                    case FeedType.StrikeDuctTape:
                        PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().SetInteger("typeNumber", 0);
                        break;
                    case FeedType.StrikeBigDog:
                        PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().SetInteger("typeNumber", 1);
                        break;
                    case FeedType.StrikeSpank:
                        PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().SetInteger("typeNumber", 2);
                        break;
                    case FeedType.StrikeKetchup:
                        PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().SetInteger("typeNumber", 3);
                        break;
                    case FeedType.StrikeWaterBucket:
                        PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().SetInteger("typeNumber", 4);
                        break;
                    case FeedType.DailyBonus:
                        PopupWindowManager.Instance.KingPhoto.GetComponent<Animator>().SetInteger("typeNumber", 0);
                        break;
                }
                
                
                
            }, onPopupWindowClosed);
        }
        else
        {
            PopupWindowManager.Instance.ShowShareFacebookPopupWindow(popupMessage, content, postButton, () =>
            {
                if (UpMenu.Instance != null)
                {
                    UpMenu.Instance.SetControlsDisabled();
                }
                if (DownMenu.Instance != null)
                {
                    DownMenu.Instance.payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                    DownMenu.Instance.SetControlsDisabled();
                }
                PopupWindowManager.Instance.KingPhoto.SetActive(false);
                PopupWindowManager.Instance.KingIcon.SetActive(true);
            }, onPopupWindowClosed);
        }
        
        // Both buttons are added after the popup is requested. OK runs the caller's
        // onOkButtonClicked, and the middle button closes the popup and starts the post.
        PopupWindowManager.Instance.ShowRightButton("OK",onOkButtonClicked);
        PopupWindowManager.Instance.ShowMiddleButton(postButton, PopupWindowManager.ButtonColor.Blue, () =>
        {
            // Compares the stored field, which FeedAsync set to feedType above, so pressing share
            // on a FreeSpin popup is recorded.
            if (PostToFaceBookFeedType == FeedType.FreeSpin)
            {
                isClickFreeSpinShare = true;
            }
            PopupWindowManager.Instance.ClosePopupWindow();

            if (User.IsLogined)
            {
                feedAction.Invoke();
            }
            else
            {
                Logger.Log("Feed failed due to facebook not logged in yet.");
                User.LoginAsync().ContinueWith(t =>
                {
                    if (t.Result) feedAction.Invoke();
                });
            }

        });
    }

    /// <summary>
    /// Returns to the previous scene only when the stored feed type is BonusWin, HelpedMeEarn or
    /// DailyBonus. Any other type, including None after a finished post, does nothing.
    /// </summary>
    public void CloseDailyBonusWindow()
    {
        switch (PostToFaceBookFeedType)
        {
            case FeedType.BonusWin:
            case FeedType.HelpedMeEarn:
            case FeedType.DailyBonus:
                SceneManager.LoadScene(SceneManager.PreviousScene);
                break;
            default:

                break;
        }
    }

    /// <summary>
    /// PreUpMenu and UpMenu are each toggled only when present. DownMenu is toggled inside the
    /// UpMenu check, so it follows UpMenu's presence.
    /// </summary>
    private void EnableControls(bool enable)
    {
        if (enable)
        {
            if (PreUpMenu.Instance != null)
            {
                PreUpMenu.Instance.SetControlsEnabled();
            }
            if (UpMenu.Instance != null)
            {
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();
            }
        }
        else
        {
            if (PreUpMenu.Instance != null)
            {
                PreUpMenu.Instance.SetControlsDisabled();
            }
            if (UpMenu.Instance != null)
            {
                UpMenu.Instance.SetControlsDisabled();
                DownMenu.Instance.SetControlsDisabled();
            }
        }
    }

    /// <summary>
    /// Returns a task that resolves to true only when Facebook reports invite success. Null entries
    /// are dropped first. If none remain, the task is already false and an OK popup tells the
    /// player there is nobody to invite.
    /// </summary>
    public MyTask<bool> InviteFriends(IEnumerable<FacebookUserInfo> invitableFriendInfos, string inviteMessage)
    {
        Logger.Log("InviteFriends(IEnumerable<FacebookUserInfo> invitableFriendInfos, string inviteMessage)");
        MyTaskCompletionSource<bool> inviteTask = new MyTaskCompletionSource<bool>();

        var selectedInvitableFriends = invitableFriendInfos.Where(info => info != null).ToArray();

        if (!selectedInvitableFriends.Any())
        {
            inviteTask.SetResult(false);
            Logger.LogWarning("mSelectedInvitableFriends is empty");
            PopupWindowManager.Instance.ShowNormalPopupWindow("Your have no friends to invite!", null);
            PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green, null);
            return inviteTask.Task;
        }
        
        // friendIDs has one entry per remaining friend, so the Any check below holds whenever this
        // line is reached.
        var friendIDs = selectedInvitableFriends.Select(info => info.UserID).ToArray();
        // A lazy query over the filtered array. It is enumerated only on success, to record one
        // help request per invited name.
        var invitableFriendNames = selectedInvitableFriends.Select(info => info.UserFullName);
        if (friendIDs.Any())
        {
            FacebookHelper.InviteFriendsAsync(inviteMessage, friendIDs, null, null, null, "Data", "Inviting friends who are new to this game").ContinueWith(t =>
            {
                if (t.Result == NetworkingEvent.FB_InviteFriendSuccess)
                {
                    inviteTask.SetResult(true);
                    Logger.LogVerbose("Invite friends successfully");
                    // Each invited name gets a HelpMeEarn record flagged as a new-user invite.
                    foreach (var name in invitableFriendNames)
                    {
                        DynamicInfo.CreateDynamicInfo(new DynamicInfo(DynamicInfoType.HelpMeEarn) { To = name, Info = "Hi, my friend, I need your help to strike back at the king, meanwhile, you will earn money for me, thanks!", IsInviteNewUser = true });
                    }
                }
                else if(t.Result == NetworkingEvent.FB_InviteFriendCanceled)
                {
                    inviteTask.SetResult(false);
                    Logger.Log("User canceled invite.");
                }
                else
                {
                    inviteTask.SetResult(false);
                    Logger.LogVerbose("Invite friends failed");
                }
               
            });
        }
        return inviteTask.Task;
    }

    /// <summary>
    /// Runs after every post outcome. It resets the stored feed type to None and reports to the
    /// caller's callback whether the post succeeded.
    /// </summary>
    private void AfterPostProcessing(bool isPosted)
    {
        // Daily bonus and HelpedMeEarn posts return to the previous scene. The daily bonus also
        // clears its game flag first.
        switch (PostToFaceBookFeedType)
        {
            case FeedType.DailyBonus:
                Global.isDaliyBonusGame = false;
                SceneManager.LoadScene(SceneManager.PreviousScene);
                break;
            case FeedType.HelpedMeEarn:
                SceneManager.LoadScene(SceneManager.PreviousScene);
                break;
            default:

                break;
        }

        // Auto-spin resumes only when the target scene is MainGame, an AutoSpinManager exists and
        // it reports a pending auto-spin.
        if (SceneManager.TargetScene.SceneName.Equals("MainGame") && AutoSpinManager.Instance != null && AutoSpinManager.Instance.NeedPlayAutoSpin())
        {
            AutoSpinManager.Instance.PlayAutoSpin();
        }

        PostToFaceBookFeedType = FeedType.None;
        if (mOnPostResult != null)
        {
            mOnPostResult(isPosted);
            mOnPostResult = null;
        }
    }
    #endregion
}
