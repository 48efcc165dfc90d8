/*
 * Runs the puppy-feeding screen, with a pay table of six coin packs and buttons to feed the puppy
 * or give up. Start logs a funnel event and wires every button to ClickHandler, which routes each
 * click by comparing the clicked object with the fields. In the web player a pack is bought
 * through Facebook payments, and elsewhere through the Soomla store. Feeding costs 50 credits,
 * stamps the feed time in the local account and plays a timed eating animation. With too few
 * credits the pay table opens instead. OnDestroy logs the matching funnel end event.
 */
using System.Collections;
using UnityEngine;

public class FeedDownMenu : MonoBehaviour
{

    //Pay Table
    public GameObject payTableWindow;
    public GameObject payTableCloseBtn;
    public GameObject button5000;
    public GameObject button10000;
    public GameObject button20000;
    public GameObject button40000;
    public GameObject button60000;
    public GameObject button100000;
    
    /// <summary>
    /// Compared with the player's total credits using &gt;=, so exactly 50 is enough to feed.
    /// </summary>
    private const int FeedDogCost = 50;
    
    public GameObject mFeedBtn;
    public GameObject mConfirmFeedBtn;
    public GameObject mGiveupFeedBtn;
    public Animator puppyAnimator;

    /// <summary>
    /// Set on every Awake with no duplicate check, so the last menu to wake is the one reached
    /// through Instance.
    /// </summary>
    public static FeedDownMenu Instance = null;


    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        FunnelHelper.CreateGAFunnelEvent(SceneManager.TargetScene.SceneName + ":start:" + SceneManager.PreviousScene.SceneName, true);
        RegistListner();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetControlsEnabled()
    {

    }

    public void SetControlsDisabled()
    {
    }
    
    public void ShowPayWindow()
    {
        payTableWindow.gameObject.SetActive(true);
        UpMenu.Instance.SetControlsDisabled();
        Instance.SetControlsDisabled();
    }

    public void HiddenPayWindow()
    {
        payTableWindow.gameObject.SetActive(false);

        UpMenu.Instance.SetControlsEnabled();
        Instance.SetControlsEnabled();
        // Puts the buy-coin button back into its Normal colour state once the pay window is
        // hidden.
        UpMenu.Instance.myBuyCoin.GetComponent<UIButton>().state = UIButtonColor.State.Normal;
    }

