using System.Linq;
using UnityEngine;

/// <summary>
/// The Facebook friends panel: one FriendInfoRow per friend who plays and per friend who can be
/// invited. Selected invitable friends can be invited; chips can be bought for the selected
/// playing friend, who gets them as a gift once the purchase succeeds.
/// </summary>
public class FriendsUIManager : MonoBehaviour
{
    public static FriendsUIManager Instance;

    /// <summary>
    /// Opens the panel. UpMenu enables it along with the other menu buttons.
    /// </summary>
    public GameObject FriendsPanelButton;
    public GameObject FriendsPanel;
    public GameObject CloseButton;
    public UITable FriendsTable;
    public GameObject FriendInfoRowTemplate;
    public GameObject InviteButton;
    public GameObject BuyChipsForFriendButton;

    private UserInfo mGiftFriend;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The template leaves the table so it is neither laid out nor cleared as a row.
        FriendInfoRowTemplate.transform.parent = transform;
        FriendInfoRowTemplate.SetActive(false);

        UIEventListener.Get(FriendsPanelButton).onClick = ClickHandler;
        UIEventListener.Get(CloseButton).onClick = ClickHandler;
        UIEventListener.Get(InviteButton).onClick = ClickHandler;
        UIEventListener.Get(BuyChipsForFriendButton).onClick = ClickHandler;
    }

    /// <summary>
    /// Showing the panel also shows the mask and refreshes the rows; hiding it hides both.
    /// </summary>
    public void ShowFriendsPanel(bool show)
    {
        if (show)
        {
            MaskManager.Instance.ShowMask(MaskManager.CommonTransparency);
            FriendsPanel.SetActive(true);
            ShowFriendRows();
        }
        else
        {
            FriendsPanel.SetActive(false);
            MaskManager.Instance.HideMask();
        }
    }

    /// <summary>
    /// Called with the pay result of chips bought for a friend: when paid (more than 0 chips), sends
    /// them to the chosen friend as a gift.
    /// </summary>
    public void OnPayForFriendResult(int boughtCredits)
    {
        PayHelper.IsPayForFriend = false;
        if (mGiftFriend == null || boughtCredits <= 0)
        {
            mGiftFriend = null;
            return;
        }

        DynamicInfo.CreateDynamicInfo(new DynamicInfo(DynamicInfoType.SendGift)
        {
            Info = "I bought you " + boughtCredits + " chips, take them!",
            To = mGiftFriend.FacebookID,
            CreditsForFriend = boughtCredits
        });
        mGiftFriend = null;
    }

    private void ShowFriendRows()
    {
        foreach (var row in FriendsTable.transform.GetComponentsInChildren<FriendInfoRow>())
        {
            DestroyImmediate(row.gameObject, true);
        }

        foreach (UserInfo friend in User.FriendUserInfoList)
        {
            FriendInfoRow row = AddRow(friend.UserFullName);
            row.FriendInfo = friend;
            row.IsInvitableFriend = false;
        }

        foreach (FacebookUserInfo friend in FacebookUserProfile.InvitableFriendList)
        {
            FriendInfoRow row = AddRow(friend.UserFullName);
            row.InvitableFriendInfo = friend;
            row.IsInvitableFriend = true;
        }

        FriendsTable.Reposition();
    }

    private FriendInfoRow AddRow(string friendName)
    {
        FriendInfoRow row = Instantiate(FriendInfoRowTemplate).GetComponent<FriendInfoRow>();
        row.gameObject.SetActive(true);
        row.transform.parent = FriendsTable.transform;
        row.transform.localScale = new Vector3(1, 1, 1);
        row.FriendName.text = friendName;
        UIEventListener.Get(row.SelectBox).onClick = gameObj => OnRowSelected(row);
        return row;
    }

    /// <summary>
    /// Invitable friends are ticked and unticked freely; among playing friends only one is
    /// ticked, the one chips are bought for.
    /// </summary>
    private void OnRowSelected(FriendInfoRow row)
    {
        if (row.IsInvitableFriend)
        {
            row.SelectItem(!row.IsSelected);
            return;
        }

        foreach (var other in GetRows().Where(r => !r.IsInvitableFriend))
        {
            other.SelectItem(other == row);
        }
    }

    private FriendInfoRow[] GetRows()
    {
        return FriendsTable.transform.GetComponentsInChildren<FriendInfoRow>();
    }

    private void ClickHandler(GameObject gameObj)
    {
        SoundManager.Instance.PlaySound(Sound.NormalClick);

        if (gameObj == FriendsPanelButton)
        {
            ShowFriendsPanel(true);
        }
        else if (gameObj == CloseButton)
        {
            ShowFriendsPanel(false);
        }
        else if (gameObj == InviteButton)
        {
            var invitableFriends = GetRows().Where(r => r.IsInvitableFriend && r.IsSelected).Select(r => r.InvitableFriendInfo);
            FacebookUIHelper.Instance.InviteFriends(invitableFriends, "Come and play King Bling's Casino with me!").ContinueWith(t =>
            {
                if (t.Result)
                {
                    foreach (var row in GetRows())
                    {
                        row.SelectItem(false);
                    }
                }
            });
        }
        else if (gameObj == BuyChipsForFriendButton)
        {
            var selectedRow = GetRows().FirstOrDefault(r => !r.IsInvitableFriend && r.IsSelected);
            if (selectedRow == null)
            {
                PopupWindowManager.Instance.ShowNormalPopupWindow("Choose a friend to buy chips for.", null);
                PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green, null);
                return;
            }

            mGiftFriend = selectedRow.FriendInfo;
            ShowFriendsPanel(false);
            DownMenu.Instance.ShowPayWindow();
            payTable.Instance.showShop(true);
        }
    }
}
