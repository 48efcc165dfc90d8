using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ReelTests
    {
        [Fact]
        public void ShuffleReelRotatesEachStripOfATable()
        {
            int[,] table = SlotsConstants.RETURN_REEL_DISTRIBUTION_80;
            for (int reelIndex = 0; reelIndex < 5; reelIndex++)
            {
                SlotsConstants.Symbols[] strip = new SlotsConstants.Symbols[32];
                for (int i = 0; i < 32; i++)
                {
                    strip[i] = (SlotsConstants.Symbols)table[reelIndex, i];
                }

                // With moveLength 5, new position 0 holds old position 5 and 31 holds old 4.
                Reel reel = new Reel(strip);
                reel.ShuffleReel(5);
                Assert.Equal(5, reel.moveLength);
                Assert.Equal(strip[5], reel.GetSymbolByKey(0));
                Assert.Equal(strip[4], reel.GetSymbolByKey(31));

                // -1 picks a random offset from 0 to 31 and rotates by it.
                Reel randomReel = new Reel(strip);
                randomReel.ShuffleReel();
                Assert.InRange(randomReel.moveLength, 0, 31);
                for (int i = 0; i < 32; i++)
                {
                    Assert.Equal(strip[(i + randomReel.moveLength) % 32], randomReel.GetSymbolByKey(i));
                }
            }
        }

        [Fact]
        public void ReelFourJoinsALargeIconOnlyWhenItsOwnStripHoldsTheSymbol()
        {
            TestGame.Start();
            // Reel 3's strip is all OBJECT1 and reel 4's all OBJECT5.
            int[,] table = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_200;
            var saved = (int[,])table.Clone();
            try
            {
                for (int stop = 0; stop < 32; stop++)
                {
                    table[2, stop] = (int)SlotsConstants.Symbols.OBJECT1;
                    table[3, stop] = (int)SlotsConstants.Symbols.OBJECT5;
                }
                User.Slots = new Slots(SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200);
            }
            finally
            {
                Array.Copy(saved, table, saved.Length);
            }

            var wheel = new GameObject("Wheel4").AddComponent<WheelController>();
            wheel.WheelNumber = 4;
            var icon = new GameObject("icon1").AddComponent<UISprite>();
            Assert.Null(wheel.GetLargeIconInfo2x2(icon, 4, SlotsConstants.Symbols.OBJECT1));
            Assert.Null(wheel.GetLargeIconInfo2x1(icon, 4, SlotsConstants.Symbols.OBJECT1));
        }

        [Fact]
        public void EveryReelRollsOnAnEpisodeWithLargeIcons()
        {
            TestGame.Start();
            LocalUserAccount.GetInstance().totalspinedcredits = 260000; // level 31: episode 3 is open
            LocalUserAccount.GetInstance().SyncLocalUserAccount();
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("rightArrow");
            TestGame.Click("OnlineLevels1", 3f);
            TestGame.Click("OnlineLevels1", 6f);
            Assert.Equal(3, LevelManager.Instance.CurrentLevel.Index);

            // Reels 3 and 4 read each icon's row from its name while they roll.
            TestGame.Click("mySpinBtn", 1f);
            foreach (var wheel in TableController.Instance.myAllWheels)
            {
                Assert.NotEqual(0f, wheel.transform.localPosition.y);
            }
        }
    }
}
