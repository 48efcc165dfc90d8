/*
 * Tests of player levels, the episode map, the hourly bonus, settings and tutorials, driven by
 * clicks through TestGame and UIHost. Many tests set totalspinedcredits just below a level
 * boundary and then spin once, so that a single spin of 30 causes the level-up under test.
 * EnterEpisode1 builds that starting state on the map and enters episode 1. Clickable reads
 * UIHost.Show's listing of clickable names, and several tests check it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LevelTests
    {
        static LocalUserAccount Account
        {
            // Fetched on each use, so it returns the account of the game the current test started.
            get { return LocalUserAccount.GetInstance(); }
        }

        // Fresh player on the map, then into episode 1 with the given total already spun.
        static void EnterEpisode1(int spun)
        {
            TestGame.Start("Init");
            // Set before entering the episode, so the level read in MainGame reflects this spun
            // total.
            Account.totalspinedcredits = spun;
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OfflineLevels1", 5f);
            Assert.Equal("MainGame", TestGame.Current);
        }

        static bool Clickable(string name)
        {
            // Names appear as " name," or, for the last one, at the end after a space. Matching
            // the separators keeps NextBtn from also matching a longer name that begins with it.
            return UIHost.Show().Contains(" " + name + ",") || UIHost.Show().EndsWith(" " + name);
        }

        [Fact]
        public void LevelUpBySpinningPaysRewardOnceAndEntersNewEpisode()
        {
            // 16990 + 30 for one spin is 17020, which reaches level 10 as asserted.
            EnterEpisode1(16990);
            TestGame.Click("mySpinBtn", 12f);
            Grade grade = UpgradeManager.GetCurrentGrade();
            Assert.Equal(10, grade.Level);
            Assert.True(LevelUpWindowManager.Instance.LevelUpPanel.activeInHierarchy);

            int credits = GamePlayer.Instance.GetTotalCurrentCredits();
            TestGame.Click("NextBtn", 2f);
            Assert.Equal(credits + grade.LevelUpRewards, GamePlayer.Instance.GetTotalCurrentCredits());
            // The Next button is gone after the click, so the reward cannot be taken twice.
            Assert.False(Clickable("NextBtn"));

            // Episode 2 is not downloaded yet, so the button leads to the map.
            TestGame.Click("EnterNewEpisodeBtn", 2f);
            Assert.Equal("Pre", TestGame.Current);
        }

        [Fact]
        public void LevelUpCloseGivesControlsBack()
        {
            // 140 + 30 = 170 after one spin, which brings up the level-up window.
            EnterEpisode1(140);
            TestGame.Click("mySpinBtn", 12f);
            // Spinning is blocked while the level-up window is open.
            Assert.False(Clickable("mySpinBtn"));
            TestGame.Click("NextBtn", 2f);
            TestGame.Click("CloseBtn", 1f);
            Assert.False(LevelUpWindowManager.Instance.LevelUpPanel.activeInHierarchy);
            Assert.True(Clickable("mySpinBtn"));
        }

        [Fact]
        public void LevelUpToAShorterBetListTakesItsFirstBet()
        {
            // Level 19 bets 2 to 25 a line; level 20, from 92,000 spun, offers 5, 15 and 25.
            EnterEpisode1(91990);
            // Five raises take the line bet to 25.
            for (int i = 0; i < 5; i++)
            {
                TestGame.Click("myRaiseBetBtn");
            }
            Assert.Equal(25, DownMenu.SelectedBetNum);
            // 91990 + 25 × 30 = 92740, past 92000, so this spin reaches level 20.
            TestGame.Click("mySpinBtn", 12f);
            Assert.Equal(20, UpgradeManager.GetCurrentGrade().Level);
            // 25 is in the new list as well, yet the bet becomes its first entry, 5, and the total
            // shown is 5 × 30 = 150.
            Assert.Equal(5, DownMenu.SelectedBetNum);
            Assert.Equal("150", DownMenu.Instance.myTottalBetTxt.text);
        }

        [Fact]
        public void ProgressPastTheLastLevelStaysWithinTheBar()
        {
            TestGame.Start();
            // Far past the last level: the level stops at 99 and progress stays within 0 to 1.
            Account.totalspinedcredits = 50000000;
            Grade grade = UpgradeManager.GetCurrentGrade();
            Assert.Equal(99, grade.Level);
            Assert.InRange(grade.Progress, 0f, 1f);
        }

        [Fact]
        public void BackIsRefusedWhileTheReelsRoll()
        {
            EnterEpisode1(0);
            // A wait of 0 leaves the reels still turning when Back is tried; UIHost.Click returns
            // false when the click is refused.
            TestGame.Click("mySpinBtn", 0f);
            Assert.False(UIHost.Click("myBackBtn"));
        }

        [Fact]
        public void EpisodeAboveGradeShowsLockRemind()
        {
            TestGame.Start("Init");
            TestGame.Click("OfferPanelCloseBtn");
            // With nothing spun, the first online tile is locked, so the game stays on the map and
            // shows the lock message.
            TestGame.Click("OnlineLevels0", 1f);
            Assert.Equal("Pre", TestGame.Current);
            Assert.Equal("This episode is locked. You can play episode 1.", MainUI.Instance.NotifyMessage.text);
            Assert.True(MainUI.Instance.OnlineLevels[0].transform.FindChild("locker").gameObject.activeSelf);
        }

        [Fact]
        public void EpisodeDownloadedInOneRunIsEnteredWithoutDownloadInTheNext()
        {
            string folder = TestGame.Start("Init");
            // 20000 spun opens episode 2, and SyncLocalUserAccount stores it before the map is
            // used.
            Account.totalspinedcredits = 20000;
            Account.SyncLocalUserAccount();
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OnlineLevels0", 3f);
            Assert.Equal("Pre", TestGame.Current);
            // The episode's bundle was written into the data folder, the file the next run finds.
            Assert.True(File.Exists(Path.Combine(folder, "Web_Level2Animation.assetbundle")));
            GameObject tile = MainUI.Instance.OnlineLevels[0];
            Assert.True(tile.transform.FindChild("downloadProgress").GetComponent<UISlider>().value > 0f);
            Assert.False(tile.transform.FindChild("locker").gameObject.activeSelf);
            Assert.Equal("Play_button", tile.transform.FindChild("statusText").GetComponent<UISprite>().spriteName);

            // Next run on the same data folder.
            TestGame.Start("Init", 1f, folder);
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OnlineLevels0", 5f);
            Assert.Equal("MainGame", TestGame.Current);
            Assert.Equal(2, LevelManager.Instance.CurrentLevel.Index);
        }

        [Fact]
        public void ArrowsScrollTheMap()
        {
            TestGame.Start("Init");
            TestGame.Click("rightArrow", 1f);
            // The map index starts at 1; one right arrow moves to 2 and one left arrow back to 1.
            Assert.Equal(2, PreScrollView.Instance.currentLevelIndex);
            TestGame.Click("leftArrow", 1f);
            Assert.Equal(1, PreScrollView.Instance.currentLevelIndex);
        }

        [Fact]
        public void HourlyBonusIsCollectedOnTheMap()
        {
            TestGame.Start("Init");
            Account.totalspinedcredits = 200;
            // The last bonus is set five hours back, so one is due.
            Account.getDailyBonusTime = DateTime.UtcNow.AddHours(-5);
            // Reloading the map makes it read the changed time.
            SceneManager.LoadScene(new Scene("Pre"));
            EngineLoop.RunSeconds(1f);
            // The offer panel may or may not appear, so it is closed only when it is clickable.
            if (Clickable("OfferPanelCloseBtn"))
            {
                TestGame.Click("OfferPanelCloseBtn", 1.5f);
            }
            int credits = GamePlayer.Instance.GetTotalCurrentCredits();
            TestGame.Click("CollectBonusBtn", 2f);
            Assert.Equal(credits + UpgradeManager.GetCurrentGrade().HourlyBonus, GamePlayer.Instance.GetTotalCurrentCredits());

            // Four hours later in the same run, the next bonus is collected too.
            Global.CurrentTime = Account.getDailyBonusTime.AddHours(4).AddSeconds(-2);
            EngineLoop.RunSeconds(3f);
            TestGame.Click("CollectBonusBtn", 2f);
            // The grade is the same, so two equal hourly bonuses have been added in total.
            Assert.Equal(credits + 2 * UpgradeManager.GetCurrentGrade().HourlyBonus, GamePlayer.Instance.GetTotalCurrentCredits());
        }

        [Fact]
        public void SettingsSwitchMusicOffAndBackReturnsToMap()
        {
            EnterEpisode1(0);
            TestGame.Click("mySetting");
            TestGame.Click("mySoundSwitchBtn");
            Assert.False(Account.OpenMusic);
            TestGame.Click("myBackBtn", 3f);
            Assert.Equal("Pre", TestGame.Current);
        }

        [Fact]
        public void LevelTutorialPagesThroughSevenPages()
        {
            EnterEpisode1(0);
            TestGame.Click("myTutorialBtn");
            TestGame.Click("levelTutorialBtn");
            MainGameController game = UnityEngine.Object.FindObjectOfType<MainGameController>();
            Assert.True(game.GameTutorial1.gameObject.activeSelf);
            // Six clicks move from page 1 to page 7.
            for (int page = 2; page <= 7; page++)
            {
                TestGame.Click("TutorialMask");
            }
            Assert.True(game.GameTutorial7.gameObject.activeSelf);
            // An eighth click closes the tutorial panel and gives the Spin button back.
            TestGame.Click("TutorialMask");
            Assert.False(game.GameTutorialPanel.gameObject.activeSelf);
            Assert.True(Clickable("mySpinBtn"));
        }

        [Fact]
        public void IntroMoviePlaysOnceForANewPlayerThenTheMap()
        {
            TestGame.Start("Init");
            // The entries are joined so that Contains matches the text inside any one entry.
            Assert.Contains("Intro:start:Init", string.Join("\n", AnalyticsLog.Sent));
            // Once the movie has played, the first-play flag is cleared.
            Assert.False(Account.IsFirstPlayVideo);
            Assert.Equal("Pre", TestGame.Current);
        }

        [Fact]
        public void IntroSlidesPageThroughAndReturnToTheLevel()
        {
            EnterEpisode1(0);
            TestGame.Click("myTutorialBtn");
            TestGame.Click("introSlidesBtn", 1f);
            Assert.Equal("Navigation", TestGame.Current);
            NavigationController slides = UnityEngine.Object.FindObjectOfType<NavigationController>();
            Assert.True(slides.Slides[0].activeSelf);
            // NextBtn is clicked once for each page after the first, and each click shows slide
            // page − 1.
            for (int page = 2; page <= slides.Slides.Length; page++)
            {
                TestGame.Click("NextBtn");
                Assert.True(slides.Slides[page - 1].activeSelf);
            }
            // The click on the last slide leaves the slides, goes back to MainGame and sets
            // Global.IsNomalEnter.
            TestGame.Click("NextBtn", 5f);
            Assert.Equal("MainGame", TestGame.Current);
            Assert.True(Global.IsNomalEnter);
        }
    }
}
