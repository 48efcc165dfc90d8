using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Symbols = SlotsConstants.Symbols;

namespace Game.Tests
{
    /// <summary>The main game (scene MainGame, episode 1): spin, bet, pay table, out of chips, wild reels, win banners.</summary>
    public class SlotPlayTests
    {
        // A spin lasts 2 s of roll plus 5 x 0.4 s of stops; the win presentation after it up to 6.5 s.
        const float SpinSeconds = 12f;

        static LocalUserAccount Account
        {
            get { return LocalUserAccount.GetInstance(); }
        }

        /// <summary>A new player with these credits (and chips spun), entered into episode 1 from the map.</summary>
        static void EnterEpisode1(int credits = 1200, int spined = 0)
        {
            TestGame.Start();
            Account.totalcurrentcredits = credits;
            Account.totalspinedcredits = spined;
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OfflineLevels1", 5f);
            Assert.Equal("MainGame", TestGame.Current);
        }

        /// <summary>
        /// Runs a spin with the new players' reel table (KINGSCASINO_Rate200) made of one symbol per
        /// reel, so the wheels stop on a known grid whatever their positions; the table is put back after.
        /// </summary>
        static void SpinOnStrips(params Symbols[] reels)
        {
            int[,] table = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_200;
            var saved = (int[,])table.Clone();
            try
            {
                for (int reel = 0; reel < 5; reel++)
                {
                    for (int stop = 0; stop < 32; stop++)
                    {
                        table[reel, stop] = (int)reels[reel];
                    }
                }
                TestGame.Click("mySpinBtn", SpinSeconds);
            }
            finally
            {
                Array.Copy(saved, table, saved.Length);
            }
        }

        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void SpinPaysTheGridTheWheelsStopOn()
        {
            EnterEpisode1();
            // 3 x OBJECT5 on every one of the 30 lines pays 2 each: 60 at bet 1, twice the 30 staked.
            SpinOnStrips(Symbols.OBJECT5, Symbols.OBJECT5, Symbols.OBJECT5, Symbols.OBJECT6, Symbols.OBJECT6);

            var wheels = UnityEngine.Object.FindObjectsOfType<WheelController>().OrderBy(w => w.WheelNumber).ToArray();
            for (int reel = 0; reel < 5; reel++)
            {
                for (int row = 0; row < 3; row++)
                {
                    Assert.Equal(wheels[reel].myIcons[row + 3].spriteName, User.Slots.Display5x3Locations[reel][row].ToString());
                }
            }
            Assert.Equal(60, SpinResult.Instance.TotalWin);
            Assert.Equal(30, SpinResult.Instance.WinningLines.Count);
            Assert.Equal(WinType.NormalWin, SpinResult.Instance.WinType);
            Assert.Equal(1200 - 30 + 60, Account.totalcurrentcredits);
            Assert.StartsWith("Total Win: 60", DownMenu.Instance.myWinTxt.text);
            // The coin fly's animation event has counted the balance up.
            Assert.Equal("1,230", UpMenu.Instance.myCoinTxt.text);
            Assert.NotNull(JackpotManager.Instance);
            Assert.Equal(new[] { "WILD", "OBJECT1", "OBJECT8" }, new[] { 0, 1, 8 }.Select(i => JackpotManager.Instance.JackpotIcons[i].spriteName));

            // The account was saved: read back from the data folder it holds the new balance.
            typeof(LocalUserAccount).GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            Assert.Equal(1230, Account.totalcurrentcredits);
        }

        [Fact]
        public void FourWildsBeforeABonusPayTheFourWildPayout()
        {
            EnterEpisode1();
            // A BONUS cannot extend the run: each line pays the four wilds' 150.
            SpinOnStrips(Symbols.WILD, Symbols.WILD, Symbols.WILD, Symbols.WILD, Symbols.BONUS);
            Assert.Equal(30 * 150, SpinResult.Instance.TotalWin);
        }

        [Fact]
        public void RaisedBetIsTheNextSpinsDebit()
        {
            // 7,500 chips spun is level 8, whose bet list is 1, 2, 5, 10.
            EnterEpisode1(credits: 5000, spined: 7500);
            var down = DownMenu.Instance;
            TestGame.Click("myRaiseBetBtn");
            TestGame.Click("myRaiseBetBtn");
            Assert.Equal(5, DownMenu.SelectedBetNum);
            Assert.Equal("5", down.myBetTxt.text);
            Assert.Equal("150", down.myTottalBetTxt.text);
            TestGame.Click("myReduceBetBtn");
            Assert.Equal(2, DownMenu.SelectedBetNum);
            Assert.Equal("60", down.myTottalBetTxt.text);

            TestGame.Click("mySpinBtn", 0.1f);
            Assert.Equal(5000 - 60, Account.totalcurrentcredits);
        }

