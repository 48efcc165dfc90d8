/*
 * Runs a two-page level-up popup for a Grade. ShowLevelUpWindow stores the grade and an optional
 * callback, shows the level number and the king art, and opens the level-up page. ClickHandler,
 * wired to four buttons in Start, does the rest: Next opens the reward page and reports 0, Share
 * reports 1, Close hides everything and raises OnWindowClosedEvent, and the episode button loads a
 * level or the "Pre" scene. The reward page shows one item chosen by grade.UnlockItem and a
 * comma-grouped amount. Coins, plus gems for a gem unlock, are moved along circular arcs by one
 * coroutine per object.
 */
using UnityEngine;
using System.Collections;
using Prime31;

public class LevelUpWindowManager : MonoBehaviour {

	#region attributes

	public GameObject LevelUpPanel;
	public GameObject NaughtyKing;
	public GameObject LevelUpContent;
	public UILabel LevelNum;
	public GameObject NextBtn;

	public GameObject RewardContent;
	public GameObject HigherMaxBetItem;
	public GameObject HigherDailyBonusItem;
	public GameObject MegaBonusItem;
	public GameObject BonusCoinsItem;
	public GameObject NewEpisodeItem;
	public GameObject HigherAutoSpinItem;
	public GameObject FreeGemsItem;
	public UILabel NewEpisodeName;
	public GameObject EnterNewEpisodeBtn;
	public UILabel RewardBonus;
	
	public GameObject ShareBtn;
	public GameObject CloseBtn;

	public GameObject[] BonusCoin;
	/// <summary>
	/// Local position of the first coin as laid out in the scene, read once in Awake before any
	/// flight moves it; every coin's arc uses it as targetPosition.
	/// </summary>
	private Vector2 CoinDefaultPos;
	public GameObject[] BonusGems;
	private Vector2 GemsDefaultPos;
    private Grade grade;
    /// <summary>
    /// Set on each ShowLevelUpWindow call and may be null; ClickHandler passes 0 when Next is
    /// pressed and 1 when Share is pressed.
    /// </summary>
    private System.Action<int> mOnUpgrade;
    public System.Action OnWindowClosedEvent;

    #endregion


    #region singleton

    public static LevelUpWindowManager Instance;
	
	#endregion


	#region implements

	void Awake () 
	{
		Instance = this;
		// Both arrays need at least one element here or Awake throws.
		CoinDefaultPos = BonusCoin[0].transform.localPosition;
		GemsDefaultPos = BonusGems[0].transform.localPosition;
    }

	// Use this for initialization
	void Start () 
	{
		RegistListner();
	}
	
	// Update is called once per frame
	void Update () 
	{		
	}

    /// <summary>
    /// Stores grade for DisplayRewardContent and the callback for ClickHandler, then opens the
    /// panel on the level-up page. The king's second pose is applied by a timer two seconds later,
    /// whatever is clicked meanwhile.
    /// </summary>
    public void ShowLevelUpWindow(Grade grade, System.Action<int> onUpgrade = null)
    {
        this.grade = grade;
        mOnUpgrade = onUpgrade;
        SoundManager.Instance.PlaySound(Sound.LevelUpStart, false);
        LevelNum.text = grade.Level.ToString();
        // Position and size are set together with the sprite name so every showing starts from the
        // same first pose, even if an earlier timer switched it.
        NaughtyKing.GetComponent<UISprite>().spriteName = "LevelUp_King01";
        NaughtyKing.GetComponent<Transform>().localPosition = new Vector3(-25, -125, 0);
        NaughtyKing.GetComponent<UIWidget>().width = 792;
        NaughtyKing.GetComponent<UIWidget>().height = 819;
        ExecuteTimer.ExecuteAfterSeconds(2, () =>
        {            
            NaughtyKing.GetComponent<UISprite>().spriteName = "LevelUp_King02";
            NaughtyKing.GetComponent<Transform>().localPosition = new Vector3(-622, -72, 0);
            NaughtyKing.GetComponent<UIWidget>().width = 503;
            NaughtyKing.GetComponent<UIWidget>().height = 877;
        });
        LevelUpPanel.SetActive(true);
        DisplayLevelupContent();
    }
	

	#endregion

	#region private api

	private void CloseLevelUpWindow()
	{
		LevelUpPanel.SetActive(false);
		LevelUpContent.SetActive(false);
		RewardContent.SetActive(false);      
	}

    private void DisplayLevelupContent()
    {
        LevelUpContent.SetActive(true);
        RewardContent.SetActive(false);
    }

