/*
 * Drives a GameRun either to the login screen or into a map, then calls AdMgrHelper.ShowAD with an
 * ad type number and checks the bridge calls the host prints to the console. LastAdAgo moves
 * AdMgrHelper's private static timeStamp back through reflection, so each test decides whether the
 * rationing window has passed. Rewards reads ADMgrListener's private queue of pending rewards in
 * the same way. SDK callbacks arrive through "send <manager> <method> [arg]" host commands, and
 * the tests assert on what each one prints.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using ETModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The ad managers the config names, AdMgrHelper's order and 180 s window, and the SDK
    /// callbacks the host's send delivers.
    /// </summary>
    [Collection("Game")]
    public class AdTests
    {
        private static readonly string[] Managers =
        {
            "CSJRewardADMgr", "CSJInterstitialADMgr", "CSJNewInterstitialADMgr", "CSJBannerADMgr", "CSJFullscreenADMgr",
            "GDTBannerADMgr", "GDTInterADMgr", "GDTRewardADMgr", "KSADRewardADMgr", "KSADFullScreenADMgr", "KSADInterstitialADMgr",
            "MetaAdVideoADMgr", "MetaAdFullscreenMgr", "MetaAdInterstitialADMgr", "ADUnionBannerADMgr", "ADUnionVideoADMgr", "ADUnionInterstitialADMgr",
        };

        /// <summary>
        /// Seconds since LocalDB.start_timestamp, cut to an int. This is the clock that LastAdAgo
        /// writes into timeStamp.
        /// </summary>
        private static int Now => (int)(DateTime.Now - LocalDB.start_timestamp).TotalSeconds;

        /// <summary>
        /// As if the last rationed ad was let through seconds ago.
        /// </summary>
        private static void LastAdAgo(int seconds = 180)
        {
            // The field is found by name, so renaming timeStamp in AdMgrHelper makes GetField
            // return null and this line throw. With the default, a Now of 500 stores 320.
            typeof(AdMgrHelper).GetField("timeStamp", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Now - seconds);
        }

        /// <summary>
        /// The queue lives on the listener's singleton instance. The tests watch entries arrive on
        /// close callbacks and leave while frames run.
        /// </summary>
        private static Queue<EADSDKType> Rewards => (Queue<EADSDKType>)typeof(ADMgrListener).GetField("_requestQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ADMgrListener.Instance);

        /// <summary>
        /// The earlier Console writer is restored in finally, so an assertion that fails inside
        /// action does not leave Console redirected for later tests.
        /// </summary>
        private static string Output(Action action)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Allows up to 60 seconds of game time, because the first login in a process can be slow.
        /// </summary>
        private static bool AtGameLogin(GameRun run) => run.RunUntil(() => GlobalData.isConnect && GameRun.Find("Btn_StartMatch") != null, 60);

        [Fact]
        public void ManagersAreBoundAndALevelSwitchLoadsWhatTheNextShowAdShows()
        {
            using (GameRun run = new GameRun())
            {
                // The log is captured around EnterMap because the managers bind and preload while
                // the map loads, not later.
                string log = Output(() => Assert.True(run.EnterMap()));
                Assert.All(Managers, name => Assert.NotNull(GameRun.Find(name)));
                // One bind line is expected per manager, so 17 matches for the 17 names above.
                Assert.Equal(Managers.Length, Regex.Matches(log, @"Bridge\.bind\(android\.app\.Activity, demo-app-").Count);
                Assert.Contains("GDTADBridge.loadInter(demo-pos-7)", log);
                // A request for type 4 straight after entering is refused until LastAdAgo moves
                // the stamp back.
                Assert.False(AdMgrHelper.ShowAD(4));
                LastAdAgo();
                Assert.Contains("GDTADBridge.showInter() -> true", Output(() => Assert.True(AdMgrHelper.ShowAD(4))));

                bool rewarded = false, closed = false;
                LastAdAgo();
                // The same reward request fails once and succeeds on the next try once the window
                // is reopened. Both calls pass the same callbacks, so only the shown ad may set
                // rewarded or closed.
                Assert.False(AdMgrHelper.ShowAD(3, () => rewarded = true, closeCall: () => closed = true));
                LastAdAgo();
                Assert.True(AdMgrHelper.ShowAD(3, () => rewarded = true, closeCall: () => closed = true));
                // The completion callback runs the reward action and reloads the CSJ reward ad,
                // passing the device id.
                Assert.Contains($"CSJAdBridge.loadAd(demo-pos-1, 2, {UnityEngine.SystemInfo.deviceUniqueIdentifier})", run.Do("send CSJRewardADMgr TTADVideoComplete"));
                Assert.True(rewarded);
                run.Do("send CSJRewardADMgr TTADVideoClose");
                Assert.True(closed);
                // The close leaves exactly one CSJReward entry, and one second of frames drains
                // it.
                Assert.Equal(new[] { EADSDKType.CSJReward }, Rewards);
                run.Run(1);
                Assert.Empty(Rewards);
            }
        }

        [Fact]
        public void EveryNetworkOfEveryKindLoadsAndShows()
        {
            (int Type, string Name, string Load, string Show)[] table =
            {
                (1, "CSJ", "CSJAdBridge.loadBanner", "CSJAdBridge.showBanner"),
                (1, "GDT", "GDTADBridge.loadBanner", "GDTADBridge.showBanner"),
                (1, "M4399", "AdUnionBridge.adLoadBanner", "AdUnionBridge.adShowBanner"),
                (2, "CSJ", "CSJAdBridge.loadFullScreenAd", "CSJAdBridge.showFullScreenAd"),
                (2, "GDT", "GDTADBridge.loadInter", "GDTADBridge.showInter"),
                (2, "M4399", "AdUnionBridge.adLoadInterstitialAd", "AdUnionBridge.adShowInterstitialAd"),
                (2, "M233", "MetaAdBridge.adLoadFullAd", "MetaAdBridge.adShowFullAd"),
                (2, "KS", "KSADBridge.LoadFullScreen", "KSADBridge.LoadFullScreen"),
                (3, "CSJ", "CSJAdBridge.loadAd", "CSJAdBridge.showAd"),
                (3, "GDT", "GDTADBridge.loadRewardAd", "GDTADBridge.showRewardAd"),
                (3, "M4399", "AdUnionBridge.adLoadVideoAd", "AdUnionBridge.adShowVideoAd"),
                (3, "M233", "MetaAdBridge.adLoadVideoAd", "MetaAdBridge.adShowVideoAd"),
                (3, "KS", "KSADBridge.LoadRewardAd", "KSADBridge.LoadRewardAd"),
                (4, "CSJ", "CSJAdBridge.loadInteraction", "CSJAdBridge.showInteractionAd"),
                (4, "CSJNEW", "CSJAdBridge.loadFullScreenAd", "CSJAdBridge.showFullScreenAd"),
                (4, "M233", "MetaAdBridge.adLoadInterAd", "MetaAdBridge.adShowInterAd"),
                (4, "KS", "KSADBridge.LoadInterAd", "KSADBridge.LoadInterAd"),
            };
            using (GameRun run = new GameRun())
            {
                Assert.True(AtGameLogin(run));
                ClientStaticConfig config = ClientStaticConfig.Instance;
                // Index 0 is null so that an ad type (1 banner, 2 full screen, 3 reward, 4
                // interstitial) indexes its own order list directly.
                List<string>[] orders = { null, config.OrderADBanner, config.OrderADFullScreen, config.OrderADReward, config.OrderADInterstitial };
                foreach ((int type, string name, string load, string show) in table)
                {
                    // Narrowing the order to a single network forces ShowAD to load and show
                    // through that network's bridge.
                    orders[type].Clear();
                    orders[type].Add(name);
                    string log = "";
                    bool shown = false;
                    // MetaAd's three kinds were preloaded by Advertiment, so they show first.
                    for (int i = 0; i < 3 && !(log.Contains(load + "(") && log.Contains(show + "(")); i++)
                    {
                        LastAdAgo();
                        // shown is ORed across tries, and the loop stops once both the load call
                        // and the show call appear. The KS rows use the same name for both, so a
                        // single call satisfies them.
                        log += Output(() => shown |= AdMgrHelper.ShowAD(type));
                    }
                    Assert.True(shown && log.Contains(load + "(") && log.Contains(show + "("), $"{type} {name}:\n{log}");
                }
            }
        }

        [Fact]
        public void OnlyTheFirstKnownNetworkIsTriedAndOneWindowRationsAllButBanners()
        {
            using (GameRun run = new GameRun())
            {
                Assert.True(AtGameLogin(run));
                // "XX" is not a known network and is passed over. GDT, the first known one, is the
                // only one tried, so CSJ must never be called.
                ClientStaticConfig.Instance.OrderADReward = new List<string> { "XX", "GDT", "CSJ" };
                LastAdAgo();
                string log = Output(() => Assert.False(AdMgrHelper.ShowAD(3)));
                Assert.Contains("GDTADBridge.loadRewardAd", log);
                Assert.DoesNotContain("CSJAdBridge", log);

                // An immediate second request reaches no bridge at all, so the failed attempt
                // still counted against the window.
                Assert.DoesNotContain("Bridge", Output(() => Assert.False(AdMgrHelper.ShowAD(3))));
                // 170 seconds is still inside the window, and a full-screen request (type 2) is
                // rationed by that same window.
                LastAdAgo(170);
                Assert.DoesNotContain("Bridge", Output(() => Assert.False(AdMgrHelper.ShowAD(2))));
                LastAdAgo();
                Assert.False(AdMgrHelper.ShowAD(9));
                Assert.False(AdMgrHelper.ShowAD(3));
                // 181 seconds is one past the window, so the reward now shows.
                LastAdAgo(181);
                Assert.True(AdMgrHelper.ShowAD(3));

                // Banners are not rationed. With no LastAdAgo between them, the calls alternate
                // false, true, false, true.
                Assert.False(AdMgrHelper.ShowAD(1));
                Assert.True(AdMgrHelper.ShowAD(1));
                Assert.False(AdMgrHelper.ShowAD(1));
                Assert.True(AdMgrHelper.ShowAD(1));
            }
        }

        [Fact]
        public void AdsReloadAfterCompleteOrFailAndOneCompletionPaysOnce()
        {
            using (GameRun run = new GameRun())
            {
                Assert.True(AtGameLogin(run));
                // A completed GDT interstitial reloads at once, as does a CSJ reward whose load
                // failed.
                Assert.Contains("GDTADBridge.loadInter(demo-pos-7)", run.Do("send GDTInterADMgr OnADComplete"));
                Assert.Contains($"CSJAdBridge.loadAd(demo-pos-1, 2, {UnityEngine.SystemInfo.deviceUniqueIdentifier})", run.Do("send CSJRewardADMgr TTADLoadFail 40001"));
                Assert.Contains("OnADLoadOk:ADUnionInter", run.Do("send ADUnionInterstitialADMgr AdInterstitialLoaded p"));
                // a second ADMgr gives way to the first, which still answers the SDK
                ADMgr first = ADMgr.Instance;
                // Adding a second ADMgr component leaves Instance on the first, and the first
                // keeps handling SDK messages.
                new UnityEngine.GameObject("ADMgr").AddComponent<ADMgr>();
                Assert.Same(first, ADMgr.Instance);
                Assert.Contains("MetaAdBridge.adLoadVideoAd(demo-pos-12)", run.Do("send MetaAdVideoADMgr MetaAdVideoAdFailed 40001"));

                // A close with no completion before it queues nothing.
                run.Do("send CSJRewardADMgr TTADVideoClose");
                Assert.Empty(Rewards);
                run.Do("send CSJRewardADMgr TTADVideoComplete");
                // One completion followed by two closes queues only one CSJReward. The GDT
                // reward's complete and close add nothing to the queue.
                run.Do("send CSJRewardADMgr TTADVideoClose");
                run.Do("send CSJRewardADMgr TTADVideoClose");
                run.Do("send GDTRewardADMgr OnADComplete");
                run.Do("send GDTRewardADMgr OnADClose");
                run.Do("send ADUnionVideoADMgr AdUnionVideoAdComplete p");
                run.Do("send ADUnionVideoADMgr AdUnionVideoAdClosed");
                Assert.Equal(new[] { EADSDKType.CSJReward, EADSDKType.ADUnionVideo }, Rewards);
                // Each 0.75 seconds of frames takes one entry off the queue in this run.
                run.Run(0.75f);
                Assert.Single(Rewards);
                run.Run(0.75f);
                Assert.Empty(Rewards);
            }
        }
    }
}
