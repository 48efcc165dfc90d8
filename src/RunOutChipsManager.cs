/*
 * Runs the out-of-chips reminder window. Four checkboxes act as a radio group, each choosing which
 * panel shows beside them: the purchase shop, the friends panel, the feedback board or the daily
 * bonus description. ShowOperationRemindAfterRunOutChips opens the window with buy-chips selected.
 * ClickHandler, wired in Start, swaps panels whenever another option is clicked. CloseWindow hides
 * the window, clears Global.isShowOutChipsWindow and restores the shop and friend panel transforms
 * captured in Start. While shown here, those two panels are shifted 300 units right and scaled to
 * 0.7, and CurrentOperationBox tracks whichever panel is visible.
 */
using UnityEngine;

public class RunOutChipsManager : MonoBehaviour {
	
	public GameObject RunOutChipsRemindWindow;
	
	public GameObject WinCloseBtn;
	
	/// <summary>
	/// Null until the window is opened or an option is clicked, and CloseWindow dereferences it.
	/// </summary>
	private GameObject CurrentOperationBox;
	public GameObject BuyChipsCheckBox;
	public GameObject InviteFriendsCheckBox;
	public GameObject ProvideFeedbackCheckBox;
	public GameObject WaitDailyBonusCheckBox;
	
	public GameObject MainPurchaseShop;
	/// <summary>
	/// Captured in Start and used to undo the shift and scale applied while the window is open.
	/// </summary>
	private Vector3 ShopOriginalPos;
	private Vector3 ShopOriginalScale;
	
	public GameObject FBFriendPanel;
	private Vector3 FriendPanelOriginalPos;
	private Vector3 FriendPanelOriginalScale;
	
	public GameObject FeedBackBoard;
	public GameObject FeedSendBtn;

	public GameObject DailyBonusGettingDescription;

	public static RunOutChipsManager Instance;
	
	void Awake(){
		Instance = this;
	}
	
	// Use this for initialization
	void Start () {
 		RegistListner();
		// The originals must be read before the window first opens; otherwise the shifted, scaled
		// transform would be stored as the original.
		ShopOriginalPos = MainPurchaseShop.transform.localPosition;
		ShopOriginalScale = MainPurchaseShop.transform.localScale;
		FriendPanelOriginalPos = FBFriendPanel.transform.localPosition;
		FriendPanelOriginalScale = FBFriendPanel.transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowOperationRemindAfterRunOutChips(){
		Global.isShowOutChipsWindow = true;
		RunOutChipsRemindWindow.gameObject.SetActive(true);
		// The selected box gets the pressed sprite and a disabled collider so it cannot be clicked
		// again. The other three are cleared and clickable.
		BuyChipsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
		InviteFriendsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
		ProvideFeedbackCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
		WaitDailyBonusCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
		
		
		BuyChipsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = false;
		InviteFriendsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
		ProvideFeedbackCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
		WaitDailyBonusCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
		
		CurrentOperationBox = MainPurchaseShop;
		MainPurchaseShop.SetActive(true);
		PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseProductType.None, "OutofChips");
		
		// The offset is added to the current position rather than to ShopOriginalPos. Example: a
		// shop at (0,0,0) moves to (300,0,0). Opening again without an intervening CloseWindow
		// would add another 300.
		MainPurchaseShop.transform.localPosition = MainPurchaseShop.transform.localPosition + new Vector3(300.0f,0f,0f);
		MainPurchaseShop.transform.localScale = new Vector3(0.7f,0.7f,1);
	}
	
	
	
