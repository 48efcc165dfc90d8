/*
 * Runs an in-game shop panel with three tabs (chips, gems, exchange) and starts purchases.
 * ShowPurchaseProductShop records the entry point for funnel analytics, disables the current
 * scene's menus, opens the panel and picks a tab from the requested product type.
 * SwitchFirstLevelTabs shows one tab root and records it in currentFirstLevelTab. ClickHandler
 * then reads that field to turn a buy button into a pack index and product id for PayHelper.Pay.
 * Closing the panel re-enables the same scene's menus. Start wires every button to ClickHandler
 * and builds the four MonetizationInfo descriptions.
 */
using UnityEngine;
using System;

public class PurchaseManager : MonoBehaviour 
{
	/// <summary>
	/// The three tab roots of the shop; SwitchFirstLevelTabs keeps exactly one of them active.
	/// </summary>
	public enum PurchaseFirstLevelItem
	{
		BuyChips,
		BuyGems,
		Exchange,
	}
	/// <summary>
	/// Requested product kinds. ShowPurchaseProductShop maps None to the chips tab, Spank and
	/// BigDog to the gems tab, and Episode1 to Episode9 to the exchange tab.
	/// </summary>
	public enum PurchaseProductType
	{
		Spank,
		BigDog,
		Ketchup,
		WaterBucket,
		Episode1,
		Episode2,
		Episode3,
		Episode4,
		Episode5,
		Episode6,
		Episode7,
		Episode8,
		Episode9,
		None
	}
	
	public GameObject MainPurchaseShop;
	public GameObject ShopCloseBtn;
	public GameObject BuyChipsItem;
	public GameObject GemsTabInChipsItem;
	public GameObject ExchangeTabInChipsItem;
	public GameObject BuyGemsItem;
	public GameObject ChipsTabInGemsItem;
	public GameObject ExchangeTabInGemsItem;
	
	public GameObject ExchangeItem;
	public GameObject ChipsTabInExchangeItem;
	public GameObject GemsTabInExchangeItem;
	public UILabel EpisodeDescription;
	
	/// <summary>
	/// Buy buttons are ordered from the highest price down: ChipsButton1 maps to Pack_9999USD and
	/// ChipsButton6 to Pack_499USD, and the gems and exchange rows follow the same order.
	/// </summary>
	public GameObject ChipsButton1;
	public GameObject ChipsButton2;
	public GameObject ChipsButton3;
	public GameObject ChipsButton4;
	public GameObject ChipsButton5;
	public GameObject ChipsButton6;
	
	public GameObject GemsButton1;
	public GameObject GemsButton2;
	public GameObject GemsButton3;
	public GameObject GemsButton4;
	public GameObject GemsButton5;
	public GameObject GemsButton6;
	
	public GameObject ExchangeButton1;
	public GameObject ExchangeButton2;
	public GameObject ExchangeButton3;
	public GameObject ExchangeButton4;
	public GameObject ExchangeButton5;
	
	public UILabel SkipeEpisodeInfo;
	
	/// <summary>
	/// Tracks the visible tab. It is set only in SwitchFirstLevelTabs and read in ClickHandler to
	/// decide which button row a click belongs to.
	/// </summary>
	PurchaseFirstLevelItem currentFirstLevelTab;
	
	PurchaseProductType currentEpisodeType = PurchaseProductType.Episode1;
	PurchaseProductType currentStrikeType;
	
	/// <summary>
	/// Built in SetProductInfo from Start. Each one pairs its five offer labels with its five price
	/// strings by position, so "+ 850,000 chips" goes with "$99.99".
	/// </summary>
	MonetizationInfo mGetSpankInfo;
	MonetizationInfo mGetBigdogInfo;
	MonetizationInfo mGetKetchupInfo;
	MonetizationInfo mGetWaterBucketInfo;
	
