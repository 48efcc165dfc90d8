/*
 * Drives the game into its main level and checks what the king and the puppy do there: the
 * greeting bubble, idle and win clips, the strike-back bonus, feeding, sound muting, the idle tip
 * and win fireworks. EnterMainGame is the shared entry point: it starts the game, sets the
 * tutorial flag and the time the puppy was last fed, then opens offline level 1. The tests then
 * run the engine frame by frame. They wait in bounded loops and assert afterwards, so a timeout
 * shows up as a failed assert rather than a hang. They read and change singletons such as
 * LocalUserAccount and AnimationManager. The win test rewrites the shared static reel table and
 * copies it back in a finally block.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuppyTests
    {
        /// <summary>
        /// Milliseconds in one hour, 60 × 60 × 1000 = 3,600,000, matching the millisecond feed time
        /// stored on the account.
        /// </summary>
        const long Hours = 60 * 60 * 1000L;

        static void EnterMainGame(long hoursSinceFed = 0, bool playedTutorial = false, float seconds = 5f)
        {
            TestGame.Start();
            // The account flag is the inverse of the parameter: playedTutorial true stores false
            // in HasnotPlayedTutorial.
            LocalUserAccount.GetInstance().HasnotPlayedTutorial = !playedTutorial;
            TestGame.Click("RightButton");
            // The feed time is backdated before the level opens. For example, hoursSinceFed 30
            // stores now minus 108,000,000 ms, which the feeding tests need in order to find the
            // puppy hungry.
            LocalUserAccount.GetInstance().feedpuppytimeinmillisecond = Global.GetCurrentUTCTime() - hoursSinceFed * Hours;
            // The default 5 seconds lets the level load; the greeting tests pass 1 second so they
            // start watching before the greeting has gone by.
            TestGame.Click("OfflineLevels1", seconds);
            Assert.Equal("MainGame", TestGame.Current);
        }

        [Fact]
        public void GreetingShowsTheKingsWordsUntilSkippedThenIdles()
        {
            EnterMainGame(seconds: 1f);
            // Waits at most 150 frames for the bubble; the asserts below report the case where it
            // never appears.
            for (int i = 0; i < 150 && !BubbleManager.Instance.IsBubbleShowing; i++)
            {
                EngineLoop.RunFrames(1);
            }
            Assert.Equal(AnimClip.LevelGreeting, AnimationManager.Instance.mAnimationClip);
            Assert.True(BubbleManager.Instance.IsBubbleShowing);
            Assert.Contains("Welcome", BubbleManager.Instance.Words.text);

            TestGame.Click("SkipLevelGreetingWordsGameObj", 1f);
            Assert.False(BubbleManager.Instance.IsBubbleShowing);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(AnimClip.KingPuppyIdle, AnimationManager.Instance.mAnimationClip);
        }

        [Fact]
        public void AWinInTheIdleLoopsLastFramesPlaysWhenTheLoopEnds()
        {
            EnterMainGame(playedTutorial: true);
            TestGame.Click("SkipLevelGreetingWordsGameObj", 1f);
            var animations = AnimationManager.Instance;
            var king = animations.King.GetComponent<UISprite>();
            // Waits up to 300 frames for the idle clip to reach sprite King_34, so the win below
            // is requested inside the idle loop's last frames.
            for (int i = 0; i < 300 && !(animations.mAnimationClip == AnimClip.KingPuppyIdle && king.spriteName == "King_34"); i++)
            {
                EngineLoop.RunFrames(1);
            }
            Assert.Equal("King_34", king.spriteName);

            // Frames 33 to 40 hold the win back until the loop ends; the win then plays out.
            animations.PlayGameWinAnimation();
            bool sawGameWin = false, sawIdleAfterIt = false;
            // Runs 300 frames. Both flags are ORed, so once a clip is seen it stays recorded, and
            // idle only counts once GameWin has been seen first.
            for (int i = 0; i < 10 * 30; i++)
            {
                EngineLoop.RunFrames(1);
                sawGameWin |= animations.mAnimationClip == AnimClip.GameWin;
                sawIdleAfterIt |= sawGameWin && animations.mAnimationClip == AnimClip.KingPuppyIdle;
            }
            Assert.True(sawGameWin);
            Assert.True(sawIdleAfterIt);
        }

        [Fact]
        public void TheKingsRunBackShowsItsFrames()
        {
            EnterMainGame(playedTutorial: true);
            AnimationManager.Instance.PlayAnimation(AnimClip.KingRunBack);
            EngineLoop.RunFrames(5);
            Assert.StartsWith("RunBack_", AnimationManager.Instance.King.GetComponent<UISprite>().spriteName);
            // While the run-back frames play on King, the KingRoot object stays inactive.
            Assert.False(AnimationManager.Instance.KingRoot.activeSelf);
        }

        [Fact]
        public void StrikeBackAddsTheCreditsItShowsAndEndsWithTheShare()
        {
            EnterMainGame();
            // Forces the strike-back button to show instead of waiting for the game to offer it.
            AnimationManager.Instance.ShowStrikeBackButton(true);
            TestGame.Click("StrikeBackButton");
            Assert.Contains("tap on him", PopupWindowManager.Instance.PopupMessage.text);
            long before = LocalUserAccount.GetInstance().totalcurrentcredits;
            TestGame.Click("MiddleButton", 3f);

            var king = AnimationManager.Instance.King;
            // The king only takes the tap once its BoxCollider is enabled, so the loop waits for
            // that for up to 300 frames.
            for (int i = 0; i < 300 && !king.GetComponent<BoxCollider>().enabled; i++)
            {
                EngineLoop.RunFrames(1);
            }
            TestGame.Click("King");
            // Earned chips are the difference in the account total, and the label must show the
            // same number in Global.ConvertToString's format.
            long earned = LocalUserAccount.GetInstance().totalcurrentcredits - before;
            Assert.True(earned > 0);
            Assert.Equal(Global.ConvertToString((int)earned), AnimationManager.Instance.StrikeBackTotalChips.text);

            // After 30 seconds the strike-back has ended and the share message names the same
            // amount.
            EngineLoop.RunSeconds(30f);
            Assert.Contains("You won " + Global.ConvertToString((int)earned) + " chips!", UIHost.Show());
        }

        [Fact]
        public void FeedingAHungryPuppyCharges50ChipsOnceAndMakesItHappy()
        {
            // 30 hours since feeding counts as Hungry, and the popup words it as one day.
            EnterMainGame(30, playedTutorial: true);
            Assert.Equal(AnimationManager.PuppyHungryState.Hungry, AnimationManager.Instance.GetPuppyHungryState());
            Assert.Contains("has not eaten anything for 1 day", PopupWindowManager.Instance.PopupMessageWithImage.text);
            TestGame.Click("MiddleButtonWithImage", 2f);
            Assert.Equal("FeedPuppy", TestGame.Current);

            TestGame.Click("mConfirmFeedBtn", 8f);
            // 1150 is the start balance less the 50 chip charge, so the run starts at 1200.
            Assert.Equal(1150, LocalUserAccount.GetInstance().totalcurrentcredits);
            Assert.Equal(AnimationManager.PuppyHungryState.Happy, AnimationManager.Instance.GetPuppyHungryState());

            TestGame.Click("mGiveupFeedBtn", 5f);
            Assert.Equal("MainGame", TestGame.Current);
            // Leaving the feed screen keeps the balance at 1150, so feeding charges only once, and
            // the feed button is hidden while the puppy is happy.
            Assert.Equal(1150, LocalUserAccount.GetInstance().totalcurrentcredits);
            Assert.False(AnimationManager.Instance.FeedPuppyBtn.activeSelf);
        }

        [Fact]
        public void FeedingWithTooFewChipsOpensThePayWindow()
        {
            EnterMainGame(30, playedTutorial: true);
            TestGame.Click("MiddleButtonWithImage", 2f);
            // The balance is dropped to 40, below the 50 chip price, after the feed screen is
            // open; confirming must then open the pay table and leave the 40 untouched.
            LocalUserAccount.GetInstance().totalcurrentcredits = 40;
            TestGame.Click("mConfirmFeedBtn");
            Assert.True(FeedDownMenu.Instance.payTableWindow.activeSelf);
            Assert.Equal(40, LocalUserAccount.GetInstance().totalcurrentcredits);
        }

        [Fact]
        public void TheKingsWordsSoundUntilTheMusicSwitchMutesEffects()
        {
            EnterMainGame(seconds: 1f);
            // GetAudioSource is non-public, so reflection fetches the AudioSource that
            // SoundManager uses for Sound.KingAttack.
            var source = (AudioSource)typeof(SoundManager).GetMethod("GetAudioSource", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(SoundManager.Instance, new object[] { Sound.KingAttack });
            // A blank clip sounds for a second: watch for it while the greeting starts.
            for (int i = 0; i < 150 && !source.isPlaying; i++)
            {
                EngineLoop.RunFrames(1);
            }
            Assert.True(source.isPlaying);

            TestGame.Click("mySetting");
            TestGame.Click("mySoundSwitchBtn");
            Assert.False(LocalUserAccount.GetInstance().OpenMusic);
            // Once OpenMusic is off, PlaySound returns null and no source plays.
            Assert.Null(SoundManager.Instance.PlaySound(Sound.PuppyBark));
        }

        [Fact]
        public void AnIdleTipOpensAfterFiveQuietMinutesAndOkClosesIt()
        {
            EnterMainGame();
            // 301 seconds is just past five minutes. With the tutorial unplayed, no tip opens.
            EngineLoop.RunSeconds(301f);
            Assert.False(PopupWindowManager.Instance.IsPopupWindowShowing);

            TestGame.Click("myTutorialBtn");
            TestGame.Click("levelTutorialBtn");
            // Seven taps on the mask step through the level tutorial; only after that does a
            // further quiet 301 seconds bring up the tip.
            for (int i = 0; i < 7; i++)
            {
                TestGame.Click("TutorialMask");
            }
            EngineLoop.RunSeconds(301f);
            Assert.Contains("Keep going! In the next episode", PopupWindowManager.Instance.PopupMessage.text);
            Assert.True(PopupWindowManager.Instance.IsPopupWindowShowing);
            TestGame.Click("MiddleButton");
            Assert.False(PopupWindowManager.Instance.IsPopupWindowShowing);
        }

        [Fact]
        public void AWinLightsFireworksOnItsIconsAndTheKingPlaysHisWinClip()
        {
            EnterMainGame();
            // Every line pays 3 x OBJECT5 (see SlotPlayTests): a normal win.
            int[,] table = SlotsConstants.RETURN_REEL_DISTRIBUTION_KINGSCASINO_200;
            // The table is the shared static array the game spins from, so a copy is kept and
            // written back in the finally block for later tests.
            var saved = (int[,])table.Clone();
            var fireworks = UnityEngine.Object.FindObjectOfType<FireworkManager>().transform;
            bool sawFireworks = false, sawGameWin = false;
            var symbols = new[] { SlotsConstants.Symbols.OBJECT5, SlotsConstants.Symbols.OBJECT5, SlotsConstants.Symbols.OBJECT5, SlotsConstants.Symbols.OBJECT6, SlotsConstants.Symbols.OBJECT6 };
            // table.Length is 5 × 32 = 160. i / 32 selects the reel and i % 32 the stop; for
            // example i = 70 is reel 2, stop 6, which gets OBJECT5.
            for (int i = 0; i < table.Length; i++)
            {
                table[i / 32, i % 32] = (int)symbols[i / 32];
            }
            try
            {
                TestGame.Click("mySpinBtn");
                // Runs 360 frames, long enough for the spin to stop and the win to play, and
                // records whether any firework child was ever active.
                for (int i = 0; i < 12 * 30; i++)
                {
                    EngineLoop.RunFrames(1);
                    sawFireworks |= Enumerable.Range(0, fireworks.childCount).Any(c => fireworks.GetChild(c).gameObject.activeSelf);
                    sawGameWin |= AnimationManager.Instance.mAnimationClip == AnimClip.GameWin;
                }
            }
            finally
            {
                Array.Copy(saved, table, saved.Length);
            }
            Assert.Equal(WinType.NormalWin, SpinResult.Instance.WinType);
            Assert.True(sawFireworks);
            Assert.True(sawGameWin);
        }
    }
}
