/*
 * Shows an interstitial ad after won levels, spaced by InterstitialConfig rows that match the
 * player's paying status. Init must run first. It loads the rows, restores the last level that
 * showed an ad, and subscribes OnLevelSuccess, which reads the gap from GetLevelInterval and saves
 * each level that shows an ad.
 */
using UnityEngine;
using ThirdParty.Event;
using Framework.Tools;
using ThirdParty.Debug;
using WordTown.Manager;

public class LevelSuccessInterstitial : Singleton<LevelSuccessInterstitial>
{
    private const string LAST_SHOW_INTERSITIAL_LEVEL_KEY = "LastShowInterstitialLevel";

    private SQLite3TableDataTmp.InterstitialConfig[] mConfigData;
    private int mLastShowInterstitialLevel = 0;

    public void Init()
    {
        mConfigData = LoadConfigData();
        // With no rows the handler is never registered, so no ad is ever shown.
        if (mConfigData.Length == 0)
            return;

        mLastShowInterstitialLevel = Singleton<DataManager>.Instance.GetInt(LAST_SHOW_INTERSITIAL_LEVEL_KEY, 0);
        // Clamping to the first row's startLevel makes every level at or below it skip the ad.
        if (mLastShowInterstitialLevel < mConfigData[0].startLevel)
            mLastShowInterstitialLevel = mConfigData[0].startLevel;
        EventDispatcher<int>.Instance.RegisterNetEvent(EventKey.LevelSuccess, OnLevelSuccess);
    }

    private SQLite3TableDataTmp.InterstitialConfig[] LoadConfigData()
    {
        bool isPayUser = Singleton<DataManager>.Instance.GetBool("IsPayUser", false);
        SQLite3TableDataTmp.InterstitialConfig[] configDatas = Singleton<DataManager>.Instance.SelectConfigArrayT<SQLite3TableDataTmp.InterstitialConfig>(new string[] { "purchased" }, new string[] { "==" }, new object[] { isPayUser ? 1 : 0 });
        if (configDatas == null)
        {
            Log.Error("Load InterstitialConfig config data fail!");
            configDatas = new SQLite3TableDataTmp.InterstitialConfig[0];
        }

        return configDatas;
    }

    private void OnLevelSuccess(int pLevel)
    {
        if (pLevel <= mLastShowInterstitialLevel)
            return;

        var levelInterval = GetLevelInterval(pLevel);
        // Example: last shown 10 and interval 3. Level 12 gives a gap of 2 and is skipped, while
        // level 13 gives 3, shows an ad and becomes the new mark.
        if (pLevel - mLastShowInterstitialLevel >= levelInterval)
        {
            MonoSingleton<ADManager>.Instance.ShowInterstitial();
            mLastShowInterstitialLevel = pLevel;

            Singleton<DataManager>.Instance.SetInt(LAST_SHOW_INTERSITIAL_LEVEL_KEY, mLastShowInterstitialLevel);
        }
    }

    private int GetLevelInterval(int pCurrentLevel)
    {
        // Reads rows as ascending startLevel ranges [start, next start). A level past the last
        // start, or a table with a single row, uses the last row's interval.
        for (int i = 0; i < mConfigData.Length - 1; i++)
        {
            var config = mConfigData[i];
            if (pCurrentLevel >= config.startLevel && pCurrentLevel < mConfigData[i + 1].startLevel)
                return config.levelInterval;
        }

        return mConfigData[mConfigData.Length - 1].levelInterval;
    }
}
