/*
 * Checks that the game's analytics calls reach their back ends. Each test starts the game through
 * TestGame and drives clicks and frames through EngineLoop. It then reads the recorded documents
 * back from the loopback BaasBox server, queries Parse, or checks the strings collected in
 * AnalyticsLog.Sent. Query suits answers that the engine loop delivers within two frames, while
 * WaitFor polls in real time for answers that finish on other threads. Tests that switch
 * Application.platform to Android put the old value back in a finally block, so later tests see
 * the platform they expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using LitJson;
using Parse;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Points the game's BaasBox setting at the loopback server before any test runs.
    /// </summary>
    internal static class BaasBoxSetting
    {
        /// <summary>
        /// ModuleInitializer makes this run once when the test assembly loads, before any test
        /// method, so every test already sees the variable set.
        /// </summary>
        [ModuleInitializer]
        internal static void Start()
        {
            // Whatever LoopbackServer.Start returns becomes the BAASBOX_URL value, so all game
            // requests in these tests go to that server.
            Environment.SetEnvironmentVariable("BAASBOX_URL", BaasBox.LoopbackServer.Start());
        }
    }

    public class AnalyticsTests
    {
        /// <summary>
        /// Reads documents back from the server through the game's own query.
        /// </summary>
        static JsonData Query(string collection, string where = null)
        {
            // The callback stores the raw response text here, and the caller reads it after the
            // frames below have run.
            string answer = null;
            // With no filter the suffix is empty and the whole collection is returned; otherwise a
            // filter such as id='abc' is appended as a where parameter.
            BaasBoxRestHelper.Instance.QueryRecord(collection, where == null ? "" : "?where=" + where, text => answer = text);
            // Two frames let the request finish and its callback run before answer is parsed.
            EngineLoop.RunFrames(2);
            // The documents that match are under the response's data member, indexed from 0 in the
            // order the server returns them.
            return JsonMapper.ToObject(answer)["data"];
        }

        /// <summary>
        /// Runs frames until done holds (Parse answers on pool threads), for at most 10 real seconds.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // The loop ends as soon as done holds or after 10 s of wall time; it never fails by
            // itself, so a timeout shows up only through the caller's asserts.
            while (!done() && clock.Elapsed.TotalSeconds < 10)
            {
                // The 5 ms sleep gives the pool threads time to answer between frames.
                System.Threading.Thread.Sleep(5);
                EngineLoop.RunFrames(1);
            }
            // Five more frames let callbacks queued by the answer run on the engine loop before
            // the asserts.
            EngineLoop.RunFrames(5);
        }

        [Fact]
        public void EnteringAnEpisodeRecordsSceneAndBundleLoading()
        {
            TestGame.Start();
            TestGame.Click("OfferPanelCloseBtn");
            TestGame.Click("OfflineLevels1", 3f);
            // Filtering on this run's SceneLoadingRecordUuid picks out the record this game wrote,
            // not records left by earlier tests on the same server.
            var scenes = Query("sceneloading", "id='" + RestHelper.Instance.SceneLoadingRecordUuid + "'");
            Assert.True(scenes[0].ContainsKey("Pre_MainGame_StartAt_1"));
            Assert.True(scenes[0].ContainsKey("MainGame_StartAt_1"));
            // Download records point back to the scene record through the same uuid, so this finds
            // the bundles loaded while entering episode 1.
            var bundles = Query("downloadassets", "SceneLoadingRecordUuid='" + RestHelper.Instance.SceneLoadingRecordUuid + "'");
            Assert.True(bundles[0].ContainsKey("Web_Level1Bg_SpentTime"));
        }

        [Fact]
        public void TheStartRecordsTheInitToPreInterval()
        {
            TestGame.Start();
            var scene = Query("sceneloading", "id='" + RestHelper.Instance.SceneLoadingRecordUuid + "'")[0];
            Assert.True(scene.ContainsKey("Init_Pre_StartAt_1"));
            Assert.True(scene.ContainsKey("Pre_StartAt_1"));
        }

        [Fact]
        public void SceneChangesSendFunnelEvents()
        {
            AnalyticsLog.Sent.Clear();
            TestGame.Start();
            Assert.Contains("GA design: Init:to:Pre", AnalyticsLog.Sent);
            var events = Query("GA_FunnelEventCollection");
            // The last document is taken as the newest, which relies on the server returning
            // documents in insertion order.
            Assert.Equal("Init:to:Pre", (string)events[events.Count - 1]["event_id"]);
        }

        [Fact]
        public void AppLaunchIsTracked()
        {
            AnalyticsLog.Sent.Clear();
            TestGame.Start();
            Assert.Contains("AppsFlyer app launch", AnalyticsLog.Sent);
        }

        [Fact]
        public void LoginOnAPhoneRecordsDeviceAndNewUser()
        {
            TestGame.Start();
            var platform = Application.platform;
            // The phone path of the login is chosen from Application.platform, so it is set to
            // Android for the rest of the test.
            Application.platform = RuntimePlatform.Android;
            try
            {
                bool logined = false;
                // The continuation runs when the login task finishes, and WaitFor polls for it.
                User.LoginAsync().ContinueWith(t => logined = t.Result);
                WaitFor(() => logined);
                Assert.True(logined);
                var device = Query("GA_Device", "hwid='" + PushwooshNotificationService.hwid + "'");
                // Exactly one device document per hwid is expected, so a login that wrote the
                // device twice would fail here.
                Assert.Equal(1, device.Count);
                Assert.Equal(FacebookUserProfile.ID, (string)device[0]["fbid"]);
                Assert.Equal("Android", (string)device[0]["hwtype"]);
                Assert.NotEmpty(Query("GA_NewUserHistory", "fbid='" + FacebookUserProfile.ID + "'"));
            }
            finally
            {
                Application.platform = platform;
            }
        }

        [Fact]
        public void PaymentIsRecordedInParseAndBaasBox()
        {
            TestGame.Start();
            // A fresh fb_id keeps this payment's records apart from any payment another test left
            // on the same server.
            string fbId = Guid.NewGuid().ToString();
            PaymentObjectHelper.CreateRemotePaymentObjectBaasBox(new PaymentObjectHelper.PaymentObjectInfo { fb_id = fbId, item_product = "chips_1", trans_amount = "0.99" });
            var saved = ParseObject.GetQuery("SelfPaymentRecord").WhereEqualTo("fb_id", fbId);
            // FindAsync().Result blocks on each poll until the query answers; polling stops once
            // the Parse record exists.
            WaitFor(() => saved.FindAsync().Result.Any());
            Assert.Equal("0.99", saved.FindAsync().Result.Single().Get<string>("trans_amount"));
            // The same payment must also appear in the BaasBox GA_SelfPaymentRecord collection,
            // matched on the same fb_id.
            Assert.Equal("chips_1", (string)Query("GA_SelfPaymentRecord", "fb_id='" + fbId + "'")[0]["item_product"]);
        }

        [Fact]
        public void UpdatingAMissingRecordFails()
        {
            TestGame.Start(null);
            // Nullable, so a callback that never runs leaves null, which Assert.False does not
            // accept as false.
            bool? updated = null;
            BaasBoxRestHelper.Instance.UpdateRecord("GA_Device", "no-such-record", new Dictionary<string, object> { { "hwid", "x" } }, ok => updated = ok);
            EngineLoop.RunFrames(2);
            Assert.False(updated);
        }

        [Fact]
        public void ATimeoutFiresUnlessRemovedInTime()
        {
            TestGame.Start(null);
            AnalyticsLog.Sent.Clear();
            // Both entries are added at the same moment. Only QuickBundle is removed, after 1 s,
            // so its timeout never reports.
            TimeoutListener.Add("SlowBundle");
            TimeoutListener.Add("QuickBundle");
            EngineLoop.RunSeconds(1f);
            TimeoutListener.Remove("QuickBundle");
            // The full run is 11 s, so SlowBundle's timeout falls inside it and must report
            // exactly once.
            EngineLoop.RunSeconds(10f);
            Assert.Single(AnalyticsLog.Sent, s => s.StartsWith("GA error (critical): SlowBundle time out"));
            Assert.DoesNotContain(AnalyticsLog.Sent, s => s.Contains("QuickBundle"));
        }

        [Fact]
        public void TheOpenConsoleShowsErrorsInRed()
        {
            TestGame.Start();
            var platform = Application.platform;
            Application.platform = RuntimePlatform.Android;
            try
            {
                // OpenLog shows the on-screen log console, which builds one UILabel per message in
                // UITable.
                Logger.Instance.OpenLog = true;
                Logger.LogError("disk full");
                EngineLoop.RunFrames(1);
                var label = Assert.Single(Logger.Instance.UITable.gameObject.GetComponentsInChildren<UILabel>());
                Assert.Equal("disk full", label.text);
                // Color32(255, 0, 0, 255) converts to Color(1, 0, 0, 1), pure red, which is
                // compared exactly.
                Assert.Equal((Color)new Color32(255, 0, 0, 255), label.color);

                // A burst of 200 in one frame replaces the one label shown.
                for (int i = 0; i < 200; i++)
                {
                    Logger.Log("line " + i);
                }
                EngineLoop.RunFrames(1);
                var labels = Logger.Instance.UITable.gameObject.GetComponentsInChildren<UILabel>();
                // After the burst there are 200 labels, and the last child in order holds the last
                // message.
                Assert.Equal(200, labels.Length);
                Assert.Equal("line 199", labels[199].text);
            }
            finally
            {
                Application.platform = platform;
            }
        }
    }
}
