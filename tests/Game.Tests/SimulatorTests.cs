/*
 * Runs the slot Simulator against the data folder that TestGame.Start returns and checks what it
 * produces. Rate mode appends a summary to ResultLists.txt, and Detail mode writes the Total,
 * Before and After tables. The last test runs a Simulator instance with its private output writer
 * replaced by StreamWriter.Null, then rebuilds the return rate from its totals.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
    public class SimulatorTests
    {
        [Fact]
        public void RateAppendsOneSummaryToTheDataFolder()
        {
            string folder = TestGame.Start();
            Simulator.runCnt = 300;
            Simulator.Run(Simulator.SimulatorMode.Rate);
            Simulator.Run(Simulator.SimulatorMode.Rate);

            string text = File.ReadAllText(Path.Combine(folder, "cyretec_temp", "Result", "ResultLists.txt"));
            // Two Rate runs give two summary lines, so each run appends rather than overwrites.
            Assert.Equal(2, text.Split('\n').Count(l => l.StartsWith("Total run times: 300")));
            Assert.Contains("Total game return rate: ", text);
        }

        [Fact]
        public void DetailWritesOneRowPerBankrollToThreeFiles()
        {
            string folder = TestGame.Start();
            Simulator.runCnt = 10;
            Simulator.Run(Simulator.SimulatorMode.Detail);

            foreach (string name in new[] { "Total", "Before", "After" })
            {
                string[] lines = File.ReadAllLines(Path.Combine(folder, "cyretec_temp", "Result", "ResultLists_" + name + ".txt"));
                // 1001 lines are a header plus 1000 rows, and the row count does not follow
                // runCnt, which is 10 here.
                Assert.Equal(1001, lines.Length);
                Assert.StartsWith("RunTimes,SpinedCredits,", lines[0]);
            }
        }

        [Fact]
        public void RateTotalReturnIsCreditsWonOverCreditsSpent()
        {
            TestGame.Start();
            // The private static writer is replaced so RunSimulator writes nothing to disk.
            typeof(Simulator).GetField("streamWriter", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, StreamWriter.Null);
            Simulator.runCnt = 1000;
            Simulator.simulatorMode = Simulator.SimulatorMode.Rate;
            var simulator = new Simulator();
            simulator.RunSimulator();

            double won = simulator.eachSpinResult.Sum() + simulator.totalFreeSpinWinCredits + simulator.totalBonusWinCredits;
            // 1000 runs at 30 each make 30,000 spent.
            Assert.Equal(1000 * 30, simulator.spinAmt);
            Assert.True(won > 0);
            // The return rate is won over spent, compared to 9 decimal places.
            Assert.Equal(won / simulator.spinAmt, simulator.totalGameReturnRate, 9);
        }
    }
}
