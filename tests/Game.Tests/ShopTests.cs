/*
 * Covers the chip shop and the offers around it. Purchases go through PayHelper.Pay, and
 * Billing.PayNextPurchase decides whether the next one is paid. The shop's tabs and buy buttons
 * are checked by clicks, with Billing's console lines captured to see which pack each button
 * sends, both on the desktop and with the platform set to web. Further tests cover the
 * run-out-of-chips prompt, level tips and notices, and the limited-time offer. The offer is
 * fetched from Parse on a worker thread, so its tests use RunUntil to pump frames until the answer
 * lands. Refetch applies a change, restarts the fetch and returns the new offer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Parse;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        [Fact]
        public void PaidPurchaseCreditsThePackOnceAndCallsTheStoredCallback()
        {
            TestGame.Start();
            int credits = GamePlayer.Instance.GetTotalCurrentCredits();
            var results = new List<int>();

            // Marks only the next purchase as paid; the callback then receives the pack's 5000
            // chips, once.
            Billing.PayNextPurchase();
            PayHelper.Pay((int)PaymentType.PAY_POP_5000, results.Add);

            Assert.Equal(new[] { 5000 }, results);
            Assert.Equal(credits + 5000, GamePlayer.Instance.GetTotalCurrentCredits());
        }

        [Fact]
        public void UnpaidPurchaseCreditsNothingAndReportsNotPaid()
        {
            TestGame.Start();
            int credits = GamePlayer.Instance.GetTotalCurrentCredits();
            var results = new List<int>();

            // Without PayNextPurchase the purchase is not paid; the callback gets -1 and the
            // balance is unchanged.
            PayHelper.Pay((int)PaymentType.PAY_POP_100000, results.Add);

            Assert.Equal(new[] { -1 }, results);
            Assert.Equal(credits, GamePlayer.Instance.GetTotalCurrentCredits());
        }

        [Fact]
        public void ShopTabsSwitchAndEachBuyButtonReachesBillingWithItsPack()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            int credits = GamePlayer.Instance.GetTotalCurrentCredits();
            TestGame.Click("myBuyCoin");
            PurchaseManager shop = PurchaseManager.Instance;
            Assert.True(shop.BuyChipsItem.activeSelf);

            // Billing reports each purchase as a console line, so Console.Out is redirected here
            // and restored in finally so later output is not swallowed.
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // The buttons run from the largest pack down: ChipsButton1 sends coin_100000 and
                // ChipsButton6 sends coin_5000.
                string[] packs = { "coin_100000", "coin_60000", "coin_40000", "coin_20000", "coin_10000", "coin_5000" };
                for (int i = 0; i < packs.Length; i++)
                {
                    TestGame.Click("ChipsButton" + (i + 1));
                    // The captured text grows with each click, so each check only needs its own
                    // pack's line to be somewhere in it.
                    Assert.Contains("[Soomla] purchase of " + packs[i] + " not paid", output.ToString());
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Equal(credits, GamePlayer.Instance.GetTotalCurrentCredits());

            TestGame.Click("GemsTabInChipsItem");
            Assert.True(shop.BuyGemsItem.activeSelf);
            Assert.False(shop.BuyChipsItem.activeSelf);
            TestGame.Click("ExchangeTabInGemsItem");
            Assert.True(shop.ExchangeItem.activeSelf);
            Assert.Equal("Skip Episode 1", shop.SkipeEpisodeInfo.text);
            TestGame.Click("ChipsTabInExchangeItem");
            Assert.True(shop.BuyChipsItem.activeSelf);
            TestGame.Click("ShopCloseBtn");
            Assert.False(shop.MainPurchaseShop.activeSelf);
        }

        [Fact]
        public void OnTheWebEachButtonPaysForTheFacebookProductItNames()
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            // The platform is set before Start so the game starts as the web build; finally puts
            // it back to WindowsPlayer because the engine keeps it between tests.
            Application.platform = RuntimePlatform.WebGLPlayer;
            try
            {
                TestGame.Start();
                TestGame.Click("OfferPanelCloseBtn");
                TestGame.Click("myBuyCoin");
                // Capture begins only once the shop is open, so the output holds just the three
                // purchases clicked after this.
                Console.SetOut(output);
                TestGame.Click("ChipsButton6");
                TestGame.Click("GemsTabInChipsItem");
                TestGame.Click("GemsButton5");
                TestGame.Click("ExchangeTabInGemsItem");
                TestGame.Click("ExchangeButton5");
            }
            finally
            {
                Console.SetOut(console);
                Application.platform = RuntimePlatform.WindowsPlayer;
            }
            Assert.Contains("FBPay(http://203.0.113.10:8090/facebook/payment/opengraph/coin_5000.html)", output.ToString());
            Assert.Contains("FBPay(http://203.0.113.10:8090/facebook/payment/opengraph/STRIKE_499.html)", output.ToString());
            Assert.Contains("FBPay(http://203.0.113.10:8090/facebook/payment/opengraph/EPISODE_3999.html)", output.ToString());
        }

        [Fact]
        public void RunningOutOfChipsOpensTheShopAndItsOptions()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OfflineLevels1", 5f);
            // With zero chips, the spin opens the reminder window together with the shop's chips
            // tab.
            LocalUserAccount.GetInstance().totalcurrentcredits = 0;
            TestGame.Click("mySpinBtn");

            RunOutChipsManager prompt = RunOutChipsManager.Instance;
            Assert.True(prompt.RunOutChipsRemindWindow.activeSelf);
            Assert.True(PurchaseManager.Instance.MainPurchaseShop.activeSelf);
            Assert.True(PurchaseManager.Instance.BuyChipsItem.activeSelf);
            // Each checkbox swaps the panel shown inside the prompt: the daily bonus text replaces
            // the shop, then the feedback board appears.
            TestGame.Click("WaitDailyBonusCheckBox");
            Assert.True(prompt.DailyBonusGettingDescription.activeSelf);
            Assert.False(prompt.MainPurchaseShop.activeSelf);
            TestGame.Click("ProvideFeedbackCheckBox");
            Assert.True(prompt.FeedBackBoard.activeSelf);
            TestGame.Click("WinCloseBtn");
            Assert.False(prompt.RunOutChipsRemindWindow.activeSelf);
        }

        [Fact]
        public void LevelOneShowsATipEvery11SecondsWithLearnMore()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OfflineLevels1", 5f);
            Assert.True(MonetizationManager.Instance.LearnMoreBtn.activeSelf);
            int tip = Global.CurrentHelpMessageIndex;
            // One tip every 11 seconds, so the index moves up by exactly one.
            EngineLoop.RunSeconds(11f);
            Assert.Equal(tip + 1, Global.CurrentHelpMessageIndex);
        }

        [Fact]
        public void NoticesStoppedOnEpisode2ShowNoOfferButtons()
        {
            TestGame.Start();
            LevelManager.Instance.LoadLevel(2);
            EngineLoop.RunSeconds(5f);
            Assert.Equal(2, LevelManager.Instance.CurrentLevel.Index);
            MonetizationManager.Instance.StopShowingNotice();
            // After StopShowingNotice, 130 seconds pass without the offer button appearing.
            EngineLoop.RunSeconds(130f);
            Assert.False(MonetizationManager.Instance.GetSpankBtn.activeSelf);
        }

        [Fact]
        public void OfferPanelShowsItsCountdownWhichRuns()
        {
            TestGame.Start();
            MainUI ui = MainUI.Instance;
            // The countdown label is empty until the offer has been fetched.
            RunUntil(() => ui.DealTimeLabel.text != "");
            Assert.True(ui.LimitedTimeOfferPanel.activeSelf);
            string shown = ui.DealTimeLabel.text;
            EngineLoop.RunSeconds(2f);
            // The deal runs for under 24 hours, so its countdown reads 23:59 and keeps changing.
            Assert.StartsWith("23:59:", ui.OfferDealTime.text);
            Assert.NotEqual(shown, ui.OfferDealTime.text);

            TestGame.Click("OfferPanelCloseBtn");
            Assert.False(ui.LimitedTimeOfferPanel.activeSelf);
            TestGame.Click("DealTimeBtn");
            Assert.True(ui.LimitedTimeOfferPanel.activeSelf);
        }

        [Fact]
        public void OfferIsChosenByTypeAndDates()
        {
            string folder = TestGame.Start();
            RunUntil(() => MainUI.Instance.DealTimeLabel.text != "");
            // Start returns the game's data folder, where the fetched offers are cached as text.
            Assert.Contains("\"Type\":3", File.ReadAllText(Path.Combine(folder, "LimitedTimeOffers.dat")));

            // A first-time-deal show time of now selects FirstTimeDeal.
            Assert.Equal(LimitedTimeOfferType.FirstTimeDeal, Refetch(() => LocalUserAccount.GetInstance().FirstTimeDealShowTime = DateTime.UtcNow).Type);

            LimitedTimeOffer holiday = Refetch(() =>
            {
                // Moving the show time 100 hours back and opening the Type 2 row's calendar window
                // around now makes the holiday deal the one chosen.
                LocalUserAccount.GetInstance().FirstTimeDealShowTime = DateTime.UtcNow.AddHours(-100);
                ParseObject row = ParseObject.GetQuery("LimitedTimeOffers").WhereEqualTo("Type", 2).FirstAsync().Result;
                row["CalendarStart"] = DateTime.UtcNow.AddDays(-1);
                row["CalendarEnd"] = DateTime.UtcNow.AddDays(1);
                row.SaveAsync().Wait();
            });
            Assert.Equal(LimitedTimeOfferType.HolidayDeal, holiday.Type);
            Assert.True(holiday.GetPicture() != null);
        }

        [Fact]
        public void LoginFetchesTheOfferAgain()
        {
            // Deleting the picture after the first fetch means its return can only come from the
            // fetch that login starts.
            string picture = Path.Combine(TestGame.Start(), "RegularDeal.png");
            RunUntil(() => File.Exists(picture));
            File.Delete(picture);
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("ProfilePicture", 3f);
            RunUntil(() => File.Exists(picture));
            Assert.True(File.Exists(picture));
        }

        static LimitedTimeOffer Refetch(Action change)
        {
            change();
            LimitedTimeOffer got = null;
            // The fetch is started first; GetLimitedTimeOffer then hands over its result through
            // the callback.
            LimitedTimeOfferManager.StartGetLimitedTimeOffer();
            LimitedTimeOfferManager.GetLimitedTimeOffer(offer => got = offer);
            RunUntil(() => got != null);
            // RunUntil returns quietly on timeout, so a null here marks a fetch that never
            // answered.
            Assert.NotNull(got);
            return got;
        }

        /// <summary>
        /// Runs frames until the Parse stand-in's answer (on a worker thread) has reached the game.
        /// </summary>
        static void RunUntil(Func<bool> done)
        {
            // At most 200 rounds of a 10 ms sleep and one frame, so at least two seconds before
            // giving up.
            for (int i = 0; i < 200 && !done(); i++)
            {
                System.Threading.Thread.Sleep(10);
                EngineLoop.RunFrames(1);
            }
        }
    }
}