    /// <summary>
    /// Reached from the Next button. Coins always fly; gems fly only for a Gems unlock. All items
    /// are hidden first, so one item stays visible, or none for an UnlockItem outside the cases.
    /// </summary>
    private void DisplayRewardContent()
	{
		SoundManager.Instance.PlaySound(Sound.LevelUpEnd, false);
		StartCoroutine("PlayBonusCoinFly");
		LevelUpContent.SetActive(false);
		RewardContent.SetActive(true);

		SetAllRewardItemInvisable();

		switch(grade.UnlockItem)
		{
            case UnlockItem.MaxBet:
                HigherMaxBetItem.SetActive(true);
                break;

            case UnlockItem.MaxAutoSpin:
                HigherAutoSpinItem.SetActive(true);
                break;

            case UnlockItem.HourlyBonus:
                HigherDailyBonusItem.SetActive(true);
                break;

            case UnlockItem.MoneyRain:
                MegaBonusItem.SetActive(true);
                break;

            case UnlockItem.Gems:
                FreeGemsItem.SetActive(true);
                StartCoroutine("PlayBonusGemsFly");
                break;

            case UnlockItem.NextEpisode:
                NewEpisodeItem.SetActive(true);
                // Uses AchievedEpisode from UpgradeManager's current grade, not the stored grade;
                // an AchievedEpisode of 1 selects element 0.
                NewEpisodeName.text = Global.EpisodeName[UpgradeManager.GetCurrentGrade().AchievedEpisode - 1];
                break;

            case UnlockItem.InviteFriend:
            case UnlockItem.NA:
                BonusCoinsItem.SetActive(true);            
                break;

            default: break;
		}

        // Adds comma thousands separators by peeling three-digit groups off the right and
        // zero-padding each. Example 1005030: remainder 30 gives ",030", number becomes 1005;
        // remainder 5 gives ",005,030", number becomes 1; the loop ends and the text is
        // "1,005,030".
        string rewardString = string.Empty;
		int number = grade.LevelUpRewards;
		// Amounts below 1000, and negative ones, whose quotient is never positive, skip the loop
		// and show as plain digits.
		while(number/1000 > 0)
		{
			if(number%1000 >= 100)
			{
				rewardString = "," + number%1000 + rewardString;   
			}
			else if(number%1000 < 100 && number%1000 >= 10)
			{
				rewardString = ",0" + number%1000 + rewardString;  
			}
			else
			{
				rewardString = ",00" + number%1000 + rewardString;
			}
			
			number /= 1000;
		}
		rewardString = number + rewardString;
		RewardBonus.text = "+" + rewardString;
	}

	private void SetAllRewardItemInvisable()
	{
		HigherMaxBetItem.SetActive(false);
		BonusCoinsItem.SetActive(false);
		HigherDailyBonusItem.SetActive(false);
		MegaBonusItem.SetActive(false);
		NewEpisodeItem.SetActive(false);
		HigherAutoSpinItem.SetActive(false);
		FreeGemsItem.SetActive(false);
	}

	/// <summary>
	/// One handler for the four buttons registered in RegistListner; it tells them apart by
	/// comparing the sender. Share leaves the window open.
	/// </summary>
	private void ClickHandler(GameObject button)
	{
		if(button == NextBtn)
        {
	        CloseBtn.SetActive(true);
	        DisplayRewardContent();
            if (mOnUpgrade != null)
            {
                mOnUpgrade(0);
            }
            GameWinPanel.instance.PlayFireWork();
        }
        else if (button == ShareBtn)
        {
	        GameWinPanel.instance.StopFireWork();
            if (mOnUpgrade != null)
            {
                mOnUpgrade(1);
            }
        }
        else if (button == CloseBtn)
        {
	        GameWinPanel.instance.StopFireWork();
	        CloseLevelUpWindow();
			if (OnWindowClosedEvent != null)
			{
				OnWindowClosedEvent();
			}
        }
        else if (button == EnterNewEpisodeBtn)
		{
			// The current grade's AchievedEpisode is both the episode checked for downloaded
			// resources and the level loaded.
			if(ResourcesManager.CheckIfAllLevelResourcesDownloaded(UpgradeManager.GetCurrentGrade().AchievedEpisode))
			{
				LevelManager.Instance.LoadLevel(UpgradeManager.GetCurrentGrade().AchievedEpisode);
			}
			else
			{
				SceneManager.LoadScene(new Scene("Pre"));
			}
		}	
	}

	/// <summary>
	/// Activates the coins one at a time, 0.1 s apart, each driven by its own flight coroutine, so
	/// they trail one another along the same arc.
	/// </summary>
	private IEnumerator PlayBonusCoinFly()
	{
		for(int i = 0; i < BonusCoin.Length; i ++)
		{
			BonusCoin[i].SetActive(true);
			StartCoroutine("SetCoinFlyPositionEnumerator", BonusCoin[i]);
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.8f);
	}

