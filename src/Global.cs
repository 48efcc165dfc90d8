/*
 * Holds game-wide state as static fields and constants, so every scene and script reads and writes
 * the same values: strike button captions and choice enums, episode titles, flags and counters for
 * UI, animation, funnel steps and the daily bonus, and the last win or box result. Its helper
 * methods do four jobs: format credit amounts with thousands separators or a k suffix, map the
 * screen aspect ratio to a ScreenType code, record three-box and win results into the shared
 * fields, and read the current UTC time in milliseconds. The class has no instance members, so
 * nothing needs creating before use.
 */
using UnityEngine;

public class Global
{
	public struct StrikeButtonName                                  //Strike button name in Strike Window
	{
		public const string DuctTape                                  = "Duct Tape Him";
		public const string BigDog                                    = "Launch Big Dog";
		public const string Spank                                     = "Whack Him";
		public const string Ketchup                                   = "Ketchup";
		public const string WaterBucket                               = "Dump Water";
	}	
	
	public enum StrikeType                                            //Handle user choice
	{
		DuctTape                                                      = 0,
		BigDog                                                        = 1,
		Spank                                                         = 2,
		KetchUp                                                       = 3,
		WaterBucket                                                   = 4,
	}
	
	public enum ThreeBoxesType                                        //Three boxes type
	{
		LeftBox                                                       = 0,
		MiddleBox                                                     = 1,
		RightBox                                                      = 2,
	}

	/// <summary>
	/// One day in milliseconds: 24 × 60 × 60 × 1000 = 86,400,000, the same unit GetCurrentUTCTime
	/// returns.
	/// </summary>
	public const long OneDayTime									  = 86400000;	//ms
	public static float LoadScenePercentage                           = 0f;
	public static bool IsWebPlayer                                    = false;
	/// <summary>
	/// Ten episode titles indexed 0 to 9; the array initializer fixes the length at 10.
	/// </summary>
	public static string[] EpisodeName                                = new string[10]{ "KING'S CASINO", 
																					    "BEST FRIENDS",
																					    "JUNGLE FORAGER",
																					    "DEEP OCEAN",
																					    "PIRATES",
																					    "DREAM FEAST",
																					    "MILLIONAIRES",
																					    "BEACH VACATION",
																					    "HARDSHIP",
																					    "REVOLUTION"};

	public static string PersistentDataPath                           = null;
	public static string DeviceUniqueIdentifier				   	 	  = null;
	public static int TotalGemsNum									  = 0;	

	public static int currentLevelIndex                               = -1; // for debugging, quick start at any level
	public static bool isPreIconsMoving                               = false;   // used in LevelSelection setEpisodeX
	public static bool isDaliyBonusGame                               = false;  //用于判断是否进入每日签到小游戏
	public static bool isDaliyBonusGameFinished                       = false;
	public static bool isShouldShowStrikeKing                         = false;   // used to know if should show StrikeKing animation
	public static bool isUserClickScreen                              = false;  // used to judge is user click screen
	public static bool IsFirstSyncRemoteData	                  	  = true;   // used to count if play loading greeting, push notification only for the first time	
	public static bool isStartPlayLoopIdel                            = false;  // check whether to start idle spine animation
	public static bool isPlayingLoopIdel                              = false;  // check if spine idle animation is playing, use for pause stop button
	public static string StrikeAnimation							  = string.Empty;
	public static long InitialFeedPuppyTime							  = 0;		//Only use to UI display
	public static long LatestTimeOfCancelFeedPuppy					  = 0;      //Use for staminar recovery
	
