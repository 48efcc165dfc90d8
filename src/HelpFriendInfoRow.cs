/*
 * Drives one row in the list of friends asking for help. The row's help button hides the help
 * panel, clears its list and starts the strike-back game. When the game ends, OnGameFinished marks
 * the request done, saves it, sends the friend a HelpedMeEarn record with the chips earned and
 * posts a feed story to that friend. When the popup closes or the post returns, the list is shown
 * again unless a daily bonus game is running.
 */
using UnityEngine;
using System;
using System.Linq;

public class HelpFriendInfoRow : MonoBehaviour
{
    public DynamicInfo HelpFriendInfo { get; set; }
    public GameObject FriendPicture;
    public UILabel FriendName;
    public GameObject HelpButton;
    public UILabel UpdateTime;

    // Use this for initialization
    void Start()
    {
        // Passes OnGameFinished to the game so it receives the chips earned once play ends.
        UIEventListener.Get(HelpButton).onClick = delegate(GameObject gameObj)
        {
            FriendHelpManager.Instance.Main.SetActive(false);
            FriendHelpManager.Instance.ClearHelpFriendInfo();
            AnimationManager.Instance.PlayStrikeBackKingGame(OnGameFinished, true);
        };
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnGameFinished(int earnedChips)
    {
        if (HelpFriendInfo != null)
        {
            bool isFinishedDynamicInfoUpdated = false;
            // Looks for a request with the same ObjectId among the friends' dynamic infos, marks
            // the first match done and sets the flag, so the retry below runs only if this pass
            // found nothing.
            Action updateDynamicInfo = () =>
            {
                if (User.FriendUserInfoList.Any())
                {
                    foreach (UserInfo user in User.FriendUserInfoList)
                    {
                        DynamicInfo friendDynamicInfo = user.GetDynamicInfos().FirstOrDefault(d =>
                        {
                            return d.ObjectId.Equals(HelpFriendInfo.ObjectId);
                        });
                        if (friendDynamicInfo != null)
                        {
                            friendDynamicInfo.Done = true;
                            isFinishedDynamicInfoUpdated = true;
                            break;
                        }
                    }
                }
            };
            updateDynamicInfo();
            HelpFriendInfo.Done = true;
            // Once the save finishes, the lookup is run again if the first pass found no match.
            HelpFriendInfo.SaveAsync().ContinueWith(t =>
            {
                if (!isFinishedDynamicInfoUpdated)
                {
                    updateDynamicInfo();
                }
            });
        }
        else
        {
            Logger.LogError("mSelectedDynamicInfo should NOT be null in PlayStrikeBackGameForFriend");
            // Returning here lets the code below use HelpFriendInfo without a null check.
            return;
        }

        // Create dynamic info on server to tell this friend that we earned the credit for him
        DynamicInfo.CreateDynamicInfo(new DynamicInfo(DynamicInfoType.HelpedMeEarn)
        {
            Info = "I've helped you strike back at the king, and earned you " + earnedChips + " chips, take it!",
            To = HelpFriendInfo.From,
            CreditsForFriend = earnedChips
        });

        // Post stories to facebook
        string storyCaption = string.Format("You helped your friend {0} to strike back at the king and earned your friend {1} chips!", HelpFriendInfo.UserFullName, earnedChips);
        // Example: "male" gives "Tell him", an empty or null gender gives "Tell friend", and any
        // other value gives "Tell her".
        string requestTitle = "Tell " + (string.IsNullOrEmpty(HelpFriendInfo.Gender) ? "friend" : (HelpFriendInfo.Gender.Equals("male") ? "him" : "her"));
        string fbShortDesc = string.Format("KING BLING'S CASINO: Done! I have earned you {0} chips! Go get it!", earnedChips);
        // Targets the feed of the friend who sent the request (toId is HelpFriendInfo.From); both
        // callbacks reopen the help list outside the daily bonus game.
        FacebookUIHelper.Instance.FeedAsync(true,
                                            FeedType.HelpedMeEarn,
                                            storyCaption,
                                            requestTitle,
                                            null,
                                            OnPopupWindowClosed,
                                            OnPostResult,
                                            toId: HelpFriendInfo.From,
                                            link: "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=YOUR_FACEBOOK_APP_ID",
                                            linkName: fbShortDesc,
                                            linkDescription: "Friends: join me to earn chips for each other - no limit!",
                                            linkCaption: " ",
                                            picture: "http://203.0.113.10:8090/facebook/postpicture/1200x630/slots.png");
    }

    void OnPopupWindowClosed()
    {
        if (!Global.isDaliyBonusGame)
        {
            FriendHelpManager.Instance.ShowHelpFriendInfoList();
        }
    }

    /// <summary>
    /// The success flag is ignored, so the list comes back whether or not the post went through.
    /// </summary>
    private void OnPostResult(bool success)
    {
        if (!Global.isDaliyBonusGame)
        {
            FriendHelpManager.Instance.ShowHelpFriendInfoList();
        }
    }
}
