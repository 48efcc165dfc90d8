/*
 * Runs one slot-machine level scene. Awake picks the reel return rate from the level index and
 * hands the 5x3 icon grid to SpinResult. Start loads the level's atlases and wires the down menu,
 * free-spin and auto-spin managers to one spin handler, which checks credits, starts the bet and
 * rolls the wheels for WheelRollTime. A 300-second coroutine, restarted by name on clicks, spins,
 * pause and tutorial end, acts as an idle timer that alternates a monetization offer with a tip
 * popup. A seven-step tutorial advances on mask clicks, and Update shows a feed-puppy reminder
 * once a day has passed since feeding.
 */
using UnityEngine;
using Parse;
using LitJson;
using System.Collections;
using System;
using System.Collections.Generic;

public class MainGameController : MonoBehaviour {
	/// <summary>
	/// Seconds WheelRollAnim waits between WheelBegin and WheelEnd, so this sets how long each
	/// spin's roll lasts.
	/// </summary>
	private const float WheelRollTime = 2f;

	/// <summary>
	/// Panel that hosts the seven step objects below; it is shown when the level tutorial starts
	/// and hidden after the last step.
	/// </summary>
	public GameObject GameTutorialPanel;
	/// <summary>
	/// Click target whose onClick advances the tutorial one step.
	/// </summary>
	public GameObject TutorialMask;
	public GameObject GameTutorial1;
	public GameObject GameTutorial2;
	public GameObject GameTutorial3;
	public GameObject GameTutorial4;
	public GameObject GameTutorial5;
	public GameObject GameTutorial6;
	public GameObject GameTutorial7;
	private GameObject playLevelTutorialBtn;
	private GameObject currentGameTutorial;
	private GameObject lastGameTutorial;
	/// <summary>
	/// Tutorial step counter: 0 means not running, 1 to 7 select GameTutorial1 to GameTutorial7,
	/// and 8 ends the tutorial and resets the counter to 0 so a replay starts again at step 1.
	/// </summary>
	private int currentTutorialIndex = 0;

  public UISprite wheelBg;
	public TableController myTable;

  public DownMenu myDownMenu;
	public UpMenu myUpMenu;
  public UISprite levelBg;

	/// <summary>
	/// Flipped each time StartPopUpAnim fires, so idle popups alternate: the first firing shows the
	/// monetization mission info, the next a random tip, and so on.
	/// </summary>
	private bool bShowMainPurchaseShop = false;
  private bool needShowTutorial = true;
  /// <summary>
  /// Guards the feed reminder in Update so it is built once rather than every frame; it is cleared
  /// when the reminder shows and set again by Not Now.
  /// </summary>
  private bool needShowFeedRemind = true;

  /// <summary>
  /// Pool for the idle tip popup; Random.Range with int bounds excludes the upper bound, so any
  /// index from 0 to Length-1 can be picked.
  /// </summary>
  private string[] randomTipsArray = new string[] {
    "Don't give up now, the king doesn't win every time!",
    "Did you fall asleep? You can't win dream chips!",
    "Don't quit yet, this next spin will definitely win big!",
    "Where did you go? Riches may await on Casino Island!",
    "Your puppy misses you!",
    "Gotta spin it, to win it!",
    "If you leave now, King Bling can take all your chips!",
    "Oh come on, that alert wasn't even for something important!",
    "Pirates stole all of your chips while you were gone! Just kidding.",
    "He'll never say it, but King Bling kind of misses you too.",
    "Did you leave to make a snack? Can I have some?"
  };

