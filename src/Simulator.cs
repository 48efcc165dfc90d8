/*
 * Monte Carlo-style simulation of a 30-line slot game: it plays many spins through the Slots
 * engine and reports return-to-player figures. Run sets the mode, opens the static result writers
 * and creates fresh Simulator instances. Each RunSimulator plays its spins through StartSpin,
 * which adds line hits, bonus credits and free-spin credits to instance fields, then calls
 * calculateTotalGameReturnRate to turn those tallies into rates before writing one report. In
 * Detail mode every tally is also split by the isLevelUp flag into before and after level-up
 * parts. A separate group of methods enumerates per-reel symbol counts that lie between a minimum
 * table and a maximum table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Random = UnityEngine.Random;

public class Simulator
{
    /// <summary>
    /// Selects the run shape. Rate plays a fixed number of spins under one return-rate setting and
    /// writes a text summary. Detail plays a credit-limited session with a level-up switch and
    /// writes CSV rows. Run opens files and starts simulations only for Rate and Detail.
    /// </summary>
    public enum SimulatorMode
    {
        Rate,
        Total,
        Detail
    }

    /// <summary>
    /// Working table for the reel enumeration: 11 symbol rows (wild, eight objects, bonus, scatter)
    /// by 5 reel columns. CreateTable and CreateReel fill it in place, and PrintToString snapshots
    /// it.
    /// </summary>
    private int[,] ContainsTable = new int[11, 5];



    /// <summary>
    /// Lowest allowed count of each symbol on each reel. CreateReel starts every row at this value,
    /// and CheckTable requires each column here to sum to at most 32.
    /// </summary>
    private int[,] ContainsTableMin = new int[,] {
        {3,2,3,2,2},//wild
        {1,1,1,1,1},//obj1
        {2,1,2,1,1},//obj2
        {2,2,3,2,3},//obj3
        {2,2,3,2,5},//obj4
        {5,5,4,5,5},//obj5
        {5,5,4,5,5},//obj6
        {6,6,4,5,5},//obj7
        {6,6,5,6,5},//obj8
        {0,2,3,2,0},//bonus
        {0,0,0,1,0},//scatter
    };

    /// <summary>
    /// Highest allowed count per symbol and reel. CreateReel stops raising a row past it, and
    /// CheckTable requires each column to sum to at least 32, so a 32-symbol reel fits between the
    /// two tables.
    /// </summary>
    private int[,] ContainsTableMax = new int[,] {
        {2,3,3,2,2},//wild
        {4,3,3,2,1},//obj1
        {5,3,2,4,1},//obj2
        {5,4,3,5,3},//obj3
        {5,4,5,4,7},//obj4
        {5,6,5,5,6},//obj5
        {5,4,6,4,5},//obj6
        {4,6,6,4,5},//obj7
        {5,4,5,5,6},//obj8
        {0,5,5,5,0},//bonus
        {0,0,0,1,0},//scatter
    };

    /// <summary>
    /// Each finished five-reel table found by the enumeration, flattened by PrintToString into one
    /// comma-separated string.
    /// </summary>
    private List<string> ContainsTableList = new List<string>();

    public int count;
    public int momCnt;
    public int dadCnt;
    public int daughterCnt;
    /// <summary>
    /// Static, so every instance created by Run sees the mode Run set; the spin loop, the win-class
    /// counting and the report writing all branch on it.
    /// </summary>
    public static SimulatorMode simulatorMode;
    /// <summary>
    /// Becomes true once a Detail session has staked levelUpExpValue credits. While it is true
    /// every tally in StartSpin goes to the a-prefixed fields; before that, to the b-prefixed
    /// fields.
    /// </summary>
    public bool isLevelUp;
    /// <summary>
    /// Highest balance seen between spins of a Detail session, paired with the number of spins
    /// already played when it was seen.
    /// </summary>
    public int maxTotalCurrentCredits;
    public int indexOfMaxTotalCurrentCredits;
    /// <summary>
    /// Credits staked so far in Detail mode. It is recomputed after each spin as bet × lines ×
    /// spins played and compared with levelUpExpValue to decide the level-up.
    /// </summary>
    public int totalSpinedCredits;
    public int bTotalSpinedCredits;
    public int aTotalSpinedCredits;
    /// <summary>
    /// Spins played in the Detail session; Rate mode never sets it, so it stays 0 there.
    /// </summary>
    public int runCount;
    public int bRunCount;
    public int aRunCount;
    /// <summary>
    /// Balance at the spin where the level-up happened, written to the LevelUp column; it stays 0
    /// if the session never levels up.
    /// </summary>
    public int levelUpCurrentCredits;
    public int bSpinAmt;
    public int aSpinAmt;

    /// <summary>
    /// Engine of the latest spin. calculateBonusPay reads its return-rate setting, so at least one
    /// spin must have set it before the rates are calculated.
    /// </summary>
    Slots simulatorSlots;
    public int bet = 1;
    public int playLines = 30;
    /// <summary>
    /// Bonus spins still owed: set to 5 on a bonus hit and decremented by StartSpin. Because it is
    /// a field, nested StartSpin calls drain the same counter.
    /// </summary>
    int bonusSpinTimes;
    /// <summary>
    /// Credits counted per bonus game when the bonus is not played out spin by spin (see
    /// calculateBonusPay); 500 bonus games count as 100,000 credits.
    /// </summary>
    public int bonusGameAverageReturn = 200;
    /// <summary>
    /// Starting balance of a Detail session. Each spin costs 30 and wins are added back, so without
    /// any win it lasts 1200 / 30 = 40 spins.
    /// </summary>
    public int totalCurrentCredits = 1200;
    /// <summary>
    /// Staked credits after which a Detail session switches from the Rate200 settings to the Rate80
    /// settings; with bet 1 and 30 lines that happens after 60 spins.
    /// </summary>
    public int levelUpExpValue = 1800;

    /// <summary>
    /// Lines returned by the latest Slots.Spin; every nested StartSpin call overwrites it.
    /// </summary>
    public PayLine[] resultPaylines;

    /// <summary>
    /// Spins per Simulator. It is also the size of eachSpinResult and the cap on a Detail session.
    /// </summary>
    public static int runCnt = 1000000;
    /// <summary>
    /// Number of line bets, the denominator of every return rate: 1,000,000 spins × 30 lines =
    /// 30,000,000 in Rate mode. Detail mode replaces it with the spins actually played.
    /// </summary>
    public int spinAmt = runCnt * 30;

    /// <summary>
    /// Display names in symbol index order; the first nine match the rows of the pay and
    /// combination tables.
    /// </summary>
    public string[] symbols = { "WILD", "OBJECT1", "OBJECT2", "OBJECT3", "OBJECT4", "OBJECT5", "OBJECT6", "OBJECT7", "OBJECT8", "BONUS", "SCATTER" };
    /// <summary>
    /// Credits paid per winning line by symbol, with columns for five, four, three and two matching
    /// positions; StartSpin maps a count of 5 to column 0 and a count of 2 to column 3. A 0 entry
    /// never matches a winning line's credits.
    /// </summary>
    public int[][] symbolPayRate = {
        new int[] { 1000, 150, 40, 2 },//WILD
        new int[] { 500, 100, 30, 2 },//OBJECT1
        new int[] { 400, 75, 25, 2 },//OBJECT2
        new int[] { 300, 60, 20, 0 },//OBJECT3
        new int[] { 200, 50, 10, 0 },//OBJECT4
        new int[] { 50, 20, 2, 0 },//OBJECT5
        new int[] { 50, 20, 2, 0 },//OBJECT6
        new int[] { 50, 20, 2, 0 },//OBJECT7
        new int[] { 50, 20, 2, 0 }//OBJECT8
    };

    /// <summary>
    /// Base-game line credits won by each paid spin, indexed by spin number. Free-spin and bonus
    /// credits are kept out, so the win classes in RunSimulator describe the paid spin alone.
    /// </summary>
    public int[] eachSpinResult = new int[runCnt];

    /// <summary>
    /// Hit counts in the same layout as symbolPayRate, gathered by StartSpin from base-game winning
    /// lines over the whole run. The b and a copies below split the same hits by whether isLevelUp
    /// was set.
    /// </summary>
    public int[][] symbolPayCombinations = {
        new int[]{0, 0, 0, 0},//WILD
        new int[]{0, 0, 0, 0},//OBJECT1
        new int[]{0, 0, 0, 0},//OBJECT2
        new int[]{0, 0, 0, 0},//OBJECT3
        new int[]{0, 0, 0, 0},//OBJECT4
        new int[]{0, 0, 0, 0},//OBJECT5
        new int[]{0, 0, 0, 0},//OBJECT6
        new int[]{0, 0, 0, 0},//OBJECT7
        new int[]{0, 0, 0, 0}//OBJECT8
    };

    public int[][] bSymbolPayCombinations = {
        new int[]{0, 0, 0, 0},//WILD
        new int[]{0, 0, 0, 0},//OBJECT1
        new int[]{0, 0, 0, 0},//OBJECT2
        new int[]{0, 0, 0, 0},//OBJECT3
        new int[]{0, 0, 0, 0},//OBJECT4
        new int[]{0, 0, 0, 0},//OBJECT5
        new int[]{0, 0, 0, 0},//OBJECT6
        new int[]{0, 0, 0, 0},//OBJECT7
        new int[]{0, 0, 0, 0}//OBJECT8
    };

    public int[][] aSymbolPayCombinations = {
        new int[]{0, 0, 0, 0},//WILD
        new int[]{0, 0, 0, 0},//OBJECT1
        new int[]{0, 0, 0, 0},//OBJECT2
        new int[]{0, 0, 0, 0},//OBJECT3
        new int[]{0, 0, 0, 0},//OBJECT4
        new int[]{0, 0, 0, 0},//OBJECT5
        new int[]{0, 0, 0, 0},//OBJECT6
        new int[]{0, 0, 0, 0},//OBJECT7
        new int[]{0, 0, 0, 0}//OBJECT8
    };

    /// <summary>
    /// Per-symbol, per-length results of CalcuateLinePay: hits per line bet, and that figure times
    /// the pay, which is the share of the stake returned by that combination.
    /// </summary>
    public double[,] symbolPayWinProbability = new double[9, 4];
    public double[,] bSymbolPayWinProbability = new double[9, 4];
    public double[,] aSymbolPayWinProbability = new double[9, 4];
    public double[,] symbolPayReturnProbability = new double[9, 4];
    public double[,] bSymbolPayReturnProbability = new double[9, 4];
    public double[,] aSymbolPayReturnProbability = new double[9, 4];

    /// <summary>
    /// Sums of the tables above across the four lengths of each symbol. CalcuateLinePay adds into
    /// them, so they start from zero only on a new instance.
    /// </summary>
    public double[] symbolReturnRate = new double[9];
    public double[] bSymbolReturnRate = new double[9];
    public double[] aSymbolReturnRate = new double[9];
    public double[] symbolWinRate = new double[9];
    public double[] bSymbolWinRate = new double[9];
    public double[] aSymbolWinRate = new double[9];

    /// <summary>
    /// Line totals over all nine symbols; totalLineReturnRate is the line share of the game return
    /// rate.
    /// </summary>
    public double totalLineWinRate;
    public double bTotalLineWinRate;
    public double aTotalLineWinRate;
    public double totalLineReturnRate;
    public double bTotalLineReturnRate;
    public double aTotalLineReturnRate;

    /// <summary>
    /// Bonus figures: the win rate is bonus games per spin, and the return rate is bonus credits
    /// per line bet.
    /// </summary>
    public double totalBonusWinRate;
    public double bTotalBonusWinRate;
    public double aTotalBonusWinRate;
    public double totalBonusReturnRate;
    public double bTotalBonusReturnRate;
    public double aTotalBonusReturnRate;
    public int bonusGameTotalCnt;
    public int bBonusGameTotalCnt;
    public int aBonusGameTotalCnt;
    public int totalBonusWinCredits;
    public int bTotalBonusWinCredits;
    public int aTotalBonusWinCredits;

    /// <summary>
    /// Free-spin figures, computed the same way as the bonus ones: games per spin and credits per
    /// line bet.
    /// </summary>
    public double totalFreespinWinRate;
    public double bTotalFreespinWinRate;
    public double aTotalFreespinWinRate;
    public int totalFreeSpinWinCredits;
    public int bTotalFreeSpinWinCredits;
    public int aTotalFreeSpinWinCredits;
    public double totalFreespinReturnRate;
    public double bTotalFreespinReturnRate;
    public double aTotalFreespinReturnRate;
    /// <summary>
    /// Free-spin symbols collected across spins. Five start a free-spin game and the remainder is
    /// kept, so a total of 7 leaves 2 after the trigger. RunSimulator also reads it when it stands
    /// at 4.
    /// </summary>
    public int freeSpinSymbolTotalCnt;
    public int freeSpinGameTotalCnt;
    public int bFreeSpinGameTotalCnt;
    public int aFreeSpinGameTotalCnt;

    /// <summary>
    /// Sum of the line, bonus and free-spin return rates, overall and for each level-up part.
    /// </summary>
    public double totalGameReturnRate;
    public double bTotalGameReturnRate;
    public double aTotalGameReturnRate;

    /// <summary>
    /// Writers shared by all instances. Run opens them before creating any Simulator and closes
    /// them after the last one; RunSimulator writes through them, so it relies on Run having opened
    /// the ones for its mode.
    /// </summary>
    static FileStream fileStream;
    static FileStream fileStream_Total;
    static FileStream fileStream_Before;
    static FileStream fileStream_After;
    static StreamWriter streamWriter;
    static StreamWriter streamWriter_Total;
    static StreamWriter streamWriter_Before;
    static StreamWriter streamWriter_After;

    /// <summary>
    /// Sets the static mode, opens the output files, runs the simulators and closes the files. Rate
    /// appends one summary from a single simulator to the existing file. Detail recreates three CSV
    /// files, writes their headers, then adds one row per file from each of 1000 independent
    /// sessions, giving 1001 lines per file.
    /// </summary>
    public static void Run(SimulatorMode mode)
    {
        simulatorMode = mode;
        //Write File
        if (simulatorMode == SimulatorMode.Rate)
        {
            string fileName = "D:\\cyretec_temp\\Result\\ResultLists.txt";
            // Append keeps earlier summaries; each call adds one more timestamped block.
            fileStream = new FileStream(ResultFile(fileName), FileMode.Append);
            streamWriter = new StreamWriter(fileStream);

            for (int i = 0; i < 1; i++)
            {
                Simulator simulator = new Simulator();
                simulator.RunSimulator();
            }

            //close File
            streamWriter.Close();
            fileStream.Close();
        }
        else if (simulatorMode == SimulatorMode.Detail)
        {
            string fileName_Total = "D:\\cyretec_temp\\Result\\ResultLists_Total.txt";
            string fileName_Before = "D:\\cyretec_temp\\Result\\ResultLists_Before.txt";
            string fileName_After = "D:\\cyretec_temp\\Result\\ResultLists_After.txt";
            // Create truncates, so each Detail run replaces the previous CSV files.
            fileStream_Total = new FileStream(ResultFile(fileName_Total), FileMode.Create);
            fileStream_Before = new FileStream(ResultFile(fileName_Before), FileMode.Create);
            fileStream_After = new FileStream(ResultFile(fileName_After), FileMode.Create);
            streamWriter_Total = new StreamWriter(fileStream_Total);
            streamWriter_Before = new StreamWriter(fileStream_Before);
            streamWriter_After = new StreamWriter(fileStream_After);

            // The column order must match the concatenation in RunSimulator's Detail write.
            streamWriter_Total.WriteLine("RunTimes,SpinedCredits,LevelUp,MaxCredits,MaxCount,GameRate,LineRate,BonusTimes,BonusCredits,FreeSpinTimes,FreeSpinCredits,NoWinTimes,NoWinRate,SmallWinTimes,SmallWinRate,NormalWinTimes,NormalWinRate,BigWinTimes,BigWinRate,HugeWinTimes,HugeWinRate");
            streamWriter_Before.WriteLine("RunTimes,SpinedCredits,GameRate,LineRate,BonusTimes,BonusCredits,FreeSpinTimes,FreeSpinCredits,NoWinTimes,NoWinRate,SmallWinTimes,SmallWinRate,NormalWinTimes,NormalWinRate,BigWinTimes,BigWinRate,HugeWinTimes,HugeWinRate");
            streamWriter_After.WriteLine("RunTimes,SpinedCredits,GameRate,LineRate,BonusTimes,BonusCredits,FreeSpinTimes,FreeSpinCredits,NoWinTimes,NoWinRate,SmallWinTimes,SmallWinRate,NormalWinTimes,NormalWinRate,BigWinTimes,BigWinRate,HugeWinTimes,HugeWinRate");

            // Each session starts from a fresh instance, so balance, level-up state and all
            // tallies begin at their field initialisers.
            for (int i = 0; i < 1000; i++)
            {
                Simulator simulator = new Simulator();
                simulator.RunSimulator();
            }

            //close File
            streamWriter_Total.Close();
            streamWriter_Before.Close();
            streamWriter_After.Close();
            fileStream_Total.Close();
            fileStream_Before.Close();
            fileStream_After.Close();
        }
    }

    /// <summary>
    /// The writer's Windows result path as is; on other systems the same folders under the game's data folder.
    /// </summary>
    static string ResultFile(string fileName)
    {
        // A backslash separator means Windows, where the absolute path is used unchanged.
        if (Path.DirectorySeparatorChar == '\\')
        {
            return fileName;
        }
        // Substring(3) drops a three-character drive prefix such as "D:\"; the rest becomes a
        // relative path with forward slashes.
        string path = Path.Combine(UnityEngine.Application.persistentDataPath, fileName.Substring(3).Replace('\\', '/'));
        // The folder may not yet exist under the data path, and the FileStream opened in Run needs
        // it.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        return path;
    }

    /// <summary>
    /// Plays one simulation, turns its tallies into rates and writes its report. Rate mode plays
    /// exactly runCnt spins with no balance. Detail mode plays from the starting balance until the
    /// balance falls below one spin's cost or runCnt spins are reached, switching settings at
    /// level-up. Afterwards each spin's base-game win is classified against multiples of the total
    /// bet.
    /// </summary>
    public void RunSimulator()
    {
        //execute from result
        if (simulatorMode == SimulatorMode.Rate)
        {
            for (int i = 0; i < runCnt; i++)
            {
                simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80);
                // One symbol short of the five that start free spins: two times in three (Range(0,
                // 3) returns 0, 1 or 2) the spin uses the NFS setting instead.
                if (freeSpinSymbolTotalCnt == 4)
                {
                    if (!Random.Range(0, 3).Equals(0))
                    {
                        simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80NFS);
                    }
                }
                StartSpin(simulatorSlots, bet, playLines, false, i);
            }
        }
        //execute from total credits
        else if (simulatorMode == SimulatorMode.Detail)
        {
            // runCount doubles as the spin index passed to StartSpin, so eachSpinResult is filled
            // from 0 upward.
            runCount = 0;
            while (runCount < runCnt)
            {
                // Checked before the spin is paid for, so the maximum is a balance between spins.
                if (totalCurrentCredits > maxTotalCurrentCredits)
                {
                    maxTotalCurrentCredits = totalCurrentCredits;
                    indexOfMaxTotalCurrentCredits = runCount;
                }

                // 30 is the cost of one spin at bet 1 and 30 lines; a lower balance ends the
                // session.
                if (totalCurrentCredits >= 30)
                {
                    if (isLevelUp)
                    {
                        simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate80);
                        // Same two-in-three switch as in Rate mode, applied to whichever setting
                        // is current.
                        if (freeSpinSymbolTotalCnt == 4)
                        {
                            if (!Random.Range(0, 3).Equals(0))
                            {
                                simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate80NFS);
                            }
                        }
                    }
                    else
                    {
                        // Before level-up, the Rate200 settings are used while fewer than
                        // levelUpExpValue credits have been staked.
                        if (totalSpinedCredits < levelUpExpValue)
                        {
                            simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate200);
                            if (freeSpinSymbolTotalCnt == 4)
                            {
                                if (!Random.Range(0, 3).Equals(0))
                                {
                                    simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate200NFS);
                                }
                            }
                        }
                        else
                        {
                            // The first spin that sees 1800 credits staked takes this branch. With
                            // bet 1 and 30 lines that is the 61st spin (runCount 60); every later
                            // spin takes the isLevelUp branch.
                            isLevelUp = true;
                            simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate80);
                            if (freeSpinSymbolTotalCnt == 4)
                            {
                                if (!Random.Range(0, 3).Equals(0))
                                {
                                    simulatorSlots = new Slots(SlotsConstants.ReturnRateEnum.Rate80NFS);
                                }
                            }
                            levelUpCurrentCredits = totalCurrentCredits;
                        }
                    }

                    // The stake is taken before the spin; StartSpin adds all wins back to the same
                    // balance, including free-spin and bonus credits.
                    totalCurrentCredits = totalCurrentCredits - 30;
                    StartSpin(simulatorSlots, bet, playLines, false, runCount);
                    // Recomputed from the spin count rather than summed; for example, after
                    // runCount 59 it is 1 × 30 × 60 = 1800.
                    totalSpinedCredits = bet * playLines * (runCount + 1);
                }
                else
                {
                    break;
                }
                runCount++;
            }

            // Spins before level-up are derived from the threshold, 1800 / 1 / 30 = 60, which
            // matches the spin at which isLevelUp flips. A session of 100 spins gives 60 before
            // and 40 after, with spinAmt 3000, bSpinAmt 1800 and aSpinAmt 1200.
            bRunCount = levelUpExpValue / bet / playLines;
            aRunCount = runCount - bRunCount;
            bTotalSpinedCredits = levelUpExpValue;
            aTotalSpinedCredits = totalSpinedCredits - bTotalSpinedCredits;
            spinAmt = runCount * playLines * bet;
            bSpinAmt = bRunCount * playLines * bet;
            aSpinAmt = aRunCount * playLines * bet;
        }


        //Calculate RTP
        calculateTotalGameReturnRate();

        //Count Result
        int noWinGameCount = 0;
        int smallWinGameCount = 0;
        int normalWinGameCount = 0;
        int bigWinGameCount = 0;
        int hugeWinGameCount = 0;

        int bNoWinGameCount = 0;
        int bSmallWinGameCount = 0;
        int bNormalWinGameCount = 0;
        int bBigWinGameCount = 0;
        int bHugeWinGameCount = 0;

        int aNoWinGameCount = 0;
        int aSmallWinGameCount = 0;
        int aNormalWinGameCount = 0;
        int aBigWinGameCount = 0;
        int aHugeWinGameCount = 0;

        // Classes by one spin's base-game credits against the total bet of 30: 0 is no win, up to
        // 30 small, up to 150 normal, up to 300 big, above 300 huge. A spin winning 120 is normal;
        // one winning 300 is big.
        if (simulatorMode == SimulatorMode.Rate)
        {
            for (int i = 0; i < runCnt; i++)
            {
                if (eachSpinResult[i] == 0)
                {
                    noWinGameCount++;
                }
                else if (eachSpinResult[i] <= 1 * playLines * bet)
                {
                    smallWinGameCount++;
                }
                else if (eachSpinResult[i] <= 5 * playLines * bet)
                {
                    normalWinGameCount++;
                }
                else if (eachSpinResult[i] <= 10 * playLines * bet)
                {
                    bigWinGameCount++;
                }
                else if (eachSpinResult[i] > 10 * playLines * bet)
                {
                    hugeWinGameCount++;
                }

            }
        }
        else if (simulatorMode == SimulatorMode.Detail)
        {
            // Only the spins actually played are counted; indices below bRunCount were played
            // before level-up.
            for (int i = 0; i < runCount; i++)
            {
                if (eachSpinResult[i] == 0)
                {
                    noWinGameCount++;
                    if (i < bRunCount)
                    {
                        bNoWinGameCount++;
                    }
                    else
                    {
                        aNoWinGameCount++;
                    }
                }
                else if (eachSpinResult[i] <= 1 * playLines * bet)
                {
                    smallWinGameCount++;
                    if (i < bRunCount)
                    {
                        bSmallWinGameCount++;
                    }
                    else
                    {
                        aSmallWinGameCount++;
                    }
                }
                else if (eachSpinResult[i] <= 5 * playLines * bet)
                {
                    normalWinGameCount++;
                    if (i < bRunCount)
                    {
                        bNormalWinGameCount++;
                    }
                    else
                    {
                        aNormalWinGameCount++;
                    }
                }
                else if (eachSpinResult[i] <=  10 * playLines * bet)
                {
                    bigWinGameCount++;
                    if (i < bRunCount)
                    {
                        bBigWinGameCount++;
                    }
                    else
                    {
                        aBigWinGameCount++;
                    }
                }
                else if (eachSpinResult[i] > 10 * playLines * bet)
                {
                    hugeWinGameCount++;
                    if (i < bRunCount)
                    {
                        bHugeWinGameCount++;
                    }
                    else
                    {
                        aHugeWinGameCount++;
                    }
                }

            }
        }




        //Write File
        if (simulatorMode == SimulatorMode.Rate)
        {
            // Human-readable block. The thresholds in the labels are fixed text for bet 1 and 30
            // lines and do not follow changes to bet or playLines.
            streamWriter.WriteLine(System.DateTime.Now.ToString());
            streamWriter.WriteLine("Total run times: " + runCnt);
            streamWriter.WriteLine("Total line return rate: " + totalLineReturnRate * 100 + "%");
            streamWriter.WriteLine("Total bonus times:" + bonusGameTotalCnt
                + ", credits: " + totalBonusWinCredits
                + ", rate: " + totalBonusReturnRate * 100 + "%");
            streamWriter.WriteLine("Total free spin times: " + freeSpinGameTotalCnt
                + ", rate: " + totalFreespinReturnRate * 100 + "%");

            streamWriter.WriteLine("Total game return rate: " + totalGameReturnRate * 100 + "%");
            // Shares are taken over runCnt, the number of spins played in Rate mode.
            streamWriter.WriteLine("total no-win(0) times: " + noWinGameCount + ", the rate is " + ((double)noWinGameCount / (double)runCnt * 100) + "%");
            streamWriter.WriteLine("total small-win(<=30) times: " + smallWinGameCount + ", the rate is " + ((double)smallWinGameCount / (double)runCnt * 100) + "%");
            streamWriter.WriteLine("total normal-win(<=150) times: " + normalWinGameCount + ", the rate is " + ((double)normalWinGameCount / (double)runCnt * 100) + "%");
            streamWriter.WriteLine("total big-win(<=300) times: " + bigWinGameCount + ", the rate is " + ((double)bigWinGameCount / (double)runCnt * 100) + "%");
            streamWriter.WriteLine("total huge-win(>300) times: " + hugeWinGameCount + ", the rate is " + ((double)hugeWinGameCount / (double)runCnt * 100) + "%");
            streamWriter.WriteLine(String.Empty);
        }
        else if (simulatorMode == SimulatorMode.Detail)
        {
            // One row per session, in the header's column order. Rates are written as percentages
            // with a % sign, and every row ends with a comma.
            streamWriter_Total.WriteLine(runCount + "," + totalSpinedCredits + "," + levelUpCurrentCredits + "," + maxTotalCurrentCredits + "," + indexOfMaxTotalCurrentCredits
                + "," + totalGameReturnRate * 100 + "%" + "," + totalLineReturnRate * 100 + "%"
                + "," + bonusGameTotalCnt + "," + totalBonusWinCredits + "," + freeSpinGameTotalCnt + "," + totalFreeSpinWinCredits
                + "," + noWinGameCount + "," + (double)noWinGameCount / (double)runCount * 100 + "%"
                + "," + smallWinGameCount + "," + (double)smallWinGameCount / (double)runCount * 100 + "%"
                + "," + normalWinGameCount + "," + (double)normalWinGameCount / (double)runCount * 100 + "%"
                + "," + bigWinGameCount + "," + (double)bigWinGameCount / (double)runCount * 100 + "%"
                + "," + hugeWinGameCount + "," + (double)hugeWinGameCount / (double)runCount * 100 + "%" + ",");

            // The before and after rows divide their class counts by bRunCount and aRunCount, so
            // each share is relative to its own part of the session.
            streamWriter_Before.WriteLine(bRunCount + "," + bTotalSpinedCredits + "," + bTotalGameReturnRate * 100 + "%" + "," + bTotalLineReturnRate * 100 + "%"
                + "," + bBonusGameTotalCnt + "," + bTotalBonusWinCredits + "," + bFreeSpinGameTotalCnt + "," + bTotalFreeSpinWinCredits
                + "," + bNoWinGameCount + "," + (double)bNoWinGameCount / (double)bRunCount * 100 + "%"
                + "," + bSmallWinGameCount + "," + (double)bSmallWinGameCount / (double)bRunCount * 100 + "%"
                + "," + bNormalWinGameCount + "," + (double)bNormalWinGameCount / (double)bRunCount * 100 + "%"
                + "," + bBigWinGameCount + "," + (double)bBigWinGameCount / (double)bRunCount * 100 + "%"
                + "," + bHugeWinGameCount + "," + (double)bHugeWinGameCount / (double)bRunCount * 100 + "%" + ",");

            streamWriter_After.WriteLine(aRunCount + "," + aTotalSpinedCredits + "," + aTotalGameReturnRate * 100 + "%" + "," + aTotalLineReturnRate * 100 + "%"
                + "," + aBonusGameTotalCnt + "," + aTotalBonusWinCredits + "," + aFreeSpinGameTotalCnt + "," + aTotalFreeSpinWinCredits
                + "," + aNoWinGameCount + "," + (double)aNoWinGameCount / (double)aRunCount * 100 + "%"
                + "," + aSmallWinGameCount + "," + (double)aSmallWinGameCount / (double)aRunCount * 100 + "%"
                + "," + aNormalWinGameCount + "," + (double)aNormalWinGameCount / (double)aRunCount * 100 + "%"
                + "," + aBigWinGameCount + "," + (double)aBigWinGameCount / (double)aRunCount * 100 + "%"
                + "," + aHugeWinGameCount + "," + (double)aHugeWinGameCount / (double)aRunCount * 100 + "%" + ",");
        }
    }

    /// <summary>
    /// Plays one spin and everything it triggers, recursively. Base spins have isFreeSpin false and
    /// no lastBonusResult; bonus spins pass the bonus result to Slots.Spin; free spins pass
    /// isFreeSpin true. Base and bonus spins can start free spins, and base and free spins can
    /// start a bonus. runSequence ties every nested spin to the paid spin that started it.
    /// </summary>
    public void StartSpin(Slots slots, int bet, int playLines, bool isFreeSpin, int runSequence, BonusResult lastBonusResult = null)
    {
        resultPaylines = slots.Spin(playLines, lastBonusResult);

        //calculate wincoins
        int tempWinCoins = 0;
        for (int pay = 0; pay < resultPaylines.Length; ++pay)
        {
            tempWinCoins += resultPaylines[pay].winCoins;
            // Only base-game lines feed the per-symbol hit tables; free-spin and bonus lines reach
            // the credit totals below but not CalcuateLinePay.
            if (!isFreeSpin && lastBonusResult == null && resultPaylines[pay].isWin)
            {
                int winCoins = resultPaylines[pay].winCoins;
                int winCnt = 0;
                // The number of paying positions on the line decides which pay column applies.
                for (int symbolCnt = 0; symbolCnt < 5; symbolCnt++)
                {
                    if (resultPaylines[pay].symbols[symbolCnt].iSPaySymbol)
                    {
                        winCnt++;
                    }
                }
                // A hit is recorded under a symbol whose pay for that length equals the line's
                // credits and which sits on the line. A line paying 300 with five paying positions
                // and an OBJECT3 on it goes to row 3, column 0. Five of a kind searches every
                // position for the symbol; lines whose credits equal no table entry are not
                // counted.
                if (winCnt == 5)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        for (int j = 0; j < 1; j++)
                        {
                            if (winCoins == symbolPayRate[i][j] && resultPaylines[pay].symbols.Any(s => (int)s.symbol == i))
                            {
                                symbolPayCombinations[i][j]++;
                                if (isLevelUp)
                                {
                                    aSymbolPayCombinations[i][j]++;
                                }
                                else
                                {
                                    bSymbolPayCombinations[i][j]++;
                                }

                                // The inner loop has a single pass, so this break leaves only that
                                // loop; the outer loop still checks the later rows.
                                break;
                            }
                        }
                    }
                }
                if (winCnt == 4)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        for (int j = 1; j < 2; j++)
                        {
                            if (winCoins == symbolPayRate[i][j])
                            {
                                // For four of a kind only the first four positions are searched
                                // for the symbol; three and two of a kind narrow this to three and
                                // two positions.
                                if ((int)resultPaylines[pay].symbols[0].symbol == i || (int)resultPaylines[pay].symbols[1].symbol == i || (int)resultPaylines[pay].symbols[2].symbol == i || (int)resultPaylines[pay].symbols[3].symbol == i)
                                {
                                    symbolPayCombinations[i][j]++;
                                    if (isLevelUp)
                                    {
                                        aSymbolPayCombinations[i][j]++;
                                    }
                                    else
                                    {
                                        bSymbolPayCombinations[i][j]++;
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
                if (winCnt == 3)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        for (int j = 2; j < 3; j++)
                        {
                            if (winCoins == symbolPayRate[i][j])
                            {
                                if ((int)resultPaylines[pay].symbols[0].symbol == i || (int)resultPaylines[pay].symbols[1].symbol == i || (int)resultPaylines[pay].symbols[2].symbol == i)
                                {
                                    symbolPayCombinations[i][j]++;
                                    if (isLevelUp)
                                    {
                                        aSymbolPayCombinations[i][j]++;
                                    }
                                    else
                                    {
                                        bSymbolPayCombinations[i][j]++;
                                    }

                                    break;
                                }
                            }
                        }
                    }
                }
                if (winCnt == 2)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        for (int j = 3; j < 4; j++)
                        {
                            if (winCoins == symbolPayRate[i][j])
                            {
                                if ((int)resultPaylines[pay].symbols[0].symbol == i || (int)resultPaylines[pay].symbols[1].symbol == i)
                                {
                                    symbolPayCombinations[i][j]++;
                                    if (isLevelUp)
                                    {
                                        aSymbolPayCombinations[i][j]++;
                                    }
                                    else
                                    {
                                        bSymbolPayCombinations[i][j]++;
                                    }

                                    // Ends the row search too, or a WILD + OBJECT1/OBJECT2 pair (2 credits) is tallied under both rows.
                                    i = 9;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        // Checked in this order, so a free spin played with a bonus result counts as free spin.
        // Only a plain base spin is stored per spin number.
        if (isFreeSpin)
        {
            totalFreeSpinWinCredits += tempWinCoins;
            if (isLevelUp)
            {
                aTotalFreeSpinWinCredits += tempWinCoins;
            }
            else
            {
                bTotalFreeSpinWinCredits += tempWinCoins;
            }
        }
        else if (lastBonusResult != null)
        {
            totalBonusWinCredits += tempWinCoins;
            if (isLevelUp)
            {
                aTotalBonusWinCredits += tempWinCoins;
            }
            else
            {
                bTotalBonusWinCredits += tempWinCoins;
            }
        }
        else
        {
            //pure spin result
            eachSpinResult[runSequence] += tempWinCoins;
        }
        // Every credit won, from any kind of spin, goes back to the balance a Detail session
        // spends from.
        totalCurrentCredits += tempWinCoins;

        //After finishing line slot , calculate bonus and freespin

        //bonus
        if (lastBonusResult == null)
        {
            // Checked on base spins and free spins only; a spin already playing a bonus never
            // starts another.
            BonusResult bonusSymbol = slots.GetBonusSymbol();
            if (bonusSymbol != null)
            {
                bonusGameTotalCnt++;
                if (isLevelUp)
                {
                    aBonusGameTotalCnt++;
                }
                else
                {
                    bBonusGameTotalCnt++;
                }
                // Only under the two BESTFRIENDS settings is the bonus played out as five spins
                // carrying the bonus result. Under other settings it is only counted, and
                // calculateBonusPay prices it at bonusGameAverageReturn.
                if (slots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80) || slots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80NFS))
                {
                    bonusSpinTimes = 5;
                    // Assigning the parameter makes the free spins and the loop at the end of this
                    // call pass the bonus result on.
                    lastBonusResult = bonusSymbol;
                }
            }
        }

        //freespin
        FreeSpinResult freeSpinSymbol = slots.GetFreeSpinSymbol();
        // Free spins do not collect free-spin symbols, so a free spin never starts another
        // free-spin game.
        if (freeSpinSymbol != null && !isFreeSpin)
        {
            freeSpinSymbolTotalCnt += freeSpinSymbol.freeSpinSymbolCnt;
            // For example, holding 3 and landing 2 reaches 5, starts one free-spin game and leaves
            // 0.
            if (freeSpinSymbolTotalCnt >= 5)
            {
                freeSpinSymbolTotalCnt -= 5;
                freeSpinGameTotalCnt++;
                if (isLevelUp)
                {
                    aFreeSpinGameTotalCnt++;
                }
                else
                {
                    bFreeSpinGameTotalCnt++;
                }
                // Ten free spins. While bonusSpinTimes is above zero, a free spin also decrements
                // it and passes this call's bonus result on, so pending bonus spins are played
                // inside the free spins.
                for (int i = 0; i < 10; i++)
                {
                    if (bonusSpinTimes > 0)
                    {
                        bonusSpinTimes--;
                        StartSpin(slots, bet, playLines, true, runSequence, lastBonusResult);
                    }
                    else
                    {
                        StartSpin(slots, bet, playLines, true, runSequence);
                    }
                }
                isFreeSpin = false;
            }
        }

        // Remaining bonus spins are played as non-free spins with the bonus result; this loop is
        // skipped inside free spins. Because bonusSpinTimes is shared, a nested bonus spin that
        // reaches this loop drains the rest itself, and this loop then ends.
        while (bonusSpinTimes > 0 && !isFreeSpin)
        {
            bonusSpinTimes--;
            StartSpin(slots, bet, playLines, false, runSequence, lastBonusResult);
        }
    }



    /// <summary>
    /// Fills the line, bonus and free-spin rates, then sums them into the game return rate for the
    /// whole run and for both level-up parts; the three parts must be computed before the sums.
    /// </summary>
    public void calculateTotalGameReturnRate()
    {
        CalcuateLinePay();
        calculateBonusPay();
        calculateFreeSpinPay();
        totalGameReturnRate = totalLineReturnRate + totalFreespinReturnRate + totalBonusReturnRate;
        bTotalGameReturnRate = bTotalLineReturnRate + bTotalFreespinReturnRate + bTotalBonusReturnRate;
        aTotalGameReturnRate = aTotalLineReturnRate + aTotalFreespinReturnRate + aTotalBonusReturnRate;
    }

    /// <summary>
    /// Turns hit counts into rates per line bet: probability = hits / spinAmt and return =
    /// probability × pay. For example, 3000 five-WILD hits over 30,000,000 line bets give 0.0001,
    /// times 1000 credits = 0.1, a 10% share. Results are added into the running fields, so they
    /// are correct only when this runs once on a new instance.
    /// </summary>
    public void CalcuateLinePay()
    {
        // Nine paying symbols and four lengths; bonus and scatter have no pay rows.
        int symbolLength = 9;
        int comCnt = 4;
        for (int symbolCnt = 0; symbolCnt < symbolLength; symbolCnt++)
        {
            for (int symbolComCnt = 0; symbolComCnt < comCnt; symbolComCnt++)
            {
                symbolPayWinProbability[symbolCnt, symbolComCnt] = (double)symbolPayCombinations[symbolCnt][symbolComCnt] / (double)spinAmt;
                bSymbolPayWinProbability[symbolCnt, symbolComCnt] = (double)bSymbolPayCombinations[symbolCnt][symbolComCnt] / (double)bSpinAmt;
                aSymbolPayWinProbability[symbolCnt, symbolComCnt] = (double)aSymbolPayCombinations[symbolCnt][symbolComCnt] / (double)aSpinAmt;

                symbolPayReturnProbability[symbolCnt, symbolComCnt] = symbolPayWinProbability[symbolCnt, symbolComCnt] * (double)symbolPayRate[symbolCnt][symbolComCnt];
                bSymbolPayReturnProbability[symbolCnt, symbolComCnt] = bSymbolPayWinProbability[symbolCnt, symbolComCnt] * (double)symbolPayRate[symbolCnt][symbolComCnt];
                aSymbolPayReturnProbability[symbolCnt, symbolComCnt] = aSymbolPayWinProbability[symbolCnt, symbolComCnt] * (double)symbolPayRate[symbolCnt][symbolComCnt];

                symbolWinRate[symbolCnt] += symbolPayWinProbability[symbolCnt, symbolComCnt];
                bSymbolWinRate[symbolCnt] += bSymbolPayWinProbability[symbolCnt, symbolComCnt];
                aSymbolWinRate[symbolCnt] += aSymbolPayWinProbability[symbolCnt, symbolComCnt];

                symbolReturnRate[symbolCnt] += symbolPayReturnProbability[symbolCnt, symbolComCnt];
                bSymbolReturnRate[symbolCnt] += bSymbolPayReturnProbability[symbolCnt, symbolComCnt];
                aSymbolReturnRate[symbolCnt] += aSymbolPayReturnProbability[symbolCnt, symbolComCnt];
            }
            totalLineWinRate += symbolWinRate[symbolCnt];
            bTotalLineWinRate += bSymbolWinRate[symbolCnt];
            aTotalLineWinRate += aSymbolWinRate[symbolCnt];
            totalLineReturnRate += symbolReturnRate[symbolCnt];
            bTotalLineReturnRate += bSymbolReturnRate[symbolCnt];
            aTotalLineReturnRate += aSymbolReturnRate[symbolCnt];
        }
    }

    /// <summary>
    /// Bonus games per spin and bonus credits per line bet. Under settings other than the two
    /// BESTFRIENDS ones, the credits tallied during spins are replaced by count ×
    /// bonusGameAverageReturn. The setting is read from the last spin's engine.
    /// </summary>
    public void calculateBonusPay()
    {
        totalBonusWinRate = (double)bonusGameTotalCnt / (double)runCount;
        bTotalBonusWinRate = (double)bBonusGameTotalCnt / (double)bRunCount;
        aTotalBonusWinRate = (double)aBonusGameTotalCnt / (double)aRunCount;
        if (!(simulatorSlots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80) || simulatorSlots.GetReturnRate().Equals(SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80NFS)))
        {
            totalBonusWinCredits = bonusGameTotalCnt * bonusGameAverageReturn;
            bTotalBonusWinCredits = bBonusGameTotalCnt * bonusGameAverageReturn;
            aTotalBonusWinCredits = aBonusGameTotalCnt * bonusGameAverageReturn;
        }
        totalBonusReturnRate = (double)totalBonusWinCredits / (double)spinAmt;
        bTotalBonusReturnRate = (double)bTotalBonusWinCredits / (double)bSpinAmt;
        aTotalBonusReturnRate = (double)aTotalBonusWinCredits / (double)aSpinAmt;
    }

    /// <summary>
    /// Free-spin games per spin and free-spin credits per line bet; for example, 60,000 credits
    /// over 30,000,000 line bets is 0.002, or 0.2%.
    /// </summary>
    public void calculateFreeSpinPay()
    {
        totalFreespinWinRate = (double)freeSpinGameTotalCnt / (double)runCount;
        bTotalFreespinWinRate = (double)bFreeSpinGameTotalCnt / (double)bRunCount;
        aTotalFreespinWinRate = (double)aFreeSpinGameTotalCnt / (double)aRunCount;

        totalFreespinReturnRate = (double)totalFreeSpinWinCredits / (double)spinAmt;
        bTotalFreespinReturnRate = (double)bTotalFreeSpinWinCredits / (double)bSpinAmt;
        aTotalFreespinReturnRate = (double)aTotalFreeSpinWinCredits / (double)aSpinAmt;
    }
    /// <summary>
    /// Starts enumerating one reel column, with its first row at its minimum and 32 symbols to
    /// place. CreateReel calls it for each following reel once the previous reel is complete.
    /// </summary>
    private void CreateTable(int index)
    {
        int J = 32;
        ContainsTable[0, index] = ContainsTableMin[0, index];
        CreateReel(J, 0, index);
    }

    /// <summary>
    /// Depth-first search over the symbol counts of one reel. For each allowed count of row
    /// index_X, it resets the next row to its minimum and searches with what is left of J. At row 9
    /// the scatter row takes the remainder; if that fits its maximum the reel is complete, and reel
    /// 4 records the whole table while other reels start the next one.
    /// </summary>
    private void CreateReel(int J, int index_X, int index_Y)
    {
        // A count must fit within the remaining J and stay at or below its maximum.
        while(ContainsTable[index_X,index_Y] <= J && ContainsTable[index_X,index_Y] <= ContainsTableMax[index_X,index_Y])
        {
            int backJ = J - ContainsTable[index_X, index_Y];
            if (index_X < 9)
            {
                ContainsTable[index_X+1, index_Y] = ContainsTableMin[index_X+1, index_Y];
                CreateReel(backJ, index_X+1, index_Y);
            }
            else
            {
                // The last row is not searched but receives exactly what is left; with 3 symbols
                // left and 2 on the bonus row, the scatter row gets 1.
                ContainsTable[index_X + 1, index_Y] = J - ContainsTable[index_X, index_Y];
                if (ContainsTable[index_X + 1, index_Y] <= ContainsTableMax[index_X + 1, index_Y])
                {
                    if (index_Y == 4)
                    {
                        PrintToString();
                    }
                    else
                    {
                        CreateTable(index_Y + 1);
                    }
                }  
            }
            // Deeper rows left over from this pass are reset to their minimums before the next
            // pass uses them.
            ContainsTable[index_X,index_Y]++;
        }
    }

    /// <summary>
    /// Writes the 11×5 reel distribution from SlotsConstants as initialiser-style rows followed by
    /// the symbol name. streamWriter_Total must be open, and Run opens it only in Detail mode.
    /// </summary>
    private void PrintReelDistribution()
    {
        for (int i = 0; i < 11; i++)
        {
            string tempStr = string.Empty;
            for (int j = 0; j < 5; j++)
            {
                tempStr += SlotsConstants.MIDDLE_RETURN_REEL_DISTRIBUTION[i, j] + ",";
            }
            tempStr = "{" + tempStr + "} ";
            switch (i)
            {
                case 0:
                    tempStr += "//wild";
                    break;
                case 1:
                    tempStr += "//object1";
                    break;
                case 2:
                    tempStr += "//object2";
                    break;
                case 3:
                    tempStr += "//object3";
                    break;
                case 4:
                    tempStr += "//object4";
                    break;
                case 5:
                    tempStr += "//object5";
                    break;
                case 6:
                    tempStr += "//object6";
                    break;
                case 7:
                    tempStr += "//object7";
                    break;
                case 8:
                    tempStr += "//object8";
                    break;
                case 9:
                    tempStr += "//bonus";
                    break;
                case 10:
                    tempStr += "//scatter";
                    break;
            }
            streamWriter_Total.WriteLine(tempStr);
        }
    }

    /// <summary>
    /// Flattens the current table row by row (all five reels of the wild first, then each object,
    /// bonus and scatter) into 55 comma-terminated numbers.
    /// </summary>
    private void PrintToString()
    {
        string tempStr = string.Empty;
        for (int i = 0; i < 11; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                tempStr += ContainsTable[i, j] + ",";
            }
        }

        ContainsTableList.Add(tempStr);
    }

    /// <summary>
    /// Returns the larger value; on a tie it returns b, which is the same value.
    /// </summary>
    private int GetMax(int a, int b)
    {
        if (a > b)
            return a;
        else
            return b;
    }

    /// <summary>
    /// Tests that every reel can hold exactly 32 symbols: a column's minimums must not exceed 32
    /// and its maximums must reach it. Reels are checked from last to first, and the first failing
    /// one is logged with its 1-based number. Column 0 passes, with minimums summing to 32 and
    /// maximums to 40.
    /// </summary>
    bool CheckTable()
    {
        for (int j=4; j>=0; j--)
        {
            int totalMin = 0;
            int totalMax = 0;
            for (int i = 0; i < 11; i++)
            {
                totalMin += ContainsTableMin[i, j];
                totalMax += ContainsTableMax[i, j];
            }
            if (totalMin > 32 || totalMax < 32)
            {
                UnityEngine.Debug.Log("The table is wrong, please check");
                UnityEngine.Debug.Log("Current Reel: " + (j + 1) + ", current totalMin: " + totalMin + ", current totalMax: " + totalMax);
                return false;
            }
        }
        return true;
    }
}