	/// <summary>
	/// Set in Awake so that other scripts can open the shop through PurchaseManager.Instance. If
	/// several managers exist, the last one to wake is the one kept.
	/// </summary>
	public static PurchaseManager Instance;
	

	
	void Awake()
	{
		Instance = this;
	}
	// Use this for initialization
	void Start () 
	{
		// Runs after every Awake, so Instance is already set when the listeners are wired.
		RegistListner();
		SetProductInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{


	}
	
	void SwitchFirstLevelTabs(PurchaseFirstLevelItem firstLevelItem)
	{
		// Each case turns on one root and turns off the other two, so the tabs never overlap.
		switch(firstLevelItem)
		{
		case PurchaseFirstLevelItem.BuyChips:
			BuyChipsItem.SetActive(true);
			BuyGemsItem.SetActive(false);
			ExchangeItem.SetActive(false);
			currentFirstLevelTab = PurchaseFirstLevelItem.BuyChips;
			break;
		case PurchaseFirstLevelItem.BuyGems:
			BuyChipsItem.SetActive(false);
			BuyGemsItem.SetActive(true);
			ExchangeItem.SetActive(false);
			currentFirstLevelTab = PurchaseFirstLevelItem.BuyGems;
			break;
		case PurchaseFirstLevelItem.Exchange:
			BuyChipsItem.SetActive(false);
			BuyGemsItem.SetActive(false);
			ExchangeItem.SetActive(true);
			// Reads AchievedEpisode from the current grade. For example, with 3 the text reads
			// "You have played up to episode 3 ... go directly to episode 4?" and the skip label
			// below reads "Skip Episode 3".
			EpisodeDescription.text = "You have played up to episode "+UpgradeManager.GetCurrentGrade().AchievedEpisode+" - Best Friends. Do you want to go directly to episode "+(UpgradeManager.GetCurrentGrade().AchievedEpisode+1)+"?";
			SkipeEpisodeInfo.text = "Skip Episode "+UpgradeManager.GetCurrentGrade().AchievedEpisode;
			currentFirstLevelTab = PurchaseFirstLevelItem.Exchange;
			break;
		}
	}
	
	/// <summary>
	/// The strings here are display text only; the pack indices actually charged come from
	/// ProductItem in ClickHandler.
	/// </summary>
	void SetProductInfo()
	{
		mGetSpankInfo = new MonetizationInfo("Want more ways to quiet the King? Get whack and big dog and more",
					            new string[] {"Get a whack", "Get Big Dog"},
					            "Get a whack",
					            "Quiet the king by whacking him, and get bonus chips!",
					            new string[] { "Get a whack + 850,000 chips", "Get a whack + 424,000 chips", "Get a whack + 204,000 chips", "Get a whack + 71,000 chips", "Get a whack"},
					            new string[] { "$99.99", "$69.99", "$49.99", "$29.99" , "$4.99"}
						);
		
		mGetBigdogInfo = new MonetizationInfo("Want more ways to quiet the King? Get whack and big dog and more",
					            new string[] {"Get a whack", "Get Big Dog"},
					            "Get Big Dog",
					            "Quiet the king by Big Dog, and get bonus chips!",
					            new string[] { "Get Big Dog + 850,000 chips", "Get Big Dog + 424,000 chips", "Get Big Dog + 204,000 chips", "Get Big Dog + 71,000 chips", "Get Big Dog    "},
					            new string[] { "$99.99", "$69.99", "$49.99", "$29.99" , "$4.99"}
						);
		
		mGetKetchupInfo = new MonetizationInfo("Want more ways to quiet the King? Get Ketchup and more",
					            new string[] {"Get Ketchup"},
					            "Get Ketchup",
					            "Quiet the king by Ketchup, and get bonus chips!",
					            new string[] { "Get Ketchup + 850,000 chips", "Get Ketchup + 424,000 chips", "Get Ketchup + 204,000 chips", "Get Ketchup + 71,000 chips", "Get Ketchup    "},
					            new string[] { "$99.99", "$69.99", "$49.99", "$29.99" , "$4.99"}
						);
		
		mGetWaterBucketInfo = new MonetizationInfo("Want more ways to quiet the King? Get WaterBucket and more",
					            new string[] {"Get WaterBucket"},
					            "Get WaterBucket",
					            "Quiet the king by WaterBucket, and get bonus chips!",
					            new string[] { "Get Water Bucket + 850,000 chips", "Get Water Bucket + 424,000 chips", "Get Water Bucket + 204,000 chips", "Get Water Bucket + 71,000 chips", "Get Water Bucket"},
					            new string[] { "$99.99", "$69.99", "$49.99", "$29.99" , "$4.99"}
						);
	}
	

	
	
	/// <summary>
	/// The entry point is saved in a static FunnelHelper field, so the later
	/// "Purchase2_ItemClicked" events in ClickHandler carry the same value. For example, passing
	/// "Menu" logs "Purchase1_DialogShown:Menu".
	/// </summary>
	public void ShowPurchaseProductShop(PurchaseProductType purchaseProductType, string purchaseEntryPoint)
	{
		FunnelHelper.PurchaseEntryPoint_Type = purchaseEntryPoint;
		FunnelHelper.CreateGAFunnelEvent("Purchase1_DialogShown:" + FunnelHelper.PurchaseEntryPoint_Type, false);
		// The menus disabled here depend on the scene name, and ClickHandler re-enables them using
		// the same three checks. In any other scene, nothing is disabled.
		if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
		{
			UpMenu.Instance.SetControlsDisabled();
			DownMenu.Instance.SetControlsDisabled();
		}
		else if (SceneManager.TargetScene.SceneName.Equals("Pre"))
		{
			PreUpMenu.Instance.SetControlsDisabled();
		}
		else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy")) 
		{
			FeedDownMenu.Instance.SetControlsDisabled();
		}
		MainPurchaseShop.SetActive(true);
		// Ketchup and WaterBucket have no case, so for them no tab is switched and
		// currentFirstLevelTab keeps its previous value.
		switch (purchaseProductType)
		{
			case PurchaseProductType.None:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyChips);
				break;
			case PurchaseProductType.Spank:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyGems);
				break;
			case PurchaseProductType.BigDog:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyGems);
				break;
			case PurchaseProductType.Episode1:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode2:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode3:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode4:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode5:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode6:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode7:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode8:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
			case PurchaseProductType.Episode9:
				SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
				break;
				
		}
		
	}
	

	
	/// <summary>
	/// Receives the clicks for every registered object and tells them apart by reference
	/// comparison. A click on a tab root matches none of the branches.
	/// </summary>
	private void ClickHandler(GameObject button) 
	{
		if (button == ShopCloseBtn) 
		{
			// The panel is hidden before the menus are re-enabled, and the scene checks mirror
			// those in ShowPurchaseProductShop.
			MainPurchaseShop.SetActive(false);
			if (SceneManager.TargetScene.SceneName.Equals("MainGame"))
			{
				UpMenu.Instance.SetControlsEnabled();
				DownMenu.Instance.SetControlsEnabled();
			}
			else if (SceneManager.TargetScene.SceneName.Equals("Pre"))
			{
				PreUpMenu.Instance.SetControlsEnabled();
			}
			else if (SceneManager.TargetScene.SceneName.Equals("FeedPuppy")) 
			{
				FeedDownMenu.Instance.SetControlsEnabled();
			}
		}
		else if (button == GemsTabInChipsItem || button == GemsTabInExchangeItem) 
		{
			SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyGems);
		}
		else if (button == ExchangeTabInChipsItem || button == ExchangeTabInGemsItem) 
		{
			SwitchFirstLevelTabs(PurchaseFirstLevelItem.Exchange);
		}
		else if (button == ChipsTabInGemsItem || button == ChipsTabInExchangeItem) 
		{
			SwitchFirstLevelTabs(PurchaseFirstLevelItem.BuyChips);
		}
		else if (button == ChipsButton1 || button == ChipsButton2 || button == ChipsButton3 || button == ChipsButton4 || button == ChipsButton5 || button == ChipsButton6 || 
		button == GemsButton1 || button == GemsButton2 || button == GemsButton3 || button == GemsButton4 || button == GemsButton5 || button == GemsButton6 ||
		button == ExchangeButton1 || button == ExchangeButton2 || button == ExchangeButton3 || button == ExchangeButton4 || button == ExchangeButton5) 
		{
			// When offline, a popup is shown and the method returns before any funnel event or
			// payment call.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null, null);
				return;
			}
			// These are the defaults when the clicked button has no mapping in the current tab's
			// case; they are then passed on unchanged.
			int index = ProductItem.Pack_None;
			string productId = ProductItem.PackName_None;

			// Each tab maps only its own buy buttons, so currentFirstLevelTab must be set by
			// SwitchFirstLevelTabs before any buy click.
			switch(currentFirstLevelTab)
			{
				case PurchaseFirstLevelItem.BuyChips:
					if (button == ChipsButton1) 
					{
						index = ProductItem.Pack_9999USD;
						productId = ProductItem.PackName_9999USD;
					}
					else if (button == ChipsButton2) 
					{
						index = ProductItem.Pack_5999USD;
						productId = ProductItem.PackName_5999USD;
					}
					else if (button == ChipsButton3) 
					{
						index = ProductItem.Pack_3999USD;
						productId = ProductItem.PackName_3999USD;
					}
					else if (button == ChipsButton4) 
					{
						index = ProductItem.Pack_1999USD;
						productId = ProductItem.PackName_1999USD;
					}
					else if (button == ChipsButton5) 
					{
						index = ProductItem.Pack_999USD;
						productId = ProductItem.PackName_999USD;
					}
					else if (button == ChipsButton6) 
					{
						index = ProductItem.Pack_499USD;
						productId = ProductItem.PackName_499USD;
					}
					break;
				case PurchaseFirstLevelItem.BuyGems:
					if (button == GemsButton1) 
					{
						index = ProductItem.Pack_Strike_9999USD;
						productId = ProductItem.PackName_Strike_9999USD;
					}
					else if (button == GemsButton2) 
					{
						index = ProductItem.Pack_Strike_6999USD;
						productId = ProductItem.PackName_Strike_6999USD;
					}
					else if (button == GemsButton3) 
					{
						index = ProductItem.Pack_Strike_4999USD;
						productId = ProductItem.PackName_Strike_4999USD;
					}
					else if (button == GemsButton4) 
					{
						index = ProductItem.Pack_Strike_2999USD;
						productId = ProductItem.PackName_Strike_2999USD;
					}
					else if (button == GemsButton5) 
					{
						index = ProductItem.Pack_Strike_499USD;
						productId = ProductItem.PackName_Strike_499USD;
					}
					break;
				case PurchaseFirstLevelItem.Exchange:
					if (button == ExchangeButton1) 
					{
						index = ProductItem.Pack_Episode_9999USD;
						productId = ProductItem.PackName_Episode_9999USD;
					}
					else if (button == ExchangeButton2) 
					{
						index = ProductItem.Pack_Episode_7999USD;
						productId = ProductItem.PackName_Episode_7999USD;
					}
					else if (button == ExchangeButton3) 
					{
						index = ProductItem.Pack_Episode_5999USD;
						productId = ProductItem.PackName_Episode_5999USD;
					}
					else if (button == ExchangeButton4) 
					{
						index = ProductItem.Pack_Episode_4999USD;
						productId = ProductItem.PackName_Episode_4999USD;
					}
					else if (button == ExchangeButton5) 
					{
						index = ProductItem.Pack_Episode_3999USD;
						productId = ProductItem.PackName_Episode_3999USD;
					}
					break;
			}
			
			// The item id is stored statically and two click events are logged, one keyed by the
			// entry point and one by the product id.
			FunnelHelper.PurchaseItem_Type = productId;
			FunnelHelper.CreateGAFunnelEvent("Purchase2_ItemClicked:" + FunnelHelper.PurchaseEntryPoint_Type, false);
			FunnelHelper.CreateGAFunnelEvent("Purchase2_ItemClicked:" + FunnelHelper.PurchaseItem_Type, false);
	
			// The callback receives the bought credits and forwards them to FriendsUIManager only
			// when PayHelper.IsPayForFriend is true at the time it runs. Otherwise it does nothing
			// here.
			PayHelper.Pay(
				index, 
				new Action<int>(
					(boughtCredits) => 
					{
						if (PayHelper.IsPayForFriend)
						{
							FriendsUIManager.Instance.OnPayForFriendResult(boughtCredits);
						}
					})
				);
		}
	}
	/// <summary>
	/// Wires the tab roots, tab switch buttons, the close button and every buy button.
	/// </summary>
	private void RegistListner()
	{
		// Assigning onClick rather than adding to it replaces any handler already on these
		// listeners.
		UIEventListener.Get(BuyChipsItem).onClick = ClickHandler;
		UIEventListener.Get(GemsTabInChipsItem).onClick = ClickHandler;
		UIEventListener.Get(ExchangeTabInChipsItem).onClick = ClickHandler;
		UIEventListener.Get(BuyGemsItem).onClick = ClickHandler;
		UIEventListener.Get(ChipsTabInGemsItem).onClick = ClickHandler;
		UIEventListener.Get(ExchangeTabInGemsItem).onClick = ClickHandler;
		UIEventListener.Get(ExchangeItem).onClick = ClickHandler;
		UIEventListener.Get(ChipsTabInExchangeItem).onClick = ClickHandler;
		UIEventListener.Get(GemsTabInExchangeItem).onClick = ClickHandler;
		UIEventListener.Get(ShopCloseBtn).onClick = ClickHandler;
		// Every buy button across all three tabs shares ClickHandler, which picks the pack from
		// the active tab.
		foreach (GameObject buyButton in new GameObject[] { ChipsButton1, ChipsButton2, ChipsButton3, ChipsButton4, ChipsButton5, ChipsButton6,
			GemsButton1, GemsButton2, GemsButton3, GemsButton4, GemsButton5, GemsButton6,
			ExchangeButton1, ExchangeButton2, ExchangeButton3, ExchangeButton4, ExchangeButton5 })
		{
			UIEventListener.Get(buyButton).onClick = ClickHandler;
		}
	}
	
	/// <summary>
	/// Static, so a single value is shared by every PurchaseManager; it starts as null.
	/// </summary>
	private static Action<int> ps = null;

}
