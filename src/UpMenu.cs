/*
 * Drives the top bar of the game scenes, where it shows coins, gems, experience and level and runs
 * the settings, social, tutorial, buy and back buttons. Awake publishes the static Instance, and
 * Start seeds the display, subscribes to upgrade, networking and slot-data callbacks and wires the
 * button listeners; OnDestroy removes those hooks. Cached copies of the last shown credits, spun
 * credits and grade let slot-data callbacks skip redraws when nothing changed. PauseGame and
 * ResumeGame, like the SetControls pair, toggle button colliders on this bar and on the current
 * scene's bottom menu together, keyed on the target scene name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpMenu : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so other menus and this class's own handlers can reach the live bar; it holds
	/// the latest instance to wake.
	/// </summary>
	public static UpMenu Instance = null;

	public GameObject mySetting = null;

	public GameObject myBackBtn = null;

	public GameObject mySettingWindow = null;

	public GameObject myWaitRemindWindow = null;

	public GameObject mySettingMask = null;

	public GameObject myInboxBtn;

	public GameObject mySocialBtn;

	public GameObject myAboutBtn;

	public GameObject mySoundSwitchBtn;

	public UIProgressBar myExpBar = null;

	public UILabel myExpTxt = null;

	public UILabel myLevelTxt = null;

	public UILabel myCoinTxt = null;

	public UILabel myGemsTxt = null;

	public UISprite ProfilePicture = null;

	public UISprite SocialProfilePicture = null;

	public GameObject mySocialWindow;

	public GameObject mySocialMask;

	public GameObject mySocialCloseBtn;

	public GameObject fbLogoutBtn;

	public UISprite ProfileBg;

	public UILabel myName;

	public UILabel myGrade;

	public UILabel myTotalCredits;

	public GameObject myTutorialBtn;

	public GameObject myTutorialPanel;

	public GameObject myBuyCoin;

	private GameObject tutorialCloseBtn;

	private GameObject playIntroSlidesBtn;

	/// <summary>
	/// The grade and credit values last written to the labels, read by OnSlotsUIDataUpdated to tell
	/// whether the account changed since the last redraw.
	/// </summary>
	private int mUITotalCurrentCredits = 0;

	private int mUICurrentGrade = 0;

	private int mUITotalSpinedCredits = 0;

	/// <summary>
	/// The next-level threshold shown with the last full refresh, reused when DiaplaySpinedCredits
	/// is told not to read the current grade.
	/// </summary>
	private int mLatestLevelUpExp = 0;

	private bool isSettingWindowOpen = false;

	public static bool isSoomlaSDKLoaded = false;

	private void Awake()
	{
		// Walks the settings window's child hierarchy by name, so renaming either child breaks
		// startup.
		mySettingWindow.transform.FindChild("settingWindow").transform.FindChild("versionInfo").gameObject.GetComponent<UILabel>().text = "Version : " + Global.GA_Version;
		Instance = this;
	}

	private void Start()
	{
		// Called by hand before subscribing, so the experience bar and level show real values
		// before any upgrade event fires.
		OnUpgradeEvent(UpgradeManager.GetCurrentGrade());
		UpgradeManager.OnUpgradeEvent += OnUpgradeEvent;
		if (Global.IsWebPlayer)
		{
			ProfileBg.height = 516;
			ProfileBg.transform.localPosition = new Vector3(ProfileBg.transform.localPosition.x, -192f);
			fbLogoutBtn.SetActive(false);
		}
		UpdateUserPicture();
		// OnDestroy removes this handler, so the static event does not keep calling into a
		// destroyed menu.
		NetworkingHelper.OnNetworkingEvent += OnFacebookEvent;
		// The tutorial buttons are looked up only in MainGame, and this must precede
		// RegistListner, which wires them only in that scene.
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			tutorialCloseBtn = myTutorialPanel.transform.FindChild("tutorialWindow").transform.FindChild("tutorialPanelClosed").gameObject;
			playIntroSlidesBtn = myTutorialPanel.transform.FindChild("tutorialWindow").transform.FindChild("introSlides").transform.FindChild("introSlidesBtn").gameObject;
		}
		RegistListner();
		if (LocalUserAccount.GetInstance().IsFirstLoginFacebook)
		{
			PopupWindowManager.Instance.OpenFirstLoginPopupWindow();
		}
		// Plain assignment, so it replaces any earlier handler on this static callback; OnDestroy
		// clears it again.
		GamePlayer.OnSlotsUIDataUpdated = OnSlotsUIDataUpdated;
		showUserData();
	}

	private void OnUpgradeEvent(Grade grade)
	{
		DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits());
		ShowGradeProgress(UpgradeManager.GetCurrentGrade().Progress);
		ShowCurrentGrade(UpgradeManager.GetCurrentGrade().Level);
	}

	/// <summary>
	/// Redraws only when the account's credits, spun credits or level differ from what the labels
	/// hold. A change in spun credits also raises the upgrade event, since experience comes from
	/// spun credits.
	/// </summary>
	private void OnSlotsUIDataUpdated()
	{
		if (mUITotalCurrentCredits != LocalUserAccount.GetInstance().totalcurrentcredits || mUITotalSpinedCredits != LocalUserAccount.GetInstance().totalspinedcredits || mUICurrentGrade != LocalUserAccount.GetInstance().currentlevel)
		{
			if (mUITotalSpinedCredits != LocalUserAccount.GetInstance().totalspinedcredits)
			{
				UpgradeManager.InvokeUpgradeEvent();
			}
			showUserData();
		}
	}

	private void OnFacebookEvent(NetworkingEvent facebookEvent)
	{
		switch (facebookEvent)
		{
		case NetworkingEvent.FB_PostSuccess:
			// The level-up feed types from LevelUp2 to LevelUp11 after a successful post. A level
			// still below index 10 is reloaded for the current grade, and the feed type is reset
			// to None so a later post success does not repeat this.
			if (FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp2 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp3 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp4 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp5 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp6 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp7 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp8 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp9 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp10 || FacebookUIHelper.Instance.PostToFaceBookFeedType == FeedType.LevelUp11)
			{
				if (LevelManager.Instance.CurrentLevel.Index < 10)
				{
					LevelManager.Instance.LoadLevel(ExperienceManager.Instance.GetCurrentGrade());
				}
				FacebookUIHelper.Instance.PostToFaceBookFeedType = FeedType.None;
			}
			break;
		case NetworkingEvent.FB_LoginSuccess:
			showLoggedIn();
			break;
		case NetworkingEvent.FB_GetUserProfileSuccess:
			myName.text = FacebookUserProfile.UserFullName;
			break;
		case NetworkingEvent.FB_LoginFailed:
		case NetworkingEvent.FB_LoginCanceled:
			// The web player skips both warnings and just resumes. On other platforms, past the
			// login grace period the popup's callback is the forced-login dialog; otherwise it is
			// ResumeGame, and the remaining trial hours show truncated, so 23.7 shows as 23.
			if (!Global.IsWebPlayer)
			{
				if (LocalUserAccount.GetInstance().IsFacebookNotLoginedAfter24Hours())
				{
					PopupWindowManager.Instance.ShowWarningPopupWindow("Login Failed!\n\nYou are required to login to Facebook to fully enjoy the features of this game. Please make sure you have network connectivity and try again.", null, PopupFBLogonRequiredDialog);
					PopupWindowManager.Instance.ShowCloseButton(show: true);
					break;
				}
				double leftTrialHours = LocalUserAccount.GetInstance().GetLeftTrialHours();
				PopupWindowManager.Instance.ShowWarningPopupWindow(string.Format("Login Failed!\n\nIt seems that you can’t login to Facebook now due to network issues. You can play now but should login to Facebook within the next {0} hours to continue enjoy this game.\n*************\nIf you are invited by a friend to strike back at the King, you’ll need to wait until you can login to Facebook."
					, (int)leftTrialHours), null, ResumeGame);
				PopupWindowManager.Instance.ShowCloseButton(show: true);
			}
			else
			{
				ResumeGame();
			}
			break;
		case NetworkingEvent.FB_GetPictureSuccess:
			UpdateUserPicture();
			break;
		}
	}

	private void Update()
	{
	}

	public void OnDestroy()
	{
		GamePlayer.OnSlotsUIDataUpdated = null;
		UpgradeManager.OnUpgradeEvent -= OnUpgradeEvent;
		NetworkingHelper.OnNetworkingEvent -= OnFacebookEvent;
	}

	/// <summary>
	/// Shows the login reminder only while logged out. Its OK action locks this bar and the
	/// MainGame bottom menu before the async login, and OnLogined unlocks them on success.
	/// </summary>
	public void PopupFBLogonRequiredDialog()
	{
		Action onClickOKFunc = delegate
		{
			Instance.SetControlsDisabled();
			DownMenu.Instance.SetControlsDisabled();
			User.LoginAsync().ContinueWith(OnLogined);
		};
		if (!User.IsLogined)
		{
			PopupWindowManager.Instance.ShowLogonFacebookRemindWindow(onClickOKFunc);
		}
	}

	/// <summary>
	/// A failed login leaves controls as they are here. A successful one also reopens the
	/// first-login popup in MainGame or Pre when the account still marks a first login.
	/// </summary>
	private void OnLogined(MyTask<bool> t)
	{
		if (t.Result)
		{
			ResumeGame();
			if (LocalUserAccount.GetInstance().IsFirstLoginFacebook && (SceneManager.TargetScene.SceneName.Equals("MainGame") || SceneManager.TargetScene.SceneName.Equals("Pre")))
			{
				PopupWindowManager.Instance.OpenFirstLoginPopupWindow();
			}
		}
	}

	/// <summary>
	/// Undoes PauseGame: re-enables colliders, hides the wait window and reattaches the
	/// profile-picture click. In scenes other than MainGame and FeedPuppy only this bar is touched.
	/// </summary>
	private void ResumeGame()
	{
		SetControlsEnabled();
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			DownMenu.Instance.SetControlsEnabled();
		}
		else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
		{
			FeedDownMenu.Instance.SetControlsEnabled();
		}
		myWaitRemindWindow.SetActive(false);
		UIEventListener.Get(ProfilePicture.gameObject).onClick = OnProfilePictureClick;
	}

	private void PauseGame()
	{
		SetControlsDisabled();
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			DownMenu.Instance.SetControlsDisabled();
		}
		else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
		{
			FeedDownMenu.Instance.SetControlsDisabled();
		}
		myWaitRemindWindow.SetActive(true);
		// Detaching the click stops a second tap from starting another login while one is pending.
		UIEventListener.Get(ProfilePicture.gameObject).onClick = null;
	}

	private void UpdateUserPicture()
	{
		UpdateUserPicture(ProfilePicture);
		UpdateUserPicture(SocialProfilePicture);
	}

	/// <summary>
	/// Each sprite gets a UITexture on the first call, sized to the sprite, to carry the downloaded
	/// picture. A loaded picture always wins and clears the sprite name. Without one, a logged-in
	/// user sees the default picture sprite and a logged-out user the login sprite.
	/// </summary>
	private void UpdateUserPicture(UISprite uiSprite)
	{
		UITexture uITexture = uiSprite.gameObject.GetComponent<UITexture>();
		if (uITexture == null)
		{
			uITexture = uiSprite.gameObject.AddComponent<UITexture>();
			uITexture.width = uiSprite.width;
			uITexture.height = uiSprite.height;
		}
		if (FacebookUserProfile.PictureTexture2D == null && User.IsLogined)
		{
			uiSprite.spriteName = Constants.FacebookConstants.DefaultPicSpriteName;
			uITexture.mainTexture = null;
		}
		else if (FacebookUserProfile.PictureTexture2D != null)
		{
			uiSprite.spriteName = string.Empty;
			uITexture.mainTexture = FacebookUserProfile.PictureTexture2D;
		}
		else
		{
			uiSprite.spriteName = Constants.FacebookConstants.LoginPicSpriteName;
			uITexture.mainTexture = null;
		}
	}

	public void showLoggedIn()
	{
		UpdateUserPicture();
	}

	/// <summary>
	/// Progress is set before the grade so that ShowCurrentGrade's full-bar override for grades
	/// above 100 is not overwritten.
	/// </summary>
	public void showUserData()
	{
		DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits());
		ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
		ShowGradeProgress(UpgradeManager.GetCurrentGrade().Progress);
		ShowCurrentGrade(UpgradeManager.GetCurrentGrade().Level);
		UpdateTotalGems(GamePlayer.Instance.GetTotalCurrentGems());
	}

	public void showLoggedOut()
	{
		UpdateUserPicture();
		showUserData();
	}

	public void updateTotalCredits(int currentTotalWin)
	{
		myCoinTxt.text = currentTotalWin.ToString();
	}

	/// <summary>
	/// Coroutines started by name can be stopped by name, so a running count-up is halted first and
	/// two do not write the label at once.
	/// </summary>
	public void ShowTotalSpinedCreditsAnimationly()
	{
		StopCoroutine("ExpTxtAnim");
		StartCoroutine("ExpTxtAnim", 500);
	}

	/// <summary>
	/// A fly time of zero skips the count-up, leaving the coin label to other updates.
	/// </summary>
	public void addCoinAfterFlyAnimation(int coinFlyTime)
	{
		if (coinFlyTime != 0)
		{
			StartCoroutine("WinTxtAnim", coinFlyTime);
		}
	}

	public void ShowCurrentGrade(int currentGrade)
	{
		mUICurrentGrade = currentGrade;
		// Grades above 100 show "Max" and force the bar full whatever progress was set.
		if (currentGrade > 100)
		{
			myLevelTxt.text = "Max";
			myGrade.text = "Level Max";
			myExpBar.gameObject.GetComponent<UISlider>().value = 1f;
		}
		else
		{
			myLevelTxt.text = currentGrade.ToString();
			myGrade.text = "Level " + currentGrade;
		}
	}

	public void ShowGradeProgress(float progressValue)
	{
		myExpBar.gameObject.GetComponent<UISlider>().value = progressValue;
	}

	/// <summary>
	/// Groups digits by thousands from the right, zero-padding inner groups. For 1234567: 567 gives
	/// ",567", then 234 gives ",234,567", then "1" is prefixed, giving "1,234,567". For 1005 the
	/// group 5 is below 10 and becomes ",005", giving "1,005"; 50 becomes ",050". Values below
	/// 1000, negatives included, skip the loop and print as plain digits.
	/// </summary>
	public void ShowCurrentCredits(int currentCredits)
	{
		mUITotalCurrentCredits = currentCredits;
		string creditsStr = string.Empty;
		int temCredits = currentCredits;
		while (temCredits / 1000 > 0)
		{
			creditsStr = ((temCredits % 1000 >= 100) ? ("," + temCredits % 1000 + creditsStr) : ((temCredits % 1000 >= 100 || temCredits % 1000 < 10) ? (",00" + temCredits % 1000 + creditsStr) : (",0" + temCredits % 1000 + creditsStr)));
			temCredits /= 1000;
		}
		creditsStr = temCredits + creditsStr;
		myCoinTxt.text = creditsStr;
		myTotalCredits.text = "$" + creditsStr;
	}

	/// <summary>
	/// Uses the same thousands grouping as ShowCurrentCredits. Every call in this class keeps the
	/// default true, which reads and caches the current threshold; false reuses the cached
	/// threshold instead.
	/// </summary>
	public void DiaplaySpinedCredits(int spinedCredits, bool bShowNextLevelExp = true)
	{
		mUITotalSpinedCredits = spinedCredits;
		string expStr = string.Empty;
		int temSpinedCredits = spinedCredits;
		while (temSpinedCredits / 1000 > 0)
		{
			expStr = ((temSpinedCredits % 1000 >= 100) ? ("," + temSpinedCredits % 1000 + expStr) : ((temSpinedCredits % 1000 >= 100 || temSpinedCredits % 1000 < 10) ? (",00" + temSpinedCredits % 1000 + expStr) : (",0" + temSpinedCredits % 1000 + expStr)));
			temSpinedCredits /= 1000;
		}
		expStr = temSpinedCredits + expStr;
		if (bShowNextLevelExp)
		{
			myExpTxt.text = expStr + " / " + Global.ConvertToString(UpgradeManager.GetCurrentGrade().ExperienceToNextLevel);
			mLatestLevelUpExp = UpgradeManager.GetCurrentGrade().ExperienceToNextLevel;
		}
		else
		{
			myExpTxt.text = expStr + " / " + Global.ConvertToString(mLatestLevelUpExp);
		}
	}

	public void UpdateTotalGems(int totalCurrentGems)
	{
		myGemsTxt.text = totalCurrentGems.ToString();
	}

	/// <summary>
	/// The tutorial button is touched only in MainGame. The friends button is skipped in FeedPuppy
	/// or when no FriendsUIManager exists, and is also set to the disabled look, since a collider
	/// alone does not change how it looks.
	/// </summary>
	public void SetControlsDisabled()
	{
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			myTutorialBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		mySetting.gameObject.GetComponent<BoxCollider>().enabled = false;
		myBackBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
		myBuyCoin.gameObject.GetComponent<BoxCollider>().enabled = false;
		ProfilePicture.gameObject.GetComponent<BoxCollider>().enabled = false;
		if (!SceneManager.TargetScene.SceneName.Equals("FeedPuppy") && FriendsUIManager.Instance != null)
		{
			FriendsUIManager.Instance.FriendsPanelButton.GetComponent<BoxCollider>().enabled = false;
			FriendsUIManager.Instance.FriendsPanelButton.GetComponent<UIButton>().state = UIButtonColor.State.Disabled;
		}
	}

	public void SetControlsEnabled()
	{
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			myTutorialBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		mySetting.gameObject.GetComponent<BoxCollider>().enabled = true;
		myBackBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
		myBuyCoin.gameObject.GetComponent<BoxCollider>().enabled = true;
		ProfilePicture.gameObject.GetComponent<BoxCollider>().enabled = true;
		if (!SceneManager.TargetScene.SceneName.Equals("FeedPuppy") && FriendsUIManager.Instance != null)
		{
			FriendsUIManager.Instance.FriendsPanelButton.GetComponent<BoxCollider>().enabled = true;
			FriendsUIManager.Instance.FriendsPanelButton.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
		}
	}

	/// <summary>
	/// Counts the experience label up to the real total by the last spin's cost. With a 500 ms
	/// duration, updateTimes is 500*60/1000 = 30. A bet of 10 gives 300 credits and a step of 10,
	/// so each frame shows total-300+10, total-300+20 and so on. The loop stops once the sum
	/// reaches 300, and the true total is written last.
	/// </summary>
	private IEnumerator ExpTxtAnim(int animDuration)
	{
		int currentAccNum = 0;
		int currentSpinedCredits = DownMenu.SelectedBetNum * 30;
		int updateTimes = animDuration * 60 / 1000;
		// The step is raised to at least 1 so small bets still finish; a bet below 1 per frame
		// would otherwise never advance.
		int stepNum = currentSpinedCredits / updateTimes;
		if (stepNum == 0)
		{
			stepNum = 1;
		}
		while (true)
		{
			currentAccNum += stepNum;
			if (currentSpinedCredits - currentAccNum <= 0)
			{
				break;
			}
			DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits() - currentSpinedCredits + currentAccNum);
			yield return null;
		}
		DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits());
	}

	/// <summary>
	/// Counts the coin label up by the free-spin total when one exists, else by the last coin win.
	/// A fly time of 1000 ms gives 60 updates, so a 600 win steps by 10 per frame. Afterwards the
	/// exact credits are written and the coin and win sounds are faded out.
	/// </summary>
	private IEnumerator WinTxtAnim(int coinFlyTime)
	{
		int totalWin = 0;
		if (FreeSpinManager.Instance.GetTotalFreeSpinCredits() != 0)
		{
			totalWin = FreeSpinManager.Instance.GetTotalFreeSpinCredits();
		}
		else
		{
			totalWin = GamePlayer.Instance.GetlastCoinWon();
		}
		int currentAccNum = 0;
		int updateTimes = coinFlyTime * 60 / 1000;
		int stepNum = totalWin / updateTimes;
		if (stepNum == 0)
		{
			stepNum = 1;
		}
		while (true)
		{
			currentAccNum += stepNum;
			if (totalWin - currentAccNum <= 0)
			{
				break;
			}
			ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits() - totalWin + currentAccNum);
			yield return null;
		}
		ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());
		SoundManager.Instance.StopSoundContinous(Sound.CoinFly, 0.1f);
		SoundManager.Instance.StopSoundContinous(Sound.CoinIncrease, 0.1f);
		SoundManager.Instance.StopSoundContinous(Sound.BigWin, 0.05f);
		SoundManager.Instance.StopSoundContinous(Sound.HugeWin, 0.05f);
		SoundManager.Instance.StopSoundContinous(Sound.BigHugeWinBgm, 0.05f);
	}

	private void ClickHandler(GameObject button)
	{
		if (button == mySoundSwitchBtn)
		{
			// The checkbox state is read from the sprite name. Any other name leaves the sprite
			// alone, but the music flag still flips and is saved.
			if (button.gameObject.GetComponent<UIButton>().normalSprite.ToString() == "Settings_Checkbox_Pressed")
			{
				button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
			}
			else if (button.gameObject.GetComponent<UIButton>().normalSprite.ToString() == "Settings_Checkbox_Null")
			{
				button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
			}
			LocalUserAccount.GetInstance().OpenMusic = !LocalUserAccount.GetInstance().OpenMusic;
			LocalUserAccount.GetInstance().SyncLocalUserAccount();
			FunnelHelper.CreateGAFunnelEvent("Settings:MusicSwitch:" + (LocalUserAccount.GetInstance().OpenMusic ? "On" : "Off"));
		}
		else if (button == mySetting)
		{
			if (mySettingWindow.activeSelf)
			{
				mySettingWindow.gameObject.SetActive(false);
			}
			else
			{
				mySettingWindow.gameObject.SetActive(true);
			}
			// Opening or closing settings always resyncs the checkbox with the stored music flag.
			if (!LocalUserAccount.GetInstance().OpenMusic)
			{
				mySoundSwitchBtn.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
			}
			else
			{
				mySoundSwitchBtn.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
			}
			isSettingWindowOpen = !isSettingWindowOpen;
		}
		else if (button == myBackBtn)
		{
			// Without a LevelManager in MainGame, the Pre scene is loaded directly instead of
			// going home through the level.
			if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
			{
				if (LevelManager.Instance != null)
				{
					LevelManager.Instance.BackHome();
				}
				else
				{
					SceneManager.LoadScene(new Scene("Pre"));
				}
			}
			else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
			{
				SceneManager.LoadScene(new Scene("MainGame"));
			}
		}
		else if (button == myBuyCoin)
		{
			if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
			{
				DownMenu.Instance.HiddenPayWindow();
			}
			else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
			{
				FeedDownMenu.Instance.ShowPayWindow();
			}
			// The shop opens in every scene; only the bottom-menu pay window call depends on the
			// scene.
			PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseProductType.None, "UserClick");
		}
		else if (button == myTutorialBtn)
		{
			FunnelHelper.CreateGAFunnelEvent("Help:Tutorial");
			myTutorialBtn.gameObject.transform.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
			myTutorialPanel.SetActive(true);
			Instance.SetControlsDisabled();
			if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
			{
				DownMenu.Instance.SetControlsDisabled();
			}
			else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
			{
				FeedDownMenu.Instance.SetControlsDisabled();
			}
		}
		else
		{
			// The inbox button is wired to this handler but does nothing. The social button locks
			// only this bar, while About opens the same tutorial panel as the tutorial button and
			// locks the bottom menu too.
			if (button == myInboxBtn)
			{
				return;
			}
			if (button == mySocialBtn)
			{
				Instance.SetControlsDisabled();
				Instance.OpenSocialMenu(FacebookUserProfile.UserFullName);
			}
			else if (button == myAboutBtn)
			{
				FunnelHelper.CreateGAFunnelEvent("Help:Tutorial");
				myTutorialBtn.gameObject.transform.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
				myTutorialPanel.SetActive(true);
				Instance.SetControlsDisabled();
				if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
				{
					DownMenu.Instance.SetControlsDisabled();
				}
				else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
				{
					FeedDownMenu.Instance.SetControlsDisabled();
				}
			}
		}
	}

	/// <summary>
	/// Unlocks the menus that the social button locked, then closes the social window, logs out and
	/// redraws the picture and user data for the logged-out state.
	/// </summary>
	private void OnFBLogoutBtnClick(GameObject fbLogoutBtn)
	{
		Instance.SetControlsEnabled();
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			DownMenu.Instance.SetControlsEnabled();
		}
		else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
		{
			FeedDownMenu.Instance.SetControlsEnabled();
		}
		Instance.CloseSocialMenu();
		User.Logout();
		showLoggedOut();
	}

	/// <summary>
	/// Clicks while logged in do nothing. Offline, a popup shows and no login starts; otherwise the
	/// game pauses until OnLogined resumes it.
	/// </summary>
	private void OnProfilePictureClick(GameObject profilePicture)
	{
		if (!User.IsLogined)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null, null);
			}
			else
			{
				PauseGame();
				User.LoginAsync().ContinueWith(OnLogined);
			}
		}
	}

	private void OnSocialCloseBtnClick(GameObject mySocialCloseBtn)
	{
		Instance.SetControlsEnabled();
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			DownMenu.Instance.SetControlsEnabled();
		}
		else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
		{
			FeedDownMenu.Instance.SetControlsEnabled();
		}
		CloseSocialMenu();
	}

	/// <summary>
	/// This is wired only in MainGame, so it always unlocks DownMenu. The intro-slides button
	/// stores the current level index, marks a non-normal entry and starts at page 1 before the
	/// Navigation scene loads.
	/// </summary>
	private void OnTutorialPanelBtnClick(GameObject button)
	{
		FunnelHelper.CreateGAFunnelEvent("Help:IntroSlides");
		Instance.SetControlsEnabled();
		DownMenu.Instance.SetControlsEnabled();
		myTutorialPanel.SetActive(false);
		if (button == playIntroSlidesBtn)
		{
			Global.IsNomalEnter = false;
			Global.currentLevelIndex = LevelManager.Instance.CurrentLevel.Index;
			Global.CurrentSlidePage = Constants.SlidePage.Page1;
			SceneManager.LoadScene(new Scene("Navigation"));
		}
	}

	private void OpenSocialMenu(string userName)
	{
		mySocialWindow.gameObject.SetActive(true);
		mySocialMask.gameObject.SetActive(true);
		// A missing name falls back to "User Name". The credit label copies the coin text as
		// already formatted.
		myName.text = userName ?? "User Name";
		myTotalCredits.text = "$" + myCoinTxt.text;
	}

	private void CloseSocialMenu()
	{
		mySocialWindow.gameObject.SetActive(false);
		mySocialMask.gameObject.SetActive(false);
	}

	/// <summary>
	/// Re-enables the pay table's close button, and unlocks the menus only if the pay table window
	/// is not still open.
	/// </summary>
	private void NetworkWindowCloseBtnClick(GameObject gameObject)
	{
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			DownMenu.Instance.payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
			if (!DownMenu.Instance.payTableWindow.gameObject.activeSelf)
			{
				Instance.SetControlsEnabled();
				DownMenu.Instance.SetControlsEnabled();
			}
		}
		else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy"))
		{
			FeedDownMenu.Instance.payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled = true;
			if (!FeedDownMenu.Instance.payTableWindow.gameObject.activeSelf)
			{
				Instance.SetControlsEnabled();
				FeedDownMenu.Instance.SetControlsEnabled();
			}
		}
	}

	/// <summary>
	/// Assigning onClick replaces any earlier handler on each button. One ClickHandler serves most
	/// buttons and tells them apart by reference.
	/// </summary>
	private void RegistListner()
	{
		UIEventListener.Get(mySetting).onClick = ClickHandler;
		UIEventListener.Get(myBackBtn).onClick = ClickHandler;
		UIEventListener.Get(myBuyCoin).onClick = ClickHandler;
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			UIEventListener.Get(myTutorialBtn).onClick = ClickHandler;
			UIEventListener.Get(tutorialCloseBtn).onClick = OnTutorialPanelBtnClick;
			UIEventListener.Get(playIntroSlidesBtn).onClick = OnTutorialPanelBtnClick;
		}
		UIEventListener.Get(mySocialCloseBtn).onClick = OnSocialCloseBtnClick;
		UIEventListener.Get(fbLogoutBtn).onClick = OnFBLogoutBtnClick;
		UIEventListener.Get(ProfilePicture.gameObject).onClick = OnProfilePictureClick;
		UIEventListener.Get(myInboxBtn).onClick = ClickHandler;
		UIEventListener.Get(mySocialBtn).onClick = ClickHandler;
		UIEventListener.Get(myAboutBtn).onClick = ClickHandler;
		UIEventListener.Get(mySoundSwitchBtn).onClick = ClickHandler;
	}
}
