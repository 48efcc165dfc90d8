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
    }
}
