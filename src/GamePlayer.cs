/*
 * Tracks the bet and win of each slot spin and applies credit and gem changes to the shared
 * LocalUserAccount singleton, keeping running totals and per-session delta counters in step.
 * StartSpin records bet times lines and charges it unless the spin is free. It then chooses a
 * return rate from grade and level, registers OnGetSpinResult as the Slots callback and calls
 * InitReels. The callback sums payline wins, credits them, copies the current-spin values into the
 * last-spin fields and accumulates free-spin symbols up to 5. Several account methods refresh the
 * UI through UpdateSlotsUIData and then call SyncLocalUserAccount.
 */
using UnityEngine;

public class GamePlayer
{

    public System.Action buyCoinAction;

    /// <summary>
    /// Set by StartSpin and read by OnGetSpinResult, which adds free-spin symbols to the account
    /// count only when this is false.
    /// </summary>
    private bool isFreeSpin = false;
    /// <summary>
    /// The current* fields describe the spin in progress; OnGetSpinResult copies them into the
    /// last* fields, so between StartSpin and the result callback the last* getters still report
    /// the previous spin.
    /// </summary>
    private int currentBet = 0;
    private int lastBet = 0;
    private int currentPlayLineNo = 0;
    private int lastPlayLineNo = 0;
    private int currentCoinAdded = 0;
    private int lastCoinAdded = 0;
    private int currentCreditWin = 0;
    private int lastCreditWin = 0;
    /// <summary>
    /// Results of the latest callback; these stay null until the first spin result arrives.
    /// </summary>
    private PayLine[] resultPaylines;
    private BonusResult bonusResult;
    private FreeSpinResult freeSpinResult;
    public static System.Action OnSlotsUIDataUpdated;
    /// <summary>
    /// Sync and state flags kept here for other code; no method of this class reads or writes them.
    /// </summary>
    public bool IsSyncUserRemoteDataFinished = false;
    public bool SyncRemoteSuccess = false;
    public bool HasFedPuppy = true;
    public static bool IsFirstSync = true;
    private bool isShouldUpdateDailyBonusTime = true;



    /// <summary>
    /// Private, so instances come only from Instance or InitInstance.
    /// </summary>
    private GamePlayer()
    {
    }

    /// <summary>
    /// A subscriber's exception is logged as a warning instead of reaching the caller, so the
    /// account change that triggered the refresh still goes on to sync; with several subscribers,
    /// those after the throwing one are not called for that refresh.
    /// </summary>
    public static void UpdateSlotsUIData()
    {
        if (OnSlotsUIDataUpdated != null)
        {
            try
            {
                OnSlotsUIDataUpdated();
            }
            catch (System.Exception e)
            {
                Logger.LogWarning(e);
            }
        }
    }


