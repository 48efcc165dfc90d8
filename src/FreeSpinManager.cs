using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
//manage the pickup of the free spin icons and free spins
public class FreeSpinManager : MonoBehaviour
{
    public float PlaySeconds = 1.5f;
    public float PlayInterval = 0.25f;
    public float PlayAnimCollectDuration = 0.8f;
    private const int TotalFreeSpinTimes = 10;
    private const float mFreeSpinTransitionTime = 0.12f;

    public UISprite[] FreeSpinSprites;
    public GameObject FreeSpinRemind;                                        //the panel to show freegame remind
    public GameObject PlayFreeSpinMessage;                                  //the message of playfreespin
    public GameObject FreeSpinWinMessage;                                   //the message of finish freespin
    public UILabel FreeSpinTotalWinCredits;                                 //the total won credits
    public UILabel FreeSpinPlayCount;                                       //the count of freespin you can play

    public UISprite HighlightVine;                                                     //the vine highlightfor playfreespin
    public UISprite HighlightBgFrame;                                                  //the frame of wheels for playfreespin

    public static FreeSpinManager Instance;

    /// <summary>
    /// Static total, shared across instances until ClearUpFreeSpinCredits is called.
    /// </summary>
    public static int TotalFreeSpinCredits;                               //the credits won from the freespin

    private System.Action<bool> spinBtnClick;
    private static bool isShouldPlayAnimation = true;

    int previousFreeSpinCount = 0;

    /// <summary>
    /// Static, so the remaining spins outlive this instance.
    /// </summary>
    static int leftFreeSpinTimes = 0;                                     //check when current slot get or free spin
    bool inFreeSpin = false;     
    bool isLastFreeSpin = false;
    bool isWhenTriggered = false;
    public bool isShowFreeSpinWindow = false;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        ShowCurrentFreeSpinCollectionIcons();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void init(System.Action<bool> spinBtnClick)
    {
        this.spinBtnClick = spinBtnClick;
    }
    
    public void SetPlayAnimation(bool value)
    {
        isShouldPlayAnimation = value;
    }
    
    public bool GetPlayAnimation()
    {
        return isShouldPlayAnimation;
    }

    //the animation for the freespins collections, operate directly after the every wheel stop, play accourding to symbol list from the table
    public void PlayFreeSpinCollectedAnimation()
    {
        // Collection is skipped during free spins. The coroutine is stopped by name before it
        // restarts, so two collect animations never run at once.
        if (!inFreeSpin)
        {
            StopCoroutine("CollectFreeSpin");
            StartCoroutine("CollectFreeSpin");
        }
    }

    //stop the animation for the freespins collections
    private void StopFreeSpinCollectedAnimation()
    {
        StopCoroutine("CollectFreeSpin");
        if (FreeSpinSprites != null && FreeSpinSprites.Length > 0)
        {
            // Assumes FreeSpinTotalCount is no larger than the number of counter sprites.
            for (int index = 0; index < SpinResult.Instance.FreeSpinTotalCount; index++)
            {
                FreeSpinSprites[index].gameObject.SetActive(true);
            }
        }
    }