	private IEnumerator PlayBonusGemsFly()
	{
		for(int i = 0; i < BonusGems.Length; i ++)
		{
			BonusGems[i].SetActive(true);
			StartCoroutine("SetGemsFlyPositionEnumerator", BonusGems[i]);
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(0.8f);
	}

	private IEnumerator SetCoinFlyPositionEnumerator(GameObject gameObject)
	{
		int whichFrame = 0;
		int totalFrame = 60;
		
		Vector2 startPosition = new Vector2(12, 497);//Coin Left:12 top:497
		Vector2 targetPosition = CoinDefaultPos;
		
		while(true)
		{
			if(whichFrame <= totalFrame)
			{
				// currentPos counts down from 60 to 0, so the first frame puts the object at the
				// full-progress end of the arc and the last frame at startPosition; the frame
				// after that hides it.
				int currentPos = totalFrame - whichFrame;
				SetPosition(startPosition, targetPosition, totalFrame, currentPos, gameObject);
				whichFrame ++;
			}
			else
			{
				gameObject.SetActive(false);
				break;
			}
			yield return null;
		}
	}

	private IEnumerator SetGemsFlyPositionEnumerator(GameObject gameObject)
	{
		int whichFrame = 0;
		int totalFrame = 60;
		
		Vector2 startPosition = new Vector2(308, 497);//Gems Left:308 top:497
		Vector2 targetPosition = GemsDefaultPos;
		
		while(true)
		{
			if(whichFrame <= totalFrame)
			{
				int currentPos = totalFrame - whichFrame;
				SetPosition(startPosition, targetPosition, totalFrame, currentPos, gameObject);
				whichFrame ++;
			}
			else
			{
				gameObject.SetActive(false);
				break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Places the object on a circle of radius 900 through startPosition. currentPosition 0 gives
	/// startPosition. currentPosition equal to totalFrame gives the point at distance c to the
	/// right of and below the start along angle θ3, which is targetPosition when the target lies
	/// that way. Example: start (12, 497), target (612, -303): c is 1000, θ3 is atan(800/600), and
	/// full progress gives (12 + 600, 497 - 800).
	/// </summary>
	private void SetPosition(Vector2 startPosition, Vector2 targetPosition, int totalFrame, int currentPosition, GameObject coinObject)
	{
		float PositionStartX = startPosition.x;
		float PositionStartY = startPosition.y;
		float PositionTargetX = 0;
		float PositionTargetY = 0;
		PositionTargetX = targetPosition.x;
		PositionTargetY = targetPosition.y;
		
		float c = Mathf.Sqrt(Mathf.Pow((PositionTargetX-PositionStartX),2)
		                     +Mathf.Pow((PositionTargetY-PositionStartY),2));//算出两点之间的距离
		// The points must be at most 1800 apart, or Acos gets an argument above 1 and returns NaN;
		// if they coincide, c and radian are 0 and the object stays at the start.
		float θbar = Mathf.Acos(c / 2 / 900);//算出弧度
		float radian = Mathf.PI - θbar * 2;//算出整段圆弧的弧度
		float θ3 = Mathf.Atan(Mathf.Abs(PositionTargetY - PositionStartY) / Mathf.Abs(PositionTargetX - PositionStartX));
		float θ = θbar - θ3;
		
		float R = 1800 * Mathf.Sin(radian/(totalFrame*2) *currentPosition);//算出半径
		float α = (Mathf.PI - radian/totalFrame*currentPosition)/2;//圆心到两点夹角
		float β = α-θ;
		
		float PositionY = R * Mathf.Sin(β);
		float PositionX = R * Mathf.Cos(β);
		
		float x = PositionStartX + PositionX;//实际x轴的位置
		float y = PositionStartY - PositionY;//实际y轴的位置
		coinObject.transform.localPosition = new Vector3(x, y, 0);//修改金币的位置
	}

	#endregion
	

	#region public api

    /// <summary>
    /// Assigning onClick replaces any handler already set on these buttons rather than adding to
    /// it.
    /// </summary>
    private void RegistListner()
	{
		UIEventListener.Get(NextBtn).onClick = ClickHandler;
		UIEventListener.Get(ShareBtn).onClick = ClickHandler;
		UIEventListener.Get(CloseBtn).onClick = ClickHandler;
		UIEventListener.Get(EnterNewEpisodeBtn).onClick = ClickHandler;		
	}
	#endregion
}
