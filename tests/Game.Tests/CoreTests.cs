/*
 * Checks pieces of the game's core on their own. A spin's debit and payout are checked against a
 * payout rebuilt from the pay table, MyTaskCompletionSource's continuations are checked, and so
 * are file storage under the data folder and the merge of guest credits into a Facebook account.
 * Each test starts a fresh game before exercising its piece.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CoreTests
    {
        [Fact]
        public void SpinDebitsTheBetAndCreditsWhatThePayTablePaysForTheGrid()
        {
            TestGame.Start();
            var account = LocalUserAccount.GetInstance();
            int before = account.totalcurrentcredits;
            var slots = new Slots(SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200);

            // Ten a line on thirty lines: 10 × 30 = 300 is debited before any result is known.
            GamePlayer.Instance.StartSpin(slots, 10, 30, false);
            Assert.Equal(before - 300, account.totalcurrentcredits);
            // Spin fills Display5x3Locations with the five reels' visible rows, which the loop
            // below reads.
            slots.Spin(30, null);

            var grid = slots.Display5x3Locations;
            int paid = 0;
            for (int line = 0; line < 30; line++)
            {
                // For each line, payLines[line, reel] gives the row used on each reel; the five
                // symbols found make up the line PayTable scores.
                paid += PayTable.GetCredit(Enumerable.Range(0, 5)
                    .Select(reel => new PayLine.PayLineSymbol { symbol = grid[reel][SlotsConstants.payLines[line, reel]] })
                    .ToArray());
            }
            // paid is counted per unit of line bet, so it is multiplied by the bet of 10; for
            // example, paid 4 adds 40.
            Assert.Equal(before - 300 + paid * 10, account.totalcurrentcredits);
            Assert.Equal(paid * 10, GamePlayer.Instance.GetlastCoinWon());
        }

        [Fact]
        public void MyTaskRunsEachContinuationOnceWhetherAddedBeforeOrAfterCompletion()
        {
            TestGame.Start();
            var source = new MyTaskCompletionSource<int>();
            int before = 0, after = 0;
            source.Task.ContinueWith(t => before += t.Result);
            // The second SetResult is ignored: both continuations see 7, not 8.
            source.SetResult(7);
            source.SetResult(8);
            // Added after completion, this continuation still runs, once, with the stored result.
            source.Task.ContinueWith(t => after += t.Result);
            // One frame runs both continuations; after it before is 7 and after is 7, not 14.
            UnityEngine.EngineLoop.RunFrames(1);

            Assert.Equal(7, before);
            Assert.Equal(7, after);
        }

        [Fact]
        public void DataAccessWritesReadsAndDeletesUnderThePersistentDataPath()
        {
            // Start returns the data folder path, which DataAccess resolves file names against.
            string folder = TestGame.Start(null);
            DataAccess.Write("note.dat", "hello");
            Assert.True(File.Exists(Path.Combine(folder, "note.dat")));
            // TrimEnd drops any trailing whitespace that the stored text may carry.
            Assert.Equal("hello", DataAccess.Read("note.dat").TrimEnd());

            DataAccess.Delete("note.dat");
            Assert.False(DataAccess.Exists("note.dat"));
            // Reading a file that no longer exists gives null.
            Assert.Null(DataAccess.Read("note.dat"));
        }

        [Fact]
        public void GuestCreditsAreMergedIntoTheFacebookAccountAtTheFirstLoginOnly()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            // 500 bonus credits are added while the player is still a guest.
            GamePlayer.Instance.AddBonusCreditsToAccount(500);
            for (int login = 0; login < 2; login++)
            {
                TestGame.Click("ProfilePicture", 3f);
                // Parse answers on pool threads: wait (in real time) for the first sync after login.
                var clock = Stopwatch.StartNew();
                // DeltaWonCredits returns to 0 once the account has synced after login; the loop
                // waits for that for at most 10 s.
                while (LocalUserAccount.GetInstance().DeltaWonCredits != 0 && clock.Elapsed.TotalSeconds < 10)
                {
                    Thread.Sleep(5);
                    EngineLoop.RunFrames(1);
                }
                // The same total after both logins shows the guest credits were merged only at the
                // first login.
                Assert.Equal(1700, LocalUserAccount.GetInstance().totalcurrentcredits);
                TestGame.Click("HelpMeNotNowButton");
                TestGame.Click("ProfilePicture");
                TestGame.Click("fb_logout_btn");
            }
        }
    }
}