	/// <summary>
	/// Buttons are matched by reference. Each option branch sets the radio state, hides and
	/// repositions the other panels, then shows its own panel and records it in
	/// CurrentOperationBox.
	/// </summary>
	void ClickHandler(GameObject button){
		if(button == BuyChipsCheckBox){
			BuyChipsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
			BuyChipsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			InviteFriendsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			InviteFriendsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			ProvideFeedbackCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			ProvideFeedbackCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			WaitDailyBonusCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			WaitDailyBonusCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			// The friend panel goes back to its original position before it is hidden, and the
			// mask is hidden along with it.
			FBFriendPanel.transform.localPosition = FriendPanelOriginalPos;
			FBFriendPanel.SetActive(false);
			MaskManager.Instance.HideMask();
			
			FeedBackBoard.SetActive(false);
			
			DailyBonusGettingDescription.SetActive(false);
			
			MainPurchaseShop.SetActive(true);
			// This branch only runs while Buy's collider is enabled, which means another option
			// was chosen and the shop was reset to ShopOriginalPos. The result is therefore the
			// original position plus 300.
			MainPurchaseShop.transform.localPosition = MainPurchaseShop.transform.localPosition + new Vector3(300.0f,0f,0f);
			MainPurchaseShop.transform.localScale = new Vector3(0.7f,0.7f,1);
			
			CurrentOperationBox = MainPurchaseShop;
		}
		else if(button == InviteFriendsCheckBox){
			BuyChipsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			BuyChipsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			InviteFriendsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
			InviteFriendsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			ProvideFeedbackCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			ProvideFeedbackCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			WaitDailyBonusCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			WaitDailyBonusCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			// Position is restored here, but the 0.7 scale stays in place until CloseWindow.
			MainPurchaseShop.transform.localPosition = ShopOriginalPos;
			MainPurchaseShop.SetActive(false);

			FeedBackBoard.SetActive(false);

			DailyBonusGettingDescription.SetActive(false);

			// The shift is applied after the panel is shown. It is relative to the current
			// position, which another branch resets to FriendPanelOriginalPos.
			FriendsUIManager.Instance.ShowFriendsPanel(true);
			
			FBFriendPanel.transform.localPosition = FBFriendPanel.transform.localPosition + new Vector3(300.0f,0f,0f);
			FBFriendPanel.transform.localScale = new Vector3(0.7f,0.7f,1);

			CurrentOperationBox = FBFriendPanel;
		}
		else if(button == ProvideFeedbackCheckBox){
			BuyChipsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			BuyChipsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			InviteFriendsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			InviteFriendsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			ProvideFeedbackCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
			ProvideFeedbackCheckBox.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			WaitDailyBonusCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			WaitDailyBonusCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			MainPurchaseShop.transform.localPosition = ShopOriginalPos;
			MainPurchaseShop.SetActive(false);
			
			FBFriendPanel.transform.localPosition = FriendPanelOriginalPos;
			FBFriendPanel.SetActive(false);
			MaskManager.Instance.HideMask();

			DailyBonusGettingDescription.SetActive(false);

			FeedBackBoard.SetActive(true);
			// The feedback board is only toggled, never moved or scaled.
			CurrentOperationBox = FeedBackBoard;
		}
		else if(button == WaitDailyBonusCheckBox){
			BuyChipsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			BuyChipsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			InviteFriendsCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			InviteFriendsCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			ProvideFeedbackCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Null";
			ProvideFeedbackCheckBox.gameObject.GetComponent<BoxCollider>().enabled = true;
			
			WaitDailyBonusCheckBox.gameObject.GetComponent<UISprite>().spriteName = "Settings_Checkbox_Pressed";
			WaitDailyBonusCheckBox.gameObject.GetComponent<BoxCollider>().enabled = false;
			
			MainPurchaseShop.transform.localPosition = ShopOriginalPos;
			MainPurchaseShop.SetActive(false);
			
			FBFriendPanel.transform.localPosition = FriendPanelOriginalPos;
			FBFriendPanel.SetActive(false);
			MaskManager.Instance.HideMask();
			
			FeedBackBoard.SetActive(false);

			DailyBonusGettingDescription.SetActive(true);
			
			// The description is only toggled, never moved or scaled.
			CurrentOperationBox = DailyBonusGettingDescription;
		}
		
		else if(button == WinCloseBtn){
			// The menus are re-enabled only on this close path; calling CloseWindow directly
			// leaves them as they were.
			CloseWindow();
			DownMenu.Instance.SetControlsEnabled();
			UpMenu.Instance.SetControlsEnabled();

		}
		
	}

	/// <summary>
	/// Only CurrentOperationBox is deactivated, but the position and scale of both the shop and the
	/// friend panel are restored whichever panel was showing.
	/// </summary>
	public void CloseWindow(){
		Global.isShowOutChipsWindow = false;
		CurrentOperationBox.SetActive(false);
		MainPurchaseShop.transform.localPosition = ShopOriginalPos;
		MainPurchaseShop.transform.localScale = ShopOriginalScale;
		
		FBFriendPanel.transform.localPosition = FriendPanelOriginalPos;
		FBFriendPanel.transform.localScale = FriendPanelOriginalScale;
		
		RunOutChipsRemindWindow.gameObject.SetActive(false);
		
		MaskManager.Instance.HideMask();
	}
	
	/// <summary>
	/// Assigning onClick replaces any handler already set on these objects. All five controls are
	/// routed to ClickHandler.
	/// </summary>
	void RegistListner(){
		UIEventListener.Get(BuyChipsCheckBox).onClick = ClickHandler;
		
		UIEventListener.Get(InviteFriendsCheckBox).onClick = ClickHandler;
		
		UIEventListener.Get(ProvideFeedbackCheckBox).onClick = ClickHandler;
		
 		UIEventListener.Get(WaitDailyBonusCheckBox).onClick = ClickHandler;
		
		UIEventListener.Get(WinCloseBtn).onClick = ClickHandler;
	}
}
