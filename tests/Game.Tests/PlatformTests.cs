using System;
using System.Diagnostics;
using System.Threading;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The mobile and web builds: each test sets Application.platform (the engine's, which TestGame does not
    /// reset) and sets it back.
    /// </summary>
    public class PlatformTests
    {
        static void On(RuntimePlatform platform, Action test)
        {
            // TestGame's first start records the game's statics (platform names among them) as they are on the desktop.
            TestGame.Start(null);
            Application.platform = platform;
            try
            {
                TestGame.Start();
                TestGame.Click("OfferPanelCloseBtn");
                test();
            }
            finally
            {
                Application.platform = RuntimePlatform.WindowsPlayer;
            }
        }

        /// <summary>
        /// Runs frames until done holds (Parse and the BaasBox server answer on other threads), for at most 10 real seconds.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(5);
                EngineLoop.RunFrames(1);
            }
        }

        static JsonData Devices()
        {
            string answer = null;
            BaasBoxRestHelper.Instance.QueryRecord(DeviceHelper.T_Device, "?where=hwid='" + PushwooshNotificationService.hwid + "'", text => answer = text);
            WaitFor(() => answer != null);
            return JsonMapper.ToObject(answer)["data"];
        }

        [Fact]
        public void AndroidLoginPutsThePlayerOnTheDeviceRecordTheServerHolds()
        {
            On(RuntimePlatform.Android, () =>
            {
                // The server knows the device from before, with no player on it.
                DeviceHelper.CreateUpdateRemoteDeviceBaasBox(PushwooshNotificationService.hwid, null, null, null);
                WaitFor(() => Devices().Count == 1 && !Devices()[0].ContainsKey("fbid"));
                TestGame.Click("ProfilePicture", 3f);
                JsonData devices = null;
                WaitFor(() => (devices = Devices())[0].ContainsKey("fbid"));

                Assert.Equal(1, devices.Count);
                Assert.Equal("10000000000001", (string)devices[0]["fbid"]);
                Assert.Equal("Android", (string)devices[0]["hwtype"]);
            });
        }

        [Fact]
        public void WebLoginGoesThroughThePageAndReadsTheGraphOverWww()
        {
            On(RuntimePlatform.WebGLPlayer, () =>
            {
                TestGame.Click("ProfilePicture", 3f);
                WaitFor(() => FacebookUserProfile.PictureTexture2D != null);

                Assert.True(User.IsLogined);
                Assert.Equal("10000000000001", FacebookUserProfile.ID);
                TestGame.Click("HelpMeNotNowButton");
                TestGame.Click("ProfilePicture");
                Assert.Contains("Alex Player", UIHost.Show());
                Assert.NotNull(FacebookUserProfile.PictureTexture2D);
            });
        }

        [Fact]
        public void WebLoginAnsweredWithNoUserIsAFailedLogin()
        {
            On(RuntimePlatform.WebGLPlayer, () =>
            {
                // The page answers "null" (no authResponse) before the stand-in's answer, which then comes too late.
                Assert.True(UIHost.Click("ProfilePicture"));
                for (int i = 0; i < 90 && (FacebookJavaScriptSdkHelper.Instance == null || FacebookJavaScriptSdkHelper.Instance.loginTaskSource == null); i++)
                    EngineLoop.RunFrames(1);
                GameObject.Find("FacebookJavaScriptSdkHelperObject").SendMessage("FacebookLoginCallback", "null");
                EngineLoop.RunSeconds(3f);

                Assert.False(User.IsLogined);
                Assert.Equal(string.Empty, FacebookUserProfile.ID);
            });
        }

        [Fact]
        public void WebPurchaseThePagePaysCreditsItsPackOnce()
        {
            On(RuntimePlatform.WebGLPlayer, () =>
            {
                TestGame.Click("myBuyCoin");
                int credits = LocalUserAccount.GetInstance().totalcurrentcredits;
                FB.Canvas.PayNextOrder();
                TestGame.Click("ChipsButton6", 0.5f);
                Assert.Equal(credits + Constants.CoinsForEachPay.pack_5000_499USD, LocalUserAccount.GetInstance().totalcurrentcredits);

                TestGame.Click("ChipsButton6", 0.5f);
                Assert.Equal(credits + Constants.CoinsForEachPay.pack_5000_499USD, LocalUserAccount.GetInstance().totalcurrentcredits);
            });
        }
    }
}
