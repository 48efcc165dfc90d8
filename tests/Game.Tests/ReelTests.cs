using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ReelTests
    {
        /// <summary>Gives the game reels whose third strip is all of one symbol and fourth all of another.</summary>
        static void SetStrips(SlotsConstants.Symbols third, SlotsConstants.Symbols fourth)
        {
            int[,] table = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_200;
            var saved = (int[,])table.Clone();
            try
            {
                for (int stop = 0; stop < 32; stop++)
                {
                    table[2, stop] = (int)third;
                    table[3, stop] = (int)fourth;
                }
                User.Slots = new Slots(SlotsConstants.ReturnRateEnum.KINGSCASINO_Rate200);
            }
            finally
            {
                Array.Copy(saved, table, saved.Length);
            }
        }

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
            SetStrips(SlotsConstants.Symbols.OBJECT1, SlotsConstants.Symbols.OBJECT5);
            var wheel = new GameObject("Wheel4").AddComponent<WheelController>();
            wheel.WheelNumber = 4;
            var icon = new GameObject("icon1").AddComponent<UISprite>();
            Assert.Null(wheel.GetLargeIconInfo2x2(icon, 4, SlotsConstants.Symbols.OBJECT1));
            Assert.Null(wheel.GetLargeIconInfo2x1(icon, 4, SlotsConstants.Symbols.OBJECT1));
        }

        [Fact]
        public void EpisodeWithLargeIconsRollsEveryReelAndHighlightsItsBlocks()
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
            EngineLoop.RunSeconds(11f);

            // With reels 3 and 4 all OBJECT1, a cell of reel 4 is highlighted through reel 3's
            // cell of its 2x2 block; stopping the highlight shows the cell's own sprite again.
            SetStrips(SlotsConstants.Symbols.OBJECT1, SlotsConstants.Symbols.OBJECT1);
            UISprite cell = TableController.Instance.myAllWheels[3].myIcons[4];
            IconManager.Instance.PlayIconWheelScale(new[] { cell });
            Assert.False(cell.enabled);
            IconManager.Instance.StopIconWheelAnimation(new[] { cell });
            Assert.True(cell.enabled);
        }
    }
}
