/*
 * Maps a player's cumulative spun credits to a level of at most 99 and reports what that level
 * grants. A private singleton is built lazily and holds ten-by-ten lookup tables. GetCurrentGrade
 * reads the account's credit total, finds the level by searching the experience thresholds, and
 * fills a Grade from the other tables at that level. IsLevelUp compares the level before and after
 * the last credit addition. InvokeUpgradeEvent hands ExecuteTimer.ExecuteInMainThread a callback
 * that gives every subscriber a freshly computed Grade. All public entry points are static and
 * reach the tables through Instance, so whichever is called first builds every table.
 */
using System;
using System.Collections.Generic;

public class UpgradeManager
{
    /// <summary>
    /// Every subscriber receives the same Grade object built for one delivery.
    /// </summary>
    public delegate void OnUpgradeCallback(Grade grade);

    /// <summary>
    /// Static, so subscribers stay referenced until they unsubscribe; InvokeUpgradeEvent calls each
    /// subscribed delegate separately.
    /// </summary>
    public static event OnUpgradeCallback OnUpgradeEvent;

    private static UpgradeManager instance = null;

    /// <summary>
    /// Every static entry point goes through this getter, so the first access creates the object
    /// and fills all tables before any lookup reads them.
    /// </summary>
    private static UpgradeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UpgradeManager();
                instance.Init();
            }

            return instance;
        }
    }

    private const int NIL = 0;

    /// <summary>
    /// All tables below are ten rows of ten and are indexed as [n / 10][n % 10]. Experience and bet
    /// range use n = level; rewards, gems, hourly bonus and unlock items use n = level - 1.
    /// </summary>
    private List<int>[][] AllLevelBetRange;
    private int[] AllEpisodeMaxBet;
    private int[][] AllLevelMaxBet;
    private int[][] AllLevelUpRewards;
    private int[][] AllLevelUpExperiences;
    private int[][] AllLevelHourlyBonus;
    private int[][] AllLevelUpGems;
    private UnlockItem[][] AllLevelUpUnlockItems;
    private AutoOptionScope autoOptionScope;//自动历史次数range

    /// <summary>
    /// Each initializer assigns only its own field and reads no other, so their relative order does
    /// not matter.
    /// </summary>
    private void Init()
    {
        autoOptionScope = new AutoOptionScope();

        InitAllLevelBetRangeList();
        InitAllEpisodeMaxBet();
        InitAllLevelMaxBet();
        InitAllLevelUpRewards();
        InitAllLevelUpExperiences();
        InitAllLevelGems();
        InitAllHourlyBonus();
        InitLevelUpUnlcokItems();
    }

    /// <summary>
    /// The credit total is read once and passed to both the level search and the progress
    /// calculation, so every field describes the same total. Example: 500 credits gives level 3,
    /// episode 1, next threshold 1000 and progress (500-450)/(1000-450) ≈ 0.09.
    /// </summary>
    public static Grade GetCurrentGrade()
    {
        int totalSpinedChips = LocalUserAccount.GetInstance().totalspinedcredits;

        int currentLevel = Instance.GetAchievedLevel(totalSpinedChips);

        Grade grade = new Grade();
        grade.Level = currentLevel;
        grade.AchievedEpisode = Instance.GetAchievedEpisode(currentLevel);
        grade.AutoOptionList = Instance.autoOptionScope.GetAutoOption(currentLevel);
        grade.ActiveAutoAmount = Instance.autoOptionScope.GetActiveOptionAmount(currentLevel);
        // The second argument is LevelManager's current level index; when it is 0, BetRangeList is
        // null.
        grade.BetRangeList = Instance.GetBetRangeList(currentLevel, LevelManager.Instance.CurrentLevel.Index);
        grade.HourlyBonus = Instance.GetLevelUpHourlyBonus(currentLevel);
        // These four lookups subtract one from the level inside the getter, while bet range and
        // experience use the level unchanged.
        grade.LevelUpRewards = Instance.GetLevelUpRewards(currentLevel);
        grade.LevelUpGems = Instance.GetLevelUpGems(currentLevel);
        grade.UnlockItem = Instance.GetLevelUpUnlockItem(currentLevel);
        grade.ExperienceToNextLevel = Instance.GetLevelUpExperience(currentLevel);
        grade.Progress = Instance.GetUpgradeProgress(totalSpinedChips);
        return grade;
    }

    /// <summary>
    /// Returns true only when the level computed from the full total exceeds the level computed
    /// from the total minus the last added amount. Example: total 20100 with 200 last added gives
    /// 19900 → level 10 and 20100 → level 11, so true. A jump of several levels still yields just
    /// true.
    /// </summary>
    public static bool IsLevelUp()
    {
        bool isLevelUp = false;

        int previousSpinedChips = LocalUserAccount.GetInstance().totalspinedcredits - GamePlayer.Instance.GetlastCoinAdded();
        int currentSpinedChips = LocalUserAccount.GetInstance().totalspinedcredits;

        int preLevel = Instance.GetAchievedLevel(previousSpinedChips);
        int currentLevel = Instance.GetAchievedLevel(currentSpinedChips);

        if (currentLevel > preLevel)
        {
            isLevelUp = true;
        }

        return isLevelUp;
    }

    /// <summary>
    /// Episodes start at 1 and advance at each multiple of ten: level 9 → 1, level 10 → 2, level 99
    /// → 10.
    /// </summary>
    private int GetAchievedEpisode(int achievedLevel)
    {
        return ((achievedLevel) / 10 + 1);
    }

    /// <summary>
    /// Returns the cumulative credit total at which the next level starts, not the amount still
    /// missing: level 3 gives 1000, the start of level 4.
    /// </summary>
    private int GetLevelUpExperience(int level)
    {
        return AllLevelUpExperiences[level / 10][level % 10];
    }

    /// <summary>
    /// Gives the fraction of the way from the current level's start to the next level's start. For
    /// level L the lower bound is flat entry L-1 and the upper bound is entry L. Between 42000000
    /// and 45000000 credits, level 99 still fills toward 45000000.
    /// </summary>
    private float GetUpgradeProgress(int totalSpinedChips)
    {
        int currentLevel = GetAchievedLevel(totalSpinedChips);

        float result = 0f;
        // Past the last threshold (level 99 is the top) there is no next level to fill toward.
        if (totalSpinedChips >= AllLevelUpExperiences[9][9])
        {
            result = 0f;
        }
        else
        {
            // Level 11 at 22000 credits reads [1][0] = 20000 and [1][1] = 24000, giving 2000/4000
            // = 0.5; both casts to float keep the division from truncating to 0.
            result = (float)(totalSpinedChips - AllLevelUpExperiences[(currentLevel - 1) / 10][(currentLevel - 1) % 10]) / (float)(AllLevelUpExperiences[currentLevel / 10][currentLevel % 10] - AllLevelUpExperiences[(currentLevel - 1) / 10][(currentLevel - 1) % 10]);
        }
        return result;
    }

    /// <summary>
    /// Returns at once when nobody is subscribed. Otherwise the Grade is computed only when the
    /// scheduled callback runs, so it reflects the credit total at that later moment.
    /// </summary>
    public static void InvokeUpgradeEvent()
    {
        if (OnUpgradeEvent != null)
        {
            ExecuteTimer.ExecuteInMainThread(() =>
            {
                // Every listener may have left (a scene change) before this runs.
                if (OnUpgradeEvent == null)
                {
                    return;
                }
                Grade current = GetCurrentGrade();

                // Calling each delegate from the invocation list in turn means an exception in one
                // listener is logged and the remaining listeners still run; invoking the event
                // directly would stop at the first throw.
                foreach (OnUpgradeCallback callback in OnUpgradeEvent.GetInvocationList())
                {
                    try
                    {
                        callback(current);
                    }
                    catch (Exception e)
                    {
                        Logger.LogWarning(e);
                    }
                }
            });
        }
    }

    /// <summary>
    /// Two-step search over the experience table, whose values are strictly ascending when read row
    /// by row. The first loop picks the highest row whose previous row's last threshold has been
    /// reached; the second picks the highest column whose preceding entry in that row has been
    /// reached. On the flat table the result L satisfies threshold[L-1] &lt;= credits &lt;
    /// threshold[L]. Example: 17000 credits reaches row 0's last entry, so row 1, but is below
    /// [1][0] = 20000, so column 0 and level 10. Zero credits gives level 1, and anything from
    /// 42000000 upward gives 99.
    /// </summary>
    private int GetAchievedLevel(int spinedCredits)
    {
        int upgradeEpisode = 0;
        int upgradeLevelInEpisode = 0;

        for (int i = AllLevelUpExperiences.Length - 1; i >= 1; i--)
        {
            if (spinedCredits >= AllLevelUpExperiences[i - 1][9])
            {
                upgradeEpisode = i;
                break;
            }
        }

        for (int i = AllLevelUpExperiences[upgradeEpisode].Length - 1; i >= 1; i--)
        {
            if (spinedCredits >= AllLevelUpExperiences[upgradeEpisode][i-1])
            {
                upgradeLevelInEpisode = i;
                break;
            }
        }

        // Row and column recombine into the level; the largest possible result is 9 * 10 + 9 = 99.
        return upgradeEpisode * 10 + upgradeLevelInEpisode;
    }

    /// <summary>
    /// Indexed by the level itself, so level 1 reads [0][1] = {1}. The list returned is the table's
    /// own object, so a caller that changes it changes every later grade.
    /// </summary>
    private List<int> GetBetRangeList(int currentLevel, int currentEpisode)
    {
        if (currentEpisode == 0)
            return null;

        return AllLevelBetRange[currentLevel / 10][currentLevel % 10];
    }

    /// <summary>
    /// Level 10 reads [0][9] = 150, and level 11 reads [1][0] = 150.
    /// </summary>
    private int GetLevelUpRewards(int level)
    {
        level = level - 1;
        return AllLevelUpRewards[level / 10][level % 10];
    }

    /// <summary>
    /// Same level-1 shift as the rewards: level 3 reads [0][2] = 5.
    /// </summary>
    private int GetLevelUpGems(int level)
    {
        level = level - 1;
        return AllLevelUpGems[level / 10][level % 10];
    }

    /// <summary>
    /// Level 8 reads [0][7] = 250, the first step up from 50.
    /// </summary>
    private int GetLevelUpHourlyBonus(int level)
    {
        level = level - 1;
        return AllLevelHourlyBonus[level / 10][level % 10];
    }

    /// <summary>
    /// Level 10 reads [0][9], which is NextEpisode.
    /// </summary>
    private UnlockItem GetLevelUpUnlockItem(int level)
    {
        level = level - 1;
        return AllLevelUpUnlockItems[level / 10][level % 10];
    }


    private void InitAllLevelBetRangeList()
    {
        // Each list is in ascending order. Cell [0][0] is null because GetAchievedLevel never
        // returns level 0 for non-negative credits.
        AllLevelBetRange = new List<int>[][]
        {
            new List<int>[]{null, new List<int>{1}, new List<int>{1,2}, new List<int>{1,2}, new List<int>{1,2}, new List<int>{1,2,5}, new List<int>{1,2,5}, new List<int>{1,2,5}, new List<int>{1,2,5,10}, new List<int>{1,2,5,10, } },
            new List<int>[]{new List<int>{2,5,10}, new List<int>{2,5,10,15}, new List<int>{2,5,10,15}, new List<int>{2,5,10,15}, new List<int>{2,5,10,15,20}, new List<int>{2,5,10,15,20}, new List<int>{2,5,10,15,20}, new List<int>{2,5,10,15,20,25}, new List<int>{2,5,10,15,20,25}, new List<int>{2,5,10,15,20,25} },
            new List<int>[]{new List<int>{5,15,25}, new List<int>{5,15,25,30}, new List<int>{5,15,25,30}, new List<int>{5,15,25,30}, new List<int>{5,15,25,30,40}, new List<int>{5,15,25,30,40}, new List<int>{5,15,25,30,40}, new List<int>{5,15,25,30,40,50}, new List<int>{5,15,25,30,40,50}, new List<int>{5,15,25,30,40,50}},
            new List<int>[]{new List<int>{5,30,50}, new List<int>{5,30,50,80}, new List<int>{5,30,50,80}, new List<int>{5,30,50,80}, new List<int>{5,30,50,80,100}, new List<int>{5,30,50,80,100}, new List<int>{5,30,50,80,100}, new List<int>{5,30,50,80,100,150 }, new List<int>{5,30,50,80,100,150 }, new List<int>{5,30,50,80,100,150 }},
            new List<int>[]{new List<int>{10,50,150}, new List<int>{10,50,150,200}, new List<int>{10,50,150,200}, new List<int>{10,50,150,200}, new List<int>{10,50,150,200,250}, new List<int>{10,50,150,200,250}, new List<int>{10,50,150,200,250}, new List<int>{10,50,150,200,250,300}, new List<int>{10,50,150,200,250,300}, new List<int>{10,50,150,200,250,300}},
            new List<int>[]{new List<int>{25,150,300}, new List<int>{25,150,300,400}, new List<int>{25,150,300,400}, new List<int>{25,150,300,400}, new List<int>{25,150,300,400,500}, new List<int>{25,150,300,400,500}, new List<int>{25,150,300,400,500}, new List<int>{25,150,300,400,500,800}, new List<int>{25,150,300,400,500,800}, new List<int>{25,150,300,400,500,800}},
            new List<int>[]{new List<int>{50,250,500,800}, new List<int>{50,250,500,800}, new List<int>{50,250,500,800}, new List<int>{50,250,500,800}, new List<int>{50,250,500,800,1000}, new List<int>{50,250,500,800,1000}, new List<int>{50,250,500,800,1000}, new List<int>{50,250,500,800,1000,1500}, new List<int>{50,250,500,800,1000,1500}, new List<int>{50,250,500,800,1000,1500}},
            new List<int>[]{new List<int>{100,250,800,1500}, new List<int>{100,250,800,1500}, new List<int>{100,250,800,1500}, new List<int>{100,250,800,1500}, new List<int>{100,250,800,1500,1800}, new List<int>{100,250,800,1500,1800}, new List<int>{100,250,800,1500,1800}, new List<int>{100,250,800,1500,1800,2000}, new List<int>{100,250,800,1500,1800,2000}, new List<int>{100,250,800,1500,1800,2000}},
            new List<int>[]{new List<int>{150,500,1000,2000}, new List<int>{150,500,1000,2000}, new List<int>{150,500,1000,2000}, new List<int>{150,500,1000,2000}, new List<int>{150,500,1000,2000,2500}, new List<int>{150,500,1000,2000,2500}, new List<int>{150,500,1000,2000,2500}, new List<int>{150,500,1000,2000,2500,3000}, new List<int>{150,500,1000,2000,2500,3000}, new List<int>{150,500,1000,2000,2500,3000}},
            new List<int>[]{new List<int>{250,500,1500,3000}, new List<int>{250,500,1500,3000}, new List<int>{250,500,1500,3000}, new List<int>{250,500,1500,3000}, new List<int>{250,500,1500,3000,4000}, new List<int>{250,500,1500,3000,4000}, new List<int>{250,500,1500,3000,4000}, new List<int>{250,500,1500,3000,4000,5000}, new List<int>{250,500,1500,3000,4000,5000}, new List<int>{250,500,1500,3000,4000,5000}}
        };
    }

    private void InitAllEpisodeMaxBet()
    {
        // Each entry equals the last column of the matching AllLevelMaxBet row.
        AllEpisodeMaxBet = new int[] { 10, 25, 50, 150, 300, 800, 1500, 2000, 3000, 5000 };
    }

    private void InitAllLevelMaxBet()
    {
        // Each entry equals the largest bet in the same cell of AllLevelBetRange, and is 0 where
        // that cell is null.
        AllLevelMaxBet = new int[][]
        {
            new int[]{0,  1,    2,    2,    2,    5, 5, 5, 10,    10},
            new int[]{10, 15,   15,   15,   20,  20, 20, 25, 25,    25},
            new int[]{25, 30,   30,   30,   40,  40, 40, 50, 50,    50},
            new int[]{50, 80,   80,   80,   100, 100, 100, 150,150,    150},
            new int[]{150,200,  200,  200,  250, 250, 250,  300,  300,    300},
            new int[]{300,400,  400,  400,  500, 500, 500, 800, 800, 800},
            new int[]{800,800,  800,  800,  1000, 1000, 1000, 1500, 1500, 1500},
            new int[]{1500,  1500, 1500, 1500,   1800, 1800, 1800, 2000, 2000, 2000},
            new int[]{2000,  2000, 2000, 2000,   2500, 2500, 2500, 3000, 3000, 3000},
            new int[]{3000, 3000, 3000, 3000,  4000, 4000, 4000, 5000, 5000, 5000}
        };
    }

    private void InitAllLevelUpRewards()
    {
        // Because reads use level-1, column 9 of each row belongs to the levels ending in 0: level
        // 10 gets 150. Level 99 reads [9][8] = 72000, and the [9][9] entry matches level 100,
        // which GetAchievedLevel never returns.
        AllLevelUpRewards = new int[][]
        {
            new int[]{0,      50,		50,		50,		50,		50,		50,		50,		500,	150},
            new int[]{150,	  750,	 150,	 150,	 150, 150, 150, 150, 1500,	300},
            new int[]{300,	  1200,	 300,	 300,	 300, 300, 300, 300, 2000,	450},
            new int[]{450,	  1500,	 450,	 450,	 450, 450, 450, 450, 2500,	800},
            new int[]{800,	  1600,	 800,	 800,	 800, 800, 800, 800, 3000,	1600},
            new int[]{1600,	  3200,	 1600,	1600,	1600, 1600, 1600, 1600, 4800,	3000},
            new int[]{3000,	  6000,	 3000,	3000,	3000, 3000, 3000, 3000, 9000,	6000},
            new int[]{6000,	  12000, 6000,	6000,	6000, 6000, 6000, 6000, 18000,	9000},
            new int[]{9000,	  18000, 12000,	12000,	12000, 12000, 12000, 12000, 27000,	24000},
            new int[]{24000,  48000, 24000,	24000,	24000, 24000, 24000, 24000, 72000,	100000}
        };
    }

    private void InitAllLevelGems()
    {
        // Read at level-1, and most levels grant 0 gems; for example level 8 reads [0][7] = 0,
        // while level 18 reads [1][7] = 5.
        AllLevelUpGems = new int[][]
        {
            new int[] {0, 0, 5, 0, 0, 0, 0, 0, 0, 0},
            new int[] {0, 0, 5, 0, 0, 0, 0, 5, 0, 0},
            new int[] {0, 0, 10, 0, 0, 0, 0, 10, 0, 0},
            new int[] {0, 0, 20, 0, 0, 0, 0, 20, 0, 0},
            new int[] {0, 0, 30, 0, 0, 0, 0, 30, 0, 0},
            new int[] {0, 0, 40, 0, 0, 0, 0, 40, 0, 0},
            new int[] {50, 0, 0, 0, 0, 0, 0, 50, 0, 0},
            new int[] {60, 0, 0, 0, 0, 0, 0, 60, 0, 0},
            new int[] {80, 0, 80, 0, 0, 0, 0, 80, 0, 0},
            new int[] {100, 0, 100, 0, 0, 0, 0, 100, 0, 0},
        };
    }

    private void InitAllLevelUpExperiences()
    {
        // Flat index n = row * 10 + column holds the cumulative credits at which level n + 1
        // starts. Every search in GetAchievedLevel depends on the values rising strictly when read
        // row by row, so new values must keep that order. The [9][9] entry of 45000000 serves only
        // as the progress ceiling and the cutoff in GetUpgradeProgress.
        AllLevelUpExperiences = new int[][]
        {
            new int[]{0, 150, 450, 1000, 2000, 3500, 5500, 7500, 11000, 17000},
            new int[]{20000, 24000, 30000, 37000, 43000, 51000, 60000, 67000,77000, 92000},
            new int[]{100000, 110000,120000, 130000, 145000, 160000, 180000, 200000, 220000, 250000},
            new int[]{260000, 280000, 320000, 350000, 380000, 420000, 470000, 510000, 570000, 660000},
            new int[]{710000, 770000, 850000, 940000, 1010000, 1110000, 1220000, 1310000, 1430000, 1610000},
            new int[]{1700000, 1820000, 1980000, 2160000, 2310000, 2510000, 2740000, 2980000, 3300000, 3780000},
            new int[]{4020000, 4340000, 4740000, 5220000, 5520000, 5970000, 6570000, 7020000, 7700000, 8590000},
            new int[]{9040000, 9640000, 10400000, 11300000, 11800000, 12600000, 13700000, 14300000, 15200000, 16400000},
            new int[]{17000000, 17800000, 18800000, 20000000, 20700000, 21900000, 23400000, 24300000, 25600000, 27400000},
            new int[]{28300000, 29500000, 31000000, 32800000, 34000000, 35800000, 38200000, 39700000, 42000000, 45000000},
        };
    }

    private void InitAllHourlyBonus()
    {
        // Read at level-1: the bonus steps up at levels 8, 17, 27 and every ten levels after that.
        AllLevelHourlyBonus = new int[][]
        {
            new int[]{0, 50, 50, 50, 50, 50, 50, 250, 250, 250},
            new int[]{250, 250, 250, 250, 250, 250, 600, 600, 600, 600},
            new int[]{600, 600, 600, 600, 600, 600, 1800, 1800, 1800, 1800},
            new int[]{1800, 1800, 1800, 1800, 1800, 1800, 3000, 3000, 3000, 3000},
            new int[]{3000, 3000, 3000, 3000, 3000, 3000, 4500, 4500, 4500, 4500},
            new int[]{4500, 4500, 4500, 4500, 4500, 4500, 7500, 7500, 7500, 7500},
            new int[]{7500, 7500, 7500, 7500, 7500, 7500, 18000, 18000, 18000, 18000},
            new int[]{18000, 18000, 18000, 18000, 18000,18000, 30000, 30000, 30000, 30000},
            new int[]{30000, 30000, 30000, 30000, 30000, 30000, 45000, 45000, 45000, 45000},
            new int[]{45000, 45000, 45000, 45000, 45000, 45000, 75000, 75000, 75000, 75000},
        };
    }


    private void InitLevelUpUnlcokItems()
    {
        // Read at level-1, column 9 of every row is NextEpisode. It lands on levels 10 to 90 in
        // steps of ten, the same levels at which GetAchievedEpisode increases.
        AllLevelUpUnlockItems = new UnlockItem[][]{
            new UnlockItem[]{ UnlockItem.NA,	UnlockItem.MaxBet,	UnlockItem.InviteFriend, UnlockItem.Gems,  UnlockItem.MaxBet,    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.MaxBet,	UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.MaxBet,	UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.MaxBet,	UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.MaxBet,	UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.MaxBet,	UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.Gems,		UnlockItem.MoneyRain,	UnlockItem.NA, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.Gems,		UnlockItem.MoneyRain,	UnlockItem.NA, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.Gems,		UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode },
            new UnlockItem[]{ UnlockItem.Gems,		UnlockItem.MoneyRain,	UnlockItem.Gems, UnlockItem.MaxBet,	    UnlockItem.MaxAutoSpin,	UnlockItem.HourlyBonus, UnlockItem.MaxBet,      UnlockItem.Gems,        UnlockItem.MoneyRain, UnlockItem.NextEpisode }
        };
    }
}
