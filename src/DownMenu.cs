/*
 * Drives the bottom bar of the slot screen: bet selection, spin and auto-spin controls, the win
 * counter and scrolling message, the pay table window and the chip purchase buttons. Start wires
 * every button to ClickHandler, captures the win label's default look, then applies the current
 * grade, which rebuilds the auto-spin buttons and the bet ladder and runs Reset. Later upgrades
 * repeat that through the UpgradeManager event. The chosen bet is published through the static
 * SelectedBetNum and its index through Global.LatestBetIndex, so Reset can restore it. Spin clicks
 * go to the callback passed to Init, and other managers toggle these controls through the static
 * Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class DownMenu : MonoBehaviour
{
    /// <summary>
    /// Per-line bet for the current selection; this class sets it only from
    /// betNum[currentBetIndex].
    /// </summary>
    public static int SelectedBetNum = 1;  //selected bet number

    /// <summary>
    /// Copy of the current grade's bet list, indexed by currentBetIndex and rebuilt on every
    /// upgrade.
    /// </summary>
    private int[] betNum;		//bet lib 
    private List<int> autoOptionList;
    /// <summary>
    /// Kept within 0 to betNum.Length - 1 by the clamps in the raise and reduce handlers and in
    /// Reset.
    /// </summary>
    private int currentBetIndex;    //bet index

    public GameObject myAutoBtn;
    public GameObject myStopAutoBtn;
    public GameObject mySpinBtn;
    public GameObject myFreeSpinBtn;
    public UILabel myBetTxt;
    public GameObject myReduceBetBtn;
    public GameObject myRaiseBetBtn;
    public GameObject myHigherBetInfo;
    public GameObject payTableBtn;

    public UILabel myTottalBetTxt;
    public UILabel myWinTxt;
    public UILabel myMonetizationMsg;

    public UILabel myAutoSpinCountTxt;
    public GameObject autoSpinPanel;

    public GameObject autoAnimCheckBox;

    public GameObject freeSpinPanel;
    public GameObject freeAnimCheckBox;

    /// <summary>
    /// The total bet shown is the per-line bet times this line count.
    /// </summary>
    private int lineNum = 30;

    public Color myWinTxtDefaultColor;
    private Vector3 myWinTxtDefaultPosition;
    /// <summary>
    /// While true, UpdateWinMsg leaves the win label alone.
    /// </summary>
    public bool inMyWinTxtShowing = false;

    /// <summary>
    /// Tracks whether the auto-spin list is hidden; SetAutoSpinListVisible keeps it in step with
    /// AutoBtnBackground, and the auto button uses it to toggle the list.
    /// </summary>
    private bool autoListDisappeared = true;

    /// <summary>
    /// How many of the leading auto-spin options are clickable under the current grade.
    /// </summary>
    private int activeAutoAmount;
    private List<int> betRangeList;

    public static DownMenu Instance;

    public GameObject payTableWindow;
    public GameObject payTableMask;

    public GameObject payTableCloseBtn;

    public GameObject button10000;
    public GameObject button25000;
    public GameObject button50000;
    public GameObject button100000;
    public GameObject button250000;
    public GameObject button500000;

    public GameObject AutoBtnBackground;
    /// <summary>
    /// Needs at least five entries, since RegistListner and ClickHandler address indices 0 to 4,
    /// and at least as many as autoOptionList has.
    /// </summary>
    public GameObject[] AutoButtons;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Listeners go on first. The win label's colour and position are captured before anything
        // moves it, because UpdateWinMsg and ShowMessageByScroll return the labels to them.
        this.RegistListner();
        myWinTxtDefaultColor = myWinTxt.color;
        myWinTxtDefaultPosition = myWinTxt.transform.localPosition;
        // Applies the current grade at once, then follows later upgrades; OnDestroy removes the
        // subscription.
        OnUpgradeEvent(UpgradeManager.GetCurrentGrade());
        UpgradeManager.OnUpgradeEvent += OnUpgradeEvent;
    }

    private void OnUpgradeEvent(Grade grade)
    {
        betRangeList = grade.BetRangeList;
        autoOptionList = grade.AutoOptionList;
        activeAutoAmount = grade.ActiveAutoAmount;
        SetAutoBtns();

        // Reset reads betNum[0] at least, so the grade's bet list needs one entry or more.
        betNum = new int[this.betRangeList.Count];
        for (int i = 0; i < betRangeList.Count; i++)
        {
            betNum[i] = this.betRangeList[i];
        }
        // Must run after betNum is rebuilt, because Reset indexes into it and clamps the saved
        // index to the new length.
        this.Reset();
    }

    private Action<bool> spinBtnClick;

    public void Init(Action<bool> spinBtnClick)
    {
        // Stores the callback that ClickHandler invokes with false on a spin click. Until Init
        // runs, spin clicks only close the auto list.
        this.spinBtnClick = spinBtnClick;
    }

    public void SetControlsDisabled()
    {
        // Each control is greyed through its UIButton state and made unclickable by turning off
        // its collider.
        this.mySpinBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        this.mySpinBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        this.myAutoBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        this.myAutoBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        this.myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        this.myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        this.myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        this.myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        this.payTableBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        this.payTableBtn.gameObject.GetComponent<BoxCollider>().enabled = false;

        // In the FeedPuppy scene the monetization buttons are left alone, so MonetizationManager
        // is not touched there.
        if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy") == false)
        {
            MonetizationManager.Instance.GetSpankBtn.GetComponent<BoxCollider>().enabled = false;
            MonetizationManager.Instance.GetBigDogBtn.GetComponent<BoxCollider>().enabled = false;
            MonetizationManager.Instance.GetMoreChipsBtn.GetComponent<BoxCollider>().enabled = false;

            MonetizationManager.Instance.GoToNextEpisodeBtn.GetComponent<BoxCollider>().enabled = false;
            MonetizationManager.Instance.LearnMoreBtn.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void SetControlsEnabled()
    {
        this.mySpinBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        this.mySpinBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

        this.myAutoBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        this.myAutoBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

        // Bet arrows come back only when the index is away from that end, which keeps the limits
        // set by Reset and the click handler. With a one-entry ladder, neither arrow comes back.
        if (currentBetIndex > 0)
        {
            this.myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            this.myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        if (currentBetIndex < betNum.Length - 1)
        {
            this.myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            this.myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        }

        this.payTableBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        this.payTableBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

        if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy") == false)
        {
            MonetizationManager.Instance.GetSpankBtn.GetComponent<BoxCollider>().enabled = true;
            MonetizationManager.Instance.GetBigDogBtn.GetComponent<BoxCollider>().enabled = true;
            MonetizationManager.Instance.GetMoreChipsBtn.GetComponent<BoxCollider>().enabled = true;

            MonetizationManager.Instance.GoToNextEpisodeBtn.GetComponent<BoxCollider>().enabled = true;
            MonetizationManager.Instance.LearnMoreBtn.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public void SetStopAutoBtnEnabled(bool enabled)
    {
        if (enabled)
        {
            this.myStopAutoBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            this.myStopAutoBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            this.myStopAutoBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            this.myStopAutoBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void SetStopAutoBtnVisible(bool visible)
    {
        this.myStopAutoBtn.SetActive(visible);
    }

    public void UpdateAutoSpinCount(int autoCount)
    {
        this.myAutoSpinCountTxt.text = autoCount.ToString();
    }

    public void SetAutoSpinListVisible(bool visible)
    {
        AutoBtnBackground.SetActive(visible);
        if (visible)
        {
            this.autoListDisappeared = false;
        }
        else
        {
            this.autoListDisappeared = true;
        }
    }

    private void SetAutoBtns()
    {
        // Walks from the last option back to the first, so each button can be placed left of its
        // right-hand neighbour, whose sprite is already set; the last button keeps its scene
        // position. The gap is the neighbour's sprite width plus 20: a neighbour at x=300 with a
        // 100-wide sprite puts this one at x=180.
        for (int i = autoOptionList.Count - 1; i >= 0; i--)
        {
            AutoButtons[i].GetComponent<UISprite>().spriteName = "AutoSpin_" + autoOptionList[i] + "_Normal";
            // Every button starts as Normal and unclickable; the second loop turns on the ones the
            // grade allows.
            AutoButtons[i].GetComponent<BoxCollider>().enabled = false;

            // The widget is resized to its atlas sprite, so option images of different sizes keep
            // their native size.
            AutoButtons[i].GetComponent<UIWidget>().width = AutoButtons[i].GetComponent<UISprite>().GetAtlasSprite().width;
            AutoButtons[i].GetComponent<UIWidget>().height = AutoButtons[i].GetComponent<UISprite>().GetAtlasSprite().height;

            if (i < autoOptionList.Count - 1)
            {
                AutoButtons[i].transform.localPosition = AutoButtons[i + 1].transform.localPosition - new Vector3(AutoButtons[i + 1].GetComponent<UISprite>().GetAtlasSprite().width + 20, 0, 0);
            }
        }

        // The first activeAutoAmount options get the Selected sprite and a live collider; this
        // count must not exceed the option count or the button count.
        for (int i = 0; i < activeAutoAmount; i++)
        {
            AutoButtons[i].GetComponent<UISprite>().spriteName = "AutoSpin_" + autoOptionList[i] + "_Selected";
            AutoButtons[i].GetComponent<BoxCollider>().enabled = true;
        }
    }

    private void SetAutoSpinButtonDisable(GameObject obj)
    {
        obj.GetComponent<BoxCollider>().enabled = false;
        // A grey tint marks a disabled auto option; SetAutoSpinButtonEnable restores white.
        obj.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
    }

    private void SetAutoSpinButtonEnable(GameObject obj)
    {
        obj.GetComponent<BoxCollider>().enabled = true;
        obj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);
    }

    public void SetFreeSpinBtnVisible(bool visible)
    {
        this.myFreeSpinBtn.SetActive(visible);
    }

    public void SetBetLackRemindWinVisable()
    {
        RunOutChipsManager.Instance.ShowOperationRemindAfterRunOutChips();
    }

    public void UpdateWinMsg(string msg)
    {
        // Ignored while inMyWinTxtShowing is set. Otherwise it cancels any scroll, hides the
        // scrolling label and restores the win label's default position and colour before writing
        // the text.
        if (inMyWinTxtShowing == false)
        {
            myMonetizationMsg.gameObject.SetActive(false);
            myWinTxt.gameObject.SetActive(true);
            base.StopCoroutine("LeftScrollMessage");
            myWinTxt.transform.localPosition = myWinTxtDefaultPosition;
            myWinTxt.color = myWinTxtDefaultColor;
            myWinTxt.text = msg;
        }
    }

    /// <summary>
    /// a scroll message from right to left .
    /// </summary>
    /// <param name="msg"></param>
    public void ShowMessageByScroll(string msg, bool loopPlay = false)
    {
        // Stopping by name affects only a scroll started by name, which is how this class starts
        // it.
        base.StopCoroutine("LeftScrollMessage");
        myWinTxt.gameObject.SetActive(false);
        myMonetizationMsg.gameObject.SetActive(true);

        myMonetizationMsg.transform.localPosition = myWinTxtDefaultPosition;
        myMonetizationMsg.color = new Color32(255, 248, 000, 255);
        myMonetizationMsg.text = msg;
        int width = myMonetizationMsg.width;

        int screenWidth = 1090;

        // Messages up to 600 wide stay still at the default position. Wider ones start shifted
        // right by (width + 1090) / 2 with integer division: for width 800 that is 945, and
        // scrolling 945 brings the text back to the default centre.
        if (width > 600)
        {
            myMonetizationMsg.transform.localPosition = myMonetizationMsg.transform.localPosition + new Vector3((width + screenWidth) / 2, 0, 0);

            if (width <= screenWidth)
            {
                base.StartCoroutine("LeftScrollMessage", (width + screenWidth) / 2);
            }
            else
            {
                // Past 1090, the scroll covers the full width instead: width 1500 starts 1295
                // right of the default position and ends 205 left of it.
                base.StartCoroutine("LeftScrollMessage", width);
            }
        }
    }

    /// <summary>
    /// left scroll animation .
    /// </summary>
    /// <param name="distance">
    /// A <see cref="System.Int32"/>
    /// </param>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    private IEnumerator LeftScrollMessage(int distance)
    {
        // Moves 6 units left every 0.03 seconds until the distance is covered. It then snaps to
        // exactly start minus distance, because the distance need not be a multiple of 6: for 945,
        // the 158th step reaches 948 and is pulled back to 945.
        int xStep = 6;
        Vector3 startPosition = myMonetizationMsg.transform.localPosition;

        while (true)
        {
            yield return new WaitForSeconds(0.03f);
            myMonetizationMsg.transform.localPosition = myMonetizationMsg.transform.localPosition - new Vector3(xStep, 0, 0);

            if ((startPosition.x - myMonetizationMsg.transform.localPosition.x) >= distance)
            {
                myMonetizationMsg.transform.localPosition = startPosition - new Vector3(distance, 0, 0);
                break;
            }
        }
    }



    public void SetWin(int totalWin)
    {
        this.myWinTxt.text = "0";
        // A count-up still running for an earlier win stops, so it cannot overwrite this one.
        StopCoroutine("WinTxtAnim");
        // A zero or negative win leaves the label at 0 with no count-up.
        if (totalWin > 0)
        {
            StartCoroutine("WinTxtAnim", totalWin);
        }
    }

    private IEnumerator WinTxtAnim(int num)
    {
        int preScore = 0;
        while (true)
        {
            // Each frame covers 2% of the remaining gap and rounds up, so the count gains at least
            // 1 per frame. For a win of 1000 it shows 20, then 40, and slows as it nears the
            // target.
            preScore = Mathf.CeilToInt(Mathf.Lerp(preScore, num, 0.02f));
            myWinTxt.text = preScore.ToString();
            // Within 2 of the target it jumps to the exact value, so a win of 1 or 2 finishes on
            // the first frame.
            if (num - preScore <= 2)
            {
                myWinTxt.text = num.ToString();
                break;
            }
            yield return null;
        }
    }

    public void ShowPayWindow()
    {
        payTableWindow.gameObject.SetActive(true);
        //hide touch event except close btn
        payTableBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        // The close button stays clickable because SetControlsDisabled does not touch it.
        payTableCloseBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled = true;

        UpMenu.Instance.SetControlsDisabled();
        DownMenu.Instance.SetControlsDisabled();

        // Disabling the controls greys payTableBtn too; setting Pressed afterwards makes it look
        // held while the window is open.
        payTableBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Pressed;
    }

    public void HiddenPayWindow()
    {
        payTableWindow.gameObject.SetActive(false);

        //resume original touch events
        UpMenu.Instance.SetControlsEnabled();
        // SetControlsEnabled re-enables the bet arrows only away from the ladder ends, so the bet
        // limits survive closing the window.
        DownMenu.Instance.SetControlsEnabled();

        payTableBtn.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
        payTableBtn.gameObject.GetComponent<UIButton>().enabled = true;

        UpMenu.Instance.myBuyCoin.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }

    IEnumerator ShowHigherBetInfo()
    {
        // Shows the info for two seconds. Bet clicks restart this coroutine by name, so the two
        // seconds count from the latest click.
        myHigherBetInfo.SetActive(true);
        yield return new WaitForSeconds(2);
        myHigherBetInfo.SetActive(false);
    }

    void HideHigherBetInfo()
    {
        // Stops only the timer; the info object keeps whatever active state it has.
        StopCoroutine("ShowHigherBetInfo");
    }

    void ClickHandler(GameObject button)
    {
        // Every button except spin plays the click sound.
        if (button != this.mySpinBtn)
        {
            SoundManager.Instance.PlaySound(Sound.NormalClick);
        }

        // Each of the five auto option buttons starts auto-spin with its matching count from
        // autoOptionList and then closes the list.
        if (button == AutoButtons[0])
        {
            AutoSpinManager.Instance.SetAutoSpinNum(autoOptionList[0]);
            SetAutoSpinListVisible(false);
            return;
        }

        if (button == AutoButtons[1])
        {
            AutoSpinManager.Instance.SetAutoSpinNum(autoOptionList[1]);
            SetAutoSpinListVisible(false);
            return;
        }

        if (button == AutoButtons[2])
        {
            AutoSpinManager.Instance.SetAutoSpinNum(autoOptionList[2]);
            SetAutoSpinListVisible(false);
            return;
        }

        if (button == AutoButtons[3])
        {
            AutoSpinManager.Instance.SetAutoSpinNum(autoOptionList[3]);
            SetAutoSpinListVisible(false);
            return;
        }

        if (button == AutoButtons[4])
        {
            AutoSpinManager.Instance.SetAutoSpinNum(autoOptionList[4]);
            SetAutoSpinListVisible(false);
            return;
        }

        if (button == myAutoBtn)
        {
            // Clears the stop-auto flag, then toggles the option list.
            Global.isStopAuto = false;
            if (autoListDisappeared)
            {
                SetAutoSpinListVisible(true);
            }
            else
            {
                SetAutoSpinListVisible(false);
            }
            return;
        }

        if (button == myStopAutoBtn)
        {
            AutoSpinManager.Instance.StopAutoSpin();
            return;
        }

        if (button == autoAnimCheckBox)
        {
            // The checkbox sprite flips with the setting: Null when animation is turned on,
            // Pressed when it is turned off.
            if (AutoSpinManager.Instance.GetPlayAnimation() == false)
            {
                autoAnimCheckBox.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
                AutoSpinManager.Instance.SetPlayAnimation(true);
            }
            else
            {
                autoAnimCheckBox.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
                AutoSpinManager.Instance.SetPlayAnimation(false);
            }

            return;
        }

        if (button == freeAnimCheckBox)
        {
            if (FreeSpinManager.Instance.GetPlayAnimation() == false)
            {
                freeAnimCheckBox.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
                FreeSpinManager.Instance.SetPlayAnimation(true);
            }
            else
            {
                freeAnimCheckBox.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
                FreeSpinManager.Instance.SetPlayAnimation(false);
            }

            return;
        }

        if (button == mySpinBtn)
        {
            if (this.autoListDisappeared == false)
            {
                SetAutoSpinListVisible(false);
            }

            // Without an Init callback the click only closes the list. With one, the button state
            // is reset and the callback receives false.
            if (spinBtnClick != null)
            {
                mySpinBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
                this.spinBtnClick(false);
            }

            return;
        }

        if (button == myReduceBetBtn)
        {
            // Restarting by name resets the two-second info timer on every bet change.
            StopCoroutine("ShowHigherBetInfo");
            StartCoroutine("ShowHigherBetInfo");
            myRaiseBetBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            // Stepping down always re-enables raise; reaching index 0 disables reduce and clamps
            // the index there. The index is saved to Global.LatestBetIndex so Reset can restore
            // it.
            currentBetIndex--;
            if (currentBetIndex <= 0)
            {
                myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                currentBetIndex = 0;
            }

            Global.LatestBetIndex = currentBetIndex;
            SelectedBetNum = betNum[currentBetIndex];
            UpdateBetUI();
            return;
        }

        if (button == myRaiseBetBtn)
        {
            StopCoroutine("ShowHigherBetInfo");
            StartCoroutine("ShowHigherBetInfo");
            myReduceBetBtn.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
            myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
            // Mirror of the reduce case: reaching the last index disables raise and clamps the
            // index.
            currentBetIndex++;
            if (currentBetIndex >= betNum.Length - 1)
            {
                myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
                myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
                currentBetIndex = betNum.Length - 1;
            }

            Global.LatestBetIndex = currentBetIndex;
            SelectedBetNum = betNum[currentBetIndex];
            UpdateBetUI();
            return;
        }

        if (button == payTableBtn)
        {
            ShowPayWindow();
            payTable.Instance.showPayLines();
            return;
        }

        // The collider check ignores close clicks while that button is disabled.
        if (button == payTableCloseBtn && payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled == true)
        {
            Global.isShowShopWindow = false;
            HiddenPayWindow();
            return;
        }

        if (button == button10000 || button == button25000 || button == button50000 || button == button100000 || button == button250000 || button == button500000)
        {
            // When offline, a tap only shows the offline popup and starts no purchase.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null, null);
                return;
            }

            // Each button maps to a product index from 0 to 5, which is passed to PayHelper.Pay,
            // and its channel name goes to FunnelHelper for the item-clicked event.
            int index = -1;
            String channelName = "None";
            if (button == button10000)
            {
                index = 0;
                channelName = "499USD";
            }
            else if (button == button25000)
            {
                index = 1;
                channelName = "999USD";
            }
            else if (button == button50000)
            {
                index = 2;
                channelName = "1999USD";
            }
            else if (button == button100000)
            {
                index = 3;
                channelName = "3999USD";
            }
            else if (button == button250000)
            {
                index = 4;
                channelName = "5999USD";
            }
            else if (button == button500000)
            {
                index = 5;
                channelName = "9999USD";
            }

            FunnelHelper.PurchaseItem_Type = channelName;
            FunnelHelper.CreateGAFunnelEvent("Purchase2_ItemClicked:" + FunnelHelper.PurchaseItem_Type, true);

            // The result callback forwards the bought credits only when the purchase is for a
            // friend; otherwise it does nothing here.
            PayHelper.Pay(index, (boughtCredits) =>
            {
                if (PayHelper.IsPayForFriend)
                {
                    FriendsUIManager.Instance.OnPayForFriendResult(boughtCredits);
                }
                else
                {
                    return;
                }
            });

            return;
        }
    }

    void Reset()
    {
        myWinTxt.text = "Playing all 30 lines to win big!";

        // Starts from the lowest bet. The saved index is restored only when returning from
        // BoxesGame or SpinnerGame, or when the current level is within the grade's achieved
        // episode.
        currentBetIndex = 0;
        if (SceneManager.PreviousScene.SceneName.Equals("BoxesGame") || SceneManager.PreviousScene.SceneName.Equals("SpinnerGame") || LevelManager.Instance.CurrentLevel.Index <= UpgradeManager.GetCurrentGrade().AchievedEpisode)
        {
            currentBetIndex = Global.LatestBetIndex;
        }
        // A saved index beyond a shorter new ladder falls back to the first bet.
        if (currentBetIndex >= betNum.Length)
        {
            currentBetIndex = 0;
        }
        SelectedBetNum = betNum[currentBetIndex];
        UpdateBetUI();

        // At either end of the ladder the matching arrow is disabled; with a one-entry ladder,
        // both are.
        if (currentBetIndex == 0)
        {
            myReduceBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            myReduceBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }

        if (currentBetIndex == betNum.Length - 1)
        {
            myRaiseBetBtn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            myRaiseBetBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
    }

    void UpdateBetUI()
    {
        // Bets of 1000 or more are shown in thousands using float division: 2500 becomes 2.5k and
        // 1000 becomes 1k.
        if (SelectedBetNum >= 1000)
        {
            myBetTxt.text = SelectedBetNum / 1000F + "k";
        }
        else
        {
            myBetTxt.text = SelectedBetNum.ToString();
        }

        // The total is the per-line bet times 30 lines, so a bet of 500 shows
        // Global.ConvertToStringK(15000).
        myTottalBetTxt.text = "" + Global.ConvertToStringK((this.betNum[currentBetIndex] * lineNum));
    }

    //register button listner
    void RegistListner()
    {
        UIEventListener.Get(myAutoBtn).onClick = ClickHandler;
        UIEventListener.Get(myStopAutoBtn).onClick = ClickHandler;
        UIEventListener.Get(mySpinBtn).onClick = ClickHandler;
        UIEventListener.Get(myReduceBetBtn).onClick = ClickHandler;
        UIEventListener.Get(myRaiseBetBtn).onClick = ClickHandler;
        UIEventListener.Get(payTableBtn).onClick = ClickHandler;
        UIEventListener.Get(payTableCloseBtn).onClick = ClickHandler;

        // Registers the first five auto buttons, matching the five cases in ClickHandler.
        for (int i = 0; i < 5; i++)
        {
            UIEventListener.Get(this.AutoButtons[i]).onClick = ClickHandler;
        }

        UIEventListener.Get(button10000).onClick = ClickHandler;
        UIEventListener.Get(button25000).onClick = ClickHandler;
        UIEventListener.Get(button50000).onClick = ClickHandler;
        UIEventListener.Get(button100000).onClick = ClickHandler;
        UIEventListener.Get(button250000).onClick = ClickHandler;
        UIEventListener.Get(button500000).onClick = ClickHandler;

        UIEventListener.Get(this.autoAnimCheckBox).onClick = ClickHandler;
        UIEventListener.Get(this.freeAnimCheckBox).onClick = ClickHandler;
    }

    public void OnDestroy()
    {
        // Removes the handler so that later upgrades no longer reach this destroyed object.
        UpgradeManager.OnUpgradeEvent -= OnUpgradeEvent;
    }
}
