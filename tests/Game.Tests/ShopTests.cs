/*
 * Tests the shop, purchases and ads. They use the shop screen, UIShopData, the test store in
 * UnityPurchasing, ADManager and LevelSuccessInterstitial. Tests open the store with set products,
 * currency and outcome when they need one, then buy through the shop items. They check the prices
 * shown, the goods granted, sold-out offers and the lock panel. Interstitials are counted by their
 * log line, and ad limits are steered by writing the stored prefs or private fields directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Framework.Tools;
using ThirdParty.Event;
using UnityEngine;
using UnityEngine.Purchasing;
using WordTown.Manager;
using Xunit;

namespace Game.Tests
{
    /// <summary>Shop, purchases, watch ads and ads (jobs 13, 14, 19) with UIShopData and LevelSuccessInterstitial rules.</summary>
    public class ShopTests : GameTest
    {
        private const string Shop = "UiController/MiddleLayer/UIShop(Clone)";
        private const string WatchAds = "UiController/MiddleLayer/UIWatchAds(Clone)";

        /// <summary>
        /// Opens the shop from the gold button on the main bar, in the game scene with its helper
        /// scripts.
        /// </summary>
        private void OpenShop()
        {
            Start("GameSceneController", "UITimeReward", "GmCommand");
            Run("tap UiController/MainUI/Gold", "wait 2");
        }

        /// <summary>
        /// Returns the price texts of a section's items, in child order.
        /// </summary>
        private static string[] Prices(string InRoot)
        {
            var root = Find(Shop + "/" + InRoot).transform;
            return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i).GetComponent<UIShopItem>().price.text).ToArray();
        }

        /// <summary>
        /// A new UIShopData on each call, so the order and any sold-out offers are read from
        /// current state.
        /// </summary>
        private static int[] Ids() => new UIShopData().shopItemDatas.Select(d => d.id).ToArray();

        private int Interstitials() => Regex.Matches(Log, "interstitial shown").Count;

        [Fact]
        public void ShopListsSortedItemsCountsDownAndUnpaidBuyGrantsNothing()
        {
            OpenShop();
            // No store has been opened here, so prices come from the shop's own defaults.
            Assert.Equal(new[] { "$ 4.99" }, Prices("limitedTimeItemsRoot"));
            Assert.Equal(new[] { "$ 1.99" }, Prices("oneTimeOfferItemsRoot"));
            Assert.Equal(new[] { "$ 0.99", "$ 2.99", "$ 4.99", "$ 9.99" }, Prices("normalItemsRoot"));
            var limited = Get<UnityEngine.UI.Text>(Shop + "/limitedTimeItemsRoot/fourPropLimitedTimeItemAsset(Clone)/limitedTime");
            var before = limited.text;
            Run("wait 2");
            // The limited offer counts down from 24 hours, and its text must change between
            // frames.
            Assert.StartsWith("LIMITED TIME: 23 hrs 59 mins", limited.text);
            Assert.NotEqual(before, limited.text);
            // With purchasing uninitialised, the buy is refused, the lock panel stays off and
            // nothing is granted; both values are non-negative, so a sum of 0 means both are 0.
            Run($"call {Shop}/oneTimeOfferItemsRoot/twoPropItemAsset(Clone) UIShopItem.OnClickBuyButton", "wait 1");
            Assert.Contains("Purchasing is not initialized", Log);
            Assert.False(Find(Shop + "/lockPanel").activeSelf);
            Assert.Equal(0, DataManager.Player.GetBalance() + DataManager.Player.GetPropCount(10002));
            Assert.Equal(new[] { "$ 1.99" }, Prices("oneTimeOfferItemsRoot"));
        }

        [Fact]
        public void PaidOneTimeOfferGrantsItsGoodsAndSellsOut()
        {
            // The test store sells product6 at 1.49 in EUR and completes the purchase.
            UnityPurchasing.OpenStoreForTest(new Dictionary<string, decimal> { { "product6", 1.49m } }, "EUR", true);
            OpenShop();
            Assert.Equal(new[] { "€ 1.49" }, Prices("oneTimeOfferItemsRoot"));
            Run($"call {Shop}/oneTimeOfferItemsRoot/twoPropItemAsset(Clone) UIShopItem.OnClickBuyButton", "wait 2");
            // The one-time offer grants 500 gold and 5 of prop 10002, then leaves both the screen
            // and the shop data.
            Assert.Contains("LogPurchase 1.49 EUR", Log);
            Assert.Equal(500, DataManager.Player.GetBalance());
            Assert.Equal(5, DataManager.Player.GetPropCount(10002));
            Assert.Empty(Prices("oneTimeOfferItemsRoot"));
            Assert.DoesNotContain(6, Ids());
            Find(Shop + "/limitedTimeItemsRoot/fourPropLimitedTimeItemAsset(Clone)").GetComponent<UIShopItem>().OnClickBuyButton();
            // The stored value is "ticks,id"; ticks one second in the past mark offer 6's expiry
            // as passed, and calling the private timeout handler drops the limited section.
            DataManager.Instance.SetString("ShopInfoKey", DateTime.Now.AddSeconds(-1).Ticks + ",6");
            typeof(UIShop).GetMethod("OnShopItemTimeout", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Get<UIShop>(Shop), null);
            Run("wait 2");
            Assert.Empty(Prices("limitedTimeItemsRoot"));
            // The limited purchase has added 1000 gold (500 to 1500), 2 of 10001 and 3 of 10002 (5
            // to 8).
            Assert.Equal((1500, 2, 8), (DataManager.Player.GetBalance(), DataManager.Player.GetPropCount(10001), DataManager.Player.GetPropCount(10002)));
        }

        [Fact]
        public void PurchaseLocksUntilStoreAnswersAndUnpaidGrantsNothing()
        {
            // The test store has no products and fails purchases.
            UnityPurchasing.OpenStoreForTest(new Dictionary<string, decimal>(), "USD", false);
            OpenShop();
            var item = Find(Shop + "/normalItemsRoot/noPropItemAsset(Clone)").GetComponent<UIShopItem>();
            item.OnClickBuyButton();
            // A second click while the first purchase is pending is refused, and the lock panel
            // stays on until the store answers.
            item.OnClickBuyButton();
            Assert.Contains("Purchase in progress!", Log);
            Assert.True(Find(Shop + "/lockPanel").activeSelf);
            Run("wait 1");
            Assert.False(Find(Shop + "/lockPanel").activeSelf);
            // The failed purchase neither marks the player as paying nor grants gold.
            Assert.False(DataManager.Instance.GetBool("IsPayUser", false));
            Assert.Equal(0, DataManager.Player.GetBalance());
            Assert.Contains("Purchase failed: product1.", Log);
        }

        [Fact]
        public void ClosingShopOffersWatchAdsForGoldUnderDailyLimit()
        {
            OpenShop();
            Run($"call {Shop} UIShop.Close", "wait 1", $"call {WatchAds} UIWatchAds.OnClickWatchAds", "wait 1");
            Assert.Contains("ad_shop_complete_time", Log);
            Assert.Equal(50, DataManager.Player.GetBalance());
            // The counter is stored as day * 100 + watches, for example 701 after one watch on day
            // 7.
            Assert.Equal(DateTime.Today.Day * 100 + 1, DataManager.Instance.GetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY));
            // Ten watches today hit the daily limit, so closing the shop no longer offers ads.
            DataManager.Instance.SetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY, DateTime.Today.Day * 100 + 10);
            Run("tap UiController/MainUI/Gold", "wait 2", $"call {Shop} UIShop.Close", "wait 1");
            Assert.Null(EngineHost.Find(WatchAds));
            // day % 28 + 1 always differs from today and stays within 1 to 28, so the ten stored
            // watches belong to another day and the offer returns.
            DataManager.Instance.SetInt(UIShop.SHOP_WATCH_AD_TIMES_KEY, (DateTime.Today.Day % 28 + 1) * 100 + 10);
            Run("tap UiController/MainUI/Gold", "wait 2", $"call {Shop} UIShop.Close", "wait 1");
            Assert.NotNull(EngineHost.Find(WatchAds));
        }

        [Fact]
        public void AdsRewardOnceAndShowInterstitialOnlyAfterMinuteAwayWithoutRemoveAds()
        {
            Start("MapSceneController");
            var ads = MonoSingleton<ADManager>.Instance;
            var pauseTime = typeof(ADManager).GetField("mPauseTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // Pauses, moves the private pause time two minutes back, then resumes, as if the
            // player had been away for two minutes.
            Action away = () => { Run("pause"); pauseTime.SetValue(ads, DateTime.Now.AddMinutes(-2)); Run("resume"); };
            int rewards = 0;
            ads.ShowRewardVideo(() => rewards++);
            Run("wait 0.5");
            // Fires the reward callback the ad SDK would send, which pays the stored action once.
            ads.onWordRewardedVideoAdRewarded("");
            Assert.Equal(1, rewards);
            // This first away and a plain pause and resume, which leaves the pause time unchanged,
            // both show no interstitial.
            away();
            Run("pause", "resume");
            Assert.Equal(0, Interstitials());
            away();
            Assert.Equal(1, Interstitials());
            // A third away shows no second interstitial, and once the player holds prop 10024 none
            // is shown and the remove-ads check is logged.
            away();
            Assert.Equal(1, Interstitials());
            DataManager.Player.AddProp(10024, 1);
            away();
            Assert.Equal(1, Interstitials());
            Assert.Contains("HaveRemoveAdsProp", Log);
        }

        [Fact]
        public void ShopDataSortsDropsSoldOutOffersAndSharesOneExpiry()
        {
            Start("MapSceneController");
            // Default order of the six offers; GetExpirationTime then fixes an expiry between
            // 86000 and 86400 seconds ahead.
            Assert.Equal(new[] { 5, 6, 1, 4, 2, 3 }, Ids());
            var expiry = UIShopData.GetExpirationTime(10);
            Assert.InRange((expiry - DateTime.Now).TotalSeconds, 86000, 86400);
            // Recording offer 6 as sold out keeps the shared expiry and removes only 6 from the
            // order.
            UIShopData.RecordSoldOutID(6);
            Assert.Equal(expiry, UIShopData.GetExpirationTime(10));
            Assert.Equal(new[] { 5, 1, 4, 2, 3 }, Ids());
        }

        [Fact]
        public void SoldOutRecordWithoutExpiryStillDropsTheOffer()
        {
            Start("MapSceneController");
            // Without a stored expiry, recording a sold-out offer logs a warning, and both 5 and 6
            // drop out of the order.
            UIShopData.RecordSoldOutID(6);
            Assert.Contains("should record expirationTime first", Log);
            Assert.Equal(new[] { 1, 4, 2, 3 }, Ids());
        }

        [Theory]
        [InlineData(false, 0, "3,5,7,9,12,15,18,21,24")]
        [InlineData(true, 0, "5,9,15,21")]
        public void InterstitialFollowsConfiguredLevelGaps(bool InPaid, int InLast, string InShown)
        {
            Start("MapSceneController");
            // The prefs are written before Init, so the fresh singleton reads this payer flag and
            // last level.
            DataManager.Instance.SetBool("IsPayUser", InPaid);
            DataManager.Instance.SetInt("LastShowInterstitialLevel", InLast);
            Singleton<LevelSuccessInterstitial>.Instance.Init();
            var shown = new List<int>();
            // Unpaid players get interstitials after a gap of 3 levels, then 2, 2, 2, then 3 each
            // time; paid players at 5, 9, 15, 21, gaps of 5, 4, 6, 6.
            for (int level = 1; level <= 26; level++)
            {
                var count = Interstitials();
                EventDispatcher<int>.Instance.DispatchEvent(EventKey.LevelSuccess, level);
                if (Interstitials() > count)
                {
                    shown.Add(level);
                }
            }
            Assert.Equal(InShown, string.Join(",", shown));
            // The last level that showed an interstitial is written back to the prefs.
            Assert.Equal(shown.Last(), DataManager.Instance.GetInt("LastShowInterstitialLevel"));
        }
    }
}
