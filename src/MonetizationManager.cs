/*
 * Drives the offer buttons and scrolling tips shown in the down menu. Start wires all five buttons
 * to one click handler and starts the ShowContextButton coroutine. On level 1 that coroutine shows
 * a new help tip every 11 seconds, with a Learn More button for every tip but the last. On other
 * levels it shows the strike, more-chips and next-episode offers on a timed cycle.
 * helpMessageIndex is shared by the coroutine and the click handler, and it is mirrored in
 * Global.CurrentHelpMessageIndex so the tip order carries over to a new instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class MonetizationManager : MonoBehaviour
{
    /// <summary>
    /// These five buttons are toggled together so that at most one offer group is visible at a
    /// time; GetSpankBtn and GetBigDogBtn are always shown or hidden as a pair.
    /// </summary>
    public GameObject GetSpankBtn;
    public GameObject GetBigDogBtn;
    public GameObject GetMoreChipsBtn;
    public GameObject GoToNextEpisodeBtn;
    public GameObject LearnMoreBtn;

    /// <summary>
    /// Assigned in Awake, so if more than one instance exists, the one that woke last is held here.
    /// </summary>
    public static MonetizationManager Instance = null;

    /// <summary>
    /// Seeded from the global when the object is constructed, so a new instance continues the tip
    /// order where the last one stopped. It is advanced before each tip, so a stored 0 makes index
    /// 1 the first tip shown.
    /// </summary>
    int helpMessageIndex = Global.CurrentHelpMessageIndex;
    /// <summary>
    /// Level 1 tips, indexed by helpMessageIndex; the last entry is only scrolled as a message and
    /// is never paired with the Learn More button.
    /// </summary>
    string[] textForLevel1 = new string[]{
        "Feeling lost? Find out more about what's going on here!",                  
        "See the story of how you came to this mysterious island!",                 
        "Find out more about the island by playing each episode!",                  
        "Did you know: you can silence the king and win free coins!",                
        "Your puppy will get hungry, find out how to feed her!",                    
        "Social features make your game experience much more fun!",                 
        "On mobile, you can play your favorite slots game anywhere!",               
        "Collect your daily bonuses every 4 hours!",                                
    };

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        RegistListner();
        // Stopping by name first keeps a single copy of the loop running; Unity's string overload
        // only stops coroutines started by the same string name, so both calls must keep using it.
        this.StopCoroutine("ShowContextButton");
        this.StartCoroutine("ShowContextButton");
    }

    void Update()
    {

    }

    public void ShowNoticeInMessageBox()
    {
        // Restarts the loop from its first step, so on levels other than 1 the 120 s wait starts
        // over. It does not set Global.CanShowNoticeInMessageBox back to true, so on level 1 the
        // loop ends at once if that flag is still false.
        this.StopCoroutine("ShowContextButton");
        this.StartCoroutine("ShowContextButton");
    }
    
    /// <summary>
    /// Level 1 shows one tip every 11 seconds; other levels show strike items after 120 s, more
    /// chips 60 s later and next episode 120 s after that, then repeat. StopShowingNotice stops it,
    /// and on level 1 it also ends when notices are disabled.
    /// </summary>
    IEnumerator ShowContextButton() {   
        // The level is read at the top of each pass, so a level change only takes effect once the
        // current wait or cycle has finished.
        while (true)
        {
            if(LevelManager.Instance.CurrentLevel.Index == 1)
            {
                // Checked once per tip, so clearing the flag ends the loop within about 11 seconds
                // and hides the buttons on the way out.
                if(!Global.CanShowNoticeInMessageBox)
                {
                    HideAllMonetizationBtns();
                    break;
                }

                helpMessageIndex ++;
                // Wraps after the last tip: with 8 tips, index 7 advances to 8 and is reset to 0.
                if(helpMessageIndex == textForLevel1.Length) 
                {
                    helpMessageIndex = 0;
                }

                // Records which slide and funnel label belong to this tip, for use when Learn More
                // is clicked. The intro video tip leaves Global.CurrentSlidePage at its previous
                // value, and an index matching no case leaves both values unchanged.
                switch (helpMessageIndex)
                {
                    case Constants.Level1_HelpMessageIndex.FeelingLost:     //Slide1
                        Global.CurrentSlidePage = Constants.SlidePage.Page1;
                        FunnelHelper.LearnMore_Type = "Slide1_FeelingLost";
                    break;
                    case Constants.Level1_HelpMessageIndex.IntroVideo:     //Slide Video
                        FunnelHelper.LearnMore_Type = "IntroVideo";
                    break;
                    case Constants.Level1_HelpMessageIndex.PlayEpisode:     //Slide2
                        Global.CurrentSlidePage = Constants.SlidePage.Page2;
                        FunnelHelper.LearnMore_Type = "Slide2_PlayEpisode";
                    break;
                    case Constants.Level1_HelpMessageIndex.StrikeKing:     //Slide3
                        Global.CurrentSlidePage = Constants.SlidePage.Page3;
                        FunnelHelper.LearnMore_Type = "Slide3_StrikeKing";
                    break;
                    case Constants.Level1_HelpMessageIndex.FeedPuppy:     //Slide4
                        Global.CurrentSlidePage = Constants.SlidePage.Page4;
                        FunnelHelper.LearnMore_Type = "Slide4_FeedPuppy";
                    break;
                    case Constants.Level1_HelpMessageIndex.SocialFeature:     //Slide5
                        Global.CurrentSlidePage = Constants.SlidePage.Page5;
                        FunnelHelper.LearnMore_Type = "Slide5_SocialFeature";
                    break;
                    case Constants.Level1_HelpMessageIndex.OffinePlay:     //Slide6
                        Global.CurrentSlidePage = Constants.SlidePage.Page6;
                        FunnelHelper.LearnMore_Type = "Slide6_OffinePlay";
                    break;
                }

                if(helpMessageIndex == textForLevel1.Length - 1)    //The last one is for purchase funnel, not in button
                {
                    HideAllMonetizationBtns();
                }
                else
                {
                    FunnelHelper.CreateGAFunnelEvent("LearnMore_ButtonShown:" + FunnelHelper.LearnMore_Type, false);
                    ShowLearnMore();
                }
                // Saved before the wait, so a click during the next 11 seconds refers to the tip
                // now on screen, and a new instance resumes from here.
                Global.CurrentHelpMessageIndex = helpMessageIndex;

                DownMenu.Instance.ShowMessageByScroll(textForLevel1[helpMessageIndex], false);
                yield return new WaitForSeconds(11);
            }
            else
            {
                //Get Spank in 2 minutes
                yield return new WaitForSeconds(120);
                // This cycle runs 120 s, then 60 s, then 120 s, and then repeats from the first
                // wait, so each offer stays up until the next one replaces it. This branch has no
                // exit of its own; only stopping the coroutine ends it.
                ShowGetStrike();
                DownMenu.Instance.ShowMessageByScroll("Want more ways to quiet the King? Get whack and big dog and more.", false);                

                //Get More Chips
                yield return new WaitForSeconds(60);
                ShowGetMoreChips();
                DownMenu.Instance.ShowMessageByScroll("Do you konw you can get to your next episode faster by playing larger bets?", false);

                //Go to next episode in 2 minutes
                yield return new WaitForSeconds(120);
                ShowGoToNextEpisode();
                DownMenu.Instance.ShowMessageByScroll("What the heck, I am impatient right now.  Take these pennies and get me directly to the next episode!", false);
            }
        }
    }

    /// <summary>
    /// Each Show helper sets all five buttons, leaving exactly the named offer visible, so calling
    /// them in any order never leaves two offers showing.
    /// </summary>
    void ShowGetStrike()
    {
        GetSpankBtn.SetActive(true);
        GetBigDogBtn.SetActive(true);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(false);
    }

    void ShowGetMoreChips()
    {
        GetSpankBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(true);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(false);
    }

    void ShowGoToNextEpisode()
    {
        GetSpankBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(true);
        LearnMoreBtn.SetActive(false);
    }

    void ShowLearnMore()
    {
        GetSpankBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(true);
    }

    void HideAllMonetizationBtns()
    {
        GetSpankBtn.SetActive(false);
        GetBigDogBtn.SetActive(false);
        GetMoreChipsBtn.SetActive(false);
        GoToNextEpisodeBtn.SetActive(false);
        LearnMoreBtn.SetActive(false);
    }

    /// <summary>
    /// Clearing the flag also makes any level 1 loop started later end at its first check.
    /// </summary>
    public void StopShowingNotice()
    {
        // ShowNoticeInMessageBox starts the loop again once the win's lines have been shown.
        this.StopCoroutine("ShowContextButton");
        Global.CanShowNoticeInMessageBox = false;
        HideAllMonetizationBtns();
    }

    private void DestroyMonetizationOptions()
    {
    }

    public void ClearMonetizationOptions()
    {
    }

    public void ShowMonetizationMissionInfo()
    {
    }

    /// <summary>
    /// One handler serves every registered button and picks the action by comparing the clicked
    /// object against each field.
    /// </summary>
    void ClickHandler(GameObject button)
    {
        if (button == GetSpankBtn)
        {
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseProductType.Spank,"GetSpank");
        }
        else if (button == GetBigDogBtn)
        {
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseProductType.BigDog,"GetBigDog");
        }
        else if (button == GetMoreChipsBtn)
        {
            PurchaseManager.Instance.ShowPurchaseProductShop(PurchaseManager.PurchaseProductType.None, "GetMoreChips");
        }
        else if (button == GoToNextEpisodeBtn)
        {
            PurchaseManager.PurchaseProductType selectedPurchaseProduct = PurchaseManager.PurchaseProductType.None;
            // Grades 1 to 9 map to the matching episode product; any other grade leaves the
            // product as None, which is still passed to the shop.
            switch (ExperienceManager.Instance.GetCurrentGrade())
            {
                case 1:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode1;
                    break;
                case 2:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode2;
                    break;
                case 3:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode3;
                    break;
                case 4:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode4;
                    break;
                case 5:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode5;
                    break;
                case 6:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode6;
                    break;
                case 7:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode7;
                    break;
                case 8:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode8;
                    break;
                case 9:
                    selectedPurchaseProduct = PurchaseManager.PurchaseProductType.Episode9;
                    break;
            }
            PurchaseManager.Instance.ShowPurchaseProductShop(selectedPurchaseProduct,"SkipEpisode");
        }
        else if (button == LearnMoreBtn)
        {
            // Uses the funnel label that the loop set when the current tip was shown.
            FunnelHelper.CreateGAFunnelEvent("LearnMore_ButtonClicked:" + FunnelHelper.LearnMore_Type, false);
            //Open different slide window in webplayer
            if(Global.IsWebPlayer)
            {
                // helpMessageIndex is the tip currently on screen, so the intro video tip loads
                // the Intro scene and every other tip loads Navigation, with
                // Global.CurrentSlidePage already set for that tip by the loop.
                if(helpMessageIndex == Constants.Level1_HelpMessageIndex.IntroVideo)
                {
                    SceneManager.LoadSceneInWebPlayer("Intro");
                }
                else
                {
                    SceneManager.LoadSceneInWebPlayer("Navigation");
                }
            }
            else
            {
                if(helpMessageIndex == Constants.Level1_HelpMessageIndex.IntroVideo)
                {
                    SceneManager.LoadSceneInWebPlayer("Intro");
                }
                else
                {
                    SceneManager.LoadSceneInWebPlayer("Navigation");
                }
            }
        }
    }

    void RegistListner()
    {
        // Assigning onClick replaces any earlier delegate on each button's listener rather than
        // adding to it.
        UIEventListener.Get(GetSpankBtn).onClick = ClickHandler;
        UIEventListener.Get(GetBigDogBtn).onClick = ClickHandler;
        UIEventListener.Get(GetMoreChipsBtn).onClick = ClickHandler;
        UIEventListener.Get(GoToNextEpisodeBtn).onClick = ClickHandler;
        UIEventListener.Get(LearnMoreBtn).onClick = ClickHandler;
    }
}
