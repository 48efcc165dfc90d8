/*
 * Runs a five-reel, 32-stop slot machine. InitReels picks a symbol table by return rate and builds
 * the reels. Spin then reshuffles the reels, takes three consecutive stops per reel around random
 * centers and evaluates every pay line. The visible 5x3 grid lives in display5x3Locations, indexed
 * [reel][row], and the pay-line, bonus and scatter scans all read it. InitReels must run before
 * any spin or scan, either through the rate constructor or directly after the parameterless one.
 * Spin results are cached in payLinesResult and announced through an optional callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Slots
{
	private Reel reel1;
	private Reel reel2;
	private Reel reel3;
	private Reel reel4;
	private Reel reel5;
	private bool isGetBonus;

	private PayLine[] payLinesResult;

	/// <summary>
	/// Static, so every Slots instance shares it, and each InitReels call overwrites it. Rows 0 to
	/// 4 are reels and columns 0 to 31 are stops holding integer symbol codes.
	/// </summary>
	private static int[,] RETURN_REEL_DISTRIBUTION_TABLE;

	/// <summary>
	/// Used when the parameterless constructor is used and SetReturnRate is not called before
	/// InitReels.
	/// </summary>
	private SlotsConstants.ReturnRateEnum returnRate = SlotsConstants.ReturnRateEnum.Rate200;

	/// <summary>
	/// Optional. GetSpinResult invokes it after payLinesResult is filled, so the handler can read
	/// results through GetPayLinesResult.
	/// </summary>
	private Action<Slots> onGetSpinResult;

	/// <summary>
	/// Visible grid indexed [reel][row]. After a spin, row 1 is the center stop and rows 0 and 2
	/// are its neighbours. It is null until InitReels runs.
	/// </summary>
	private SlotsConstants.Symbols[][] display5x3Locations;

	/// <summary>
	/// Builds a new 5x32 array on every read, with stop i of each reel at [reel][i]; writing into
	/// the returned arrays does not change the reels.
	/// </summary>
	public SlotsConstants.Symbols[][] AllReel5x32Locations
	{
		get
		{
			SlotsConstants.Symbols[][] array = new SlotsConstants.Symbols[][]
			{
				new SlotsConstants.Symbols[32],
				new SlotsConstants.Symbols[32],
				new SlotsConstants.Symbols[32],
				new SlotsConstants.Symbols[32],
				new SlotsConstants.Symbols[32]
			};
			for (int i = 0; i < 32; i++)
			{
				array[0][i] = reel1.GetSymbolByKey(i);
				array[1][i] = reel2.GetSymbolByKey(i);
				array[2][i] = reel3.GetSymbolByKey(i);
				array[3][i] = reel4.GetSymbolByKey(i);
				array[4][i] = reel5.GetSymbolByKey(i);
			}
			return array;
		}
	}

	public SlotsConstants.Symbols[][] Display5x3Locations
	{
		get
		{
			return display5x3Locations;
		}
	}

	/// <summary>
	/// Leaves the reels and the grid null. InitReels must be called before Spin, ShuffleReels or
	/// any grid scan, or those calls throw a NullReferenceException.
	/// </summary>
	public Slots()
	{
	}

	/// <summary>
	/// The rate is set first because InitReels chooses its table from returnRate.
	/// </summary>
	public Slots(SlotsConstants.ReturnRateEnum rate)
	{
		this.SetReturnRate(rate);
		this.InitReels();
	}

	public void SetGetSpinResultCallback(Action<Slots> onGetSpinResult)
	{
		this.onGetSpinResult = onGetSpinResult;
	}

	public SlotsConstants.ReturnRateEnum GetReturnRate()
	{
		return this.returnRate;
	}

	/// <summary>
	/// Only stores the rate; the reels keep their old table until InitReels is called again.
	/// </summary>
	public void SetReturnRate(SlotsConstants.ReturnRateEnum rate)
	{
		this.returnRate = rate;
	}

	public void InitReels()
	{
		// If the rate matches no branch, the static table keeps whatever an earlier InitReels call
		// stored. If no call has stored one, it stays null and the copy loops below throw.
		if (this.returnRate == SlotsConstants.ReturnRateEnum.Rate200)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_200;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_80;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.Rate200NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_200_NFS;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_80_NFS;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.MiddleReturnRate)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.MIDDLE_RETURN_REEL_DISTRIBUTION;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_200;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_200_NFS;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_80;
		}
		else if (this.returnRate == SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_BESTFRIENDS_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.BESTFRIENDS_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_BESTFRIENDS_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_JUNGLEFORAGER_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.JUNGLEFORAGER_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_JUNGLEFORAGER_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.DEEPOCEAN_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_DEEPOCEAN_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.DEEPOCEAN_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_DEEPOCEAN_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.PIRATES_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_PIRATES_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.PIRATES_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_PIRATES_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.DREAMFEAST_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_DREAMFEAST_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.DREAMFEAST_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_DREAMFEAST_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.MILLIONAIRES_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_MILLIONAIRES_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.MILLIONAIRES_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_MILLIONAIRES_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.BEACHVACATION_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_BEACHVACATION_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.BEACHVACATION_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_BEACHVACATION_80_NFS;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.HARDSHIP_Rate80)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_HARDSHIP_80;
		}
		else if(this.returnRate == SlotsConstants.ReturnRateEnum.HARDSHIP_Rate80NFS)
		{
			Slots.RETURN_REEL_DISTRIBUTION_TABLE = SlotsConstants.RETURN_REEL_DISTRIBUTION_HARDSHIP_80_NFS;
		}
		// Each loop copies one table row into one reel, casting each integer code to a symbol; for
		// example, TABLE[2, 5] becomes stop 5 of reel3.
		SlotsConstants.Symbols[] reel1Symbols = new SlotsConstants.Symbols[32];
		SlotsConstants.Symbols[] reel2Symbols = new SlotsConstants.Symbols[32];
		SlotsConstants.Symbols[] reel3Symbols = new SlotsConstants.Symbols[32];
		SlotsConstants.Symbols[] reel4Symbols = new SlotsConstants.Symbols[32];
		SlotsConstants.Symbols[] reel5Symbols = new SlotsConstants.Symbols[32];
		for (int i = 0; i < 32; i++)
		{
			reel1Symbols[i] = (SlotsConstants.Symbols)Slots.RETURN_REEL_DISTRIBUTION_TABLE[0, i];
		}
		for (int j = 0; j < 32; j++)
		{
			reel2Symbols[j] = (SlotsConstants.Symbols)Slots.RETURN_REEL_DISTRIBUTION_TABLE[1, j];
		}
		for (int k = 0; k < 32; k++)
		{
			reel3Symbols[k] = (SlotsConstants.Symbols)Slots.RETURN_REEL_DISTRIBUTION_TABLE[2, k];
		}
		for (int l = 0; l < 32; l++)
		{
			reel4Symbols[l] = (SlotsConstants.Symbols)Slots.RETURN_REEL_DISTRIBUTION_TABLE[3, l];
		}
		for (int m = 0; m < 32; m++)
		{
			reel5Symbols[m] = (SlotsConstants.Symbols)Slots.RETURN_REEL_DISTRIBUTION_TABLE[4, m];
		}
		this.reel1 = new Reel(reel1Symbols);
		this.reel2 = new Reel(reel2Symbols);
		this.reel3 = new Reel(reel3Symbols);
		this.reel4 = new Reel(reel4Symbols);
		this.reel5 = new Reel(reel5Symbols);
		// Shuffling happens before the grid is read, so the first grid shows the shuffled order.
		this.ShuffleReels();
		// Only a call that finds the grid null fills it from stops 0 to 2. Later calls keep the
		// existing grid until the next spin or InitSymbol5x3Locations.
		if (this.display5x3Locations == null)
		{
			this.display5x3Locations = new SlotsConstants.Symbols[][]
			{
				new SlotsConstants.Symbols[]
				{
					this.reel1.GetSymbolByKey(0),
					this.reel1.GetSymbolByKey(1),
					this.reel1.GetSymbolByKey(2)
				},
				new SlotsConstants.Symbols[]
				{
					this.reel2.GetSymbolByKey(0),
					this.reel2.GetSymbolByKey(1),
					this.reel2.GetSymbolByKey(2)
				},
				new SlotsConstants.Symbols[]
				{
					this.reel3.GetSymbolByKey(0),
					this.reel3.GetSymbolByKey(1),
					this.reel3.GetSymbolByKey(2)
				},
				new SlotsConstants.Symbols[]
				{
					this.reel4.GetSymbolByKey(0),
					this.reel4.GetSymbolByKey(1),
					this.reel4.GetSymbolByKey(2)
				},
				new SlotsConstants.Symbols[]
				{
					this.reel5.GetSymbolByKey(0),
					this.reel5.GetSymbolByKey(1),
					this.reel5.GetSymbolByKey(2)
				}
			};
		}
	}

	/// <summary>
	/// Reshuffles every reel, passing -1 to all but reel4. On levels with index 3, 6 or 8, reel4
	/// instead receives reel3's moveLength as left by reel3's own shuffle, so reel3 must be
	/// shuffled before reel4.
	/// </summary>
	public void ShuffleReels()
	{
		//control moveLength of reels by different situation.

		this.reel1.ShuffleReel(-1);
		this.reel2.ShuffleReel(-1);
		this.reel3.ShuffleReel(-1);
		if(LevelManager.Instance.CurrentLevel.Index.Equals(3) || LevelManager.Instance.CurrentLevel.Index.Equals(6)
			|| LevelManager.Instance.CurrentLevel.Index.Equals(8))
		{
			this.reel4.ShuffleReel(this.reel3.moveLength);
		}
		else
		{
			this.reel4.ShuffleReel(-1);
		}
		this.reel5.ShuffleReel(-1);
	}

	public PayLine[] Spin(int howManyLines, BonusResult bonusResult)
	{
		try
		{
			this.ShuffleReels();
			SlotsConstants.Symbols[][] symbol5x3Locations = this.SpinReels();

			// modify ExSymbol base bonus sign.
			if(bonusResult != null)
			{
				// Each bonusPosition entry is {reel, row}, the shape GetBonusSymbol produces; for
				// example, {4, 2} turns row 2 of reel5 into WILD. On this jagged array,
				// GetLength(0) is the entry count.
				for(int i = 0; i < bonusResult.bonusPosition.GetLength(0); i++)
				{
					symbol5x3Locations[bonusResult.bonusPosition[i][0]][bonusResult.bonusPosition[i][1]] = SlotsConstants.Symbols.WILD;
				}
			}

			// The grid must be stored first, because GetSpinResult reads display5x3Locations
			// rather than the local array.
			this.SetDisplay5X3LocationAfterSpin(symbol5x3Locations);
			return GetSpinResult();
		}
		catch (Exception exception)
		{
			// The exception is logged, and a failed spin shows up as a null return.
			Logger.LogError(exception);
		}
		return null;
	}

	public void SetDisplay5X3LocationAfterSpin(SlotsConstants.Symbols[][] symbol5x3Locations)
	{
		this.display5x3Locations = symbol5x3Locations;
	}

	/// <summary>
	/// Copies stops 0 to 2 of each reel into the existing grid arrays in place, so the grid must
	/// already exist, as it does after InitReels.
	/// </summary>
	public void InitSymbol5x3Locations()
	{
		for (int i = 0; i < 5; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				this.display5x3Locations[i][j] = this.AllReel5x32Locations[i][j];
			}
		}
	}

	/// <summary>
	/// Logs one debug line per reel listing its grid symbols as integer codes with a trailing
	/// separator, for example "Reel1: 4, 7, 2, ".
	/// </summary>
	public void GetSymbolsList()
	{

		for(int i=0; i < display5x3Locations.Length; i++)
		{
			string getInfo = string.Empty;
			for(int j=0; j < display5x3Locations[i].Length; j++)
			{
				getInfo += (int)display5x3Locations[i][j] + ", ";
			}

			Debug.Log("Reel" + (i + 1) + ": " + getInfo);

		}
	}

	/// <summary>
	/// Picks a random center stop per reel and returns the stop before it, the center and the stop
	/// after it, wrapping around the 32-stop reel. Random.Range with int arguments excludes its
	/// upper bound, so centers run from 0 to 31.
	/// </summary>
	public SlotsConstants.Symbols[][] SpinReels()
	{
		int reel1Center = UnityEngine.Random.Range(0, 32);
		int reel2Center = UnityEngine.Random.Range(0, 32);
		int reel3Center = UnityEngine.Random.Range(0, 32);
		int reel4Center = UnityEngine.Random.Range(0, 32);
		int reel5Center = UnityEngine.Random.Range(0, 32);
		if (reel1Center < 0 || reel1Center > 31 || reel2Center < 0 || reel2Center > 31 || reel3Center < 0 || reel3Center > 31 || reel4Center < 0 || reel4Center > 31 || reel5Center < 0 || reel5Center > 31)
		{
			throw new Exception("Get spin location error!");
		}
		// Wraparound example: center 0 yields stops 31, 0, 1, and center 31 yields stops 30, 31,
		// 0.
		return new SlotsConstants.Symbols[][]
		{
			new SlotsConstants.Symbols[]
			{
				this.reel1.GetSymbolByKey((reel1Center - 1 >= 0) ? (reel1Center - 1) : 31),
				this.reel1.GetSymbolByKey(reel1Center),
				this.reel1.GetSymbolByKey((reel1Center + 1 <= 31) ? (reel1Center + 1) : 0)
			},
			new SlotsConstants.Symbols[]
			{
				this.reel2.GetSymbolByKey((reel2Center - 1 >= 0) ? (reel2Center - 1) : 31),
				this.reel2.GetSymbolByKey(reel2Center),
				this.reel2.GetSymbolByKey((reel2Center + 1 <= 31) ? (reel2Center + 1) : 0)
			},
			new SlotsConstants.Symbols[]
			{
				this.reel3.GetSymbolByKey((reel3Center - 1 >= 0) ? (reel3Center - 1) : 31),
				this.reel3.GetSymbolByKey(reel3Center),
				this.reel3.GetSymbolByKey((reel3Center + 1 <= 31) ? (reel3Center + 1) : 0)
			},
			new SlotsConstants.Symbols[]
			{
				this.reel4.GetSymbolByKey((reel4Center - 1 >= 0) ? (reel4Center - 1) : 31),
				this.reel4.GetSymbolByKey(reel4Center),
				this.reel4.GetSymbolByKey((reel4Center + 1 <= 31) ? (reel4Center + 1) : 0)
			},
			new SlotsConstants.Symbols[]
			{
				this.reel5.GetSymbolByKey((reel5Center - 1 >= 0) ? (reel5Center - 1) : 31),
				this.reel5.GetSymbolByKey(reel5Center),
				this.reel5.GetSymbolByKey((reel5Center + 1 <= 31) ? (reel5Center + 1) : 0)
			}
		};
	}

	public PayLine[] GetPayLinesResult()
	{
		return this.payLinesResult;
	}

	/// <summary>
	/// Builds one PayLine per row of SlotsConstants.payLines, numbering them from 1. Each row holds
	/// five row indices, one per reel, so payLines[i, j] selects which visible cell of reel j lies
	/// on line i.
	/// </summary>
	public PayLine[] GetSpinResult()
	{
		LinkedList<PayLine> linkedList = new LinkedList<PayLine>();
		for (int i = 0; i < SlotsConstants.payLines.GetUpperBound(0) + 1; i++)
		{
			PayLine payLine = new PayLine();
			payLine.lineNo = i + 1;
			payLine.symbols = new PayLine.PayLineSymbol[5];
			for (int j = 0; j < 5; j++)
			{
				// For example, if payLines[i, j] is 1 for every j, line i reads the center row
				// across all five reels.
				SlotsConstants.Symbols symbol = this.display5x3Locations[j][SlotsConstants.payLines[i, j]];
				PayLine.PayLineSymbol payLineSymbol = new PayLine.PayLineSymbol();
				payLineSymbol.symbol = symbol;
				// Left false here; nothing in this method marks paying symbols.
				payLineSymbol.iSPaySymbol = false;
				payLine.symbols[j] = payLineSymbol;
			}
			// The credit from PayTable decides isWin: any positive amount is a win, and zero or
			// less is not.
			int credit = PayTable.GetCredit(payLine.symbols);
			payLine.winCoins = credit;
			if (credit > 0)
			{
				payLine.isWin = true;
			}
			else
			{
				payLine.isWin = false;
			}
			linkedList.AddLast(payLine);
		}
		// The result is cached before the callback runs, so the callback and later
		// GetPayLinesResult calls see the same array.
		this.payLinesResult = new PayLine[linkedList.Count];
		linkedList.CopyTo(this.payLinesResult, 0);
		if (this.onGetSpinResult != null)
		{
			this.onGetSpinResult(this);
		}
		return this.payLinesResult;
	}

	/// <summary>
	/// Scans the grid reel by reel, rows in order, collecting {reel, row} pairs for BONUS. Fewer
	/// than three matches yields null; three or more yields a winning result whose positions Spin
	/// can turn into WILD. The inner bound uses reel 0's length for every reel.
	/// </summary>
	public BonusResult GetBonusSymbol()
	{
		int bonusCount = 0;
		LinkedList<int[]> linkedList = new LinkedList<int[]>();
		for (int j = 0; j < this.display5x3Locations.Length; j++)
		{
			for (int k = 0; k < this.display5x3Locations[0].Length; k++)
			{
				if (this.display5x3Locations[j][k] == SlotsConstants.Symbols.BONUS)
				{
					int[] item = new int[]
					{
						j,
						k
					};
					linkedList.AddLast(item);
					bonusCount++;
				}
			}
		}
		if (bonusCount < 3)
		{
			return null;
		}
		return new BonusResult
		{
			winBonus = true,
			bonusPosition = linkedList.ToArray()
		};
	}

	/// <summary>
	/// Runs the same scan as GetBonusSymbol but looks for SCATTER. Any count from one up returns a
	/// result carrying the count and the positions; only zero gives null.
	/// </summary>
	public FreeSpinResult GetFreeSpinSymbol()
	{
		int scatterCount = 0;
		LinkedList<int[]> linkedList = new LinkedList<int[]>();
		for (int j = 0; j < this.display5x3Locations.Length; j++)
		{
			for (int k = 0; k < this.display5x3Locations[0].Length; k++)
			{
				if (this.display5x3Locations[j][k] == SlotsConstants.Symbols.SCATTER)
				{
					int[] item = new int[]
					{
						j,
						k
					};
					linkedList.AddLast(item);
					scatterCount++;
				}
			}
		}
		if (scatterCount <= 0)
		{
			return null;
		}
		return new FreeSpinResult
		{
			freeSpinSymbolCnt = scatterCount,
			freeSymbolPosition = linkedList.ToArray()
		};
	}

	public void SetPayLines()
	{
	}
}
