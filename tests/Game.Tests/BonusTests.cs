/*
 * Tests of free spins, bonus symbols, the two bonus mini-games and auto spin. A test enters a
 * level, spins, and overwrites the visible sprite names after the reels stop but before the result
 * is read, so each outcome is chosen rather than random. It then runs engine frames or seconds and
 * checks account credits, free-spin counters, on-screen counters and the current scene. Cells the
 * test does not set get a different symbol on each reel, so only the chosen cells can form a win.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BonusTests
    {
        /// <summary>
        /// One symbol per reel, all five different, so no pay line made only of unchosen cells can
        /// have matching symbols.
        /// </summary>
        static readonly string[] Losing = { "OBJECT1", "OBJECT2", "OBJECT3", "OBJECT4", "OBJECT5" };

        /// <summary>
        /// A fresh game in MainGame on that level (loaded as the map does, through LevelManager).
        /// </summary>
        static LocalUserAccount EnterLevel(int level)
        {
            // LevelManager.LoadLevel enters the level directly, skipping the map clicks, and 6 s
            // are allowed for the scene to load.
            TestGame.Start();
            LevelManager.Instance.LoadLevel(level);
            EngineLoop.RunSeconds(6f);
            // A load that has not reached MainGame within those 6 s fails here and not in a later,
            // more confusing assert.
            Assert.Equal("MainGame", TestGame.Current);
            return LocalUserAccount.GetInstance();
        }

        /// <summary>
        /// Presses Spin and, once every wheel has stopped and before the result is read, sets the
        /// visible cells: each reel shows its Losing symbol except the given {reel, row} cells.
        /// </summary>
        static void SpinShowing(string symbol, params int[][] cells)
        {
            // The result is read 0.4 s after the last wheel stops: at 4.0 s, or 3.6 s on level 3
            // where wheels 3 and 4 stop together.
            TestGame.Click("mySpinBtn", LevelManager.Instance.CurrentLevel.Index == 3 ? 3.4f : 3.7f);
            // With the 3.7 s wait the grid is set 0.3 s before the read at 4.0 s; on level 3, 3.4
            // s sets it 0.2 s before the read at 3.6 s.
            ShowGrid(symbol, cells);
        }

        /// <summary>
        /// Overwrites only the visible part of each wheel, icons 3 to 5 for rows 0 to 2. For
        /// example, cells {2, 1} put the symbol at wheel 2, icon 4, and every other cell gets its
        /// reel's Losing entry. A second then runs so the result is read and paid.
        /// </summary>
        static void ShowGrid(string symbol, params int[][] cells)
        {
            var wheels = TableController.Instance.myAllWheels;
            for (int reel = 0; reel < 5; reel++)
            {
                for (int row = 0; row < 3; row++)
                {
                    bool set = cells.Any(c => c[0] == reel && c[1] == row);
                    wheels[reel].myIcons[row + 3].spriteName = set ? symbol : Losing[reel];
                }
            }
            EngineLoop.RunSeconds(1f);
        }

        /// <summary>
        /// Runs until the free-spin run is over; returns the free-spin total it reached. Polls only
        /// IsInFreeSpin: NeedPlayFreeSpin moves the run on when called.
        /// </summary>
        static int RunFreeSpins()
        {
            // Waits at most 300 frames for the run to begin; if it never begins, the second loop
            // ends at once and returns 0.
            for (int i = 0; i < 300 && !FreeSpinManager.Instance.IsInFreeSpin(); i++)
            {
                EngineLoop.RunFrames(1);
            }
            int total = 0;
            // The maximum is kept because TotalFreeSpinCredits drops back to 0 when the run ends
            // (asserted in the first test). At most 4500 frames are run.
            for (int i = 0; i < 4500 && FreeSpinManager.Instance.IsInFreeSpin(); i++)
            {
                EngineLoop.RunFrames(1);
                total = System.Math.Max(total, FreeSpinManager.TotalFreeSpinCredits);
            }
            // Five more seconds let the end of the run pay out before callers compare credits.
            EngineLoop.RunSeconds(5f);
            return total;
        }

        [Fact]
        public void FiveCollectedScattersPlayTenFreeSpinsThatDebitNothing()
        {
            var account = EnterLevel(1);
            FreeSpinManager.Instance.SetPlayAnimation(false);
            // Four collected scatters plus the one shown below make five collected, the count that
            // starts the run.
            account.FreeSpinSymbolCount = 4;
            SpinShowing("SCATTER", new[] { 2, 1 });
            // Taken after the triggering spin, so this value already includes that spin's debit
            // and any win.
            int afterTrigger = account.totalcurrentcredits;
            int spent = account.totalspinedcredits;
            // The counter holds one pending free-spin run right after the trigger.
            Assert.Equal(1, Global.FreeSpinUndoneRecord);

            int won = RunFreeSpins();
            // The spun total is unchanged, so none of the free spins counted as a paid spin.
            Assert.Equal(spent, account.totalspinedcredits);
            // Credits grow by exactly the run's top total, so the free-spin winnings are paid once
            // and nothing is debited.
            Assert.Equal(afterTrigger + won, account.totalcurrentcredits);
            Assert.Equal(0, FreeSpinManager.TotalFreeSpinCredits);
        }

        [Fact]
        public void ASecondFreeSpinRunShowsTheVineAgain()
        {
            var account = EnterLevel(1);
            FreeSpinManager.Instance.SetPlayAnimation(false);
            // The vine object is taken once, so both runs are checked on the same object.
            GameObject vine = FreeSpinManager.Instance.HighlightVine.gameObject;
            for (int run = 0; run < 2; run++)
            {
                account.FreeSpinSymbolCount = 4;
                SpinShowing("SCATTER", new[] { 2, 1 });
                for (int i = 0; i < 300 && !FreeSpinManager.Instance.IsInFreeSpin(); i++)
                {
                    EngineLoop.RunFrames(1);
                }
                // The vine is active as soon as each run begins and inactive once it ends, on the
                // first and the second run alike.
                Assert.True(vine.activeSelf);
                RunFreeSpins();
                Assert.False(vine.activeSelf);
            }
        }

        [Fact]
        public void FreeSpinsWithAnimationsOnADownloadedEpisodePlayToTheirFinish()
        {
            TestGame.Start();
            var account = LocalUserAccount.GetInstance();
            account.totalspinedcredits = 260000; // level 31: episode 4 is open
            account.SyncLocalUserAccount();
            TestGame.Click("OfferPanelCloseBtn");
            // Two clicks on the right arrow scroll the map to the page holding the episode 4 tile.
            TestGame.Click("rightArrow");
            TestGame.Click("rightArrow");
            TestGame.Click("OnlineLevels2", 3f);
            // The same tile is clicked twice, 3 s and then 6 s being run after the clicks, and the
            // level that results must be 4.
            TestGame.Click("OnlineLevels2", 6f);
            Assert.Equal(4, LevelManager.Instance.CurrentLevel.Index);
            account.FreeSpinSymbolCount = 4;
            SpinShowing("SCATTER", new[] { 2, 1 });
            // 900 frames, a larger budget than the 300 that RunFreeSpins allows for the start.
            for (int i = 0; i < 900 && !FreeSpinManager.Instance.IsInFreeSpin(); i++)
            {
                EngineLoop.RunFrames(1);
            }
            // The first free spin wins a line of the king's symbol, which plays his animation.
            EngineLoop.RunSeconds(3.7f);
            // OBJECT7 fills row 1 of all five reels. The 3.7 s wait before it matches the timing
            // SpinShowing uses for a normal spin.
            ShowGrid("OBJECT7", new[] { 0, 1 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 1 }, new[] { 4, 1 });

            RunFreeSpins();
            Assert.False(FreeSpinManager.Instance.IsInFreeSpin());
            // Zero shows the run finished and reset its total, not that it stopped partway.
            Assert.Equal(0, FreeSpinManager.TotalFreeSpinCredits);
        }

        [Fact]
        public void CollectedScatterCountStopsAtFive()
        {
            var account = EnterLevel(1);
            account.FreeSpinSymbolCount = 3;
            // Three collected plus three scatters shown would make six, but the result reports
            // five.
            SpinShowing("SCATTER", new[] { 0, 0 }, new[] { 2, 1 }, new[] { 4, 2 });
            Assert.Equal(5, GamePlayer.Instance.GetFreeSpinResult().freeSpinTotalCnt);
        }

        [Fact]
        public void ThreeBonusSymbolsOnLevelThreeGiveTenFreeSpins()
        {
            var account = EnterLevel(3);
            FreeSpinManager.Instance.SetPlayAnimation(false);
            // Three BONUS symbols on the diagonal cells {0,0}, {1,1} and {2,2}.
            SpinShowing("BONUS", new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 2 });
            int afterTrigger = account.totalcurrentcredits;
            // 8 s for the free-spin run to start after the trigger, checked next.
            EngineLoop.RunSeconds(8f);
            Assert.True(FreeSpinManager.Instance.IsInFreeSpin());

            int won = RunFreeSpins();
            // As on level 1, the credits after the trigger grow by exactly the run's top total.
            Assert.Equal(afterTrigger + won, account.totalcurrentcredits);
        }

        [Fact]
        public void TwoBonusSymbolsGiveNothing()
        {
            var account = EnterLevel(3);
            int before = account.totalcurrentcredits;
            SpinShowing("BONUS", new[] { 0, 0 }, new[] { 1, 1 });
            EngineLoop.RunSeconds(6f);
            Assert.False(SpinResult.Instance.WinBonus);
            Assert.False(FreeSpinManager.Instance.IsInFreeSpin());
            // Worked example: with a bet of 2 a line, credits are before minus 60 for the 30 lines
            // plus whatever that spin won, with no bonus payout added.
            Assert.Equal(before - DownMenu.SelectedBetNum * 30 + GamePlayer.Instance.GetlastCoinWon(), account.totalcurrentcredits);
        }

        [Fact]
        public void BonusWheelOnLevelSevenPaysItsPrize()
        {
            var account = EnterLevel(7);
            SpinShowing("BONUS", new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 2 });
            EngineLoop.RunSeconds(4f);
            // On level 7 three bonus symbols open the SpinnerGame scene.
            Assert.Equal("SpinnerGame", TestGame.Current);
            // Taken once inside the bonus scene, so the spin's own debit and any line win are
            // already counted.
            int before = account.totalcurrentcredits;
            EngineLoop.RunSeconds(3.5f);

            TestGame.Click("SpinButton", 30f);
            int prize = BonusGameManager.Instance.GetBonusWinCredits();
            // The prize must be one of these ten values and is paid into the account at once.
            Assert.Contains(prize, new[] { 600, 10, 100, 60, 160, 200, 50, 220, 80, 120 });
            Assert.Equal(before + prize, account.totalcurrentcredits);

            TestGame.Click("OkButton", 6f);
            Assert.Equal("MainGame", TestGame.Current);
            // Going back to MainGame leaves credits unchanged, so the prize is not paid a second
            // time.
            Assert.Equal(before + prize, account.totalcurrentcredits);
        }

        [Fact]
        public void BoxesGameOnLevelFourPaysThePickedBox()
        {
            var account = EnterLevel(4);
            SpinShowing("BONUS", new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 2 });
            EngineLoop.RunSeconds(4f);
            // On level 4 the same diagonal of bonus symbols opens the BoxesGame scene.
            Assert.Equal("BoxesGame", TestGame.Current);
            int before = account.totalcurrentcredits;
            EngineLoop.RunSeconds(3f);

            TestGame.Click("MiddleBox", 1f);
            // Picking the middle box records box number 1.
            Assert.Equal(1, Global.BoxNum);
            Assert.Equal(BonusGameManager.Instance.GetBonusWinCredits(), Global.ThreeBoxesResultCredits);
            // The picked box's credits equal the bonus win and are added to the account once.
            Assert.Equal(before + Global.ThreeBoxesResultCredits, account.totalcurrentcredits);

            TestGame.Click("OkButton", 6f);
            Assert.Equal("MainGame", TestGame.Current);
        }

        [Fact]
        public void AutoSpinPlaysTheChosenCountAndCountsDown()
        {
            var account = EnterLevel(1);
            account.totalspinedcredits = 450; // player level 3: ten spins of 30 reach no level-up, which would stop the run
            // Turns auto-spin animations off, as the next assert checks.
            TestGame.Click("autoAnimCheckBox");
            Assert.False(AutoSpinManager.Instance.GetPlayAnimation());
            int spent = account.totalspinedcredits;
            TestGame.Click("myAutoBtn");
            // AutoButtons0 starts a run of ten. After 3 s the counter shows 9 while the first spin
            // plays.
            TestGame.Click("AutoButtons0", 3f);
            Assert.Equal("9", DownMenu.Instance.myAutoSpinCountTxt.text);

            // Polls in steps of 1 s, at most 300 of them, until the run ends.
            for (int i = 0; i < 300 && AutoSpinManager.Instance.IsInAutoSpin(); i++)
            {
                EngineLoop.RunSeconds(1f);
            }
            Assert.Equal("0", DownMenu.Instance.myAutoSpinCountTxt.text);
            // Each spin adds 30 to the spun total, so ten spins add 300.
            Assert.Equal(spent + 10 * 30, account.totalspinedcredits);
            // With the run over, the stop button is hidden.
            Assert.False(DownMenu.Instance.myStopAutoBtn.activeSelf);
        }

        [Fact]
        public void WinningFreeSpinInsideAnAutoRunWithoutAutoAnimationsGoesOn()
        {
            var account = EnterLevel(4);
            account.totalspinedcredits = 450; // no level-up, which would stop the auto run
            account.FreeSpinSymbolCount = 4;
            TestGame.Click("autoAnimCheckBox");
            TestGame.Click("myAutoBtn");
            // The first auto spin uses the same 3.7 s timing as SpinShowing, so the scatter is
            // shown before the result is read.
            TestGame.Click("AutoButtons0", 3.7f);
            ShowGrid("SCATTER", new[] { 2, 1 });
            for (int i = 0; i < 900 && !FreeSpinManager.Instance.IsInFreeSpin(); i++)
            {
                EngineLoop.RunFrames(1);
            }
            EngineLoop.RunSeconds(3.7f);
            // OBJECT1 is used for reel 0's losing cells, but here it fills row 1 of all five
            // reels.
            ShowGrid("OBJECT1", new[] { 0, 1 }, new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 1 }, new[] { 4, 1 });
            EngineLoop.RunSeconds(30f);
            // The free-spin counter must have moved on from 9 within the 30 s, so the run kept
            // going after the winning free spin.
            Assert.NotEqual("9", FreeSpinManager.Instance.FreeSpinPlayCount.text);
        }

        /// <summary>Level 4, auto animations off, 450 spent: a run of 10 whose first spin opens the
        /// boxes game, and the return to MainGame after a pick.</summary>
        static LocalUserAccount AutoRunBackFromTheBoxesGame()
        {
            var account = EnterLevel(4);
            account.totalspinedcredits = 450; // no level-up, which would stop the auto run
            TestGame.Click("autoAnimCheckBox");
            TestGame.Click("myAutoBtn");
            TestGame.Click("AutoButtons0", 3.7f);
            // The first spin of the auto run shows the diagonal of bonus symbols, which opens the
            // boxes game.
            ShowGrid("BONUS", new[] { 0, 0 }, new[] { 1, 1 }, new[] { 2, 2 });
            EngineLoop.RunSeconds(7f);
            Assert.Equal("BoxesGame", TestGame.Current);
            TestGame.Click("MiddleBox", 1f);
            TestGame.Click("OkButton", 6f);
            Assert.Equal("MainGame", TestGame.Current);
            return account;
        }

        [Fact]
        public void AutoRunGoesOnWithItsCountAfterTheBoxesGame()
        {
            var account = AutoRunBackFromTheBoxesGame();
            for (int i = 0; i < 300 && AutoSpinManager.Instance.IsInAutoSpin(); i++)
            {
                EngineLoop.RunSeconds(1f);
            }
            Assert.Equal("0", DownMenu.Instance.myAutoSpinCountTxt.text);
            // 450 + 10 × 30 = 750: the run plays its full ten spins even though the boxes game
            // came between them.
            Assert.Equal(450 + 10 * 30, account.totalspinedcredits);
        }

        [Fact]
        public void AutoRunResumedAfterTheBoxesGameCanBeStopped()
        {
            var account = AutoRunBackFromTheBoxesGame();
            TestGame.Click("myStopAutoBtn");
            // Spins played so far, worked out from the spun total. For example, 570 gives (570 −
            // 450) / 30 = 4.
            int played = (account.totalspinedcredits - 450) / 30;
            // At least 2 spins, the first one and at least one after the return, and fewer than
            // all 10.
            Assert.InRange(played, 2, 9);
            EngineLoop.RunSeconds(30f);
            Assert.False(AutoSpinManager.Instance.IsInAutoSpin());
            // No spin is added in the 30 s after the stop.
            Assert.Equal(450 + played * 30, account.totalspinedcredits);
            // UIHost.Show lists clickable names each preceded by a space and followed by a comma,
            // so this finds the spin button in the list again.
            Assert.Contains(" mySpinBtn,", UIHost.Show());
        }

        [Fact]
        public void StoppedAutoSpinPlaysNoMoreSpins()
        {
            var account = EnterLevel(1);
            account.totalspinedcredits = 450; // player level 3: ten spins of 30 reach no level-up, which would stop the run
            TestGame.Click("autoAnimCheckBox");
            int spent = account.totalspinedcredits;
            TestGame.Click("myAutoBtn");
            // 8 s into the run, some spins have played and the run has not finished.
            TestGame.Click("AutoButtons0", 8f);
            TestGame.Click("myStopAutoBtn");
            int played = (account.totalspinedcredits - spent) / 30;
            // Worked from the spun total as above; the range shows the stop came partway through
            // the run.
            Assert.InRange(played, 1, 9);

            EngineLoop.RunSeconds(30f);
            Assert.False(AutoSpinManager.Instance.IsInAutoSpin());
            Assert.Equal(spent + played * 30, account.totalspinedcredits);
        }
    }
}
