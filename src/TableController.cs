/*
 * Runs one spin of the reel table from start to finish. It starts the wheels in a staggered order
 * and stops them the same way, then reads the stopped symbols into a 5×3 grid and settles the
 * result. After that it chains win sounds and animations, bonus features, level-ups, free spins,
 * auto spins and social feed posts. WheelBegin and WheelEnd are the entry points, and WheelEndAnim
 * runs the whole post-spin sequence in order and picks the next step. State is shared through
 * singleton managers such as SpinResult, FreeSpinManager, AutoSpinManager and the two menus, so
 * the order of calls inside WheelEndAnim matters. Update and the level-up window callback resume
 * play once a bonus game or the level-up window has finished.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// Reached through the static Instance. It holds the wheels in column order and coordinates them
/// with the singleton managers for every spin.
/// </summary>
public class TableController : MonoBehaviour {
    // Wheel 在开始时候是一个个逐渐开始
    const float WheelStartIntervalTime = 0.05f;
    // Wheel 在结束时候是一个个逐渐停止
    const float WheelEndIntervalTime = 0.4f; 

    #region fields
    public static TableController Instance = null;
    /// <summary>
    /// Index order is column order: index x is column x of the 5×3 grid read in
    /// GetCurrent5X3Location. Indices 2 and 3 are the pair that start and stop together on levels
    /// 3, 6 and 8.
    /// </summary>
    public WheelController[] myAllWheels;
    /// <summary>
    /// Its line animations are stopped when a spin starts and played after a win. WheelEndAnim also
    /// polls its LineAnimationFinished before moving on.
    /// </summary>
    public LineManager myLineManager;
    // Anim 的动态播放的进展中的 Event
    System.Action<int> TableAnimEndHandler;

    /// <summary>
    /// Used only by the level 2 bonus in PlayBonus, which turns these objects into wild icons using
    /// the spin's bonus symbol sprites.
    /// </summary>
    public GameObject[] WildWheels;

    private float bonusSymbolPlayTime = 2f;

    /// <summary>
    /// The free spin coins.
    /// </summary>
    private int freespinCoins;

    /// <summary>
    /// Written only by PlayBonus. When true, a bonus game has been started and WheelEndAnim must
    /// end without choosing a follow-up step.
    /// </summary>
    private bool ShouldContinuePlayBonus;
    private bool bCanUpdateRemoteData=true;

    #endregion

    /// <summary>
    /// Sets Instance in Awake so other objects can reach the table from their own Start. A second
    /// table in the scene would replace the first.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // OnLevelup shows the level-up window with both menus disabled. When the window closes,
        // this callback either starts pending free spins or gives control back to the player, so
        // play is not left locked after a level-up.
        LevelUpWindowManager.Instance.OnWindowClosedEvent = () =>
        {
            if(FreeSpinManager.Instance.NeedPlayFreeSpin())
                StartCoroutine(PlayFreeSpin());
            else
            {
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();
            }
        };

        // When Global.FreeSpinUndoneRecord is above zero, the free-spin symbols twinkle and, if
        // spins remain, the free-spin run starts. The menus are not enabled in that branch, so
        // PlayFreeSpin's chain drives play. Otherwise the menus are enabled for an ordinary first
        // spin.
        if (Global.FreeSpinUndoneRecord > 0)
        {
            FreeSpinManager.Instance.PlayFreeSpinSymbolsTwinkleAnimation();
            if (FreeSpinManager.Instance.NeedPlayFreeSpin())
                StartCoroutine(PlayFreeSpin());            
        }
        else
        {
			UpMenu.Instance.SetControlsEnabled();
            DownMenu.Instance.SetControlsEnabled();
        }
    }

    /// <summary>
    /// Called from WheelEndAnim when UpgradeManager reports a level-up outside free spins. It
    /// stores the new level on the local account and syncs it, builds a step callback for the
    /// level-up window, then opens the window with both menus disabled.
    /// </summary>
    void OnLevelup()
    {
        Grade grade = UpgradeManager.GetCurrentGrade();
        LocalUserAccount.GetInstance().currentlevel = grade.Level;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
        // The window calls this with a step number: step 0 pays the level rewards and step 1 posts
        // the level-up feed. It stays null for any unlock item not listed in the switch, and the
        // window is then shown with no callback.
        System.Action<int> levelupWindowUnlockFinishedAction = null;

        switch (grade.UnlockItem)
        {
            case UnlockItem.MaxBet:                 
            case UnlockItem.InviteFriend:
            case UnlockItem.MoneyRain:
            case UnlockItem.Gems:
            case UnlockItem.MaxAutoSpin:
            case UnlockItem.HourlyBonus:
            case UnlockItem.NA:
                levelupWindowUnlockFinishedAction = (step) =>
                {
                    if (step == 0)
                    {
                        // Only a Gems unlock pays gems. Every listed unlock pays LevelUpRewards
                        // credits on the same step.
                        if (grade.UnlockItem == UnlockItem.Gems)
                            GamePlayer.Instance.AddBonusGemsToAccount(grade.LevelUpGems);

                        GamePlayer.Instance.AddBonusCreditsToAccount(grade.LevelUpRewards);
                    }
                    else if(step == 1)
                        PostLevelupToFacebook(false, grade.Level);
                };
                break;
            // An episode unlock pays credits but no gems, and posts the episode variant of the
            // level-up feed.
            case UnlockItem.NextEpisode:
                levelupWindowUnlockFinishedAction = (step) =>
                {
                    if (step == 0)
                        GamePlayer.Instance.AddBonusCreditsToAccount(grade.LevelUpRewards);
                    else if(step == 1)
                        PostLevelupToFacebook(true, grade.Level);
                };
                break;
        }

        // The menus are disabled before the window opens. The OnWindowClosedEvent set in Start is
        // what enables them again.
        DownMenu.Instance.SetControlsDisabled();
        UpMenu.Instance.SetControlsDisabled();
        LevelUpWindowManager.Instance.ShowLevelUpWindow(grade, levelupWindowUnlockFinishedAction);
    }

    /// <summary>
    /// Stops any running auto spin, then waits for the current spin's presentation before posting a
    /// level-up feed. The wait depends on the win type: 5 s for no win, 7 s for a small or normal
    /// win, and 10.5 s for a big or huge win. If no auto spin was running, the wait stays at 1 s.
    /// </summary>
    void PostLevelupToFacebook(bool bNewEpisodeUnlock, int achivedLevel)
    {
        float waitToCheckIsInAutoSpinTime = 1f;
        if(AutoSpinManager.Instance.IsInAutoSpin())
        {
            AutoSpinManager.Instance.StopAutoSpin();
            switch (SpinResult.Instance.WinType)
            {
                case WinType.NoWin:
                    waitToCheckIsInAutoSpinTime = 5f;
                    break;
                case WinType.BigWin:
                case WinType.HugeWin:
                    waitToCheckIsInAutoSpinTime = 10.5f;
                    break;
                case WinType.SmallWin:
                case WinType.NormalWin:
                    waitToCheckIsInAutoSpinTime = 7f;
                    break;
            }
        }

        ExecuteTimer.ExecuteAfterSeconds(waitToCheckIsInAutoSpinTime, () =>
        {
            string message;
            string postUrl;

            // The two branches differ only in feed type and message text. The link, caption, title
            // and picture arguments are the same.
            if (bNewEpisodeUnlock)
            {
                // Episodes are derived from the level in steps of ten. For achivedLevel 20, the
                // message names EpisodeName[1] as the finished episode and EpisodeName[2] as the
                // next one.
                message = string.Format("I beat episode {0} and on to {1} ...", Global.EpisodeName[achivedLevel / 10-1], Global.EpisodeName[achivedLevel / 10]);
                postUrl = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID;
                FacebookUIHelper.Instance.FeedAsync(false, FeedType.NewEpisodeUnlocked, string.Empty, "SHARE", null, null, null
                    , 0, string.Empty, postUrl, "First 5 clickers get 1,000 chips!", "Play King Bling's Casino – Slots", message, "http://203.0.113.10:8090/facebook/postpicture/150x150/General.png");
            }
            else
            {
                message = string.Format("I have just unlocked level {0}! Click to see if you can do better.", achivedLevel);
                postUrl = "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID;
                FacebookUIHelper.Instance.FeedAsync(false, FeedType.CommonLevelup, string.Empty, "SHARE", null, null, null
                    , 0, string.Empty, postUrl, "First 5 clickers get 1,000 chips!", "Play King Bling's Casino – Slots", message, "http://203.0.113.10:8090/facebook/postpicture/150x150/General.png");
            }
        });
    }

    void SwitchToNextEpisode(int gotoEpisode)
    {
        float waitToCheckIsInAutoSpinTime = 1f;
        if(AutoSpinManager.Instance.IsInAutoSpin())
        {
            AutoSpinManager.Instance.StopAutoSpin();
            switch (SpinResult.Instance.WinType)
            {
                case WinType.NoWin:
                    waitToCheckIsInAutoSpinTime = 5f;
                    break;
                case WinType.BigWin:
                case WinType.HugeWin:
                    waitToCheckIsInAutoSpinTime = 10.5f;
                    break;
                case WinType.SmallWin:
                case WinType.NormalWin:
                    waitToCheckIsInAutoSpinTime = 7f;
                    break;
            }
        }

        ExecuteTimer.ExecuteAfterSeconds(waitToCheckIsInAutoSpinTime, ()=>
        {
            switch (gotoEpisode)
            {
                case 2:
                    User.Slots.SetReturnRate(SlotsConstants.ReturnRateEnum.Rate80);
                    User.Slots.InitReels();
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp2, "I'm up to episode 2 - Hardship!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 3:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp3, "I'm up to episode 3 - Best Friends!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 4:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp4, "I'm up to episode 4 - Jungle Forager!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 5:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp5, "I'm up to episode 5 - Deep Ocean!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 6:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp6, "I'm up to episode 6 - Pirates!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 7:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp7, "I'm up to episode 7 - Dream Feast!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 8:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp8, "I'm up to episode 8 - Millionaires!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 9:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp9, "I'm up to episode 9 - Beach Vacation!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 10:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp10, "I'm up to episode 10 - Revolution!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
                case 11:
                    FacebookUIHelper.Instance.FeedAsync(true, FeedType.LevelUp11, "I helped bring democracy to King Bling Island!", "SHARE", null, null, null,
                                                        0, string.Empty,
                                                        "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
                                                        "KING BLING'S CASINO: Vegas-style slots with an engaging story!",
                                                        "Play King Bling's Casino – Slots",
                                                        "You're one step closer to completing your journey on the island. See what happens in the next episode!",
                                                        "http://203.0.113.10:8090/facebook/postpicture/1200x630/PostToWall.png");
                    break;
            }
        });
    }

    #region Update

    /// <summary>
    /// Polls every frame for a finished bonus game. SignGameStarted clears that finished state so
    /// the follow-up runs once. Play then resumes in priority order: free spins first (after
    /// entering free-game mode), then a pending auto spin, and otherwise the menus are enabled.
    /// After WheelEndAnim ends early for a level 4 or 7 bonus game, this check is the only place in
    /// this class that resumes play.
    /// </summary>
    void Update()
    {
        if (BonusGameManager.Instance.IfGameFinished())
        {
            BonusGameManager.Instance.SignGameStarted();

            if (FreeSpinManager.Instance.NeedPlayFreeSpin())
            {
                FreeSpinManager.Instance.EnterFreeGameMode();
                FreeSpinManager.Instance.PlayFreeSpin();
            }
            else if (AutoSpinManager.Instance.NeedPlayAutoSpin())
                AutoSpinManager.Instance.PlayAutoSpin();
            else
            {
                DownMenu.Instance.SetControlsEnabled();
                UpMenu.Instance.SetControlsEnabled();
            }
        }
    }

    #endregion

    public void Init(System.Action<int> TableAnimEndHandler)
    {
        this.TableAnimEndHandler = TableAnimEndHandler;

    }


    /// <summary>
    /// Begins the slowly wheel.
    /// </summary>
    public void BeginSlowlyWheel()
    {
        // Started by name so EndSlowlyWheel can cancel it. In Unity, StopCoroutine(string) only
        // stops coroutines that were started through the string overload.
        StartCoroutine("WheelBeginSlowlyAnim");
    }

    /// <summary>
    /// Ends the slowly wheel.
    /// </summary>
    public void EndSlowlyWheel()
    {
        // Cancelling the slow start first keeps wheels that have not begun yet from starting after
        // the slow stop has already passed them.
        StopCoroutine("WheelBeginSlowlyAnim");
        StartCoroutine("WheelEndAnimSlowly");
    }

    /// <summary>
    /// Starts the wheels in column order, 0.5 s apart. With five wheels, the last one begins 2 s
    /// after the first.
    /// </summary>
    IEnumerator WheelBeginSlowlyAnim()
    {
        int nCount = 0;
        int nMax = myAllWheels.Length;
        while (nCount < nMax)
        {
            myAllWheels[nCount].BeginSlowly();
            yield return new WaitForSeconds(0.5f);
            nCount++;
        }
    }

    #region Wheel Start
    // Spin Table begin
    public void WheelBegin()
    {
        bCanUpdateRemoteData=false;
        // Hides the enlarged win icons left from the previous result. If line scale animations
        // exist, it also stops them, so the new spin starts from plain icons.
        IconManager.Instance.HideScaleObjectIncons(SpinResult.Instance.GetAll5X3UISprites());
        if (myLineManager.ScaleAnimationGroup.Length != 0)
        {
            IconManager.Instance.StopIconWheelAnimation(myLineManager.ScaleAnimationGroup);
            IconManager.Instance.StopAllScalingIcons();
        }
        // Restarting rather than only starting keeps a quick second spin from running two
        // staggered start sequences at once.
        StopCoroutine("WheelBeginAnim");
        StartCoroutine("WheelBeginAnim");
    }

    /// <summary>
    /// Clears the previous spin's win panel and line animation, then starts the wheels one after
    /// another 0.05 s apart. It then plays the spin click and, 0.3 s later, the level's spin sound.
    /// </summary>
    IEnumerator WheelBeginAnim()
    {

        GameWinPanel.instance.Stop();
        myLineManager.StopWinningLineAnimation();
        int nCount = 0;
        int nMax = myAllWheels.Length;
        while (nCount < nMax)
        {
            // On levels with index 3, 6 and 8, the wheels at positions 2 and 3 start as a pair.
            // With five wheels, 0 and 1 start alone and 2 and 3 start together. Position 3 is
            // skipped on its own turn, but its 0.05 s pause still happens before 4 starts.
            if (LevelManager.Instance.CurrentLevel.Index == 3 ||
                LevelManager.Instance.CurrentLevel.Index == 6 ||
                LevelManager.Instance.CurrentLevel.Index == 8)
            {

                if (nCount == 2)
                {
                    myAllWheels[nCount].Begin();
                    myAllWheels[nCount + 1].Begin();
                }
                else if (nCount != 3)
                    myAllWheels[nCount].Begin();

                yield return new WaitForSeconds(WheelStartIntervalTime);

            }
            else
            {
                myAllWheels[nCount].Begin();
                yield return new WaitForSeconds(WheelStartIntervalTime);
            }
            nCount++;
        }
        // Any big or huge win sound still playing from the last spin is cut off before the click
        // plays.
        SoundManager.Instance.StopSound(Sound.HugeWin);
        SoundManager.Instance.StopSound(Sound.BigWin);
        SoundManager.Instance.PlaySound(Sound.SpinClick);

        yield return new WaitForSeconds(0.3f);

        PlayWheelSound();
    }


    /// <summary>
    /// Picks a sound by level index: the Background sound during auto or free spins, and the
    /// SpinClick sound otherwise. The sound numbers do not follow the index. Index 1 uses Level1,
    /// index 9 uses Level2, indices 2 to 8 use Level3 to Level9, and index 10 uses Level10. Any
    /// other index plays nothing.
    /// </summary>
    public void PlayWheelSound()
    {
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level1Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level1SpinClick);
                break;
            case 9:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level2Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level2SpinClick);
                break;
            case 2:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level3Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level3SpinClick);
                break;
            case 3:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level4Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level4SpinClick);
                break;
            case 4:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level5Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level5SpinClick);
                break;
            case 5:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level6Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level6SpinClick);
                break;
            case 6:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level7Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level7SpinClick);
                break;
            case 7:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level8Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level8SpinClick);
                break;
            case 8:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level9Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level9SpinClick);
                break;
            case 10:
                if (AutoSpinManager.Instance.IsInAutoSpin() || FreeSpinManager.Instance.IsInFreeSpin())
                    SoundManager.Instance.PlaySound(Sound.Level10Background);
                else
                    SoundManager.Instance.PlaySound(Sound.Level10SpinClick);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses the same index-to-sound mapping as PlayWheelSound but stops only the Background sound,
    /// the one played during auto and free spins. Keep both switches in step when adding a level.
    /// </summary>
    public void StopWheelSound()
    {
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                SoundManager.Instance.StopSound(Sound.Level1Background);
                break;
            case 9:
                SoundManager.Instance.StopSound(Sound.Level2Background);
                break;
            case 2:
                SoundManager.Instance.StopSound(Sound.Level3Background);
                break;
            case 3:
                SoundManager.Instance.StopSound(Sound.Level4Background);
                break;
            case 4:
                SoundManager.Instance.StopSound(Sound.Level5Background);
                break;
            case 5:
                SoundManager.Instance.StopSound(Sound.Level6Background);
                break;
            case 6:
                SoundManager.Instance.StopSound(Sound.Level7Background);
                break;
            case 7:
                SoundManager.Instance.StopSound(Sound.Level8Background);
                break;
            case 8:
                SoundManager.Instance.StopSound(Sound.Level9Background);
                break;
            case 10:
                SoundManager.Instance.StopSound(Sound.Level10Background);
                break;
            default:
                break;
        }
    }
    #endregion

    #region Wheel End
    // Spin Table end
    public void WheelEnd()
    {
        // Restarts the post-spin sequence by name so StopWheelEndAnim can cancel it. A cancelled
        // run skips everything after the point it had reached, including the result update and the
        // save.
        StopCoroutine("WheelEndAnim");
        StartCoroutine("WheelEndAnim");
    }

    public void StopWheelEndAnim()
    {
        StopCoroutine("WheelEndAnim");
    }


    /// <summary>
    /// Stops every wheel 0.15 s apart, with no level pairing. Unlike WheelEndAnim, it does not
    /// settle or present a result.
    /// </summary>
    IEnumerator WheelEndAnimSlowly()
    {
        int nCount = 0;
        int nMax = myAllWheels.Length;
        while (nCount < nMax)
        {
            myAllWheels[nCount].End();
            yield return new WaitForSeconds(0.15f);
            nCount++;
        }
    }

    /// <summary>
    /// Stops the wheels in column order with a 0.4 s gap. On levels 3, 6 and 8, the gap after
    /// position 2 is skipped and wheel 3 stops at the same moment, matching the paired start. With
    /// five wheels that takes 2 s in total normally and 1.6 s on the paired levels.
    /// </summary>
    IEnumerator StopWheels()
    {
        int nCount = 0;
        int nMax = myAllWheels.Length;
        while (nCount < nMax)
        {
            myAllWheels[nCount].End();
            if (LevelManager.Instance.CurrentLevel.Index == 3 ||
                LevelManager.Instance.CurrentLevel.Index == 6 ||
                LevelManager.Instance.CurrentLevel.Index == 8)
            {
                if (nCount == 2)
                {
                    myAllWheels[nCount + 1].End();
                }
                else
                    yield return new WaitForSeconds(WheelEndIntervalTime);
            }
            else
            {
                yield return new WaitForSeconds(WheelEndIntervalTime);
            }
            nCount++;
        }
    }

    /// <summary>
    /// Waits for every wheel to stop, reads the visible symbols to settle the spin and saves the
    /// account. It then presents the win or no-win, closes a free-spin run if this was its last
    /// spin and plays any bonus. Finally it takes one of these in order: stop for a bonus game,
    /// level-up, free spin, auto spin, or give control back.
    /// </summary>
    IEnumerator WheelEndAnim()
    {
        // Waiting on StopWheels first matters: UpdateSpinResult reads the sprites now on screen,
        // so the result must be taken only after the last wheel has stopped.
        yield return StartCoroutine(StopWheels());
        if (AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
            DownMenu.Instance.autoSpinPanel.SetActive(true);
        else
            DownMenu.Instance.autoSpinPanel.SetActive(false);

        // Passes the on-screen 5×3 grid to User.Slots, fetches the spin result and updates
        // SpinResult. Everything below reads the win type, total win and bonus flags from
        // SpinResult.
        UpdateSpinResult();

        // The account is saved locally after every spin. The remote sync runs here only in the web
        // player.
        LocalUserAccount.GetInstance().SaveLocalUserAccount();
        if(Global.IsWebPlayer)
            LocalUserAccount.GetInstance().SyncLocalUserAccount();

        bCanUpdateRemoteData=true;

        // Starts the collected animation when this spin gathered free-spin symbols. In that case,
        // the no-win branch below waits 1 s instead of 0.5 s.
        CollectFreeSpin();

        // Win sounds play only after a single manual spin or on the last spin of an auto or free
        // run. Mid-run spins leave the Background sound started by PlayWheelSound running.
        if ((!AutoSpinManager.Instance.IsInAutoSpin() && !FreeSpinManager.Instance.IsInFreeSpin()) ||
            AutoSpinManager.Instance.IsLastAutoSpin() ||
            FreeSpinManager.Instance.IsLastFreeSpin())
        {
            StopWheelSound();
            PlayWinSound();
        }

		// Once the last auto spin has ended there is nothing left to stop, and the stop-auto
		// button is hidden.
		if (AutoSpinManager.Instance.IsLastAutoSpin())
            DownMenu.Instance.SetStopAutoBtnVisible(false);

        //computing win type and play animation
        if (SpinResult.Instance.WinType != WinType.NoWin)
        {
            MonetizationManager.Instance.StopShowingNotice();
            // make myWinMsg work again
            DownMenu.Instance.inMyWinTxtShowing = false;
            string message = "Total Win: " + Global.ConvertToString(SpinResult.Instance.TotalWin);
            if (FreeSpinManager.Instance.IsInFreeSpin())
            {
                // During free spins, the message shows the running total including this spin: the
                // credits banked so far plus this win. For example, 3000 banked and a 500 win
                // shows 3500. The win itself is banked later, inside
                // PlayWinAnimationInFreeSpinMode.
                freespinCoins = FreeSpinManager.TotalFreeSpinCredits + SpinResult.Instance.TotalWin;
                message = "Total Win: " + Global.ConvertToString(SpinResult.Instance.TotalWin) + ". Freespin Win So Far: " + Global.ConvertToString(freespinCoins) + ".";
            }
            DownMenu.Instance.UpdateWinMsg(message);


            // Stays true except during an auto or free run whose animation setting is off. It sets
            // both the line display mode and the condition for the wait loop below.
            bool displaySingleLine = true;
            if (AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
            {
                if (!AutoSpinManager.Instance.GetPlayAnimation())
                    displaySingleLine = false;
            }
            if (FreeSpinManager.Instance.IsInFreeSpin() || FreeSpinManager.Instance.IsLastFreeSpin())
            {
                if (!FreeSpinManager.Instance.GetPlayAnimation())
                    displaySingleLine = false;
            }
            myLineManager.PlayWinningLineAnimation(displaySingleLine, SpinResult.Instance.WinType);

            // Free spins use the free-spin variant, which banks the win. In auto or free runs with
            // animation off, a 1 s wait replaces the win panel.
            if (FreeSpinManager.Instance.IsInFreeSpin())
                yield return StartCoroutine(PlayWinAnimationInFreeSpinMode());
            else if (AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
		    {
                if(AutoSpinManager.Instance.GetPlayAnimation())
                    yield return StartCoroutine(PlayWinAnimation());
                else
                    yield return new WaitForSeconds(1f);
		    }                
            else if (FreeSpinManager.Instance.IsInFreeSpin() || FreeSpinManager.Instance.IsLastFreeSpin())
            {
                if (FreeSpinManager.Instance.GetPlayAnimation())
                    yield return StartCoroutine(PlayWinAnimation());
                else
                    yield return new WaitForSeconds(1f);
            }
            else
                yield return StartCoroutine(PlayWinAnimation());

            // When animation is on in an auto or free-spin run, the next step waits in 0.1 s polls
            // until the line animation finishes. In normal play it does not wait.
            // It waits only when the one-line-at-a-time cycle was started: that alone sets
            // LineAnimationFinished.
            while (displaySingleLine)
            {
                if ((AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin()) && AutoSpinManager.Instance.GetPlayAnimation() && !myLineManager.LineAnimationFinished)
                {
                    yield return new WaitForSeconds(0.1f); 
                    continue;
                }
                if ((FreeSpinManager.Instance.IsInFreeSpin() || FreeSpinManager.Instance.IsLastFreeSpin()) && FreeSpinManager.Instance.GetPlayAnimation() && !myLineManager.LineAnimationFinished)
                {
                    yield return new WaitForSeconds(0.1f); 
                    continue;
                }

                // otherwise
                break;
            }
        }
        else
        {
			// Reads as (not auto and not free) or last auto or (last free and not auto). The menus
			// unlock for a manual spin or at the end of a run. They stay locked on the last free
			// spin while an auto run is still going.
			if (!AutoSpinManager.Instance.IsInAutoSpin() && !FreeSpinManager.Instance.IsInFreeSpin() || AutoSpinManager.Instance.IsLastAutoSpin() || (FreeSpinManager.Instance.IsLastFreeSpin() && !AutoSpinManager.Instance.IsInAutoSpin()))
            {
                DownMenu.Instance.SetControlsEnabled();
                UpMenu.Instance.SetControlsEnabled();
            }
            // With no win during free spins, the running total is only the banked credits; for
            // example, 3000 stays 3000.
            if (FreeSpinManager.Instance.IsInFreeSpin()){
                freespinCoins = FreeSpinManager.TotalFreeSpinCredits;
                var message = "Total Win: " + Global.ConvertToString(SpinResult.Instance.TotalWin) + ". Freespin Win So Far: " + Global.ConvertToString(freespinCoins) + ".";
                DownMenu.Instance.UpdateWinMsg(message);
                yield return new WaitForSeconds(0.5f);
            }
            else{
                if (SpinResult.Instance.FreeSpinCollectCount == 0)
                {
                    string message = "Total Win: " + Global.ConvertToString(SpinResult.Instance.TotalWin);
                    DownMenu.Instance.UpdateWinMsg(message);
                    yield return new WaitForSeconds(0.5f);
                }
                else
                    yield return new WaitForSeconds(1f);
            }

            // After a no-win, PlayGameWinAnimation still runs, except in an auto or free run with
            // animation turned off, which waits 1 s instead.
            if (AutoSpinManager.Instance.IsInAutoSpin() || AutoSpinManager.Instance.IsLastAutoSpin())
            {
                if (AutoSpinManager.Instance.GetPlayAnimation())
                    AnimationManager.Instance.PlayGameWinAnimation();
                else
                    yield return new WaitForSeconds(1f);
            }
            else if (FreeSpinManager.Instance.IsInFreeSpin() || FreeSpinManager.Instance.IsLastFreeSpin())
            {
                if (FreeSpinManager.Instance.GetPlayAnimation())
                    AnimationManager.Instance.PlayGameWinAnimation();
                else
                    yield return new WaitForSeconds(1f);
            }
            else
                AnimationManager.Instance.PlayGameWinAnimation();
        }


        // On the last free spin, the finish notice and coin flight run for 4 s. The free-spin
        // panel is then hidden and the run's state and credits are cleared. All of this happens
        // before any bonus or follow-up below.
        if (FreeSpinManager.Instance.IsLastFreeSpin())
        {
            FreeSpinManager.Instance.ShowFreeGameFinishedRemind();
            StopWheelSound();
            GameWinPanel.instance.PlayCoinFlying(WinType.NormalWin, true);

            yield return new WaitForSeconds(4f);
            DownMenu.Instance.freeSpinPanel.SetActive(false);
            FreeSpinManager.Instance.OnFreeSpinFinished();
            FreeSpinManager.Instance.ClearUpFreeSpinCredits();
            FreeSpinManager.Instance.HideFreeGameRemind();
        }

        // PlayBonus sets ShouldContinuePlayBonus for the current level, so it must run before the
        // check that follows.
        if (SpinResult.Instance.WinBonus)
            yield return StartCoroutine(PlayBonus());

        // True after a level 4 or 7 bonus game starts. The coroutine then ends with the menus
        // still locked, and Update resumes play once the bonus game reports it has finished.
        if (ShouldContinuePlayBonus)
            yield break;
        else if (!FreeSpinManager.Instance.IsInFreeSpin() && 
                 !FreeSpinManager.Instance.IsLastFreeSpin() && 
                 UpgradeManager.IsLevelUp())
        {
            StopWheelSound();
            AutoSpinManager.Instance.StopAutoSpin();
            OnLevelup();
            UpgradeManager.InvokeUpgradeEvent();
        }
        else if (FreeSpinManager.Instance.NeedPlayFreeSpin())
            yield return StartCoroutine(PlayFreeSpin());
        else if (AutoSpinManager.Instance.NeedPlayAutoSpin())
		{
            // The stop-auto button is enabled again here because PlayFreeSpin disables it during
            // auto spins.
            DownMenu.Instance.SetStopAutoBtnEnabled(true);
            AutoSpinManager.Instance.PlayAutoSpin();			
		}            
        else
        {
            // When PostToFacebook requested a feed, the coroutine ends here without enabling the
            // menus.
            if (PostToFacebook())
                yield break;

		    DownMenu.Instance.SetControlsEnabled ();
		    UpMenu.Instance.SetControlsEnabled ();
        }
    }

    bool ShowInviteFriendPopupWindow()
    {
        bool bInvitionNotified = false;

        if (!LocalUserAccount.GetInstance().IsUserInvitionNotified && 
             User.IsLogined && 
            FacebookUserProfile.IsInvitableFriendListGot && 
            FacebookUserProfile.InvitableFriendList.Any())
        {
            bInvitionNotified = true;
            LocalUserAccount.GetInstance().IsUserInvitionNotified = true;
            LocalUserAccount.GetInstance().SyncLocalUserAccount();

            FunnelHelper.CreateGAFunnelEvent("MainGame:InviteFriend", true);

            PopupWindowManager.Instance.ShowNormalPopupWindow("You'll earn 5,000 chips for inviting friends now. In addition, you'll get 1,000 chips for each friend joining this game.");
        
            PopupWindowManager.Instance.ShowCloseButton(false);
            PopupWindowManager.Instance.ShowRightButton("No Thanks", () =>
            {
                LocalUserAccount.GetInstance().IsUserInvitionNotified = true;
                LocalUserAccount.GetInstance().SyncLocalUserAccount();

                PopupWindowManager.Instance.ClosePopupWindow();
            });
            PopupWindowManager.Instance.ShowMiddleButton("Invite Friends", PopupWindowManager.ButtonColor.Blue, () =>
            {
                PopupWindowManager.Instance.ClosePopupWindow();

                UpMenu.Instance.SetControlsDisabled();
                DownMenu.Instance.SetControlsDisabled();

                FacebookUIHelper
                    .Instance
                    .InviteFriends(FacebookUserProfile.InvitableFriendList, "You'll earn 5,000 chips for inviting friends now. In addition, you'll get 1,000 chips for each friend joining this game.")
                    .ContinueWith((MyTask<bool> t) =>
                    {
                        if(t.Result == true)
                        {
                            GamePlayer.Instance.AddBonusCreditsToAccount(5000);

                            UpMenu.Instance.SetControlsEnabled();
                            DownMenu.Instance.SetControlsEnabled();
                        }
                        else
                        {    
                            UpMenu.Instance.SetControlsEnabled();
                            DownMenu.Instance.SetControlsEnabled();
                        }
                    });
            });
        }

        return bInvitionNotified;
    }

    /// <summary>
    /// Requests share feeds after a spin that chains into nothing else, and reports whether any
    /// feed was requested. A big or huge win with a positive total, outside free spins and auto
    /// spin, gets a win feed. Separately, outside free spins, a balance under 30 credits gets an
    /// out-of-credit feed. Both can be requested after the same spin.
    /// </summary>
    bool PostToFacebook()
    {
        bool bPopupPostWindowToPostFeed = false;
        
        // don't post if in freespin mode for performance purpose
        if (!SpinResult.Instance.IsFreeSpin && SpinResult.Instance.TotalWin > 0 && AutoSpinManager.Instance.IsInAutoSpin() == false)
	    {
		    switch (SpinResult.Instance.WinType)
            {
			    case WinType.HugeWin:
					FacebookUIHelper.Instance.FeedAsync(true, FeedType.HugeWin, string.Format("You won {0} chips!", Global.ConvertToString(SpinResult.Instance.TotalWin)), "SHARE", null, null, null
			            , 0, string.Empty, "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID, 
						"KING BLING'S CASINO: Vegas-style slots with huge jackpots!", 
						"Play King Bling's Casino - Slots", 
						"Show that greedy King who's boss. Take the reels for a spin, you just might clean out the house!", "http://203.0.113.10:8090/facebook/postpicture/1200x630/HugeWin.png");
                    bPopupPostWindowToPostFeed = true;
				    break;
			    case WinType.BigWin:
					FacebookUIHelper.Instance.FeedAsync(true, FeedType.BigWin, string.Format("You won {0} chips!", Global.ConvertToString(SpinResult.Instance.TotalWin)), "SHARE", null, null, null
			            , 0, string.Empty, "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID, 
						"KING BLING'S CASINO: Vegas-style slots with great bonuses!", 
						"Play King Bling's Casino – Slots", 
						"Show that stingy King who's boss. Take the reels for a spin and see if you can rack up big wins!", "http://203.0.113.10:8090/facebook/postpicture/1200x630/BigWin.png");
                    bPopupPostWindowToPostFeed = true;
				    break;
            }
        }

        if (!SpinResult.Instance.IsFreeSpin && 
			GamePlayer.Instance.GetTotalCurrentCredits() < 30)
        {
			// The placeholder is always filled with 500, the same number passed as the numeric
			// argument to FeedAsync below.
			string strMessage = string.Format("Your chips is not enough, share to your friends to get {0} chips.", 500);

            FacebookUIHelper.Instance
	                             .FeedAsync(true, FeedType.OutOfCredit, strMessage, "SHARE", null, null, null
			                         , 500, string.Empty,
	                                 "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=YOUR_FACEBOOK_APP_ID",
									 "I just ran out of chips at King Bling's Casino!", 
		                            "Friends: Join me to catch the king and earn chips for each other – No limit!",
		                            string.Empty, "http://203.0.113.10:8090/facebook/postpicture/1200x630/slots.png");
            bPopupPostWindowToPostFeed=true;
        }

        return bPopupPostWindowToPostFeed;
    }

    IEnumerator SyncUserData()
    {
        if (!FreeSpinManager.Instance.IsInFreeSpin())
        {
            UpMenu.Instance.DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits(),true);
            UpMenu.Instance.ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
            DownMenu.Instance.UpdateWinMsg("Sync latest total chips finished");
	        DownMenu.Instance.inMyWinTxtShowing = true;
			DownMenu.Instance.myWinTxt.color = new Color32(229, 34, 34, 255);
            yield return new WaitForSeconds(3f);
            DownMenu.Instance.inMyWinTxtShowing = false;
            DownMenu.Instance.myWinTxt.color = DownMenu.Instance.myWinTxtDefaultColor;
        }
    }

      	

    void UpdateSpinResult()
    {
        User.Slots.SetDisplay5X3LocationAfterSpin(GetCurrent5X3Location());
        User.Slots.GetSpinResult();
        SpinResult.Instance.UpdateSpinResult(GamePlayer.Instance);
    }

    /// <summary>
    /// Does nothing when the spin collected no free-spin symbols, that is, when the count is zero.
    /// </summary>
    void CollectFreeSpin()
    {
        if (SpinResult.Instance.FreeSpinCollectCount > 0)
            FreeSpinManager.Instance.PlayFreeSpinCollectedAnimation();
    }

    /// <summary>
    /// NoWin and any type not listed play no sound.
    /// </summary>
    void PlayWinSound()
    {
        switch (SpinResult.Instance.WinType)
        {
            case WinType.SmallWin:
                SoundManager.Instance.PlaySound(Sound.SmallWin);
                break;
            case WinType.NormalWin:
                SoundManager.Instance.PlaySound(Sound.NormalWin);
                break;
            case WinType.BigWin:
                SoundManager.Instance.PlaySound(Sound.BigWin);
                break;
            case WinType.HugeWin:
                SoundManager.Instance.PlaySound(Sound.HugeWin);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Adds this win to the free-spin credits before the panel plays. It then holds for 5 s on big
    /// or huge wins and 2 s otherwise, so the next free spin waits for the panel.
    /// </summary>
    IEnumerator PlayWinAnimationInFreeSpinMode()
    {
        FreeSpinManager.Instance.AddFreeSpinCredits(SpinResult.Instance.TotalWin);
        GameWinPanel.instance.Play(SpinResult.Instance.WinType, SpinResult.Instance.TotalWin, false);

        if (SpinResult.Instance.WinType == WinType.HugeWin || SpinResult.Instance.WinType == WinType.BigWin)
            yield return new WaitForSeconds(5f);
        else
            yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Called only from inside WheelEndAnim's win branch, so WinType is never NoWin here. Big or
    /// huge wins hold for 6.5 s and then stop the panel. Normal and small wins hold for 2 s, and a
    /// small win also calls addCoinAfterFlyAnimation with 2000. PlayGameWinAnimation then runs
    /// unless NeedPlayKingAnim returns true.
    /// </summary>
    IEnumerator PlayWinAnimation()
    {
        GameWinPanel.instance.Play(SpinResult.Instance.WinType, SpinResult.Instance.TotalWin, true);

        if (SpinResult.Instance.WinType == WinType.HugeWin || SpinResult.Instance.WinType == WinType.BigWin)
        {
            yield return new WaitForSeconds(6.5f);

            GameWinPanel.instance.Stop();
        }
        else if (SpinResult.Instance.WinType == WinType.NormalWin)
            yield return new WaitForSeconds(2f);
        else if (SpinResult.Instance.WinType == WinType.SmallWin)
        {
            UpMenu.Instance.addCoinAfterFlyAnimation(2000);
            yield return new WaitForSeconds(2f);
        }
        if (!SpinResult.Instance.NeedPlayKingAnim())
            AnimationManager.Instance.PlayGameWinAnimation();
    }

    /// <summary>
    /// Runs the level's bonus when SpinResult.WinBonus is set. Levels 1, 6 and 9 only unlock the
    /// menus, and level 2 turns WildWheels into wild icons. Levels 3, 5, 8 and 10 grant ten free
    /// spins and run PlayFreeSpin. Levels 4 and 7 scale the bonus symbols for 2 s and start the
    /// boxes or spinner bonus game. Any other index leaves ShouldContinuePlayBonus unchanged.
    /// </summary>
    IEnumerator PlayBonus()
    {
        switch (LevelManager.Instance.CurrentLevel.Index)
        {
            case 1:
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();

                ShouldContinuePlayBonus = false;
                break;
            case 2:
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();

                IconManager.Instance.ChangedToWildIcons(WildWheels, SpinResult.Instance.BonusSymbolSprites);

                ShouldContinuePlayBonus = false;
                break;
            case 3:
                FreeSpinManager.Instance.UpdateFreeSpinTriggered();
                // Ten free spins are recorded as triggered and remaining before PlayFreeSpin
                // starts them.
                FreeSpinManager.Instance.UpdateFreeSpinLeftCount(10);

                ShouldContinuePlayBonus = false;
                yield return StartCoroutine(PlayFreeSpin());
                break;
            case 4:
                // Setting the flag makes WheelEndAnim end right after this coroutine returns. That
                // leaves the bonus game running with the menus locked.
                ShouldContinuePlayBonus = true;

                IconManager.Instance.PlayIconWheelScale(SpinResult.Instance.BonusSymbolSprites, 0);
                yield return new WaitForSeconds(2f);
                IconManager.Instance.StopAllScalingIcons();

                // A null lookup starts no bonus game, but the flag set above stays true.
                var bonusGame = BonusGameManager.Instance.GetBonusGame(BonusGameManager.BonusGameType.BoxesGame);
                if (bonusGame != null)
                    bonusGame.StartBonusGame();
                break;
            case 5:
                ShouldContinuePlayBonus = false;
                FreeSpinManager.Instance.UpdateFreeSpinTriggered();
                FreeSpinManager.Instance.UpdateFreeSpinLeftCount(10);

                yield return StartCoroutine(PlayFreeSpin());
                break;
            case 6:
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();

                ShouldContinuePlayBonus = false;
                break;
            case 7:
                ShouldContinuePlayBonus = true;
                IconManager.Instance.PlayIconWheelScale(SpinResult.Instance.BonusSymbolSprites, 0);
                yield return new WaitForSeconds(2f);
                IconManager.Instance.StopAllScalingIcons();

                var bonusGame2 = BonusGameManager.Instance.GetBonusGame(BonusGameManager.BonusGameType.SpinnerGame);
                if (bonusGame2 != null)
                    bonusGame2.StartBonusGame();
                break;
            case 8:
                ShouldContinuePlayBonus = false;
                FreeSpinManager.Instance.UpdateFreeSpinTriggered();
                FreeSpinManager.Instance.UpdateFreeSpinLeftCount(10);

                yield return StartCoroutine(PlayFreeSpin());
                break;
            case 9:
                ShouldContinuePlayBonus = false;
                UpMenu.Instance.SetControlsEnabled();
                DownMenu.Instance.SetControlsEnabled();
                break;
            case 10:
                ShouldContinuePlayBonus = false;
                FreeSpinManager.Instance.UpdateFreeSpinTriggered();
                FreeSpinManager.Instance.UpdateFreeSpinLeftCount(10);
                yield return StartCoroutine(PlayFreeSpin());
                break;
        }
        yield return null;
    }

    IEnumerator PlayBonusGame()
    {
        var symbolRotationTime = IconManager.Instance.PlayIconWheelScale(SpinResult.Instance.BonusSymbolSprites, 0);
        yield return new WaitForSeconds(symbolRotationTime);
        IconManager.Instance.StopAllScalingIcons();

        var currentLevel = (LevelManager.Instance == null) ? new Level(1, false) : LevelManager.Instance.CurrentLevel;
        var bonusGame = BonusGameManager.Instance.GetBonusGame(BonusGameManager.BonusGameType.BoxesGame);
        if (bonusGame != null)
            bonusGame.StartBonusGame();
    }

    /// <summary>
    /// Entry point for a free-spin run. When free spins are not already running, it first waits 2
    /// s. It disables the stop-auto button during an auto run and shows the start notice for 3 s
    /// when the run was just triggered. It then hands off to FreeSpinManager.PlayFreeSpin.
    /// </summary>
    IEnumerator PlayFreeSpin()
    {
        if (!FreeSpinManager.Instance.IsInFreeSpin())
            yield return new WaitForSeconds(2f);

        if (AutoSpinManager.Instance.IsInAutoSpin())
            DownMenu.Instance.SetStopAutoBtnEnabled(false);

        if (FreeSpinManager.Instance.WhenFreeSpinTriggered())
        {
            FreeSpinManager.Instance.ShowFreeGameStartedRemind();
            yield return new WaitForSeconds(3f);
            FreeSpinManager.Instance.HideFreeGameRemind();
        }

        FreeSpinManager.Instance.PlayFreeSpin();
    }

    /// <summary>
    /// Builds a grid of 5 columns by 3 rows from the symbols on screen. Column x comes from
    /// myAllWheels[x], and each sprite name is mapped back to a symbol through GeSymbol. It always
    /// reads five wheels, so myAllWheels needs at least five entries and each wheel at least six
    /// icons.
    /// </summary>
    SlotsConstants.Symbols[][] GetCurrent5X3Location()
    {
        SlotsConstants.Symbols[][] currentWheelLocation = new SlotsConstants.Symbols[5][];
        for (int x = 0; x < currentWheelLocation.Length; x++)
        {
            currentWheelLocation[x] = new SlotsConstants.Symbols[3];
            for (int y = 0; y < currentWheelLocation[x].Length; y++)
            {
                // Rows are offset by 3: row y reads icon y + 3, so row 0 reads icon 3 and row 2
                // reads icon 5.
                var symbolSpirte = myAllWheels[x].myIcons[y + 3].spriteName;
                currentWheelLocation[x][y] = myAllWheels[x].GeSymbol(symbolSpirte);
            }
        }

        return currentWheelLocation;
    }
    #endregion
}