	/// <summary>
	/// Evaluated once when the class is initialised. getUpdatedAt is declared further down with no
	/// initializer, so it is still null here, and Convert.ToDateTime turns a null object into
	/// DateTime.MinValue; later assignments to getUpdatedAt do not change this field.
	/// </summary>
	public static System.DateTime CurrentTime                         = System.Convert.ToDateTime(getUpdatedAt);
	public static System.Nullable<System.DateTime> lastestDailyBonusTime;
	public static System.Nullable<System.DateTime> setDailyBonusTime;
	public static System.Nullable<System.DateTime> getUpdatedAt;
	public static System.Nullable<System.DateTime> getDailyBonusTime  = new System.DateTime(2,2,2,2,2,2,2);
	public static int lastDay                                         = -1;	
	public static bool IsNomalEnter                                   = true;
	public static bool isShowShopWindow                               = false;
	public static bool isShowOutChipsWindow                           = false;
	public static string GA_Version									  = string.Empty;
	
	public static string GameWinText                                  = null;
	public static int WinCreditText                                   = 0;
	
	public static bool isStopAuto                                     = false;	
	
	public static int FreeSpinUndoneRecord							  = 0;
	public static int LatestBetIndex                                  = 0;
	public static int ThreeBoxesResultCredits                         = 0;
	public static int BoxNum                                          = 0;
    public static int ScreenType                                      = 0;
    public static int CoinArrayFlyTime                                = 0;
	public static bool isBeginMovingFinished                          = false;
	public static bool isBackMovingFinished                           = false;
	public static bool isBeginMovingStarted	    		      		  = false;	
	public static bool isBackMovingStarted            		      	  = false;
	public static bool isPlayingKingAnimation                         = false;
	public static bool isFromPreScene                                 = false;

	public static bool ReadyToPlayStrikeGame						  = false;
    public static bool CanShowNoticeInMessageBox                      = true;       // used in pop message system, cannot use Player prefs as it will decide when show SuggestApp message	
	public static int CurrentHelpMessageIndex						  = -1;
	public static int CurrentSlidePage								   = Constants.SlidePage.Page1;

	/// <summary>
	/// One flag per funnel step, each starting false; being static, they keep their values across
	/// scene loads for the whole run.
	/// </summary>
	public static bool hasAddedFunnelInIntroSlides                    = false;
	public static bool hasAddedFunnelInIntroVideo                     = false;
	public static bool hasAddedFunnelInLevelSelection                 = false;
	public static bool hasAddedFunnelInLevelTutorial                  = false;
	public static bool hasAddedFunnelInSpinEvent                      = false;
	public static bool hasAddedFunnelInLoadingAfterInit               = false;
	public static bool hasAddedFunnelInLoadingAfterIntroVideo         = false;
	public static bool hasAddedFunnelInLoadingAfterSelection          = false;
	public static bool hasAddedFunnelInLoadingAfterIntroSlides        = false;
	
	
	/// <summary>
	/// Adds a comma every three digits by taking the last three digits on each loop pass and
	/// prepending them, zero-padded. Example: 1234567 gives ",567", then ",234,567", leaving 1, so
	/// the result is "1,234,567"; 1005 gives "1,005". Values under 1000 come back unchanged. A
	/// negative value skips the loop because its quotient is never above zero, so -1500 returns
	/// "-1500".
	/// </summary>
	public static string ConvertToString(int currentCredits)
    {
        string content = string.Empty;
        int number = currentCredits;
        while (number / 1000 > 0)
        {
            // Padding keeps every inner group three digits wide: a remainder of 5 becomes ",005"
            // and 42 becomes ",042".
            if (number % 1000 >= 100) content = "," + number % 1000 + content;           
            else if (number % 1000 < 100 && number % 1000 >= 10) content = ",0" + number % 1000 + content;           
            else content = ",00" + number % 1000 + content;
            number = number / 1000;
        }
        // What remains after the loop is the leading group, written without padding.
        content = number + content;
        return content;
    }

    /// <summary>
    /// Shortens amounts of 1000 or more to thousands with a "k" suffix, using float division and
    /// keeping any fraction: 1500 gives "1.5k", 1234 gives "1.234k", and 999 stays "999".
    /// </summary>
    public static string ConvertToStringK(int currentCredits)
    {
        string content = string.Empty;
        int number = currentCredits;
        if (number >= 1000f) content = number / 1000f + "k";
        else content = currentCredits.ToString();        
        return content;
    }