	void Awake() {

    // Sends a scene-start funnel event named target scene, ":start:", then previous scene.
    FunnelHelper.CreateGAFunnelEvent(SceneManager.TargetScene.SceneName + ":start:" + SceneManager.PreviousScene.SceneName, true);

		// The level index chooses the return-rate table for the new Slots. Level 1 depends on
		// progress: below episode 10 it uses the Rate200 variant, otherwise Rate80. Levels 2 to 9
		// each have their own table, and any other index falls back to the generic Rate80.
		if(LevelManager.Instance.CurrentLevel.Index.Equals(1)) {
			if (UpgradeManager.GetCurrentGrade().AchievedEpisode < 10)
			{
				User.Slots = new Slots(SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200);
			}
			else
			{
				User.Slots = new Slots(SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate80);
			}
		}
		else if(LevelManager.Instance.CurrentLevel.Index.Equals(2)) {
			User.Slots = new Slots(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80);
		}
		else if(LevelManager.Instance.CurrentLevel.Index.Equals(3)) {
			User.Slots = new Slots(SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80);
		}
		else if(LevelManager.Instance.CurrentLevel.Index.Equals(4)) {
			User.Slots = new Slots(SlotsConstants.ReturnRateEnum.DEEPOCEAN_Rate80);
		}
		else if(LevelManager.Instance.CurrentLevel.Index.Equals(5)) {
			User.Slots = new Slots(SlotsConstants.ReturnRateEnum.PIRATES_Rate80);
		}
    else if (LevelManager.Instance.CurrentLevel.Index.Equals(6))
    {
      User.Slots = new Slots(SlotsConstants.ReturnRateEnum.DREAMFEAST_Rate80);
    }
    else if (LevelManager.Instance.CurrentLevel.Index.Equals(7))
    {
      User.Slots = new Slots(SlotsConstants.ReturnRateEnum.MILLIONAIRES_Rate80);
    }
    else if (LevelManager.Instance.CurrentLevel.Index.Equals(8))
    {
      User.Slots = new Slots(SlotsConstants.ReturnRateEnum.BEACHVACATION_Rate80);
    }
    else if (LevelManager.Instance.CurrentLevel.Index.Equals(9))
    {
      User.Slots = new Slots(SlotsConstants.ReturnRateEnum.HARDSHIP_Rate80); 
    }
    else
    {
      User.Slots = new Slots(SlotsConstants.ReturnRateEnum.Rate80);
    }
		User.Slots.ShuffleReels();
		User.Slots.InitSymbol5x3Locations();

		// save all icons for display them when spin
		int reelsNum = 5;
		int displayIconNumForSingleReel = 3;
		UISprite[,] uiSprites = new UISprite[reelsNum, displayIconNumForSingleReel];
		
		// Icons 3, 4 and 5 of each wheel fill the three rows of that reel's column, e.g. wheel 2
		// row 0 is myIcons[3] of wheel 2; SpinResult keeps this grid for displaying spins.
		for(int i = 0; i < reelsNum; i++) {
			for(int j = 0; j < displayIconNumForSingleReel; j++) {
				uiSprites[i, j] = myTable.myAllWheels[i].myIcons[j + 3];
			}
		}
		SpinResult.Instance.SetAll5X3UISprites(uiSprites);

    // The line manager calls this for a winning line; the text pairs the total win with that
    // line's index and its own win and goes to the down menu.
    myTable.myLineManager.OnUpdateWinMsg = (winningLine) => {
      string text = string.Format("Total Win: {0}.  line {1} pays {2}.",
        Global.ConvertToString(SpinResult.Instance.TotalWin),
        winningLine.LineIndex,
        Global.ConvertToString(winningLine.LineWin));
      myDownMenu.UpdateWinMsg(text);
    };
  }

	void Start () {
		// Resources load first, so the level atlases and the wheel icons are set before any
		// animation or popup below starts.
		InitandLoadGameResource();

    // Finds the replay-tutorial button by its child path under the up menu's tutorial panel; if a
    // child name does not match, FindChild returns null and the .gameObject access throws.
    playLevelTutorialBtn = UpMenu.Instance.myTutorialPanel.transform.FindChild("tutorialWindow").
                                                               FindChild("levelTutorial"). 
                                                               FindChild("levelTutorialBtn").gameObject;
    UIEventListener.Get(playLevelTutorialBtn).onClick = OnPlayLevelTutorialBtnClick;

    // There are three entry cases. The daily bonus game plays the strike-back king game and starts
    // no idle timer. A return from BoxesGame or SpinnerGame goes back to the idle king-and-puppy
    // clip. Any other entry plays the level greeting, and the last two cases both restart
    // StartPopUpAnim.
    if (Global.isDaliyBonusGame) {
      AnimationManager.Instance.PlayStrikeBackKingGame(null, false);
    }
    else if (SceneManager.PreviousScene.SceneName.Equals("BoxesGame")
      || SceneManager.PreviousScene.SceneName.Equals("SpinnerGame")) {
        BubbleManager.Instance.HideBubbleAnimated(() => {
          AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle, null);
        });
        StopCoroutine("StartPopUpAnim");
        StartCoroutine("StartPopUpAnim");
    }
    else {
        BubbleManager.Instance.HideBubbleAnimated(() => {
          AnimationManager.Instance.PlayAnimation(AnimClip.LevelGreeting, null);
        });
        StopCoroutine("StartPopUpAnim");
        StartCoroutine("StartPopUpAnim");
    }