    /// <summary>
    /// The amount goes to PayHelper first. For a purchase made for a friend, the local balances are
    /// left alone, but the first-time-deal flag is still cleared and the account synced.
    /// </summary>
    public void BuyCoinToAccount(int coins)
    {
        PayHelper.SetPayResult(coins);
        if (!PayHelper.IsPayForFriend)
        {
            LocalUserAccount.GetInstance().DeltaBoughtCredits += coins;
            LocalUserAccount.GetInstance().totalboughtcredits += coins;
            LocalUserAccount.GetInstance().totalcurrentcredits += coins;
            UpdateSlotsUIData();
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
        }
        LocalUserAccount.GetInstance().IsFirstTimeDeal = false;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// Same bookkeeping as BuyCoinToAccount, with no friend branch.
    /// </summary>
    public void BuyGemsToAccount(int gems)
    {
        LocalUserAccount.GetInstance().DeltaBoughtGems += gems;
        LocalUserAccount.GetInstance().totalboughtgems += gems;
        LocalUserAccount.GetInstance().totalcurrentgems += gems;
        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
        LocalUserAccount.GetInstance().IsFirstTimeDeal = false;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// Counts the bonus in both the bonus and won deltas and in totalwoncredits, then refreshes the
    /// UI and syncs.
    /// </summary>
    public void AddBonusCreditsToAccount(int bonusCredits)
    {
        LocalUserAccount.GetInstance().DeltaBonusCredits += bonusCredits;
        LocalUserAccount.GetInstance().DeltaWonCredits += bonusCredits;
        LocalUserAccount.GetInstance().totalwoncredits += bonusCredits;
        LocalUserAccount.GetInstance().totalcurrentcredits += bonusCredits;
        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    public void AddBonusGemsToAccount(int bonusGems)
    {
        LocalUserAccount.GetInstance().DeltaBonusGems += bonusGems;
        LocalUserAccount.GetInstance().totalcurrentgems += bonusGems;
        UpdateSlotsUIData();
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }
    /// <summary>
    /// The stake is bet times lines, e.g. bet 5 on 20 lines gives 100. Nothing is charged here;
    /// StartSpin deducts it for paid spins.
    /// </summary>
    public void AddCoinForCurrentSpin(int bet, int playLines)
    {
        currentBet = bet;
        currentPlayLineNo = playLines;
        currentCoinAdded = currentBet * currentPlayLineNo;
    }

    /// <summary>
    /// Moves credits out of the balance into the feed-puppy counters: 50 lowers totalcurrentcredits
    /// by 50 and raises both feed counters by 50. The UI is refreshed, but no sync is called here.
    /// </summary>
    public void AddFeedPuppyCredits(int feedPuppyCredits)
    {
        LocalUserAccount.GetInstance().DeltaFeedPuppyCredits += feedPuppyCredits;
        LocalUserAccount.GetInstance().totalfeedpuppycredits += feedPuppyCredits;
        LocalUserAccount.GetInstance().totalcurrentcredits -= feedPuppyCredits;
        UpdateSlotsUIData();
    }

    /// <summary>
    /// The gem balance is reduced with no lower-bound check, so callers decide whether the player
    /// can afford it; no UI refresh or sync happens here.
    /// </summary>
    public void CostGems(int costGems)
    {
        LocalUserAccount.GetInstance().totalcurrentgems = LocalUserAccount.GetInstance().totalcurrentgems - costGems;
        LocalUserAccount.GetInstance().DeltaCostGems += costGems;
        LocalUserAccount.GetInstance().totalcostgems += costGems;
    }

    /// <summary>
    /// The callback is registered before InitReels so that the spin result is routed to
    /// OnGetSpinResult for this player.
    /// </summary>
    public void StartSpin(Slots slots, int bet, int playLines, bool isFreeSpin)
    {
        slots.SetGetSpinResultCallback(OnGetSpinResult);
        this.isFreeSpin = isFreeSpin;
        AddCoinForCurrentSpin(bet, playLines);

        // A free spin resets the stored free-spin symbol count to 0 and charges nothing; a paid
        // spin deducts the stake and adds it to both spun counters.
        if (isFreeSpin)
        {
            LocalUserAccount.GetInstance().FreeSpinSymbolCount = 0;
        }
        else
        {
            LocalUserAccount.GetInstance().totalcurrentcredits = LocalUserAccount.GetInstance().totalcurrentcredits - currentCoinAdded;
            LocalUserAccount.GetInstance().DeltaSpinedCredits += currentCoinAdded;
            LocalUserAccount.GetInstance().totalspinedcredits += currentCoinAdded;
        }
        // Below grade level 10 every level uses KINGSCASINO_Rate200, and the NFS switch below is
        // never reached.
        if (UpgradeManager.GetCurrentGrade().Level < 10)
        {
            slots.SetReturnRate(SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200);
        }
		else {

			// Level indexes 1 to 9 each map to their own themed rate; any other index falls back
			// to the generic Rate80.
			if (LevelManager.Instance.CurrentLevel.Index.Equals (1)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (2)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (3)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (4)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.DEEPOCEAN_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (5)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.PIRATES_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (6)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.DREAMFEAST_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (7)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.MILLIONAIRES_Rate80);
			} else if (LevelManager.Instance.CurrentLevel.Index.Equals (8)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.BEACHVACATION_Rate80);
			}
			else if (LevelManager.Instance.CurrentLevel.Index.Equals (9)) {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.HARDSHIP_Rate80);
			}
			else {
				slots.SetReturnRate (SlotsConstants.ReturnRateEnum.Rate80);
			}
				
			// When the stored count is exactly 4, Random.Range(0, 3) yields 0, 1 or 2, so in two
			// of three spins the rate is replaced by the NFS variant for the same level.
			if (LocalUserAccount.GetInstance().FreeSpinSymbolCount.Equals(4) ) {
				if (!UnityEngine.Random.Range (0, 3).Equals (0)) {
					if (LevelManager.Instance.CurrentLevel.Index.Equals (1)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (2)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (3)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (4)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.DEEPOCEAN_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (5)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.PIRATES_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (6)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.DREAMFEAST_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (7)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.MILLIONAIRES_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (8)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.BEACHVACATION_Rate80NFS);
					} else if (LevelManager.Instance.CurrentLevel.Index.Equals (9)) {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.HARDSHIP_Rate80NFS);
					}
					else {
						slots.SetReturnRate (SlotsConstants.ReturnRateEnum.Rate80NFS);
					}
				}
			}
        }

        // Reels start only after the return rate is settled.
        slots.InitReels();
    }

    /// <summary>
    /// Line wins are summed and then multiplied by the bet, not by the line count: lines paying 10
    /// and 25 at bet 5 give 175. The win goes into totalcurrentcredits and DeltaWonCredits only,
    /// with no UI refresh or sync here.
    /// </summary>
    private void OnGetSpinResult(Slots slots)
    {

        resultPaylines = slots.GetPayLinesResult();
        currentCreditWin = 0;
        for (int i = 0; i < resultPaylines.Length; i++)
            currentCreditWin += resultPaylines[i].winCoins;
        currentCreditWin *= currentBet;
        LocalUserAccount.GetInstance().totalcurrentcredits += currentCreditWin;
        LocalUserAccount.GetInstance().DeltaWonCredits += currentCreditWin;
        lastCreditWin = currentCreditWin;
        // Snapshot for the last-spin getters, taken only once a result exists.
        lastCoinAdded = currentCoinAdded;
        lastBet = currentBet;
        lastPlayLineNo = currentPlayLineNo;
        bonusResult = slots.GetBonusSymbol();
        freeSpinResult = slots.GetFreeSpinSymbol();
        // Free-spin symbols accumulate only on paid spins and are capped at 5, e.g. a count of 4
        // plus 3 new symbols becomes 5.
        if (freeSpinResult != null && !isFreeSpin)
        {
            LocalUserAccount.GetInstance().FreeSpinSymbolCount += freeSpinResult.freeSpinSymbolCnt;
            if (LocalUserAccount.GetInstance().FreeSpinSymbolCount > 5 )
            {
                LocalUserAccount.GetInstance().FreeSpinSymbolCount = 5;
            }
        }
    }

    /// <summary>
    /// Syncs the account but does not refresh the UI; totalwoncredits is left unchanged.
    /// </summary>
    public void SetBonusWin(int bonusWinCredits)
    {
        LocalUserAccount.GetInstance().DeltaBonusCredits += bonusWinCredits;
        LocalUserAccount.GetInstance().DeltaWonCredits += bonusWinCredits;
        LocalUserAccount.GetInstance().totalcurrentcredits += bonusWinCredits;
        LocalUserAccount.GetInstance().SyncLocalUserAccount();
    }

    /// <summary>
    /// Returns an empty BonusResult rather than null before any spin result.
    /// </summary>
    public BonusResult GetBonusResult()
    {
        if (bonusResult == null)
        {
            bonusResult = new BonusResult();
        }
        return bonusResult;
    }

    /// <summary>
    /// freeSpinTotalCnt is refreshed from the account on every call, so it reflects the count after
    /// the latest spin or reset.
    /// </summary>
    public FreeSpinResult GetFreeSpinResult()
    {
        if (freeSpinResult == null)
        {
            freeSpinResult = new FreeSpinResult();
        }
        freeSpinResult.freeSpinTotalCnt = LocalUserAccount.GetInstance().FreeSpinSymbolCount;
        return freeSpinResult;
    }

    /// <summary>
    /// Null until the first spin result arrives.
    /// </summary>
    public PayLine[] GetSpinResult()
    {
        return resultPaylines;
    }

    public int GetlastCoinAdded()
    {
        return lastCoinAdded;
    }
    public int GetlastCoinWon()
    {
        return lastCreditWin;
    }
    public int GetLastBet()
    {
        return lastBet;
    }

    public int GetTotalCurrentGems()
    {
        return LocalUserAccount.GetInstance().totalcurrentgems;
    }

    public int GetTotalCurrentCredits()
    {
        return LocalUserAccount.GetInstance().totalcurrentcredits;
    }

    public int GetTotalBoughtCredits()
    {
        return LocalUserAccount.GetInstance().totalboughtcredits;
    }

    public int GetTotalWonCredits()
    {
        return LocalUserAccount.GetInstance().totalwoncredits;
    }

    public int GetTotalSpinedCredits()
    {
        return LocalUserAccount.GetInstance().totalspinedcredits;
    }

    public int GetTotalFreeSpinCredits()
    {
        return LocalUserAccount.GetInstance().totalfreespincredits;
    }

    public int GetTotalBonusCredits()
    {
        return LocalUserAccount.GetInstance().totalbonuscredits;
    }

    /// <summary>
    /// Created lazily by Instance; InitInstance replaces it.
    /// </summary>
    private static GamePlayer mInstance;
    public static GamePlayer Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GamePlayer();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Discards the per-spin and result fields by building a fresh object; static members such as
    /// OnSlotsUIDataUpdated and IsFirstSync keep their values.
    /// </summary>
    public static void InitInstance()
    {
        mInstance = new GamePlayer();
    }
}