    /// <summary>
    /// Parses the text with Convert.ToInt32, which throws on non-numeric input. Below 1000 the
    /// original string is returned, so "0042" stays "0042", where the int overload would give "42".
    /// </summary>
    public static string ConvertToStringK(string currentCredits)
    {
        string content = string.Empty;
        int number = System.Convert.ToInt32(currentCredits);
        if (number >= 1000f) content = number / 1000f + "k";
        else content = currentCredits.ToString();
        return content;
    }

    public static string ConvertToString(string currentCredits)
    {
        string content = string.Empty;
        int number = System.Convert.ToInt32(currentCredits);
        while (number / 1000 > 0)
        {
            if (number % 1000 >= 100) content = "," + number % 1000 + content;
            else if (number % 1000 < 100 && number % 1000 >= 10) content = ",0" + number % 1000 + content;
            else content = ",00" + number % 1000 + content;
            number = number / 1000;
        }
        content = number + content;
        return content;
    }
	
	public static void setScreenType()
	{
		// The ScreenType code comes from width divided by height, with bounds tested in rising
		// order so the first bound the ratio fits wins. For example, 1024x768 (1.33) gives 4,
		// 960x640 (1.5) gives 2 and 1136x640 (about 1.775) gives 1. A portrait screen has a ratio
		// below 1 and gets 3. A ratio above 1.78 leaves ScreenType at its previous value.
		float aspect = (float)Screen.width/(float)Screen.height;
		//decimals of iphone 4 4s aspect = 1.5

		if((float)Screen.width/(float)Screen.height <= 1.28)
		{
			ScreenType = 3;
		}
		else if((float)Screen.width/(float)Screen.height <= 1.35)
		{
			ScreenType = 4;
		}
		else if((float)Screen.width/(float)Screen.height <= 1.51)
		{
			ScreenType = 2;
		}
	 	else if((float)Screen.width/(float)Screen.height <= 1.61)
		{
			ScreenType = 0;
		}
		else if((float)Screen.width/(float)Screen.height <= 1.78) 
		{
			ScreenType = 1;
		}
	}
	
	/// <summary>
	/// Stores the chosen box as 0, 1 or 2 for left, middle and right, matching the enum values. Any
	/// other value leaves BoxNum unchanged, though the credits are still overwritten.
	/// </summary>
	public static void setThreeBoxesResult(ThreeBoxesType threeBoxes, int creditText)	//设置三个箱子的选择和结果
	{
		if(threeBoxes == ThreeBoxesType.LeftBox) BoxNum = 0;
		else if(threeBoxes == ThreeBoxesType.MiddleBox) BoxNum = 1;
		else if(threeBoxes == ThreeBoxesType.RightBox) BoxNum = 2;
		
		ThreeBoxesResultCredits = creditText;
	}	
	
	public static void SetGameWin(WinType winType, int creditText)                           // WinType is Big and Mega
	{
		// Cleared first so that a win type with no case below leaves empty text rather than the
		// previous caption. WinCreditText is set in every case.
		GameWinText = string.Empty;
		switch(winType)
		{
			case WinType.HugeWin:
				GameWinText = "Huge Win";                        // set big win tips, in strikeWindow
	            break;
	        case WinType.BigWin:
	            GameWinText = "Big Win";                        // set big win tips, in strikeWindow
	            break;
	        case WinType.BonusWin:
	            GameWinText = "Bouns Win";                        // set big win tips, in strikeWindow
	            break;
			default:
		        break;
		}
        WinCreditText = creditText;
	}	
	
	public static long GetCurrentUTCTime()
	{
		// Milliseconds since 1970-01-01, the Unix epoch, measured from UtcNow; the cast to long
		// drops the fractional millisecond.
		return (long)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalMilliseconds;
	}
}