    //the coroutine to have the animation to pickup the free icons
    private IEnumerator CollectFreeSpin()
    {
        if (null == FreeSpinSprites)
        {
            yield break;
        }

        // When the counter already holds 5 and no free spin is running, the ten free spins are
        // granted before the collect animation starts, so the flags are set before the icons are
        // cleared.
        if(5 == SpinResult.Instance.FreeSpinTotalCount && !IsInFreeSpin())//播放小Free Spin的时候需要重置状态
        {
            UpdateFreeSpinData();
        }

        float leftSeconds = PlaySeconds;
        float scaledSeconds = 0;
        //play scale animation for the lading Free icons
        scaledSeconds = IconManager.Instance.PlayIconScale(SpinResult.Instance.FreeSymbolSprites);
        yield return new WaitForSeconds(scaledSeconds);
        IconManager.Instance.StopAllScalingIcons();

        // New symbols fly to the slots after the ones already collected, e.g. 2 collected means
        // the first new symbol goes to slot 2.
        int freeSpinSpritesIndex = previousFreeSpinCount;
        foreach(UISprite freeSymbolSprite in SpinResult.Instance.FreeSymbolSprites)
        {
            var freeSymbolObj = Instantiate(freeSymbolSprite) as UISprite;
            freeSymbolObj.transform.position = freeSymbolSprite.transform.position;
            // The copy is moved four levels up, out of the reel, so it can travel to the counter
            // while the reel keeps spinning; depth 1 keeps it drawn above the reel.
            freeSymbolObj.transform.parent = freeSymbolSprite.transform.parent.parent.parent.parent;
            freeSymbolObj.depth = 1;

            // More symbols than free slots all land on the last slot rather than running past the
            // array.
            if (freeSpinSpritesIndex >= FreeSpinSprites.Length)
            {
                freeSpinSpritesIndex = FreeSpinSprites.Length - 1;
            }
            // Dividing by the UI root scale gives the same coordinate space that PlayIconMove uses
            // for its start point, so the tween runs between matching points.
            Vector3 targetPosition = FreeSpinSprites[freeSpinSpritesIndex].transform.position / UIRoot.list.First().transform.localScale.x;
            IconManager.Instance.PlayIconMove(freeSymbolObj, targetPosition, PlayAnimCollectDuration);
            IconManager.Instance.PlayIconScale(freeSymbolObj, 1, PlayAnimCollectDuration);
            freeSpinSpritesIndex += 1;
        }

        // Only the flying copies are destroyed here, because they are the only icons registered as
        // moving in this coroutine.
        yield return new WaitForSeconds(PlayAnimCollectDuration);
        IconManager.Instance.StopAllScalingIcons();
        IconManager.Instance.DestroyAllMovingIcons();

        //display the free icons using a flashing icon animation
        int startCount = previousFreeSpinCount;
        // With the counter one short of full, the whole row flashes from slot 0. The last slot is
        // switched on first so it flashes along with the rest.
        if (previousFreeSpinCount == FreeSpinSprites.Length - 1) {//撞4顺序处理
            startCount = 0;
            FreeSpinSprites[FreeSpinSprites.Length - 1].gameObject.SetActive(true);//这样会多播放一个
        }
        // Each pass toggles every collected sprite. With the defaults, 1.5 / 0.25 gives 6 toggles;
        // an even count leaves the sprites as they started.
        while (leftSeconds > 0)
        {
            for (int iterator = startCount; iterator < SpinResult.Instance.FreeSpinTotalCount; iterator++)
            {                
                if (iterator >= FreeSpinSprites.Length)
                {
                    break;
                }
                
                FreeSpinSprites[iterator].gameObject.SetActive(!FreeSpinSprites[iterator].gameObject.activeSelf);
            }
            yield return new WaitForSeconds(PlayInterval);
            leftSeconds -= PlayInterval;
        }

        // A full counter outside free spin is reset to empty. Otherwise the new total is stored,
        // and every collected sprite is forced visible in case the flashing ended on hidden.
        if(5 == SpinResult.Instance.FreeSpinTotalCount && !IsInFreeSpin())
        {
            previousFreeSpinCount = 0;
            ClearUpFreeSpinCollectionIcons();
        }
        else
        {
            previousFreeSpinCount = SpinResult.Instance.FreeSpinTotalCount;
            StopFreeSpinCollectedAnimation();
        }
    }


    //the animation for the freespins collections, operate directly after 2 free Spins on first and second
    public void PlayFreeSpinSymbolsTwinkleAnimation()
    {
        StartCoroutine("TwinkleFreeSpinSymbols");
    }

    //the coroutine to have the animation to show the free spin icons
    private IEnumerator TwinkleFreeSpinSymbols()
    {
        float leftSeconds = PlaySeconds;

        while (leftSeconds > 0)
        {
            // display the free icons using a flashing icon animation
            for (int iterator = 0; iterator < SpinResult.Instance.FreeSpinTotalCount; iterator++)
            {
                FreeSpinSprites[iterator].gameObject.SetActive(!FreeSpinSprites[iterator].gameObject.activeSelf);
            }
            yield return new WaitForSeconds(PlayInterval);
            leftSeconds -= PlayInterval;
        }

        ClearUpFreeSpinCollectionIcons();
        StopCoroutine("TwinkleFreeSpinSymbols");
    }    