        [Fact]
        public void PayTableOpensSwitchesPagesAndCloses()
        {
            EnterEpisode1();
            var down = DownMenu.Instance;
            var pages = payTable.Instance;
            Assert.False(down.payTableWindow.activeSelf);
            TestGame.Click("payTableBtn");
            Assert.True(down.payTableWindow.activeSelf);
            Assert.True(pages.payLinesBtnInPayLines.activeSelf);
            TestGame.Click("jackpotBtnInPayLines");
            Assert.True(pages.payLinesBtnInJackpot.activeSelf);
            Assert.False(pages.payLinesBtnInPayLines.activeSelf);
            TestGame.Click("payLinesBtnInJackpot");
            Assert.True(pages.payLinesBtnInPayLines.activeSelf);
            TestGame.Click("payTableCloseBtn");
            Assert.False(down.payTableWindow.activeSelf);
            Assert.True(UIHost.Click("mySpinBtn"));
        }

        [Fact]
        public void SpinWithTooFewCreditsShowsTheRemindAndDebitsNothing()
        {
            EnterEpisode1(credits: 20);
            TestGame.Click("mySpinBtn", 1f);
            Assert.True(RunOutChipsManager.Instance.RunOutChipsRemindWindow.activeSelf);
            Assert.Equal(20, Account.totalcurrentcredits);
            Assert.Equal(0, Account.totalspinedcredits);
        }

        [Fact]
        public void HugeWinShowsItsBanner()
        {
            EnterEpisode1();
            // 5 x OBJECT4 on 30 lines pays 200 each: 6,000 on 30 staked is over 10 times, a huge win.
            SpinOnStrips(Symbols.OBJECT4, Symbols.OBJECT4, Symbols.OBJECT4, Symbols.OBJECT4, Symbols.OBJECT4);
            Assert.Equal(6000, SpinResult.Instance.TotalWin);
            Assert.Equal(WinType.HugeWin, SpinResult.Instance.WinType);
            Assert.Equal("HugeWin", GameWinPanel.instance.gameWinTextObject.GetComponent<UISprite>().spriteName);
            Assert.Equal(1200 - 30 + 6000, Account.totalcurrentcredits);
        }

        [Fact]
        public void BonusOnEpisode2TurnsItsCellsWildForTheNextSpins()
        {
            TestGame.Start();
            LevelManager.Instance.LoadLevel(2);
            EngineLoop.RunSeconds(5f);
            Assert.Equal("MainGame", TestGame.Current);
            Assert.Equal(2, LevelManager.Instance.CurrentLevel.Index);

            // BONUS fills reels 2 to 4: nine BONUS cells win the bonus, and level 2 makes them wild.
            SpinOnStrips(Symbols.OBJECT5, Symbols.BONUS, Symbols.BONUS, Symbols.BONUS, Symbols.OBJECT6);
            Assert.True(SpinResult.Instance.WinBonus);
            Assert.True(WheelController.ShouldShowWild);
            var wild = TableController.Instance.WildWheels[2].transform.FindChild("icon2").GetComponent<UISprite>();
            Assert.Equal("WILD_BG", wild.spriteName);

            // The next spin stops with WILD on those cells: OBJECT5 plus four wilds on every line.
            SpinOnStrips(Symbols.OBJECT5, Symbols.OBJECT7, Symbols.OBJECT7, Symbols.OBJECT7, Symbols.OBJECT6);
            Assert.All(User.Slots.Display5x3Locations.Skip(1).Take(3), reel => Assert.All(reel, s => Assert.Equal(Symbols.WILD, s)));
            Assert.Equal(30 * 20, SpinResult.Instance.TotalWin);
        }

        [Fact]
        public void ASecondBonusOnEpisode2TurnsItsCellsWildAgainWithItsCoinsInPlace()
        {
            TestGame.Start();
            TestGame.Click("RightButton");
            Account.totalspinedcredits = 450; // level 3: ten spins of 30 reach no level-up
            LevelManager.Instance.LoadLevel(2);
            EngineLoop.RunSeconds(5f);
            // Three OBJECT5 and a column of BONUS: a normal win with the bonus, which turns reel 4 wild.
            SpinOnStrips(Symbols.OBJECT5, Symbols.OBJECT5, Symbols.OBJECT5, Symbols.BONUS, Symbols.OBJECT6);
            float coinsX = GameWinPanel.instance.preCoin.transform.localPosition.x;

            // Six losing spins show the wilds; the seventh clears them.
            for (int spin = 0; spin < 7; spin++)
            {
                SpinOnStrips(Symbols.OBJECT6, Symbols.OBJECT7, Symbols.OBJECT7, Symbols.OBJECT7, Symbols.OBJECT6);
            }
            Assert.False(WheelController.ShouldShowWild);

            SpinOnStrips(Symbols.OBJECT5, Symbols.OBJECT5, Symbols.OBJECT5, Symbols.BONUS, Symbols.OBJECT6);
            Assert.Equal(coinsX, GameWinPanel.instance.preCoin.transform.localPosition.x);
            SpinOnStrips(Symbols.OBJECT6, Symbols.OBJECT7, Symbols.OBJECT7, Symbols.OBJECT7, Symbols.OBJECT6);
            Assert.All(User.Slots.Display5x3Locations[3], s => Assert.Equal(Symbols.WILD, s));
        }
    }
}