    private void ClickHandler(GameObject button)
    {

        // The close button acts only while its BoxCollider is enabled.
        if (button == payTableCloseBtn && payTableCloseBtn.gameObject.GetComponent<BoxCollider>().enabled)
        {
            HiddenPayWindow();
        }
        else if (button == button5000 || button == button10000 || button == button20000 || button == button40000 || button == button60000
            || button == button100000 )
        {
            // When offline, a pack click stops at the offline popup and buys nothing.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                PopupWindowManager.Instance.ShowNetworkOfflinePopupWindow(null,null);
                return;
            }
            if (Global.IsWebPlayer)
            {
                // Indexes 0 to 5 follow the pack sizes from 5000 to 100000 and select the Facebook
                // product. The value -1 means no button matched, and nothing is bought.
                int coinIndex = -1;
                if (button == button5000)
                {
                    coinIndex = 0;
                }
                else if(button == button10000)
                {
                    coinIndex = 1;
                }
                else if(button == button20000)
                {
                    coinIndex = 2;
                }
                else if(button == button40000)
                {
                    coinIndex = 3;
                }
                else if(button == button60000)
                {
                    coinIndex = 4;
                }
                else if(button == button100000)
                {
                    coinIndex = 5;
                }
                
                if (coinIndex > -1)
                {
                    FacebookIAPHandler.Instance.OnBuyCoins(FacebookIAPHandler.Instance.GetFacebookIAPProduct(coinIndex));
                }
            }
            else
            {
                // The store item ID is matched against the currency packs, and only the first pack
                // with that ID is bought. If no pack has the ID, nothing happens.
                string id = string.Empty;
				if (button == button5000)
				{
					id = "coin_5000";
				}
				else if (button == button10000)
				{
					id = "coin_10000";
				}
				else if (button == button20000)
				{
					id = "coin_20000";
				}
				else if (button == button40000)
				{
					id = "coin_40000";
				}
				else if (button == button60000)
				{
					id = "coin_60000";
				}
				else if (button == button100000)
				{
					id = "coin_100000";
				}
				if (!string.IsNullOrEmpty(id))
				{
					foreach (Soomla.Store.VirtualCurrencyPack p in Soomla.Store.StoreInfo.CurrencyPacks)
					{
						if (p.ItemId == id)
						{
							Soomla.Store.StoreInventory.BuyItem(p.ItemId);
							break;
						}
					}
				}
            }
        }
        else if (button == mConfirmFeedBtn)
        {
            // Example: with 49 credits the pay window opens. With 50 or more, 50 is passed to
            // AddFeedPuppyCredits, the feed time is saved and synced, and HasFedPuppy is set
            // before the animation.
            if(GamePlayer.Instance.GetTotalCurrentCredits()>=FeedDogCost) {
                GamePlayer.Instance.AddFeedPuppyCredits(FeedDogCost);
                LocalUserAccount.GetInstance().feedpuppytimeinmillisecond = Global.GetCurrentUTCTime();
                LocalUserAccount.GetInstance().SyncLocalUserAccount();
                GamePlayer.Instance.HasFedPuppy = true;
                FeedPuppyAnimation();
            } else {
                ShowPayWindow();
            }
        }
        else if (button == mGiveupFeedBtn)
        {
            // Giving up records the cancel time before returning to MainGame.
            Global.LatestTimeOfCancelFeedPuppy = Global.GetCurrentUTCTime();
            SceneManager.LoadScene(new Scene("MainGame"));
        }
        else if (button == mFeedBtn)
        {
        }
    }

    public void FeedPuppyAnimation()
    {
        // Stopping by name first means a repeated confirm restarts the animation instead of
        // running two copies at once.
        StopCoroutine("FeedPuppyAnimationEnumerator");
        StartCoroutine("FeedPuppyAnimationEnumerator");
    }

    IEnumerator FeedPuppyAnimationEnumerator()
    {
        puppyAnimator.enabled = true;
        puppyAnimator.Play("PuppyEating");
        // The eating clip plays for 7.5 seconds and the end clip for 0.2 seconds, then the
        // animator is switched off.
        yield return new WaitForSeconds(7.5f);
        puppyAnimator.Play("PuppyEatingEnd");
        yield return new WaitForSeconds(0.2f);
        puppyAnimator.enabled = false;
        StopCoroutine("FeedPuppyAnimationEnumerator");
    }

    private void RegistListner()
    {
        // Each onClick is assigned rather than added, which replaces any earlier handler on that
        // listener.
        UIEventListener.Get(payTableCloseBtn).onClick = ClickHandler;

        UIEventListener.Get(button5000).onClick = ClickHandler;
        UIEventListener.Get(button10000).onClick = ClickHandler;
        UIEventListener.Get(button20000).onClick = ClickHandler;
        UIEventListener.Get(button40000).onClick = ClickHandler;
        UIEventListener.Get(button60000).onClick = ClickHandler;
        UIEventListener.Get(button100000).onClick = ClickHandler;
        
        UIEventListener.Get(mFeedBtn).onClick = ClickHandler;
        UIEventListener.Get(mConfirmFeedBtn).onClick = ClickHandler;
        UIEventListener.Get(mGiveupFeedBtn).onClick = ClickHandler;
    }

    void OnDestroy()
    {
        // The end event pairs PreviousScene with PrePreScene, as they stand when this object is
        // destroyed.
        FunnelHelper.CreateGAFunnelEvent(SceneManager.PreviousScene.SceneName + ":end:" + SceneManager.PrePreScene.SceneName, true);
    }
}