    //get the counts of current free spin collections, called in start method
    void ShowCurrentFreeSpinCollectionIcons()
    {
        //the count for the symbols
        int count = GamePlayer.Instance.GetFreeSpinResult().freeSpinTotalCnt;
        if (FreeSpinSprites != null && FreeSpinSprites.Length > 0)
        {
            for (int index = 0; index < GamePlayer.Instance.GetFreeSpinResult().freeSpinTotalCnt; index++)
            {
                FreeSpinSprites[index].gameObject.SetActive(true);
            }
        }

        previousFreeSpinCount = count;
    }

    //hide all the free icons for clear up
    public void ClearUpFreeSpinCollectionIcons()
    {
        if (FreeSpinSprites != null && FreeSpinSprites.Length > 0)
        {
            for (int index = 0; index < SpinResult.Instance.FreeSpinTotalCount; index++)
            {
                FreeSpinSprites[index].gameObject.SetActive(false);
            }
        }
    }


    //get the total won credits
    public int GetTotalFreeSpinCredits()
    {
        return TotalFreeSpinCredits;
    }

    public void AddFreeSpinCredits(int wonCredits)
    {
        TotalFreeSpinCredits += wonCredits;
    }
    
    //clear up the won free spin total credits
    public void ClearUpFreeSpinCredits()
    {
        TotalFreeSpinCredits = 0;
    }

    //play the animation for starting the free spin
    private IEnumerator PlayStartFreeSpinAnimation()
    {
        HighlightVine.color = new Color(HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, 0);
        // The frame takes the vine's colour and alpha, so both fade together.
        HighlightBgFrame.color = new Color(HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, 0);
        yield return null;

        while (true)
        {
            // Each frame moves alpha 12% of the way toward 1, e.g. 0 → 0.12 → 0.226, and the loop
            // stops once alpha passes 0.99.
            HighlightVine.color = new Color(HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, Mathf.Lerp(HighlightVine.color.a, 1, mFreeSpinTransitionTime));
            HighlightBgFrame.color = new Color(HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, Mathf.Lerp(HighlightVine.color.a, 1, mFreeSpinTransitionTime));
            yield return null;
            if (HighlightVine.color.a > 0.99)
                break;
        }
        StopCoroutine("PlayStartFreeSpinAnimation");
    }

    //play the animation for stopping the free spin
    private IEnumerator PlayEndFreeSpinAnimation()
    {
        while (true)
        {
            // Fades toward 0 the same way and stops below 0.01, then hides both objects.
            HighlightVine.color = new Color(HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, Mathf.Lerp(HighlightVine.color.a, 0, mFreeSpinTransitionTime));
            HighlightBgFrame.color = new Color(HighlightVine.color.r, HighlightVine.color.g, HighlightVine.color.b, Mathf.Lerp(HighlightVine.color.a, 0, mFreeSpinTransitionTime));
            yield return null;
            if (HighlightVine.color.a < 0.01)
                break;
        }

        HighlightVine.gameObject.SetActive(false);
        HighlightBgFrame.gameObject.SetActive(false);
        StopCoroutine("PlayEndFreeSpinAnimation");
    }

    //show the end free spin facebook feed
    public void OnFreeSpinFinished()
    {
        FacebookUIHelper.Instance.FeedAsync(true, FeedType.FreeSpin, string.Format("You have won {0} chips from freespin.", Global.ConvertToString(TotalFreeSpinCredits)), "SHARE", null, null, null, 0, string.Empty, "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid="+ FacebookUserProfile.ID, "KING BLING'S CASINO: Vegas-style slots with more chances to win big!", "Play King Bling's Casino – Slots", "Sit back and watch the reels rack up more chips. You've earned it!", "http://203.0.113.10:8090/facebook/postpicture/1200x630/FreeSpin.png", string.Empty, string.Empty, string.Empty, string.Empty, null);
    }

    //change to freespin mode
    public void EnterFreeGameMode()
    {
        HighlightVine.gameObject.SetActive(true);
        HighlightBgFrame.gameObject.SetActive(true);
        DownMenu.Instance.myTottalBetTxt.gameObject.SetActive(false);
        DownMenu.Instance.myFreeSpinBtn.gameObject.SetActive(true);
    }

