/*
 * Checks UiController through windows opened from the map scene. Windows are parented to a middle
 * or top layer, each occupied layer gets a Shadow child and an enabled canvas, and a closed window
 * is parked under its layer's PoolRoot for reuse. The all-closed callback fires only when the last
 * window goes. Flying gold and props enable the top canvas until they land.
 */
using UnityEngine;
using WordTown.Manager;
using WordTown.UIController;
using Xunit;

namespace Game.Tests
{
    /// <summary>UiController: layers, pool, shadows, the all-closed event and the flying rewards.</summary>
    public class UiControllerTests : GameTest
    {
        private const string MIDDLE = "UiController/MiddleLayer", TOP = "UiController/TopLayer";

        /// <summary>
        /// A layer counts as shadowed while a child named Shadow exists under it.
        /// </summary>
        private static bool Shadowed(string InLayer) => null != EngineHost.Find(InLayer + "/Shadow");

        [Fact]
        public void WindowsOpenOnTheirLayerPoolOnCloseAndRewardsFlyBeforeCrediting()
        {
            Start("MapSceneController");
            var ui = UiController.Instance;
            int allClosed = 0;
            ui.RegisterAllUiClosed(() => allClosed++);
            Run("tap UiController/MainUI/Setting", "wait 1");
            var set = Find(MIDDLE + "/UISet(Clone)").transform;
            // Rate goes on the top layer while Set stays on the middle one. Each layer gets its
            // own shadow, and the separate ShadowLayer canvas stays disabled.
            var rate = ui.OpenUI("Rate").transform;
            Run("wait 1");
            Assert.Same(Find("UiController/TopLayer").transform, rate.parent);
            Assert.True(Shadowed(MIDDLE) && Shadowed("UiController/TopLayer"));
            Assert.Equal((1f, true, false), (set.localScale.x, Get<Canvas>(MIDDLE).enabled, Get<Canvas>("UiController/ShadowLayer").enabled));
            // Closing Set clears its layer but leaves Rate open, so the all-closed count stays at
            // 0.
            ui.CloseUI("Set");
            Run("wait 1");
            Assert.Equal((0, false, false), (allClosed, Shadowed(MIDDLE), Get<Canvas>(MIDDLE).enabled));
            Assert.Same(Find(MIDDLE + "/PoolRoot").transform, set.parent);
            ui.CloseUI("Rate");
            Run("wait 1");
            Assert.Equal(1, allClosed);
            // Reopening Set must return the pooled instance and move it back under the middle
            // layer.
            Assert.Same(set, ui.OpenUI("Set").transform);
            Run("wait 1");
            Assert.Same(Find(MIDDLE).transform, set.parent);

            var player = DataManager.Player;
            int gold = player.GetBalance(), props = player.GetPropCount(10000);
            // Gold is credited within half a second, while the 2 props land only after about a
            // second more. The top canvas stays enabled until then.
            ui.FlyGold(Vector3.zero, 5);
            Run("wait 0.5");
            ui.FlyProp(Vector3.one, 10000, 2);
            Run("wait 0.5");
            Assert.Equal((gold + 5, props, true), (player.GetBalance(), player.GetPropCount(10000), Get<Canvas>(TOP).enabled));
            Run("wait 1");
            Assert.Equal((gold + 5, props + 2, false), (player.GetBalance(), player.GetPropCount(10000), Get<Canvas>(TOP).enabled));
            // With Rate open, the top canvas must stay enabled after a gold flight ends.
            ui.OpenUI("Rate");
            ui.FlyGold(Vector3.zero, 5);
            Run("wait 1");
            Assert.True(Get<Canvas>(TOP).enabled);
        }

        [Fact]
        public void OpeningOntoAnOccupiedLayerClosesTheFirstAndShadowCountsOpens()
        {
            Start("MapSceneController");
            var ui = UiController.Instance;
            var set = ui.OpenUI("Set").transform;
            // Set, Rate, then WatchAds: opening WatchAds onto the occupied middle layer closes Set
            // into the pool.
            ui.OpenUI("Rate");
            Run("wait 1");
            ui.CloseUI("Rate");
            var ads = ui.OpenUI("WatchAds").transform;
            Run("wait 1");
            Assert.Same(Find(MIDDLE + "/PoolRoot").transform, set.parent);
            Assert.Same(Find(MIDDLE).transform, ads.parent);
            Assert.True(Shadowed(MIDDLE));
            // Closing the already pooled Set leaves WatchAds and the shadow alone. The shadow and
            // canvas go only when WatchAds closes.
            ui.CloseUI("Set");
            Run("wait 1");
            Assert.Same(Find(MIDDLE).transform, ads.parent);
            Assert.True(Shadowed(MIDDLE));
            ui.CloseUI("WatchAds");
            Run("wait 1");
            Assert.False(Shadowed(MIDDLE));
            Assert.False(Get<Canvas>(MIDDLE).enabled);
        }
    }
}
