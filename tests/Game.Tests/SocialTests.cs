/*
 * Drives login, cloud sync, sharing, helping and friends flows, then checks the game's state and
 * the rows in the Parse store. Each test begins with TestGame.Start, so static fields, the store
 * and the data folder are fresh. LogIn clicks through the offer panel and the profile picture,
 * then waits until the cloud user row carries a credits field. Rows and CloudCredits block on
 * store queries, so a test can read the cloud right after running the engine loop, for example for
 * 31 seconds of game time. LogInToMainGame goes on from the map into episode 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Parse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// A fresh game on the map, logged in with the stand-in player by the profile picture.
        /// </summary>
        /// <summary>Logs in, says no to the friend's help request and enters episode 1.</summary>
        static void LogInToMainGame()
        {
            LogIn();
            TestGame.Click("HelpMeNotNowButton");
            // Six seconds of engine time cover the Loading scene before MainGame is asserted.
            TestGame.Click("OfflineLevels1", 6f);
            Assert.Equal("MainGame", TestGame.Current);
        }

        static void LogIn()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("ProfilePicture", 3f);
            // Parse answers on pool threads: wait (in real time) for the first sync after login.
            var clock = Stopwatch.StartNew();
            // The loop ends when the cloud user row has credits or after ten seconds of wall time,
            // whichever comes first. It does not fail on timeout, so a later assertion reports the
            // missing sync. Each pass sleeps so pool threads can answer, then runs one frame so
            // the game can react.
            while (!Rows("_User").Any(r => r.ContainsKey("totalcurrentcredits")) && clock.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(5);
                EngineLoop.RunFrames(1);
            }
        }

        static ParseObject[] Rows(string className)
        {
            // Result blocks the test thread until the query completes, and a failed query surfaces
            // as an AggregateException.
            return ParseObject.GetQuery(className).FindAsync().Result.ToArray();
        }

        static int CloudCredits()
        {
            // Single throws if the store holds no user row or more than one, so this also checks
            // that login made exactly one.
            return Convert.ToInt32(Rows("_User").Single()["totalcurrentcredits"]);
        }

        [Fact]
        public void LoginShowsThePlayerAndSavesTheirCardOncePerFacebookId()
        {
            LogIn();
            Assert.True(User.IsLogined);
            Assert.NotNull(FacebookUserProfile.PictureTexture2D);

            TestGame.Click("HelpMeNotNowButton");
            TestGame.Click("ProfilePicture");
            // The panel opened by the second profile click shows the logged-in player's name.
            Assert.Contains("Alex Player", UIHost.Show());
            // Logging out and in again must not add a second UserInfo row for the same id; Single
            // fails on none or two.
            TestGame.Click("fb_logout_btn");
            TestGame.Click("ProfilePicture", 3f);
            Assert.True(User.IsLogined);
            Assert.Single(Rows("UserInfo"), r => (string)r["FacebookID"] == "10000000000001");
        }

        [Fact]
        public void ASecondLoginListsEachFriendAndHelpRequestOnce()
        {
            LogIn();
            TestGame.Click("HelpMeNotNowButton");
            TestGame.Click("ProfilePicture");
            TestGame.Click("fb_logout_btn");
            TestGame.Click("ProfilePicture", 3f);
            // The friend and help queries answer on pool threads.
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(5);
                EngineLoop.RunFrames(1);
            }
            Assert.Single(User.FriendUserInfoList);
            Assert.Single(User.HelpMeList);
        }

        [Fact]
        public void LoginRefusedLeavesThePlayerAGuest()
        {
            TestGame.Start();
            // Set before the click so the sign-in fails. The account stays the guest one, whose
            // username is the device id.
            FacebookSignIn.RefuseLogin = true;
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("ProfilePicture", 3f);
            Assert.False(User.IsLogined);
            Assert.Null(ParseUser.CurrentUser);
            Assert.Equal(Global.DeviceUniqueIdentifier, LocalUserAccount.GetInstance().username);
        }

        [Fact]
        public void CreditsWonAfterLoginReachTheCloudAtTheNextSync()
        {
            LogIn();
            // The bonus of 500 goes on top of the 1,200 a new account starts with. After 31
            // seconds the cloud holds 1,700 and the pending delta is back to zero.
            GamePlayer.Instance.AddBonusCreditsToAccount(500);
            EngineLoop.RunSeconds(31f);
            Assert.Equal(1700, CloudCredits());
            Assert.Equal(0, LocalUserAccount.GetInstance().DeltaWonCredits);
        }

        [Fact]
        public void AFieldTheCloudHoldsEmptyDoesNotStopTheSync()
        {
            LogIn();
            ParseObject row = Rows("_User").Single();
            // Saving an empty value into the cloud row checks that the sync still writes credits
            // past it.
            row["location"] = null;
            row.SaveAsync().Wait();
            GamePlayer.Instance.AddBonusCreditsToAccount(500);
            EngineLoop.RunSeconds(31f);
            Assert.Equal(1700, CloudCredits());
        }

        [Fact]
        public void TheSyncGoesOnAfterASceneChange()
        {
            LogInToMainGame();
            // The sync was started on the map and must still run after the move to MainGame.
            GamePlayer.Instance.AddBonusCreditsToAccount(500);
            EngineLoop.RunSeconds(31f);
            Assert.Equal(1700, CloudCredits());
        }

        [Fact]
        public void AFailedSyncKeepsTheDeltasForTheNextOne()
        {
            LogIn();
            GamePlayer.Instance.AddBonusCreditsToAccount(500);
            // With the store offline the sync fails: the cloud stays at 1,200 and the 500 waits in
            // DeltaWonCredits.
            ParseStore.Offline = true;
            EngineLoop.RunSeconds(31f);
            Assert.Equal(1200, CloudCredits());
            Assert.Equal(500, LocalUserAccount.GetInstance().DeltaWonCredits);

            ParseStore.Offline = false;
            // Back online, one more second is enough for the retry to push 1,700 and clear the
            // delta.
            EngineLoop.RunSeconds(1f);
            Assert.Equal(1700, CloudCredits());
            Assert.Equal(0, LocalUserAccount.GetInstance().DeltaWonCredits);
        }

        [Fact]
        public void LogoutShowsTheGuestCreditsAgain()
        {
            LogIn();
            GamePlayer.Instance.AddBonusCreditsToAccount(500);
            Assert.Contains("1,700", UIHost.Show());
            TestGame.Click("HelpMeNotNowButton");
            TestGame.Click("ProfilePicture");
            // Logout switches back to the guest account saved on the device, which never got the
            // bonus, so 1,200 shows and 1,700 does not.
            TestGame.Click("fb_logout_btn");
            Assert.False(User.IsLogined);
            Assert.Contains("1,200", UIHost.Show());
            Assert.DoesNotContain("1,700", UIHost.Show());
        }

        [Fact]
        public void LogoutWithoutTheDeviceAccountsFileStartsANewGuest()
        {
            LogIn();
            // Without the device account file, logout has no guest account to read back, so a new
            // one named by the device id is made.
            File.Delete(Path.Combine(Global.PersistentDataPath, Global.DeviceUniqueIdentifier + "_LocalUserAccount.dat"));
            TestGame.Click("HelpMeNotNowButton");
            TestGame.Click("ProfilePicture");
            TestGame.Click("fb_logout_btn");
            Assert.Equal(Global.DeviceUniqueIdentifier, LocalUserAccount.GetInstance().username);
        }

        [Fact]
        public void FirstLoginShareGivesItsReward()
        {
            LogIn();
            int credits = LocalUserAccount.GetInstance().totalcurrentcredits;
            // On the map after login, MiddleButton makes the first-login share, whose reward is
            // 5,000 credits.
            TestGame.Click("MiddleButton", 1f);
            Assert.Equal(credits + 5000, LocalUserAccount.GetInstance().totalcurrentcredits);
        }

        [Fact]
        public void AShareWithoutItsPopupGivesItsTypesRewardAndReportsThePost()
        {
            LogIn();
            int credits = LocalUserAccount.GetInstance().totalcurrentcredits;
            bool? posted = null;
            // Passing false skips the popup. The callback receives whether the post went through,
            // and stays null until it is called.
            FacebookUIHelper.Instance.FeedAsync(false, FeedType.FirstLoginFaceBook, onPostResult: result => posted = result);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(credits + 5000, LocalUserAccount.GetInstance().totalcurrentcredits);
            Assert.True(posted);
        }

        [Fact]
        public void HelpingAFriendSavesTheRequestDoneAndPostsTheirEarnings()
        {
            LogIn();
            // Accepting the help request opens the friend's episode. The help button and two
            // MiddleButton clicks, the last followed by 60 seconds, finish the help.
            TestGame.Click("HelpMeOKButton", 1f);
            Assert.Equal("StrikeBackKing", TestGame.Current);
            Assert.Contains("Sam Friend", UIHost.Show());
            TestGame.Click("HelpButton", 1f);
            TestGame.Click("MiddleButton", 1f);
            TestGame.Click("MiddleButton", 60f);

            // The request row becomes Done, and exactly one HelpedMeEarn row runs from the
            // player's id to the friend's.
            Assert.True((bool)Rows("DynamicInfo").Single(r => r.ObjectId == "dynamic00001")["Done"]);
            Assert.Single(Rows("DynamicInfo"), r => Convert.ToInt32(r["Type"]) == (int)DynamicInfoType.HelpedMeEarn
                && (string)r["From"] == "10000000000001" && (string)r["To"] == "10000000000002");
        }

        [Fact]
        public void InvitingFriendsFromTheFriendsPanelSendsThemHelpRequests()
        {
            LogInToMainGame();
            TestGame.Click("FriendsPanelButton");
            Assert.Contains("Lee Newcomer", UIHost.Show());
            var row = UnityEngine.Object.FindObjectsOfType<FriendInfoRow>().Single(r => r.FriendName.text == "Lee Newcomer");
            // Calls the select box's click handler directly to tick this friend's row.
            UIEventListener.Get(row.SelectBox).onClick(row.SelectBox);
            TestGame.Click("InviteButton", 1f);

            // For a friend who is not yet a player, the request's To field holds the name, and
            // IsInviteNewUser marks it as an invite.
            var invite = Rows("DynamicInfo").Single(r => (string)r["To"] == "Lee Newcomer");
            Assert.Equal((int)DynamicInfoType.HelpMeEarn, Convert.ToInt32(invite["Type"]));
            Assert.True((bool)invite["IsInviteNewUser"]);
        }

        [Fact]
        public void BuyingChipsForAFriendSendsNoGiftWhileBillingIsUnpaid()
        {
            LogInToMainGame();
            TestGame.Click("FriendsPanelButton");
            var row = UnityEngine.Object.FindObjectsOfType<FriendInfoRow>().Single(r => r.FriendName.text == "Sam Friend");
            UIEventListener.Get(row.SelectBox).onClick(row.SelectBox);
            TestGame.Click("BuyChipsForFriendButton");
            // The purchase is flagged as a gift. Because billing never completes, no SendGift row
            // is written and the player's credits are unchanged.
            Assert.True(PayHelper.IsPayForFriend);
            int credits = LocalUserAccount.GetInstance().totalcurrentcredits;
            TestGame.Click("button10000", 1f);

            Assert.DoesNotContain(Rows("DynamicInfo"), r => Convert.ToInt32(r["Type"]) == (int)DynamicInfoType.SendGift);
            Assert.Equal(credits, LocalUserAccount.GetInstance().totalcurrentcredits);
        }

        [Fact]
        public void ALoginRefusedOnTheMapAfterAnEpisodeShowsTheMapsMessage()
        {
            TestGame.Start();
            TestGame.Click("RightButton");
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OfflineLevels1", 5f);
            TestGame.Click("myBackBtn", 3f);
            TestGame.Click("OfferPanelCloseBtn");
            FacebookSignIn.RefuseLogin = true;
            TestGame.Click("ProfilePicture", 3f);
            // A round trip through episode 1 and back comes before the refused login, so the
            // failure must still show in the map's popup.
            Assert.Equal("Login facebook failed!", PopupWindowManager.Instance.PopupMessage.text);
        }
    }
}