    // Outside the bonus game, the feed-puppy button is hidden when the puppy is already fed;
    // Update sets HasFedPuppy back to false once a day has passed.
    if (!Global.isDaliyBonusGame) {
      if (GamePlayer.Instance.HasFedPuppy) {
        AnimationManager.Instance.FeedPuppyBtn.SetActive(false);
      }
    }

    needShowFeedRemind = true;
  }

  /// <summary>
  /// Prompts for Facebook login until the user is logged in. When the 24-hour check is false and
  /// the network is reachable, it shows the dialog and waits an hour; otherwise it checks again
  /// next frame. Breaking out after login ends the coroutine.
  /// </summary>
  private IEnumerator CheckIfLogonFB()
  {
    while (true) 
    {
      if (User.IsLogined) {
        StopCoroutine("CheckIfLogonFB");
        break;
      }
      else if (!LocalUserAccount.GetInstance().IsFacebookNotLoginedAfter24Hours() && 
                Application.internetReachability != NetworkReachability.NotReachable) {
        myUpMenu.PopupFBLogonRequiredDialog();
        yield return new WaitForSeconds(60f * 60f);
      }
      else {
        yield return null;
      }
    }
  }

  /// <summary>
  /// Enters tutorial mode: both menus are disabled, animations and the winning-line animation are
  /// stopped, mask clicks are bound to advance, the wheels are slowed and the first step is shown.
  /// </summary>
  public void OnPlayLevelTutorialBtnClick(GameObject gameObject)
  {
    UpMenu.Instance.SetControlsDisabled();
    UpMenu.Instance.myTutorialPanel.SetActive(false);

    DownMenu.Instance.SetControlsDisabled();

    AnimationManager.Instance.StopAllAniamtion();
    TableController.Instance.myLineManager.StopWinningLineAnimation();

    GameTutorialPanel.gameObject.SetActive(true);
    UIEventListener.Get(TutorialMask).onClick = OnClick;

    TableController.Instance.BeginSlowlyWheel();

    ShowGameTutorial();

  }

  private void OnClick(GameObject button)
  {
    ShowGameTutorial();
  }

  /// <summary>
  /// Each call moves one step; the step currently shown is kept as lastGameTutorial so it can be
  /// hidden after the switch.
  /// </summary>
  private void ShowGameTutorial()
  {
    currentTutorialIndex += 1;

    if (currentGameTutorial != null) {
      lastGameTutorial = currentGameTutorial;
    }

    switch (currentTutorialIndex) {
      case 1:
        currentGameTutorial = GameTutorial1;
        break;
      case 2:
        currentGameTutorial = GameTutorial2;
        break;
      case 3:
        currentGameTutorial = GameTutorial3;
        break;
      case 4:
        currentGameTutorial = GameTutorial4;
        break;
      case 5:
        currentGameTutorial = GameTutorial5;
        break;
      case 6:
        currentGameTutorial = GameTutorial6;
        break;
      case 7:
        currentGameTutorial = GameTutorial7;
        break;
      // At index 8 no case matches, so currentGameTutorial stays GameTutorial7, the same as
      // lastGameTutorial; that step is hidden, shown again, then hidden in the closing branch.
      default:
        break;
    }

    // Step 1 has no previous step; on a replay lastGameTutorial still holds GameTutorial7, which
    // is already hidden.
    if (currentTutorialIndex != 1)
    {
      lastGameTutorial.gameObject.SetActive(false);
    }
    currentGameTutorial.gameObject.SetActive(true);

    // Closes after step 7. It sends the completion funnel event once for new users, marks the
    // tutorial as played and syncs the account, and hides the panel. It then restores wheel speed
    // and controls, replays the greeting, and starts the login check (not on the web player) and
    // the idle timer.
    if (currentTutorialIndex == 8) {
      if (LocalUserAccount.GetInstance().IsNewUser
        && !Global.hasAddedFunnelInLevelTutorial) {

        Global.hasAddedFunnelInLevelTutorial = true;
        FunnelHelper.CreateGAFunnelEvent("LevelTutorial:Complete", true);
      }
      currentGameTutorial.gameObject.SetActive(false);
      currentTutorialIndex = 0;
      // Once this is false, Update counts Fire1 presses as activity and the feed reminder can
      // appear.
      LocalUserAccount.GetInstance().HasnotPlayedTutorial = false;
      LocalUserAccount.GetInstance().SyncLocalUserAccount();
      GameTutorialPanel.gameObject.SetActive(false);

      TableController.Instance.EndSlowlyWheel();

      UpMenu.Instance.SetControlsEnabled();
      DownMenu.Instance.SetControlsEnabled();

      AnimationManager.Instance.PlayAnimation(AnimClip.LevelGreeting, null);

      if (!Global.IsWebPlayer) {
        StopCoroutine("CheckIfLogonFB");
        StartCoroutine("CheckIfLogonFB");
      }

      StopCoroutine("StartPopUpAnim");
      StartCoroutine("StartPopUpAnim");
    }
  }

  private void InitandLoadGameResource() {
    // init needed info input
    User.Slots.ShuffleReels();
    // The table, down menu, free-spin and auto-spin managers all get SpinBtnClickHandler, so
    // manual, free and auto spins share one path; the bool tells whether the spin is free.
    myTable.Init(TableAnimEndHandler);
    myDownMenu.Init(SpinBtnClickHandler);
		FreeSpinManager.Instance.init(SpinBtnClickHandler);
		AutoSpinManager.Instance.init(SpinBtnClickHandler);

    for(int i = 0; i < myTable.myAllWheels.Length; i++)
    {
		// Wheel i shows column i of the slot's Display5x3Locations.
		myTable.myAllWheels[i].InitIcons(User.Slots.Display5x3Locations[i]);
    }
    
    // Collects the winFrame child of every icon on every wheel, in wheel order, and hands the
    // array to IconManager.
    List<UISprite> myAllIconFrames = new List<UISprite>();
    foreach (WheelController wheel in myTable.myAllWheels)
    {
      foreach (UISprite icon in wheel.myIcons)
      {
        myAllIconFrames.Add(icon.transform.FindChild("winFrame").GetComponent<UISprite>());
      }
    }
    IconManager.Instance.LoadIconFrame(myAllIconFrames.ToArray());

    // Names come from the level index. For example, level 3 gives atlas Level3Bg with sprites
    // Level3_ReelsFrame and Reels_Container(Level3), and the icon atlas Level3WheelIcons.
    string atlasName = string.Format("Level{0}Bg", LevelManager.Instance.CurrentLevel.Index);
		levelBg.atlas = ResourcesManager.Instance.GetUIAtlas(atlasName);
		levelBg.spriteName =  string.Format("Level{0}_ReelsFrame", LevelManager.Instance.CurrentLevel.Index);

		atlasName = string.Format("Level{0}Bg", LevelManager.Instance.CurrentLevel.Index);
		wheelBg.atlas = ResourcesManager.Instance.GetUIAtlas(atlasName);
		wheelBg.spriteName =  string.Format("Reels_Container(Level{0})", LevelManager.Instance.CurrentLevel.Index);

		atlasName = string.Format("Level{0}WheelIcons", LevelManager.Instance.CurrentLevel.Index);
    LoadAtlas(ResourcesManager.Instance.GetUIAtlas(atlasName));
  }

  /// <summary>
  /// Each time Unity calls this, the idle timer starts its 300 seconds over.
  /// </summary>
  void OnApplicationPause() {
    StopCoroutine("StartPopUpAnim");
    StartCoroutine("StartPopUpAnim");
  }


  /// <summary>
  /// Works as an idle timer: callers stop and restart it by name, so it only fires after 300
  /// seconds without a restart, and each firing shows at most one popup.
  /// </summary>
  private IEnumerator StartPopUpAnim()
  {
    yield return new WaitForSeconds(300);

    bShowMainPurchaseShop = !bShowMainPurchaseShop;

    if (bShowMainPurchaseShop)
    {
			// When another popup is open, the monetization info is skipped but the flag has
			// already flipped, so the next firing shows a tip.
			if (!PopupWindowManager.Instance.IsPopupWindowShowing) {
        MonetizationManager.Instance.ShowMonetizationMissionInfo();
      }
    }
    else
    {
      // A tip shows only when neither the shop nor the out-of-chips window is up; levels 1 to 9
      // append a next-episode teaser, and other indices get the bare tip.
      if (!Global.isShowShopWindow  && !Global.isShowOutChipsWindow)
      {
        int randomIndex = UnityEngine.Random.Range(0, randomTipsArray.Length);
        string message = randomTipsArray[randomIndex];
        switch (LevelManager.Instance.CurrentLevel.Index) {
          case 1:
            message += "\n\nKeep going! In the next episode, you and your trusty puppy will see what life is like for everyone else on the island.";
            break;
          case 2:
            message += "\n\nKeep going! In the next episode, how far must you go to protect your only friend on the island?";
            break;
          case 3:
            message += "\n\nKeep going! In the next episode, venture into the wild jungle to find food before something hungry finds you!";
            break;
          case 4:
            message += "\n\nKeep going! In the next episode, dive into the dark depths of the ocean to find delicious seafood!";
            break;
          case 5:
            message += "\n\nKeep going! In the next episode, our heroes aren't out of deep water yet. You must defend your meager stash from a brigade of pirates set on ransacking the island for all its worth!";
            break;
          case 6:
            message += "\n\nKeep going! In the next episode, a grand feast unlike any you've ever seen! If only it were real...";
            break;
          case 7:
            message += "\n\nKeep going! In the next episode, what other dreams may come?";
            break;
          case 8:
            message += "\n\nKeep going! In the next episode, life in a tropical paradise could actually be pretty great. Time for some dreamy fun in the sun!";
            break;
          case 9:
            message += "\n\nKeep going! In the next episode, revolt! This island should be here for everyone to enjoy. Let's overthrow the king and make a wonderful life for all the citizens of Casino Island!";
            break;
        }
        PopupWindowManager.Instance.ShowNormalPopupWindow(message);
        PopupWindowManager.Instance.ShowMiddleButton("OK", PopupWindowManager.ButtonColor.Green, null);
      }
    }
  }

	void Update() {
    // Any of these counts as activity for that frame: isUserClickScreen is set and the idle timer
    // restarts, so holding Fire1 or a running auto or free spin keeps postponing popups.
    if ((Input.GetButton("Fire1") && !LocalUserAccount.GetInstance().HasnotPlayedTutorial)
      || AutoSpinManager.Instance.IsInAutoSpin()
      || FreeSpinManager.Instance.IsInFreeSpin())
    {
      Global.isUserClickScreen = true;
      StopCoroutine("StartPopUpAnim");
      StartCoroutine("StartPopUpAnim");
    }
    else
    {
      Global.isUserClickScreen = false;
    }

    // One-shot flag: clearing it first means StartPlayLoopIdel restarts once each time the flag is
    // set, not every frame.
    if (Global.isStartPlayLoopIdel) {
      Global.isStartPlayLoopIdel = false;
      StopCoroutine("StartPlayLoopIdel");
      StartCoroutine("StartPlayLoopIdel");
    }

    long currentTimeInMillisecond = Global.GetCurrentUTCTime();
    // The reminder needs the tutorial done, no reminder pending, a feed time other than the
    // initial value, and at least one day since feeding.
    if (!LocalUserAccount.GetInstance().HasnotPlayedTutorial
      && needShowFeedRemind
      && LocalUserAccount.GetInstance().feedpuppytimeinmillisecond != Global.InitialFeedPuppyTime
      && currentTimeInMillisecond - LocalUserAccount.GetInstance().feedpuppytimeinmillisecond >= Global.OneDayTime)
    {
      GamePlayer.Instance.HasFedPuppy = false;

      // Not Now stamps LatestTimeOfCancelFeedPuppy, so another reminder also waits a full day
      // after the last cancel.
      if (currentTimeInMillisecond - Global.LatestTimeOfCancelFeedPuppy >= Global.OneDayTime) {
        needShowFeedRemind = false;

        // Counts whole days by integer division, e.g. 2.5 days since feeding gives 2 and the text
        // "2 days"; a result of exactly 1 gives "1 day".
        long daysBetweenFedPuppyTimeAndNow = (currentTimeInMillisecond - LocalUserAccount.GetInstance().feedpuppytimeinmillisecond) / Global.OneDayTime;
        string daysOfFedPuppy = daysBetweenFedPuppyTimeAndNow == 1 ? "1 day" : daysBetweenFedPuppyTimeAndNow + " days";

        // Stays empty if the hungry state matches none of the four cases.
        string labelName = string.Empty;
        switch (AnimationManager.Instance.GetPuppyHungryState())
        {
          case AnimationManager.PuppyHungryState.Hungry:
            labelName = "Puppy_Hungry_01";
            break;
          case AnimationManager.PuppyHungryState.Sad:
            labelName = "Puppy_Sad_01";
            break;
          case AnimationManager.PuppyHungryState.VeryHungry:
            labelName = "Puppy_VeryHungry_01";
            break;
          case AnimationManager.PuppyHungryState.Starving:
            labelName = "Puppy_Starving_01";
            break;
        }


        PopupWindowManager.Instance.ShowNormalPopupWindowWithImage(
          string.Format("Your puppy is your best friend to survive the island and beat the King at his own game. Your puppy has not eaten anything for {0}. Would you like to feed your puppy now?", daysOfFedPuppy),
          labelName);
        // OK closes the popup and loads FeedPuppy, leaving needShowFeedRemind false. Not Now sets
        // it true again so Update can re-check.
        PopupWindowManager.Instance.ShowMiddleButtonWithImage("OK", PopupWindowManager.ButtonColor.Green,
          () =>
          {
            PopupWindowManager.Instance.ClosePopupWindowWithImage();
            SceneManager.LoadScene(new Scene("FeedPuppy"));
          });
        PopupWindowManager.Instance.ShowRightButtonWithImage("Not Now", PopupWindowManager.ButtonColor.Green,
          () =>
          {
            needShowFeedRemind = true;
            Global.LatestTimeOfCancelFeedPuppy = Global.GetCurrentUTCTime();
            PopupWindowManager.Instance.ClosePopupWindowWithImage();
          });

      }
    }
	}

  /// <summary>
  /// Plays the strike-back loop idle for 120 seconds with Global.isPlayingLoopIdel true, then
  /// returns to the king-and-puppy idle clip; a restart from Update starts the 120 seconds over.
  /// </summary>
  private IEnumerator StartPlayLoopIdel() {
    
    AnimationManager.Instance.StopAnimation(AnimClip.KingPuppyIdle);

    Global.isPlayingLoopIdel = true;
    AnimationManager.Instance.PlayAnimation(AnimClip.StrikeBackLoopIdle, null);
    yield return new WaitForSeconds(120f);

    Global.isPlayingLoopIdel = false;
    AnimationManager.Instance.PlayAnimation(AnimClip.KingPuppyIdle, null);
  }

 /// <summary>
 /// Points every reel icon and every jackpot icon at the level's wheel-icon atlas, then
 /// UpdateJackpotIcons refreshes them after the swap.
 /// </summary>
 private void LoadAtlas(UIAtlas uiAtlas) {
    foreach (WheelController wheel in myTable.myAllWheels)
    {
      foreach (UISprite uiSprite in wheel.myIcons)
      {
        uiSprite.atlas = uiAtlas;
      }
    }

    foreach (UISprite jackpotIcon in JackpotManager.Instance.JackpotIcons)
    {
      jackpotIcon.atlas = uiAtlas;
    }

    JackpotManager.Instance.UpdateJackpotIcons();
  }


	private void SpinBtnClickHandler(bool isFreeSpin) {
    myTable.StopWheelEndAnim();

    // The first-spin funnel event goes out only for new users and only once while the Global flag
    // stays set.
    if (LocalUserAccount.GetInstance().IsNewUser
        && !Global.hasAddedFunnelInSpinEvent) {
      Global.hasAddedFunnelInSpinEvent = true;
      FunnelHelper.CreateGAFunnelEvent("MainGame:StartSpin", true);
    }

    // Stops the current level's own animation clip before the reels move; an index with no case
    // stops nothing.
    switch (LevelManager.Instance.CurrentLevel.Index)
    {
      case 1:
        AnimationManager.Instance.StopAnimation(AnimClip.FeatherDust);
        break;
      case 2:
        AnimationManager.Instance.StopAnimation(AnimClip.Level3Puppy);
        break;
      case 3:
        AnimationManager.Instance.StopAnimation(AnimClip.Level4Banana);
        break;
      case 4:
        AnimationManager.Instance.StopAnimation(AnimClip.Level5Lobster);
        break;
      case 5:
        AnimationManager.Instance.StopAnimation(AnimClip.Level6Pirate);
        break;
      case 6:
        AnimationManager.Instance.StopAnimation(AnimClip.Level7TurkeyLeg);
        break;
      case 7:
        AnimationManager.Instance.StopAnimation(AnimClip.Level8Trophy);
        break;
      case 8:
        AnimationManager.Instance.StopAnimation(AnimClip.Level9Ball);
        break;
      case 9:
        AnimationManager.Instance.StopAnimation(AnimClip.Level2Coin);
        break;
      case 10:
        AnimationManager.Instance.StopAnimation(AnimClip.Level10Poster);
        break;
    }
    AnimationManager.Instance.ShowStrikeBackButton(false);

    // A spin costs the bet times 30 lines, free or not. For example, bet 10 needs 300 credits:
    // exactly 300 passes because the test is >= 0, while 299 goes to the bet-lack branch.
    int currentTotalCredits = GamePlayer.Instance.GetTotalCurrentCredits();
    //If the user has enough credits to make a full spin at the selected bet
    if (currentTotalCredits - (DownMenu.SelectedBetNum * 30) >= 0)
    {
      // add funnel into google analytics
      FunnelHelper.CreateGAFunnelEvent("Bet:" + DownMenu.SelectedBetNum + ":Level" + LevelManager.Instance.CurrentLevel.Index, false);

      myDownMenu.SetControlsDisabled();
      myUpMenu.SetControlsDisabled();
      
      if (CoinArray.Instance != null) {
        CoinArray.Instance.HiddenCoinFly();
      }
      // StartSpin gets the slot, the selected bet, a line count of 30 and the free flag.
      GamePlayer.Instance.StartSpin(User.Slots, DownMenu.SelectedBetNum, 30, isFreeSpin);

      // On a paid spin that levels up, the up menu shows spent and current credits and a full
      // grade bar; otherwise it refreshes the user data.
      if (!isFreeSpin
        && UpgradeManager.IsLevelUp())
      {
        UpMenu.Instance.DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits(), false);
        UpMenu.Instance.ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
        UpMenu.Instance.ShowGradeProgress(1f);
      }
      else
      {
        UpMenu.Instance.showUserData();
      }

      if (!isFreeSpin)
      {
        if (!Global.CanShowNoticeInMessageBox) {
          myDownMenu.UpdateWinMsg("Playing all 30 lines to win big!");
        }
        currentTotalCredits = GamePlayer.Instance.GetTotalCurrentCredits();
      }

      AnimationManager.Instance.StopKingFeatherDustRun();

      // the roll will be stop after two seconds
      StartCoroutine ("WheelRollAnim");      
    }
    else
    {
      // With too few credits, controls and the stop-auto button are turned off and the bet-lack
      // reminder is shown; the wheels do not roll.
      myDownMenu.SetControlsDisabled();
      myUpMenu.SetControlsDisabled();
      myDownMenu.SetStopAutoBtnVisible(false);
      myDownMenu.SetBetLackRemindWinVisable();
    }

  }

  private IEnumerator WheelRollAnim() {
    myTable.WheelBegin();
    yield return new WaitForSeconds(WheelRollTime); // roll for 2 seconds
    myTable.WheelEnd();
  }

  private void TableAnimEndHandler(int currentTotalWin) {
    
  }

  /// <summary>
  /// Sends a scene-end funnel event named previous scene, ":end:", then the scene before it.
  /// </summary>
  void OnDestroy() {
    FunnelHelper.CreateGAFunnelEvent(SceneManager.PreviousScene.SceneName + ":end:" + SceneManager.PrePreScene.SceneName, true);
  }
}