    //show freespin remind
    public void ShowFreeGameStartedRemind()
    {
        EnterFreeGameMode();
        // Restarting the fade-in by name keeps repeated calls from running two fades at once.
        StopCoroutine("PlayStartFreeSpinAnimation");
        StartCoroutine("PlayStartFreeSpinAnimation");

        PlayFreeSpinMessage.SetActive(true);
        FreeSpinWinMessage.SetActive(false);
        FreeSpinRemind.SetActive(true);
        // The counter label starts at the full ten spins.
        UpdateFreeSpinCount(TotalFreeSpinTimes);
    }

    //show the end game panel
    public void ShowFreeGameFinishedRemind()
    {
        StartCoroutine("PlayEndFreeSpinAnimation");

        inFreeSpin = false;

        PlayFreeSpinMessage.SetActive(false);
        FreeSpinWinMessage.SetActive(true);
        FreeSpinTotalWinCredits.text = Global.ConvertToString(TotalFreeSpinCredits.ToString());
        FreeSpinRemind.SetActive(true);
        DownMenu.Instance.myTottalBetTxt.gameObject.SetActive(true);
        DownMenu.Instance.SetFreeSpinBtnVisible(false);
    }

    //hide the freegame remind
    public void HideFreeGameRemind()
    {
        FreeSpinRemind.SetActive(false);
    }

    //judge whether the slot is to play freespin
    public bool NeedPlayFreeSpin()
    {
        // The trigger flag is cleared on every call and set again only when exactly 10 spins
        // remain, the first spin of a new batch.
        isWhenTriggered = false;
        if(0 == leftFreeSpinTimes)
        {
            isLastFreeSpin = false;
        }
        else if(1 == leftFreeSpinTimes)
        {
            isLastFreeSpin = true;
        }
        else if(TotalFreeSpinTimes == leftFreeSpinTimes)
        {
            isWhenTriggered = true;//need called 10 free spins
            UpdateFreeSpinCount(leftFreeSpinTimes);
        }
        return leftFreeSpinTimes > 0;
    }
    //show how many times to play the freespin
    public void UpdateFreeSpinCount(int freeCount)
    {
        FreeSpinPlayCount.text = freeCount.ToString();
    }

    public bool WhenFreeSpinTriggered()
    {
        return isWhenTriggered;
    }

    public bool IsInFreeSpin()
    {
        return inFreeSpin;
    }

    public bool IsLastFreeSpin()
    {
        return isLastFreeSpin;
    }
    
    //when get 5 free spin then update free spin data
    public void UpdateFreeSpinData()
    {
        Global.FreeSpinUndoneRecord = 1;
        // The ten spins are added to any that remain, so a new trigger during free spins extends
        // the run.
        leftFreeSpinTimes += TotalFreeSpinTimes;
    }

    public void UpdateFreeSpinTriggered()
    {
        isWhenTriggered = true;
    }
    
    public void UpdateFreeSpinLeftCount(int count)
    {
        leftFreeSpinTimes = count;
    }

    //begin playing freegame
    public void PlayFreeSpin()
    {
        Debug.Log("freeSpinTimes = " + leftFreeSpinTimes + "\n" + "playfreespin " + (6 - leftFreeSpinTimes) + " times");
        // Cleared when a free spin starts, so the undone record stays set only between being
        // granted spins and playing one.
        Global.FreeSpinUndoneRecord = 0;//just after end of free spin
        // Nothing happens until init has supplied the spin callback.
        if (leftFreeSpinTimes > 0 && null != spinBtnClick)
        {
            inFreeSpin = true;
            DownMenu.Instance.freeSpinPanel.SetActive(true);
            if (AutoSpinManager.Instance.IsInAutoSpin())
            {
                DownMenu.Instance.autoSpinPanel.SetActive(false);
            }
            DownMenu.Instance.SetFreeSpinBtnVisible(true);
            // The label shows the count left after this spin. It is updated before the decrement,
            // and the spin is started last.
            UpdateFreeSpinCount(leftFreeSpinTimes - 1);
            leftFreeSpinTimes--;
            spinBtnClick(true);
        }
    }
}
