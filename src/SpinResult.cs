/*
 * Holds the display-side outcome of the latest slot spin in a lazily created singleton. The UI
 * first registers its grid of reel sprites with SetAll5X3UISprites. Each UpdateSpinResult then
 * reads the GamePlayer's win, bonus and free-spin results, maps the reported positions onto that
 * grid, builds WinningLines, and finally picks one payline symbol to animate. Callers read that
 * choice back through the animated-symbol getters and NeedPlayKingAnim; the line-number overload
 * clears the pending line once it is consumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Parse;

public class SpinResult
{
	private static SpinResult spinResult;
	private static readonly object syncRoot = new object();

	private SpinResult ()
	{
	}

	public int TotalWin { get; private set; }
	public List<WinningLine> WinningLines { get; private set; }
	public WinType WinType { get; private set; }
	public int[][] IconMap { get; private set; }
	public int FreeSpinTotalCount { get; private set; }
	public int FreeSpinCollectCount { get; private set; }
	public UISprite[] FreeSymbolSprites { get; private set; }
	public bool IsFreeSpin { get; private set; }
	public bool WinBonus { get; private set; }
	public UISprite[] BonusSymbolSprites { get; private set; }
	public int AnimatedWheelIndex { get; private set; }
	public int AnimatedIconIndex { get; private set; }

	public int AnimatedLineNo { get; private set; }

	/// <summary>
	/// Double-checked lock: the outer test avoids locking once the instance exists, and the inner
	/// test keeps two threads that both saw null from each creating one.
	/// </summary>
	public static SpinResult Instance {
		get {
			if (spinResult == null) {
				lock (syncRoot) {
					if (spinResult == null) {
						spinResult = new SpinResult ();
					}
				}
			}
			return spinResult;
		}
	}

	/// <summary>
	/// Indexed [reel, row], where the reel is a symbol's index within a payline and the row comes
	/// from SlotsConstants.payLines. It must be set before UpdateSpinResult, which indexes into it.
	/// </summary>
	private UISprite[,] all5X3UISprites;

	public void SetAll5X3UISprites (UISprite[,] all5X3UISprites)
	{
		this.all5X3UISprites = all5X3UISprites;
	}

	public UISprite[,] GetAll5X3UISprites ()
	{
		return all5X3UISprites;
	}

	private UISprite mAnimatedSprite;

	public UISprite GetAnimatedSymbolSprite ()
	{
		return mAnimatedSprite;
	}

	private SlotsConstants.Symbols mAnimatedSymbol;

	public SlotsConstants.Symbols GetAnimatedSymbol ()
	{
		return mAnimatedSymbol;
	}

	public Vector3 GetAnimatedSymbolPosition ()
	{
		var positionOnSprite = new Vector2 ();

		if (mAnimatedSprite != null) {
			var uiRoot = UIRoot.list.FirstOrDefault ();
			if (uiRoot != null) {
				var scaleUIByDevice = uiRoot.transform.localScale;
				// Divides the world position by the UI root's scale to get UI-root units, e.g. x
				// 0.5 at scale 0.0025 gives 200. A missing sprite or UI root yields the zero
				// vector.
				positionOnSprite = new Vector2 (mAnimatedSprite.transform.position.x / scaleUIByDevice.x, mAnimatedSprite.transform.position.y / scaleUIByDevice.y);
			}
		} else {
			Logger.LogError ("this.mAnimatedSprite should NOT be null at this point");
		}
                
		return positionOnSprite;
	}

	/// <summary>
	/// Set only when the bonus result carries positions; otherwise it keeps the value from an
	/// earlier spin.
	/// </summary>
	public int[][] bonusSymbolsPosition;

	public int GetAnimatedWheelIndex ()
	{
		return AnimatedWheelIndex;
	}

	public int GetAnimatedIconIndex ()
	{
		return AnimatedIconIndex;
	}

	private bool NeedPlay;

	public bool NeedPlayKingAnim (int lineNo)
	{
		// Returns true only for the chosen line, then resets AnimatedLineNo to 0. Paylines here
		// are numbered from 1, so later calls with the same line return false.
		var needPlay = NeedPlay && lineNo == AnimatedLineNo;
		if (needPlay) {
			AnimatedLineNo = 0;
		}
		return needPlay;
	}

	public bool NeedPlayKingAnim ()
	{
		// Unlike the line overload, this only reads the flag and clears nothing.
		return NeedPlay;
	}

	private void FindOutAnimatedSymbol (GamePlayer gamePlayer)
	{
		NeedPlay = false;
		mAnimatedSprite = all5X3UISprites [0, 0];
		AnimatedLineNo = 0;

		int currentCoin = 0;
		UISprite mSprite = null;
		string[] kings = null;

		var currentLevelIdx = LevelManager.Instance.CurrentLevel.Index;
		// Level 1 has three candidate sprite names and levels 2 to 10 have one each. Any other
		// level leaves kings null.
		switch (currentLevelIdx) {
		case 1:
			kings = new string[] {
				"OBJECT2",
				"OBJECT3",
				"OBJECT4"
			};
			break;
		case 2:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 3:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 4:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 5:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 6:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 7:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 8:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 9:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		case 10:
			kings = new string[] {
				"OBJECT7"
			};
			break;
		}

		foreach (var payLine in gamePlayer.GetSpinResult()) {
			if (payLine.isWin) {
				// Scans each winning line from its last reel back to the first, so the rightmost
				// qualifying pay symbol is examined first.
				for (var i = payLine.symbols.Length - 1; i >= 0; i--) {
					if (payLine.symbols [i].iSPaySymbol) {
						var iconIndex = SlotsConstants.payLines [payLine.lineNo - 1, i];

						mSprite = all5X3UISprites [i, iconIndex];

						// Wild sprites are passed over, and the scan moves one reel to the left.
						if (mSprite.spriteName.Equals ("WILD")) {
							continue;
						} else {
							if (currentLevelIdx == 1) {
								// On level 1, the first non-wild pay symbol settles the line: it
								// either matches one of the three names and is considered, or the
								// scan of that line stops.
								if (mSprite.spriteName.Equals (kings [0])) {
									//如果符号中不是同类的大于等于2个，则跳过
									if (payLine.symbols.Count (s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 2) {
										break;
									} else {
										// A line replaces the current choice when it pays more, or
										// pays the same and its sprite has a smaller local y. For
										// example, a 40-coin line beats a 30-coin one, and between
										// two 40-coin lines the one at y -100 beats the one at y
										// 0.
										if (payLine.winCoins > currentCoin || (payLine.winCoins == currentCoin && mAnimatedSprite.transform.localPosition.y > mSprite.transform.localPosition.y)) {
											// The animation is requested only when the spin is
											// neither a free spin nor a bonus win. Both flags are
											// set by UpdateSpinResult before this method runs.
											NeedPlay = !IsFreeSpin && !WinBonus;

											AnimatedWheelIndex = i;
											AnimatedIconIndex = iconIndex;

											mAnimatedSprite = mSprite;
											mAnimatedSymbol = payLine.symbols [i].symbol;
											AnimatedLineNo = payLine.lineNo;
											currentCoin = payLine.winCoins;
										}
									}
									break;
								} else if (mSprite.spriteName.Equals (kings [1])) {
									//如果符号中不是同类的大于等于2个，则跳过
									if (payLine.symbols.Count (s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 2) {
										break;
									} else {
										if (payLine.winCoins > currentCoin || (payLine.winCoins == currentCoin && mAnimatedSprite.transform.localPosition.y > mSprite.transform.localPosition.y)) {
											NeedPlay = !IsFreeSpin && !WinBonus;

											AnimatedWheelIndex = i;
											AnimatedIconIndex = iconIndex;

											mAnimatedSprite = mSprite;
											mAnimatedSymbol = payLine.symbols [i].symbol;
											AnimatedLineNo = payLine.lineNo;
											currentCoin = payLine.winCoins;
										}
									}
									break;
								} else if (mSprite.spriteName.Equals (kings [2])) {
									//如果符号中不是同类的大于等于2个，则跳过
									if (payLine.symbols.Count (s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 2) {
										break;
									} else {
										if (payLine.winCoins > currentCoin || (payLine.winCoins == currentCoin && mAnimatedSprite.transform.localPosition.y > mSprite.transform.localPosition.y)) {
											NeedPlay = !IsFreeSpin && !WinBonus;

											AnimatedWheelIndex = i;
											AnimatedIconIndex = iconIndex;

											mAnimatedSprite = mSprite;
											mAnimatedSymbol = payLine.symbols [i].symbol;
											AnimatedLineNo = payLine.lineNo;
											currentCoin = payLine.winCoins;
										}
									}
									break;
								} else {
									break;
								}
							} else {
								// On other levels, a non-wild pay symbol that does not match
								// kings[0] does not stop the scan, so symbols further left on the
								// same line are still checked.
								if (mSprite.spriteName.Equals (kings [0])) {
									//如果符号中不是同类的大于等于2个，则跳过
									if (payLine.symbols.Count (s => s.iSPaySymbol && s.symbol != SlotsConstants.Symbols.WILD) < 2) {
										break;
									} else {
										if (payLine.winCoins > currentCoin || (payLine.winCoins == currentCoin && mAnimatedSprite.transform.localPosition.y > mSprite.transform.localPosition.y)) {
											NeedPlay = !IsFreeSpin && !WinBonus;

											AnimatedWheelIndex = i;
											AnimatedIconIndex = iconIndex;

											mAnimatedSprite = mSprite;
											mAnimatedSymbol = payLine.symbols [i].symbol;
											AnimatedLineNo = payLine.lineNo;
											currentCoin = payLine.winCoins;
										}
									}
									break;
								}
							}
						}
					}
				}
			}
		}
	}

	public void UpdateSpinResult (GamePlayer gamePlayer)
	{
		// Fills the spin state in order. FindOutAnimatedSymbol must come last because it reads
		// IsFreeSpin, WinBonus and the sprite grid.
		TotalWin = gamePlayer.GetlastCoinWon ();
		var lastCoinAdded = gamePlayer.GetlastCoinAdded ();

		// Ratio of win to coins added, e.g. 300 won on 100 gives 3, a NormalWin. 0 means NoWin,
		// under 1 SmallWin, under 5 NormalWin, under 10 BigWin, otherwise HugeWin. If lastCoinAdded
		// is 0, float division yields infinity or NaN rather than throwing.
		var winLoseRatio = (float)Instance.TotalWin / lastCoinAdded;
		WinType = winLoseRatio == 0 ? WinType.NoWin : (winLoseRatio < 1 ? WinType.SmallWin : (winLoseRatio < 5 ? WinType.NormalWin : (winLoseRatio < 10 ? WinType.BigWin : WinType.HugeWin)));
		WinBonus = gamePlayer.GetBonusResult () != null && gamePlayer.GetBonusResult ().winBonus;

		FreeSpinCollectCount = gamePlayer.GetFreeSpinResult ().freeSpinSymbolCnt;
		FreeSpinTotalCount = gamePlayer.GetFreeSpinResult ().freeSpinTotalCnt;
		// Free-spin mode starts at a total count of 5, so 4 gives false and 5 gives true.
		IsFreeSpin = FreeSpinTotalCount >= 5;

		if (gamePlayer.GetFreeSpinResult ().freeSymbolPosition != null) {
			var freeSymbolsPosition = gamePlayer.GetFreeSpinResult ().freeSymbolPosition;
			FreeSymbolSprites = new UISprite[freeSymbolsPosition.Length];
			for (var i = 0; i < freeSymbolsPosition.Length; i++) {
				// Each position is a [reel, row] pair indexing the registered sprite grid.
				FreeSymbolSprites [i] = all5X3UISprites [freeSymbolsPosition [i] [0], freeSymbolsPosition [i] [1]];
			}
		} else
			FreeSymbolSprites = null;


		if (gamePlayer.GetBonusResult ().bonusPosition != null) {
			bonusSymbolsPosition = gamePlayer.GetBonusResult ().bonusPosition;
			BonusSymbolSprites = new UISprite[bonusSymbolsPosition.Length];
			for (var i = 0; i < bonusSymbolsPosition.Length; i++) {
				BonusSymbolSprites [i] = all5X3UISprites [bonusSymbolsPosition [i] [0], bonusSymbolsPosition [i] [1]];
			}
		} else
			BonusSymbolSprites = null;


		WinningLines = new List<WinningLine> ();
		foreach (var payLine in gamePlayer.GetSpinResult()) {
			if (payLine.isWin) {
				var tmpSpriteList = new List<UISprite> ();
				for (var i = 0; i < payLine.symbols.Length; i++) {
					if (payLine.symbols [i].iSPaySymbol) {
						var iconIndex = SlotsConstants.payLines [payLine.lineNo - 1, i];
						// Collects the sprites of the line's pay symbols from left to right, using
						// the payline table to find each reel's row.
						tmpSpriteList.Add (all5X3UISprites [i, iconIndex]);
					}
				}
				// The line amount is winCoins times the last bet, e.g. 20 coins at a bet of 5
				// gives 100.
				WinningLines.Add (new WinningLine (payLine.lineNo, payLine.winCoins * gamePlayer.GetLastBet (), tmpSpriteList.ToArray ()));
			}
		}

		FindOutAnimatedSymbol (gamePlayer);
	}
}
