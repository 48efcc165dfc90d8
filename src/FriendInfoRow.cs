/*
 * Holds the UI for one friend in a list. The row shows either a game friend with action buttons or
 * an invitable Facebook friend with a check box. Setting IsInvitableFriend to true hides all six
 * action objects and disables the name's collider. Setting it to false shows them again.
 */
using UnityEngine;

public class FriendInfoRow : MonoBehaviour
{

    public UISprite FriendImage;
    public UILabel FriendName;
    public GameObject SelectBox;
    public GameObject Action_HelpStikeKing;
    public GameObject Action_HelpedStrikeKing;
    public GameObject Action_TakeMyDailyBonus;
    public GameObject Action_SendMeGift;
    public GameObject Action_SendMessage;
    public GameObject Action_DailyBonusCountDown;

    public UserInfo FriendInfo { get; set; }
    public FacebookUserInfo InvitableFriendInfo { get; set; }
    public bool IsSelected { get; set; }
    
    //是否是可以邀请的Friend
    public bool IsInvitableFriend
    {
        get { return mIsInvitableFriend; }
        set
        {
            mIsInvitableFriend = value;
            Action_HelpStikeKing.SetActive(!value);
            Action_HelpedStrikeKing.SetActive(!value);
            Action_TakeMyDailyBonus.SetActive(!value);
            Action_SendMeGift.SetActive(!value);
            Action_SendMessage.SetActive(!value);
            Action_DailyBonusCountDown.SetActive(!value);
            FriendName.gameObject.GetComponent<BoxCollider>().enabled = !value;
        }
    }

    private bool mIsInvitableFriend;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SelectItem(bool select)
    {
        if (select != IsSelected)
        {
            // The sprite is swapped only when the selection changes, so repeated calls with the
            // same value do nothing.
            SelectBox.GetComponent<UISprite>().spriteName = select ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";
            IsSelected = select;
        }
    }
}
