/*
 * A single persistent manager shows and closes modal popups: a text popup with an optional button
 * row or checkbox, an image popup, a share popup, a login reminder and a two-step level-up window.
 * Most Show methods return early while IsPopupWindowShowing is set. Otherwise they store shown and
 * close callbacks through SetOnShownAndOnCloseAction, toggle panels and the shared mask, and call
 * OnPopupWindowShown, which sets the flag. Clicks, wired once in Start, go through ClickHandler,
 * which runs the stored callback or closes the window. Callers add buttons after the Show call,
 * because the Show call hides the button row.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class PopupWindowManager : MonoBehaviour
{

	/// <summary>
	/// Set by the first Awake; any later copy destroys itself.
	/// </summary>
	public static PopupWindowManager Instance;

	//PopupWindow
	public UISprite Background;
	public GameObject PopupWindow;

	//PopupWindowWithImage
	public GameObject PopupWindowWithImage;
	public GameObject PopupImage;
	public GameObject MiddleButtonWithImage;
	public GameObject RightButtonWithImage;
	public UILabel PopupMessageWithImage;

	//Message
	public UILabel KingMessageBox;
	//Normal
	public UILabel PopupMessage;

	//ShareMessage 
	public UILabel ShareMessage;

	//SharePopupWindow
	public GameObject SharePopupWindow;

	//LogonFacebookRemindWinow
	public GameObject LogonFacebookRemindWinow;
	public UISprite mask;
	public GameObject FBCloseButton;
	public GameObject FBShareButton;
	public GameObject LogonFBConfirmButton;
	public GameObject LogonFBGiveupButton;
	public GameObject lvUpMessageLabel;
	public GameObject KingPhoto;
	public GameObject KingIcon;
	public GameObject PopUpBox;

	//Button
	public UIButton CloseButton;
	public GameObject MiddleButton;
	public GameObject RightButton;

	//checkbox
	public GameObject CheckBox;
	/// <summary>
	/// The "box" child of CheckBox. Its UIButton normalSprite name is the only record of whether
	/// the box is checked.
	/// </summary>
	private GameObject mCheckBoxButton;

	/// <summary>
	/// Replaced on each text, image or share show call and run by OnPopupWindowShown and by both
	/// public close methods.
	/// </summary>
	private Action mOnPopupWindowShown;
	private Action mOnPopupWindowClose;
	private Action<bool> mOnChecked;
	/// <summary>
	/// Shared by the text popup's middle button and the share popup's share button.
	/// </summary>
	private Action mOnMiddleButtonClicked;
	private Action mOnRightButtonClicked;
	private Action mOnConfirmLogonFBClick;
	private Action mOnMiddleButtonWithImageClicked;
	private Action mOnRightButtonWithImageClicked;



	/// <summary>
	/// True from OnPopupWindowShown until a close method runs. While it is set, further show
	/// requests are dropped, not queued.
	/// </summary>
	public bool IsPopupWindowShowing { get; private set; }

	// LevelUp
	public GameObject LevelUpWindow;
	public GameObject LevelUpContent;
	public UILabel UpgradeLevel;
	public GameObject LevelUpOKBtn;
	public GameObject UnlockContent;
	public UILabel UnlockItemName;
	public UILabel UnlockRewards;
	public GameObject RewardOKBtn;

	private Grade grade;
	/// <summary>
	/// Only replaced when ShowLevelUpWindow gets a non-null callback, so passing null keeps the
	/// previous one.
	/// </summary>
	private Action mOnUpgradeButtonClicked;

	#region Unity methods

	/// <summary>
	/// DontDestroyOnLoad keeps the first instance across scene loads, and duplicates created by
	/// later scenes are destroyed.
	/// </summary>
	void Awake()
	{
		if (Instance == null) 
		{
			Instance = this;
			DontDestroyOnLoad (this.gameObject);
		}
		else
		{
			Destroy(this.transform.gameObject);
		}
	
	}

	void Start ()
	{
		//checkbox
		mCheckBoxButton = CheckBox.transform.FindChild ("box").gameObject;
		
		// Must follow the checkbox lookup, because registration needs mCheckBoxButton already
		// found.
		RegistListner ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each frame while the text popup is active, the layout is adjusted. With the button row
		// visible, the background reaches 130 units below its anchor and the message rises 45
		// units; without it, 40 units and no shift. The checkbox collider tracks its label: a
		// label 200 wide and 30 high gives a collider centred at x 100, sized 250×50.
		if (PopupWindow.activeSelf)
		{
			Background.bottomAnchor.absolute = MiddleButton.transform.parent.gameObject.activeSelf ? -130 : -40;
			PopupMessage.transform.localPosition = MiddleButton.transform.parent.gameObject.activeSelf ? new Vector3(0,45f) : Vector3.zero;

			BoxCollider collider = mCheckBoxButton.GetComponent<BoxCollider>();
			collider.center = new Vector3(CheckBox.GetComponent<UILabel>().width / 2f, 0);
			collider.size = new Vector3(CheckBox.GetComponent<UILabel>().width + 50, CheckBox.GetComponent<UILabel>().height + 20);
		}
	}

	#endregion

	/// <summary>
	/// Goes through the warning popup, so it is also dropped while another popup shows.
	/// </summary>
	public void ShowNetworkOfflinePopupWindow (Action onShown = null, Action onClose = null)
	{
		ShowWarningPopupWindow ("You are offline. \nPlease check the network connection", onShown, onClose);
	}
	
	/// <summary>
	/// A warning uses the alert background, black text and a visible close button. With
	/// autoCloseSeconds, ClosePopupWindow runs after that delay whatever popup is showing by then,
	/// unlike the image variant, which checks first.
	/// </summary>
	public void ShowWarningPopupWindow (string popupMessage, Action onShown = null, Action onClose = null, float? autoCloseSeconds = null)
	{
		if (IsPopupWindowShowing) 
		{
			return;
		}

		// Callbacks must be stored before OnPopupWindowShown, which runs the shown callback.
		SetOnShownAndOnCloseAction (onShown, onClose);
		
		// Clears the button row and checkbox left by an earlier popup.
		HideUnnecessaryCompontents ();
		CloseButton.gameObject.SetActive (true);
		Background.spriteName = "Status_PopUp_Alert";
		PopupWindow.SetActive (true);
		mask.gameObject.SetActive (true);
		SharePopupWindow.SetActive (false);
		LogonFacebookRemindWinow.SetActive (false);
		
		PopupMessage.text = popupMessage;
		PopupMessage.color = new Color32(0,0,0,255);			// 黑色

		OnPopupWindowShown ();
		
		//自动隐藏
		if (autoCloseSeconds != null) {
			ExecuteTimer.ExecuteAfterSeconds(autoCloseSeconds.Value, () => ClosePopupWindow());
		}
	}
	
	/// <summary>
	/// The sprite goes on MiddleButton and the title on its parent's label. Activating the parent
	/// reveals the row, which Update then reads to resize the background. A null onClicked makes a
	/// click close the popup.
	/// </summary>
	public void ShowMiddleButton (string buttonTitle, ButtonColor buttonColor = ButtonColor.Green, Action onClicked = null)
	{
		mOnMiddleButtonClicked = onClicked;

		switch (buttonColor) {

		case ButtonColor.Green:
		
			MiddleButton.GetComponent<UISprite>().spriteName = "Universal_Green_button";

			break;
		
		case ButtonColor.Blue:

			MiddleButton.GetComponent<UISprite>().spriteName = "Universal_Blue_button";
			
			break;

		case ButtonColor.Red:

			MiddleButton.GetComponent<UISprite>().spriteName = "Universal_Red_button";

			break;

		}
		
	
		MiddleButton.transform.parent.GetComponent<UILabel>().text = buttonTitle;
		MiddleButton.transform.parent.gameObject.SetActive (true);
	}
	
	/// <summary>
	/// The right button and the checkbox share one slot: showing either hides the other.
	/// </summary>
	public void ShowRightButton (string buttonTitle, Action onClicked = null)
	{
		mOnRightButtonClicked = onClicked;	

		RightButton.transform.FindChild ("label").GetComponent <UILabel> ().text = buttonTitle;
		RightButton.gameObject.SetActive (true);
		CheckBox.SetActive (false);
	}

	/// <summary>
	/// Sets only the callback and sprite of the image popup's middle button. With a null callback,
	/// a click closes the image popup.
	/// </summary>
	public void ShowMiddleButtonWithImage (string buttonTitle, ButtonColor buttonColor = ButtonColor.Green, Action onClicked = null)
	{
		mOnMiddleButtonWithImageClicked = onClicked;
		
		switch (buttonColor) {
			
		case ButtonColor.Green:
			
			MiddleButtonWithImage.GetComponent<UISprite>().spriteName = "Universal_Green_button";
			
			break;
			
		case ButtonColor.Blue:
			
			MiddleButtonWithImage.GetComponent<UISprite>().spriteName = "Universal_Blue_button";
			
			break;
			
		case ButtonColor.Red:
			
			MiddleButtonWithImage.GetComponent<UISprite>().spriteName = "Universal_Red_button";
			
			break;
			
		}
	}

	/// <summary>
	/// Same as the middle image button, for the right one.
	/// </summary>
	public void ShowRightButtonWithImage (string buttonTitle, ButtonColor buttonColor = ButtonColor.Green, Action onClicked = null)
	{
		mOnRightButtonWithImageClicked = onClicked;
		
		switch (buttonColor) {
			
		case ButtonColor.Green:
			
			RightButtonWithImage.GetComponent<UISprite>().spriteName = "Universal_Green_button";
			
			break;
			
		case ButtonColor.Blue:
			
			RightButtonWithImage.GetComponent<UISprite>().spriteName = "Universal_Blue_button";
			
			break;
			
		case ButtonColor.Red:
			
			RightButtonWithImage.GetComponent<UISprite>().spriteName = "Universal_Red_button";
			
			break;
			
		}
	}


	/// <summary>
	/// LevelUpOKBtn swaps the level view for the unlock view, and RewardOKBtn closes the window and
	/// runs the upgrade callback. This window checks IsPopupWindowShowing but does not set it.
	/// </summary>
	public void ShowLevelUpWindow(Grade grade, Action onUpgrade = null)
	{
		if (IsPopupWindowShowing) 
		{
			return;
		}

		if (onUpgrade != null) {
			mOnUpgradeButtonClicked = onUpgrade;
		}
		
		this.grade = grade;
		LevelUpWindow.gameObject.SetActive (true);
		mask.gameObject.SetActive (true);
		ShowLevelUpContent ();
	}

	private void ShowLevelUpContent()
	{
		LevelUpContent.SetActive (true);
		UnlockContent.SetActive (false);
		UpgradeLevel.text = grade.Level.ToString ();
		
	}

	private void ShowUnlockContent()
	{
		LevelUpContent.SetActive (false);
		UnlockContent.SetActive (true);
		
		string unLockItem = string.Empty;
		// Unmatched UnlockItem values leave the name empty.
		switch (grade.UnlockItem) {
		
		case UnlockItem.MaxBet:
			
			unLockItem = "Higher Max Bet";
			break;
		
		case UnlockItem.MaxAutoSpin:
			
			unLockItem = "Max AutoSpin";
			break;
		
		case UnlockItem.HourlyBonus:
			
			unLockItem = "Higher Hourly Bonus";
			break;
		
		case UnlockItem.MoneyRain:
			
			unLockItem = "Mega Bonus";
			break;
		
		case UnlockItem.Gems:
			
			unLockItem = "Mega Gems";
			break;
		
		case UnlockItem.NextEpisode:
			
			unLockItem = "Next Episode Unlocked";
			break;
		
		default:

			break;

		
		}
		UnlockItemName.text = unLockItem;
		// For LevelUpRewards 500 the label reads "+ 500 Credits".
		UnlockRewards.text = "+ " + grade.LevelUpRewards +" Credits";
	}

	
	/// <summary>
	/// Also clears IsPopupWindowShowing, which frees the flag for other popups.
	/// </summary>
	private void CloseLevelUpWindow()
	{
		IsPopupWindowShowing = false;
		LevelUpWindow.SetActive (false);
		mask.gameObject.SetActive(false);
	}

	/// <summary>
	/// Checked state is stored as the button's sprite name; ClickHandler reads it back to toggle.
	/// </summary>
	public void ShowCheckbox (string message, Action<bool> onChecked, bool isChecked = false)
	{
		mOnChecked = onChecked;
		
		CheckBox.GetComponent<UILabel>().text = message;
		CheckBox.SetActive (true);
		mCheckBoxButton.GetComponent<UIButton>().normalSprite = isChecked ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";
		
		RightButton.gameObject.SetActive (false);
	}

	public void ShowCloseButton(bool show)
	{
		CloseButton.gameObject.SetActive (show);
	}

	/// <summary>
	/// Called by the text and share show methods so that buttons and checkbox from a previous popup
	/// don't carry over.
	/// </summary>
	private void HideUnnecessaryCompontents ()
	{
		CheckBox.SetActive (false);
		MiddleButton.transform.parent.gameObject.SetActive (false);
		RightButton.gameObject.SetActive (false);
	}

	/// <summary>
	/// The close button is hidden, so the popup ends through an added button, the timer, or a
	/// ClosePopupWindow call.
	/// </summary>
	public void ShowNormalPopupWindow (string popupMessage, Action onShown = null, Action onClose = null, float? autoCloseSeconds = null)
	{

		if (IsPopupWindowShowing) 
		{
			return;
		}
		
		SetOnShownAndOnCloseAction (onShown, onClose);
		
		HideUnnecessaryCompontents ();
		CloseButton.gameObject.SetActive (false);
		Background.GetComponent<UISprite>().spriteName = "Status_PopUp";
		PopupWindow.SetActive (true);
		mask.gameObject.SetActive (true);
		SharePopupWindow.SetActive (false);
		
		PopupMessage.text = popupMessage;
		PopupMessage.color = new Color32(61,36,18,255);			// 棕色
		PopupMessage.effectStyle = UILabel.Effect.None;
		
		OnPopupWindowShown ();
		
		//自动隐藏
		if (autoCloseSeconds != null) {
			ExecuteTimer.ExecuteAfterSeconds(autoCloseSeconds.Value, () => ClosePopupWindow());
		}
	}

	/// <summary>
	/// An empty imageName keeps whatever sprite the image showed last. This popup has its own
	/// buttons and panel, so the button row is not reset here.
	/// </summary>
	public void ShowNormalPopupWindowWithImage (string popupMessage, string imageName = "", Action onShown = null, Action onClose = null, float? autoCloseSeconds = null)
	{
		
		if (IsPopupWindowShowing) 
		{
			return;
		}
		
		if(!imageName.Equals(string.Empty))
		{
			PopupImage.GetComponent<UISprite>().spriteName = imageName;
		}

		SetOnShownAndOnCloseAction (onShown, onClose);
		
		PopupWindowWithImage.SetActive (true);
		mask.gameObject.SetActive (true);
		
		PopupMessageWithImage.text = popupMessage;
		PopupMessageWithImage.color = new Color32(61,36,18,255);			// 棕色
		PopupMessageWithImage.effectStyle = UILabel.Effect.None;
		
		OnPopupWindowShown ();
		
		//自动隐藏
		if (autoCloseSeconds != null) {
			// Closes the window as its buttons do, unless it was closed already.
			ExecuteTimer.ExecuteAfterSeconds(autoCloseSeconds.Value, 
			                                 () => {
												if (PopupWindowWithImage.activeSelf) {
													ClosePopupWindowWithImage();
												}
			});
		}
	}
	
	/// <summary>
	/// Shows the share panel instead of the text panel and sets the share button's label.
	/// </summary>
	public void ShowShareFacebookPopupWindow (string popupMessage, string kingMessage ,string shareButtonTitle = "Share", Action onShown = null, Action onClose = null, float? autoCloseSeconds = null)
	{	
		if (IsPopupWindowShowing) 
		{
			return;
		}
		
		SetOnShownAndOnCloseAction (onShown, onClose);
		
		
		FBShareButton.transform.FindChild ("FBLabel").GetComponent<UILabel> ().text = shareButtonTitle;
		HideUnnecessaryCompontents ();
		CloseButton.gameObject.SetActive (false);
		ShareMessage.text = popupMessage;
		
		PopupMessage.color = new Color32 (61, 36, 18, 255);			// 棕色

		PopupMessage.effectStyle = UILabel.Effect.None;
		
		PopupWindow.SetActive (false);
		mask.gameObject.SetActive (true);
		SharePopupWindow.SetActive (true);
		OnPopupWindowShown ();
		// An empty kingMessage hides the king message box. In that case, with ExperienceManager
		// present and grade below 10, an episode message shows instead.
		if (kingMessage == string.Empty) {
			KingMessageBox.gameObject.SetActive(false);
			KingMessageBox.text = string.Empty;
			PopUpBox.SetActive (false);
			
			if (ExperienceManager.Instance != null) {
				if (ExperienceManager.Instance.GetCurrentGrade () < 10) {
					// Grades count from 1: grade 3 reads Global.EpisodeName[2].
					lvUpMessageLabel.gameObject.GetComponent<UILabel>().text = 
						string.Format("You are now entering episode {0}: {1}" , ExperienceManager.Instance.GetCurrentGrade(), Global.EpisodeName[ExperienceManager.Instance.GetCurrentGrade() - 1]);
					lvUpMessageLabel.SetActive(true);
				} else {
					lvUpMessageLabel.SetActive(false);
				}
			}
		} else {
			PopUpBox.SetActive (true);
			lvUpMessageLabel.SetActive (false);
			KingMessageBox.gameObject.SetActive(true);
			KingMessageBox.text = kingMessage;
		}
		
		//自动隐藏
		if (autoCloseSeconds != null) {
			ExecuteTimer.ExecuteAfterSeconds(autoCloseSeconds.Value, () => ClosePopupWindow());
		}
	}


	/// <summary>
	/// Opens only if not already active, and neither checks nor sets IsPopupWindowShowing.
	/// </summary>
	public void ShowLogonFacebookRemindWindow (Action onLogonFBClick = null)
	{
		if (!LogonFacebookRemindWinow.activeSelf) {
			LogonFacebookRemindWinow.SetActive (true);
			mask.gameObject.SetActive (true);
			mOnConfirmLogonFBClick = onLogonFBClick;
		}
	}
	

	/// <summary>
	/// The flag is set before the callback, so the callback already sees it.
	/// </summary>
	private void OnPopupWindowShown ()
	{
		IsPopupWindowShowing = true;

		if (mOnPopupWindowShown != null) {
			mOnPopupWindowShown ();
		}		
	}
	

	/// <summary>
	/// Hides the text, share and reminder panels and the mask, but not the image panel. The close
	/// callback runs last.
	/// </summary>
	public void ClosePopupWindow ()
	{
		IsPopupWindowShowing = false;
		PopupWindow.SetActive (false);
		SharePopupWindow.SetActive (false);
		LogonFacebookRemindWinow.SetActive (false);
		mask.gameObject.SetActive(false);
		
		if (mOnPopupWindowClose != null) {
			mOnPopupWindowClose ();
		}
	}
	
	/// <summary>
	/// Image counterpart of ClosePopupWindow, running the same stored close callback.
	/// </summary>
	public void ClosePopupWindowWithImage ()
	{
		IsPopupWindowShowing = false;
		PopupWindowWithImage.SetActive (false);
		SharePopupWindow.SetActive (false);
		LogonFacebookRemindWinow.SetActive (false);
		mask.gameObject.SetActive(false);
		
		if (mOnPopupWindowClose != null) {
			mOnPopupWindowClose ();
		}
	}
	
	/// <summary>
	/// Adapts ClosePopupWindow to the one-parameter click signature.
	/// </summary>
	private void ClosePopupWindow (GameObject gameObj)
	{
		ClosePopupWindow ();
	}

	#region RegistListner

	/// <summary>
	/// Assigning onClick replaces any earlier handler rather than adding to it.
	/// </summary>
	private void RegistListner ()
	{
		UIEventListener.Get (CloseButton.gameObject).onClick = delegate {
			ClosePopupWindow ();
		};
		
		UIEventListener.Get (MiddleButton).onClick = ClickHandler;
		UIEventListener.Get (RightButton).onClick = ClickHandler;
		UIEventListener.Get (mCheckBoxButton).onClick = ClickHandler;
		
		UIEventListener.Get (FBCloseButton).onClick = ClickHandler;
		UIEventListener.Get (FBShareButton).onClick = ClickHandler;
		UIEventListener.Get (LogonFBConfirmButton).onClick = ClickHandler;
		UIEventListener.Get (LogonFBGiveupButton).onClick = ClickHandler;
		
		UIEventListener.Get (MiddleButtonWithImage).onClick = ClickHandler;
		UIEventListener.Get (RightButtonWithImage).onClick = ClickHandler;

		UIEventListener.Get (LevelUpOKBtn).onClick = ClickHandler;
		UIEventListener.Get (RewardOKBtn).onClick = ClickHandler;
	}
	
	/// <summary>
	/// Dispatches by comparing the clicked object with each known button.
	/// </summary>
	private void ClickHandler (GameObject gameObj)
	{
		//checkbox
		if (gameObj == mCheckBoxButton)
		{
			// New state is the opposite of the current sprite: from "Null" it becomes checked,
			// switches to "Pressed" and reports true.
			bool isChecked = !mCheckBoxButton.GetComponent<UIButton>().normalSprite.Equals("Settings_Checkbox_Pressed");
			mCheckBoxButton.GetComponent<UIButton>().normalSprite = isChecked ? "Settings_Checkbox_Pressed" : "Settings_Checkbox_Null";
			
			if(mOnChecked != null)
			{
				mOnChecked(isChecked);
			}
		}
		//ShowMiddleButton
		else if (gameObj == MiddleButton)
		{
			if (mOnMiddleButtonClicked != null) {
				mOnMiddleButtonClicked ();
			} else {
				ClosePopupWindow ();
			}
		}
		//ShowRightButton
		else if (gameObj == RightButton)
		{
			if (mOnRightButtonClicked != null) {
				mOnRightButtonClicked ();
			} else {
				ClosePopupWindow ();
			}
		}
		//FBCloseButton
		else if (gameObj == FBCloseButton)
		{
			ClosePopupWindow ();

			if (Global.isDaliyBonusGame)
			{
				Global.isDaliyBonusGame = false;
				FacebookUIHelper.Instance.CloseDailyBonusWindow();
			}

			// The episode label being active means the share popup announced a new episode. If the
			// loaded level is below 10 and differs from the current grade, the achieved episode
			// loads.
			if(LevelManager.Instance.CurrentLevel.Index < 10 && 
			   lvUpMessageLabel.activeSelf && 
			   LevelManager.Instance.CurrentLevel.Index != ExperienceManager.Instance.GetCurrentGrade ())
			{
				LevelManager.Instance.LoadLevel(UpgradeManager.GetCurrentGrade().AchievedEpisode);
			}


			FacebookUIHelper.Instance.PostToFaceBookFeedType = FeedType.None;
		}
		//FBShareButton
		else if (gameObj == FBShareButton)
		{
			// Runs the callback last stored by ShowMiddleButton.
			if (mOnMiddleButtonClicked != null) {
				mOnMiddleButtonClicked ();
			} else {
				ClosePopupWindow ();
			}

		}
		//LogonFBConfirmButton
		else if (gameObj == LogonFBConfirmButton)
		{
			// Hides the reminder directly instead of calling ClosePopupWindow, so the close
			// callback does not run here.
			LogonFacebookRemindWinow.SetActive (false);
			mask.gameObject.SetActive (false);
			
			if (mOnConfirmLogonFBClick != null) {
				mOnConfirmLogonFBClick ();
			}
		}
		//LogonFBGiveupButton
		else if (gameObj == LogonFBGiveupButton)
		{
			ClosePopupWindow();
		}
		//ShowMiddleButtonWithImage
		else if (gameObj == MiddleButtonWithImage)
		{
			if (mOnMiddleButtonWithImageClicked != null) {
				mOnMiddleButtonWithImageClicked ();
			} else {
				ClosePopupWindowWithImage ();
			}
		}
		//ShowRightButtonWithImage
		else if (gameObj == RightButtonWithImage)
		{
			if (mOnRightButtonWithImageClicked != null) {
				mOnRightButtonWithImageClicked ();
			} else {
				ClosePopupWindowWithImage ();
			}
		}
		// LevelUp
		else if (gameObj == LevelUpOKBtn) 
		{
			ShowUnlockContent();
		}
		else if (gameObj == RewardOKBtn) 
		{
			// The window closes before the callback, so the callback may open another popup.
			CloseLevelUpWindow();
			if (mOnUpgradeButtonClicked != null) 
			{
				mOnUpgradeButtonClicked();
			}
		}
	}

	#endregion

	//function for open facebook login first
	public void OpenFirstLoginPopupWindow()
	{
		// While another window shows, the offer waits for the next call.
		if (IsPopupWindowShowing) 
		{
			return;
		}

		// The button calls come after the popup call because showing it hides the button row.
		ShowNormalPopupWindow("You have successfully logged into Facebook.\n\nGet 5,000 chips now for letting your friends know about this fun game.You'll get an additional 1,000 chips for each friend joining the game.");
		ShowMiddleButton("Share", PopupWindowManager.ButtonColor.Blue, () => { 
			
			ClosePopupWindow();
			FacebookUIHelper.Instance.FeedAsync (true,
			                                     FeedType.FirstLoginFaceBook,				                                     
			                                     "KING BLING'S CASINO: Vegas-style slots with huge jackpots!",
			                                     "SHARE", null, null, null, 0, "",
			                                     "http://apps.facebook.com/YOUR_FACEBOOK_APP_ID/?refer=kingblingfeed&fbid=" + FacebookUserProfile.ID,
			                                     "KING BLING'S CASINO: Vegas-style slots with huge jackpots!",
			                                     "Play King Bling's Casino - Slots",
			                                     "",
			                                     "http://203.0.113.10:8090/facebook/postpicture/1200x630/General.png"
			                                     );
		});
		// The method group resolves to the parameterless ClosePopupWindow.
		ShowRightButton("No Thanks", ClosePopupWindow);
		
		// The offer is marked used and saved once shown, whether or not the player shares.
		LocalUserAccount.GetInstance().IsFirstLoginFacebook = false;
		LocalUserAccount.GetInstance().SyncLocalUserAccount();
	}

	/// <summary>
	/// Default callbacks depend on which menu singleton exists at show time. PreUpMenu defaults
	/// toggle its controls and the main scroll view; UpMenu defaults toggle UpMenu and DownMenu
	/// controls and the pay table close collider. Passing onShown or onClose replaces the default
	/// entirely, and with neither menu present the callbacks stay as given, possibly null.
	/// </summary>
	private void SetOnShownAndOnCloseAction (Action onShown, Action onClose)
	{
		if (PreUpMenu.Instance != null)
		{
			mOnPopupWindowShown = onShown ?? (() => {
				if (PreUpMenu.Instance != null)
				{
					PreUpMenu.Instance.SetControlsDisabled ();
					MainUI.Instance.ScrollView.enabled = false;
				}
			});
			
			mOnPopupWindowClose = onClose ?? (() => {
				if(PreUpMenu.Instance != null)
				{
					PreUpMenu.Instance.SetControlsEnabled ();
					MainUI.Instance.ScrollView.enabled = true;
				}
			});
		}
		else if(UpMenu.Instance != null)
		{
			mOnPopupWindowShown = onShown ?? (() => {
				if(UpMenu.Instance != null)
				{
					UpMenu.Instance.SetControlsDisabled();
				}
				if(DownMenu.Instance != null)
				{
					DownMenu.Instance.payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled=false;
					DownMenu.Instance.SetControlsDisabled();
				}
			});
			
			mOnPopupWindowClose = onClose ?? (() => {
				if(UpMenu.Instance != null)
				{
					UpMenu.Instance.SetControlsEnabled();
				}
				if(DownMenu.Instance != null)
				{
					DownMenu.Instance.payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled=true;
					DownMenu.Instance.SetControlsEnabled();
				}
				// After a free-spin window closes, auto spin resumes if needed, unless the close
				// followed a free-spin share, which just clears that flag.
				if(FreeSpinManager.Instance.isShowFreeSpinWindow==true)
				{
					FreeSpinManager.Instance.isShowFreeSpinWindow=false;
					if(FacebookUIHelper.Instance.isClickFreeSpinShare==true)
					{
						FacebookUIHelper.Instance.isClickFreeSpinShare=false;
					}
					else if(AutoSpinManager.Instance.NeedPlayAutoSpin()==true)
					{
						AutoSpinManager.Instance.PlayAutoSpin();
					}
				}
			});
		}
		else
		{
			mOnPopupWindowClose = onClose;
			mOnPopupWindowShown = onShown;
		}
	}


	/// <summary>
	/// ShowMiddleButton and the image-button methods handle all three values.
	/// </summary>
	public enum ButtonColor
	{
		Red,
		Blue,
		Green,
	}
}
