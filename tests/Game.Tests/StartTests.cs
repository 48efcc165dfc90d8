/*
 * Checks start-up. A first run reaches the Pre scene with a new 1,200-credit account. A second
 * start in the same folder loads the saved account. Entering episode 1 passes through Loading
 * before MainGame.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartReachesTheMapWithANewAccount()
        {
            TestGame.Start();
            Assert.Equal("Pre", TestGame.Current);
            Assert.Equal(1200, LocalUserAccount.GetInstance().totalcurrentcredits);
            Assert.Contains("1,200", UIHost.Show());
        }

        [Fact]
        public void NextStartLoadsTheSavedAccount()
        {
            string folder = TestGame.Start();
            LocalUserAccount.GetInstance().totalcurrentcredits = 777;
            // Writes the account into the run's folder. Start then reuses that folder, so Init
            // reads the 777 back.
            LocalUserAccount.GetInstance().SyncLocalUserAccount();

            TestGame.Start("Init", 1f, folder);
            Assert.Equal(777, LocalUserAccount.GetInstance().totalcurrentcredits);
        }

        [Fact]
        public void EnteringEpisodeOnePassesThroughLoadingToMainGame()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            Assert.True(UIHost.Click("OfflineLevels1"));
            // Two frames after the click the Loading scene is current, and five more seconds reach
            // MainGame.
            UnityEngine.EngineLoop.RunFrames(2);
            Assert.Equal("Loading", TestGame.Current);
            UnityEngine.EngineLoop.RunSeconds(5f);
            Assert.Equal("MainGame", TestGame.Current);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainGameController>());
        }
    }
}
