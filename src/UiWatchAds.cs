/*
 * Offers a rewarded video from the shop. Clicking requests the ad and closes this window right
 * away. The callback handed to the ad logs an event, records the watch with UIShop, and opens the
 * reward window for SHOP_WATCH_AD_REWARD_COUNT gold.
 */
using Framework.Tools;
using ThirdParty.Debug;
using ThirdParty.FbAPI;
using WordTown;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;

public class UIWatchAds : UiBase
{
    const int SHOP_WATCH_AD_REWARD_COUNT =50;
   

    protected override void OnInitUI()
    {
    }

    protected override void OnWillOpenUI()
    {
    }

    protected override void OnUiOpened()
    {
    }

    protected override void OnUiClosed()
    {
    }

    public void OnClickWatchAds()
    {
        // The window closes as soon as the ad is requested; granting the reward is left to the
        // callback passed here.
        MonoSingleton<ADManager>.Instance.ShowRewardVideo(WatchShopVideoAdCallback);
        FbManager.Instance.LogAppEvent("ad_shop_show_time");
        Close();
    }

    private void WatchShopVideoAdCallback()
    {
        FbManager.Instance.LogAppEvent("ad_shop_complete_time");
         
        UIShop.AddWatchAdRecordedTimes();
        var ui = MonoSingleton<UiController>.Instance.OpenUI("GameReward") as UiGameReward;
        ui.Init(ConfigData.GOLD_ID, SHOP_WATCH_AD_REWARD_COUNT);
    }

    public void Close()
    {
        MonoSingleton<UiController>.Instance.CloseUI("WatchAds");
    }
}
