/*
 * Drives a lobby menu: it shows the player's credits, spun credits and grade, and runs a four-hour
 * bonus countdown that is refreshed once per second. It also routes clicks from the settings,
 * sound, social, shop, test and bonus-collect buttons. Start wires the click listeners and data
 * events, initializes an in-app purchase SDK at most once per process, and then starts the
 * countdown coroutine. Collecting the bonus stamps a new bonus time, flies coins along an arc,
 * credits the grade's bonus and restarts the countdown. Overlays disable controls as a group, and
 * a shared flag keeps the countdown from re-enabling the collect collider meanwhile. SceneManager
 * keeps a short static history of target scenes and loads every target through a "Loading" scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PreUpMenu : MonoBehaviour {
	
	/// <summary>
	/// True once the bonus is available; while true, the countdown branches leave the bonus tree
	/// shown. Cleared by a collect click.
	/// </summary>
	public bool isShowDaliyBonce = false;
	/// <summary>
	/// Gates the collect click; after a collect it stays false until SetDailyBonusNumber sees under
	/// one second remaining.
	/// </summary>
	public bool isClickDaliyBonce = true;
	public UIProgressBar myExpBar;
	public UILabel myGradeTxt;
	public UILabel myCoinTxt;
	public UILabel myExpTxt;
	public GameObject DailyBonusTree;
	public GameObject CollectBonusBtn;
	public GameObject DailyBonusCountDown;
	public GameObject DailyBonusTime;
	public GameObject[] DailyBonusCoin;
	/// <summary>
	/// Start point of every coin flight, read from the first coin in Awake before any animation
	/// moves it.
	/// </summary>
	Vector2 DailyCoinDefaultPos;

	public AudioListener PreAudioListener;
	public GameObject mySetting;
	public GameObject mySettingWindow;
	public GameObject myInboxBtn;
	public GameObject mySocialBtn;
	public GameObject myAboutBtn;
	public GameObject mySoundSwitchBtn;
	public GameObject mySocialWindow;
	public GameObject mySocialMask;
	public GameObject mySocialCloseBtn;
	public GameObject profilePicture;
	public UILabel myName;
	public UILabel myTotalCredits;
	public UILabel myGrade;
	public UISprite mySocialWindowBg;
	public GameObject mTestButton;

	public static PreUpMenu Instance = null;

	public GameObject Levels;

	private bool isFirstLoading = true;

	/// <summary>
	/// Lets Update copy Global.getUpdatedAt into Global.CurrentTime once; after that the clock only
	/// moves by SetDailyBonusNumber's one-second steps.
	/// </summary>
	public static bool isShouldUpdateTime = true;

	private bool syncRemoteFinished = false;
	private bool firstSync = false;
	private bool readyToUpdateUI = false;

	public GameObject myBuyCoin;

	/// <summary>
	/// Static, so the store SDK is initialized at most once even when the menu is loaded again;
	/// stays false after a failed attempt, so the next Start retries.
	/// </summary>
	public static bool isSoomlaSDKLoaded = false;

	public static bool isFaceIAPLoaded = false;

	void Awake() {
		Instance = this;
		DailyCoinDefaultPos = DailyBonusCoin[0].transform.localPosition;
	}

	/// <summary>
	/// Order matters: listeners and the grade display come first, and CheckDailyBonus runs last,
	/// once the UI fields are filled.
	/// </summary>
	void Start() {
		RegistListner();
		OnUpgradeEvent(UpgradeManager.GetCurrentGrade());
		UpgradeManager.OnUpgradeEvent += OnUpgradeEvent;
		showUserData();
		
		// Plain assignment replaces any earlier handler; OnDestroy and SceneManager.LoadScene set
		// it back to null.
		GamePlayer.OnSlotsUIDataUpdated = OnSlotsUIDataUpdated;

		if (Global.IsWebPlayer) {
			mySocialWindowBg.transform.localPosition = new Vector3(mySocialWindowBg.transform.localPosition.x, -442f);
			mySocialWindowBg.height = 502;
		}

		// Only a UnityException is caught; the flag is set only after Initialize returns.
		if (!isSoomlaSDKLoaded && !Global.IsWebPlayer) {
			try {
				Soomla.Store.StoreEvents.OnMarketPurchase += PayHelper.OnMarketPurchase;
				Soomla.Store.StoreEvents.OnMarketPurchaseCancelled += PayHelper.OnMarketPurchaseCancelled;
				Soomla.Store.SoomlaStore.Initialize(new CyretecIAPAssets());
				isSoomlaSDKLoaded = true;
			} catch (UnityException) {
				Logger.LogError("The in-app purchase is not initialized corrently.");
			}
		}

		if (!isFaceIAPLoaded && Global.IsWebPlayer) {
			try {
				FacebookIAPHandler.Instance.Initialize();
				isFaceIAPLoaded = true;
				Logger.Log("Facebook In-app purchase initialized successfully.");
			} catch (UnityException) {
				Logger.LogError("The in-app purchase is not initialized corrently.");
			}
		}

		CheckDailyBonus();
	}

	void Update() {
		if (isShouldUpdateTime) {
			if (Global.getUpdatedAt != null) {
				Global.CurrentTime = Convert.ToDateTime(Global.getUpdatedAt);
				isShouldUpdateTime = false;
			}
		}
	}

	public void OnDestroy() {
		GamePlayer.OnSlotsUIDataUpdated = null;
		UpgradeManager.OnUpgradeEvent -= OnUpgradeEvent;
	}

	private void OnUpgradeEvent(Grade grade) {

	}

	private int mUITotalCurrentCredits = 0;
	private int mUICurrentGrade = 0;
	private int mUITotalSpinedCredits = 0;

	/// <summary>
	/// Redraws only when the account's credits, spun credits or level differ from the values cached
	/// by the Show methods, so repeated notifications with unchanged data cost nothing.
	/// </summary>
	private void OnSlotsUIDataUpdated() {
		if (mUITotalCurrentCredits != LocalUserAccount.GetInstance().totalcurrentcredits 
		    || mUITotalSpinedCredits != LocalUserAccount.GetInstance().totalspinedcredits
		    || mUICurrentGrade != LocalUserAccount.GetInstance().currentlevel) {
			showUserData();
		}
	}

	public void CheckDailyBonus() {
		// Stopping by name first ensures that only one countdown loop runs after a restart; the
		// string form is needed for StopCoroutine to find it.
		StopCoroutine("StartGetDailyBonus");
		StartCoroutine("StartGetDailyBonus");
	}

	IEnumerator StartGetDailyBonus() {
		// This snapshot is taken once per restart, so GetDailyBonus's four-hour test measures from
		// when the loop began, not from the live time.
		Global.getUpdatedAt = DateTime.UtcNow;
		Global.getDailyBonusTime = LocalUserAccount.GetInstance().getDailyBonusTime;
		while (true) {
			// When offline and the stored bonus time equals the fixed DateTime(2,2,2,2,2,2,2)
			// value, the label is cleared and no bonus state is touched.
			if (Application.internetReachability == NetworkReachability.NotReachable &&
			    Global.getDailyBonusTime == new DateTime(2, 2, 2, 2, 2, 2, 2)) {
				DailyBonusTime.GetComponent<UILabel>().text = string.Empty;
			} else {
				GetDailyBonus();
				SetDailyBonusNumber();
			}
			yield return new WaitForSeconds(1);
		}
	}

	void SetDailyBonusNumber() {
		if (Global.getDailyBonusTime != null) {
			if (Global.getDailyBonusTime.ToString() != new DateTime(2, 2, 2, 2, 2, 2, 2).ToString()) {
				// Advances the menu clock by one second per call, and the coroutine calls it once
				// per second.
				Global.CurrentTime = Global.CurrentTime.AddSeconds(1);
				DateTime nowtime = Global.CurrentTime;
				// The bonus is due four hours after the stored time; for example, stored 08:15:00
				// gives due 12:15:00.
				DateTime getDailyBonusTime = ((DateTime)Global.getDailyBonusTime).AddHours(4);
				string remainTimeText = string.Empty;
				TimeSpan nowtime2 = new TimeSpan(nowtime.Ticks);
				
				TimeSpan getDailyBonusTime2 = new TimeSpan(getDailyBonusTime.Ticks);
				int NowYear = nowtime.Year;
				int NowMonth = nowtime.Month;
				int NowDay = nowtime.Day;
				int NowHour = nowtime.Hour;
				
				int DailyYear = getDailyBonusTime.Year;
				int DailyMonth = getDailyBonusTime.Month;
				int DailyDay = getDailyBonusTime.Day;
				int DailyHour = getDailyBonusTime.Hour;
				
				// Compares date parts one by one; for example, due 12:15 and now 11:50 on the same
				// day passes because 12 >= 11.
				if (DailyYear > NowYear || DailyMonth > NowMonth || DailyDay > NowDay || DailyHour >= NowHour) {
					// Duration makes the span positive whichever side of the due time the clock is
					// on.
					TimeSpan intervalTime = getDailyBonusTime2.Subtract(nowtime2).Duration();
					// Below one second left: show the tree and re-arm both flags. The collider
					// follows only if controls are enabled.
					if (intervalTime.TotalSeconds < 1) {
						isShowDaliyBonce = true;
						isClickDaliyBonce = true;
						DailyBonusTree.SetActive(true);
						CollectBonusBtn.GetComponent<UISprite>().enabled = true;
						if (mAreControllsEnabled) {
							CollectBonusBtn.GetComponent<BoxCollider>().enabled = true;
						}
						DailyBonusCountDown.SetActive(false);
						DailyBonusTime.GetComponent<UILabel>().enabled = false;
					} else if (!isShowDaliyBonce) {
						DailyBonusTree.SetActive(false);
						CollectBonusBtn.GetComponent<UISprite>().enabled = false;
						CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
						DailyBonusCountDown.SetActive(true);
						DailyBonusTime.GetComponent<UILabel>().enabled = true;
						string iHour = string.Empty;
						string iMinute = string.Empty;
						string iSecond = string.Empty;
						// Pads each part to two digits; for example, 1 h 5 min 9 s becomes
						// "01:05:09".
						if (intervalTime.Hours < 10) {
							iHour = "0" + intervalTime.Hours;
						} else {
							iHour = intervalTime.Hours.ToString();
						}
						if (intervalTime.Minutes < 10) {
							iMinute = "0" + intervalTime.Minutes;
						} else {
							iMinute = intervalTime.Minutes.ToString();
						}
						if (intervalTime.Seconds < 10) {
							iSecond = "0" + intervalTime.Seconds;
						} else {
							iSecond = intervalTime.Seconds.ToString();
						}
						remainTimeText = iHour + ":" + iMinute + ":" + iSecond;
						DailyBonusTime.GetComponent<UILabel>().text = remainTimeText;
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the tree and countdown visibility from the stored bonus time; SetDailyBonusNumber then
	/// updates the remaining-time label.
	/// </summary>
	void GetDailyBonus() {
		if (Global.getDailyBonusTime.ToString() != new DateTime(2, 2, 2, 2, 2, 2, 2).ToString()) {
			// No bonus time is stored yet, so now becomes the start of the first countdown and is
			// saved to the account.
			if (Global.getDailyBonusTime == null) {
				Global.lastestDailyBonusTime = Global.CurrentTime;
				Global.getDailyBonusTime = Global.CurrentTime;
				LocalUserAccount.GetInstance().getDailyBonusTime = Global.CurrentTime;
				if (!isShowDaliyBonce) {
					DailyBonusTree.SetActive(false);
					CollectBonusBtn.GetComponent<UISprite>().enabled = false;
					CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
					DailyBonusCountDown.SetActive(true);
					DailyBonusTime.GetComponent<UILabel>().enabled = true;
				}
				LocalUserAccount.GetInstance().SyncLocalUserAccount();
				Global.isDaliyBonusGameFinished = true;
			} else {
				// Measures from the coroutine's start snapshot; for example, stored 08:00 and loop
				// started 12:30 gives 4.5 hours, so the tree shows.
				TimeSpan time = Convert.ToDateTime(Global.getUpdatedAt) - Convert.ToDateTime(Global.getDailyBonusTime);
				if (time.TotalHours >= 4) {
					DailyBonusTree.SetActive(true);
					CollectBonusBtn.GetComponent<UISprite>().enabled = true;
					if (mAreControllsEnabled) {
						CollectBonusBtn.GetComponent<BoxCollider>().enabled = true;
					}
					DailyBonusCountDown.SetActive(false);
					DailyBonusTime.GetComponent<UILabel>().enabled = false;
					isShowDaliyBonce = true;
				} else if (!isShowDaliyBonce) {
					DailyBonusTree.SetActive(false);
					CollectBonusBtn.GetComponent<UISprite>().enabled = false;
					CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
					DailyBonusCountDown.SetActive(true);
					DailyBonusTime.GetComponent<UILabel>().enabled = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Levels above 100 show "Max" and a full bar; showUserData calls this after ShowGradeProgress,
	/// so the full bar is not overwritten.
	/// </summary>
	public void ShowCurrentGrade(int currentGrade) {
		mUICurrentGrade = currentGrade;
		if (currentGrade > 100) {
			myGradeTxt.text = "Max";
			myGrade.text = "Level Max";
			myExpBar.gameObject.GetComponent<UISlider>().value = 1;
		} else {
			myGradeTxt.text = currentGrade.ToString();
			myGrade.text = "Level " + currentGrade;
		}
	}

	public void ShowGradeProgress(float progressValue) {
		myExpBar.gameObject.GetComponent<UISlider>().value = progressValue;
	}

	/// <summary>
	/// Groups digits in thousands, zero-padding each inner group. For example, 1005042: the
	/// remainder 42 gives ",042", then 5 gives ",005", and the leading 1 gives "1,005,042". Values
	/// below 1000, negatives included, print unchanged.
	/// </summary>
	public void ShowCurrentCredits(int currentCredits) {
		mUITotalCurrentCredits = currentCredits;
		string creditsStr = string.Empty;
		int temCredits = currentCredits;
		while (temCredits / 1000 > 0) {
			if (temCredits % 1000 >= 100) {
				creditsStr = "," + temCredits % 1000 + creditsStr;
			} else if (temCredits % 1000 < 100 && temCredits % 1000 >= 10) {
				creditsStr = ",0" + temCredits % 1000 + creditsStr;
			} else {
				creditsStr = ",00" + temCredits % 1000 + creditsStr;
			}
			temCredits = temCredits / 1000;
		}
		creditsStr = temCredits + creditsStr;
		myCoinTxt.text = creditsStr;
		myTotalCredits.text = "$" + creditsStr;
	}

	public void SetControlsDisabled() {
		// The flag goes first so the countdown code won't re-enable the collect collider while an
		// overlay is open.
		mAreControllsEnabled = false;
		mySetting.gameObject.GetComponent<BoxCollider>().enabled = false;
		myBuyCoin.gameObject.GetComponent<BoxCollider>().enabled = false;
		CollectBonusBtn.GetComponent<BoxCollider>().enabled = false;
		MainUI.Instance.ProfilePicture.gameObject.GetComponent<BoxCollider>().enabled = false;
		SetLevelsBoxColliderDisabled();
	}
	
	public void SetControlsEnabled() {
		mAreControllsEnabled = true;
		mySetting.gameObject.GetComponent<BoxCollider>().enabled = true;
		myBuyCoin.gameObject.GetComponent<BoxCollider>().enabled = true;
		// The collect button becomes clickable again only if a bonus is waiting.
		CollectBonusBtn.GetComponent<BoxCollider>().enabled = isShowDaliyBonce;
		MainUI.Instance.ProfilePicture.gameObject.GetComponent<BoxCollider>().enabled = true;
		SetLevelsBoxColliderEnabled();
	}

	private void SetLevelsBoxColliderEnabled() {
		Levels.gameObject.GetComponent<BoxCollider>().enabled = true;
		// Covers every direct child of Levels as well as the Levels root itself.
		for (int i = 0; i < Levels.transform.childCount; i++) {
			GameObject Level = Levels.transform.GetChild(i).gameObject;
			if (Level != null) {
				Level.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	private void SetLevelsBoxColliderDisabled() {
		Levels.gameObject.GetComponent<BoxCollider>().enabled = false;
		for (int i = 0; i < Levels.transform.childCount; i++) {
			GameObject Level = Levels.transform.GetChild(i).gameObject;
			if (Level != null) {
				Level.GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	/// <summary>
	/// One handler serves every registered button and branches on the clicked object.
	/// </summary>
	void ClickHandler(GameObject button) {
		if (button == mTestButton) {

			SceneManager.LoadScene(new Scene("StrikeBackKing"));
		} else if (button == CollectBonusBtn) {
			// collect bonus
			if (isClickDaliyBonce) {
				// Both flags block a second collect until the countdown ends, when
				// SetDailyBonusNumber sets them again.
				isShowDaliyBonce = false;
				isClickDaliyBonce = false;
				// Stamps the collect time in memory and in the saved account; the countdown itself
				// restarts at the end of PlayDailyBonusCoinFly.
				Global.lastestDailyBonusTime = Global.CurrentTime;
				Global.getDailyBonusTime = Global.CurrentTime;
				LocalUserAccount.GetInstance().getDailyBonusTime = Global.CurrentTime;
				LocalUserAccount.GetInstance().SyncLocalUserAccount();

				Global.isDaliyBonusGameFinished = true;

				StartCoroutine("PlayDailyBonusCoinFly");
			}
		} else if (button == mySetting) {
			// open or close Settings window
			if (mySettingWindow.activeSelf) {
				mySettingWindow.gameObject.SetActive(false);
			} else {
				mySettingWindow.gameObject.SetActive(true);
			}
			// Each time the settings button is clicked, the checkbox sprite is set from the saved
			// music flag.
			if (!LocalUserAccount.GetInstance().OpenMusic) {
				mySoundSwitchBtn.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
			} else {
				mySoundSwitchBtn.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
			}
		} else if (button == myInboxBtn) {
			
		} else if (button == mySocialBtn) {
			// open social menu
			Instance.SetControlsDisabled();
			Instance.OpenSocialMenu(FacebookUserProfile.UserFullName);
		} else if (button == myAboutBtn) {
			
		} else if (button == mySoundSwitchBtn) {
			// open or close background music
			if (button.gameObject.GetComponent<UIButton>().normalSprite.ToString() == "Settings_Checkbox_Pressed") {
				button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Null";
			} else if (button.gameObject.GetComponent<UIButton>().normalSprite.ToString() == "Settings_Checkbox_Null") {
				button.gameObject.GetComponent<UIButton>().normalSprite = "Settings_Checkbox_Pressed";
			}
			LocalUserAccount.GetInstance().OpenMusic = !LocalUserAccount.GetInstance().OpenMusic;
			LocalUserAccount.GetInstance().SyncLocalUserAccount();
			if (LocalUserAccount.GetInstance().OpenMusic) {
				SoundManager.Instance.PlaySound(Sound.SelectBackground, false);
			} else {
				SoundManager.Instance.StopSound(Sound.SelectBackground);
			}
		} else if (button == mySocialCloseBtn) {
			// close social menu
			SetControlsEnabled();
			CloseSocialMenu();
		} else if (button == myBuyCoin) {
			// Controls are disabled before the shop opens, so the buttons underneath cannot be
			// clicked through it.
			Instance.SetControlsDisabled();
			PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseProductType.None, "UserClick");
		}
	}

	/// <summary>
	/// Disables only the child level colliders, not the Levels root, and holds the buy button in
	/// its pressed look. HiddenPayWindow reverses both.
	/// </summary>
	public void ShowPayWindow() {
		for (int i = 0; i < Levels.transform.childCount; i++) {
			GameObject Level = Levels.transform.GetChild(i).gameObject;
			if (Level != null) {
				Level.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		}
		myBuyCoin.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Pressed;
	}
	
	public void HiddenPayWindow() {
		for (int i = 0; i < Levels.transform.childCount; i++) {
			GameObject Level = Levels.transform.GetChild(i).gameObject;
			if (Level != null) {
				Level.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
		}
		myBuyCoin.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
	}

	public void OpenSocialMenu(string userName) {
		mySocialWindow.gameObject.SetActive(true);
		mySocialMask.gameObject.SetActive(true);
		// A null name shows the placeholder text.
		myName.text = userName == null ? "User Name" : userName;
		// myCoinTxt already holds the grouped number, so only the dollar sign is added.
		myTotalCredits.text = "$" + myCoinTxt.text;
	}
	
	public void CloseSocialMenu() {
		mySocialWindow.gameObject.SetActive(false);
		mySocialMask.gameObject.SetActive(false);
		Instance.SetControlsEnabled();
	}

	public void CloseSettingMenu() {
		mySettingWindow.gameObject.SetActive(false);
		Instance.SetControlsEnabled();
		// Resets the settings button's look so it does not stay pressed after the window closes.
		mySetting.gameObject.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
		mySetting.gameObject.GetComponent<UIButton>().enabled = true;
	}

	void RegistListner() {
		// Assigning onClick replaces any handler already on these objects.
		UIEventListener.Get(mySetting).onClick = ClickHandler;
		UIEventListener.Get(myInboxBtn).onClick = ClickHandler;
		UIEventListener.Get(mySocialBtn).onClick = ClickHandler;
		UIEventListener.Get(myAboutBtn).onClick = ClickHandler;
		UIEventListener.Get(mySoundSwitchBtn).onClick = ClickHandler;
		UIEventListener.Get(mySocialCloseBtn).onClick = ClickHandler;
		UIEventListener.Get(myBuyCoin).onClick = ClickHandler;
		UIEventListener.Get(CollectBonusBtn).onClick = ClickHandler;

		UIEventListener.Get(mTestButton).onClick = ClickHandler;
	}

	/// <summary>
	/// Each Show call also updates the cached values that OnSlotsUIDataUpdated compares against.
	/// </summary>
	public void showUserData() {
		DiaplaySpinedCredits(GamePlayer.Instance.GetTotalSpinedCredits());

		ShowCurrentCredits(GamePlayer.Instance.GetTotalCurrentCredits());

		ShowGradeProgress(UpgradeManager.GetCurrentGrade().Progress);

		ShowCurrentGrade(UpgradeManager.GetCurrentGrade().Level);

		MainUI.Instance.UpdateLevelStatus();
	}

	/// <summary>
	/// Uses the same thousands grouping as ShowCurrentCredits, then appends " / " and the
	/// experience needed for the next level.
	/// </summary>
	void DiaplaySpinedCredits(int spinedCredits) {
		mUITotalSpinedCredits = spinedCredits;
		string expStr = string.Empty;
		int temSpinedCredits = spinedCredits;
		while (temSpinedCredits / 1000 > 0) {
			if (temSpinedCredits % 1000 >= 100) {
				expStr = "," + temSpinedCredits % 1000 + expStr;
			} else if (temSpinedCredits % 1000 < 100 && temSpinedCredits % 1000 >= 10) {
				expStr = ",0" + temSpinedCredits % 1000 + expStr;
			} else {
				expStr = ",00" + temSpinedCredits % 1000 + expStr;
			}
			temSpinedCredits = temSpinedCredits / 1000;
		}
		expStr = temSpinedCredits + expStr;
		myExpTxt.text = expStr + " / " + Global.ConvertToString(UpgradeManager.GetCurrentGrade().ExperienceToNextLevel);
	}

	/// <summary>
	/// Launches the coins 0.1 s apart, each on its own flight, waits 0.8 s after the last launch,
	/// and credits the current grade's HourlyBonus. CheckDailyBonus then reloads the stored time
	/// and restarts the countdown.
	/// </summary>
	IEnumerator PlayDailyBonusCoinFly() {
		int i = 0;
		while (i < DailyBonusCoin.Length) {
			DailyBonusCoin[i].SetActive(true);
			StartCoroutine("SetCoinFlyPositionEnumerator", DailyBonusCoin[i]);
			yield return new WaitForSeconds(0.1f);
			i++;
		}
		yield return new WaitForSeconds(0.8f);
		int dailyBonusCredits = UpgradeManager.GetCurrentGrade().HourlyBonus;
		GamePlayer.Instance.AddBonusCreditsToAccount(dailyBonusCredits);
		CheckDailyBonus();
	}

	IEnumerator SetCoinFlyPositionEnumerator(GameObject coinObject) {
		int whichFrame = 0;
		// whichFrame runs from 0 to 60, which gives 61 positioned frames; currentPos counts down
		// from 60 to 0, and the coin is hidden after the last one.
		int totalFrame = 60;
		Vector2 targetPosition = DailyCoinDefaultPos;
		while (true) {
			if (whichFrame <= totalFrame) {
				int currentPos = totalFrame - whichFrame;
				SetCoinFlyPosition(targetPosition, totalFrame, currentPos, coinObject);
				whichFrame++;
			} else {
				coinObject.SetActive(false);
				break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// targetPosition carries the coin's start point, and (10, 559) is where it lands. The coin
	/// moves on a circle of radius 900 through both points, and the arc angle shrinks linearly with
	/// currentPosition.
	/// </summary>
	private void SetCoinFlyPosition(Vector2 targetPosition, int totalFrame, int currentPosition, GameObject coinObject) {
		float targetX = 10f;
		float targetY = 559f;
		float coinX = 0f;
		float coinY = 0f;
		coinX = targetPosition.x;
		coinY = targetPosition.y;
		
		float A = Mathf.Sqrt(Mathf.Pow(coinX - targetX, 2) + Mathf.Pow(coinY - targetY, 2));
		// The straight-line distance A must be at most 1800 (the diameter) for Acos to be defined.
		float a = Mathf.Acos(A / 2 / 900);
		
		float B = Mathf.PI - a * 2;
		float b = Mathf.Atan(Mathf.Abs(coinY - targetY) / Mathf.Abs(coinX - targetX));
		float alpha = a - b;
		
		// The chord length to the landing point. At currentPosition = totalFrame this works out to
		// A, and at 0 it is 0, so the coin ends exactly on (10, 559).
		float d = 1800 * Mathf.Sin(B / (totalFrame * 2) * currentPosition);
		float c = (Mathf.PI - B / totalFrame * currentPosition) / 2;
		
		float beta = c - alpha;
		float betaTriangleA = d * Mathf.Sin(beta);
		float betaTriangleB = d * Mathf.Cos(beta);
		
		float newCoinX = targetX + betaTriangleB;
		float newCoinY = targetY - betaTriangleA;
		
		coinObject.transform.localPosition = new Vector3(newCoinX, newCoinY, 0);
	}

	/// <summary>
	/// While false, neither countdown method enables the collect button's collider.
	/// </summary>
	bool mAreControllsEnabled = true;
}

/// <summary>
/// Holds a scene name; no equality is defined, so instances compare by reference.
/// </summary>
public class Scene {
	public string SceneName {
		get;
		private set;
	}

	public Scene(string sceneName) {
		SceneName = sceneName;
	}
}

public class SceneManager {
	
	private static Scene mPrePreScene;
	private static Scene mPreviousScene;
	private static Scene mCurrentScene;
	private static Scene mTargetScene;

	/// <summary>
	/// When unset, each read returns a new "Init" scene, and that scene is never stored.
	/// </summary>
	public static Scene TargetScene {
		get {
			return mTargetScene ?? new Scene("Init");
		}
		set {
			mTargetScene = value;
		}
	}

	public static Scene CurrentScene {
		get {
			return mCurrentScene ?? new Scene("Init");
		}
		set {
			mCurrentScene = value;
		}
	}

	public static Scene PreviousScene {
		get {
			return mPreviousScene ?? new Scene("Init");
		}
		private set {
			mPreviousScene = value;
		}
	}

	public static Scene PrePreScene {
		get {
			return mPrePreScene ?? new Scene("Init");
		}
		private set {
			mPrePreScene = value;
		}
	}

	public static void LoadScene(Scene scene) {
		// A reference check: only the exact Scene instance already set as the target is skipped. A
		// new Scene with the same name still loads.
		if (TargetScene != scene) {
			// Shifts the history one step. For example, after loading A and then B, PreviousScene
			// is A, TargetScene is B and the funnel event is "A:to:B".
			PrePreScene = PreviousScene;
			PreviousScene = TargetScene;

			TargetScene = scene;

			FunnelHelper.CreateGAFunnelEvent(PreviousScene.SceneName + ":to:" + TargetScene.SceneName, true);

			ExecuteTimer.StopAll();

			// Every target goes through the "Loading" scene; the departing menu's data handler is
			// then cleared.
			Application.LoadLevel("Loading");
			GamePlayer.OnSlotsUIDataUpdated = null;
		}
	}

	public static void LoadSceneInWebPlayer(string sceneName) {
		// Runs on the main thread and starts the wait as a task.
		ExecuteTimer.ExecuteInMainThread(() => {
			TaskManager.CreateTask(LoadSceneInWebPlayerEnumerator(sceneName)).Start();
		});
	}

	public static IEnumerator LoadSceneInWebPlayerEnumerator(string sceneName) {
		Logger.Log("Wait for loading scene");

		DateTime loadingSceneStartTime = DateTime.Now;
		// Polls every frame, logging stream progress, until "Loading" can be loaded, then hands
		// the name to LoadScene.
		while (true) {
			Logger.Log("Scene: " + "Loading" + ", stream progress: " + Application.GetStreamProgressForLevel("Loading"));
			if (Application.CanStreamedLevelBeLoaded("Loading")) {
				break;
			}
			yield return null;
		}

		Logger.LogVerbose("Scene download time: [Loading], spend time: " + (DateTime.Now - loadingSceneStartTime));

		LoadScene(new Scene(sceneName));
	}
}
