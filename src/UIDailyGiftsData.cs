/*
 * Loads every sign-in config row with Id above zero and pairs each with a collect state taken from
 * DailyGiftsRecord, producing the list the window displays. States are indexed by row position, so
 * row i gets the state of cycle day index i.
 */
using Framework.Tools;
using SQLite3TableDataTmp;
using System.Collections.Generic;
using WordTown.Manager;

public class UIDailyGiftsData
{
    public List<UIDailyGiftsItemData> dailyGiftItemsData;

    public UIDailyGiftsData()
    {
        dailyGiftItemsData = LoadAndBuildData();
    }

    private List<UIDailyGiftsItemData> LoadAndBuildData()
    {
        SigninConfig[] configDatas = DataManager.Instance.SelectConfigArrayT<SigninConfig>(new string[] { "Id" }, new string[] { ">" }, new object[] { 0 });
        // A missing config yields an empty list; UIDailyGifts then logs an error and builds no
        // rows.
        if (configDatas == null)
        {
            ThirdParty.Debug.Log.Error("UIDailyGifts: Not find config!");
            return new List<UIDailyGiftsItemData>();
        }

        List<UIDailyGiftsItemData> result = new List<UIDailyGiftsItemData>(configDatas.Length);
        DailyGiftCollectState[] collectStates = GetCollectStates(configDatas.Length);
        for (int i = 0; i < configDatas.Length; i++)
        {
            result.Add(new UIDailyGiftsItemData(configDatas[i], collectStates[i]));
        }

        return result;
    }

    private DailyGiftCollectState[] GetCollectStates(int pTotalDayCount)
    {
        // New entries hold the enum's default value; only today's index and the collected indexes
        // are changed below.
        DailyGiftCollectState[] result = new DailyGiftCollectState[pTotalDayCount];

        if (Singleton<DailyGiftsRecord>.Instance.today < Singleton<DailyGiftsRecord>.Instance.recordedDay)
        {
            // 时间出错，都置为不可领取。
            return result;
        }

        // 今天至少有一个领取节点。
        result[Singleton<DailyGiftsRecord>.Instance.todayIndex] = DailyGiftCollectState.CanCollect;
        // Runs after today's CanCollect is set, so a day already collected today shows as
        // Collected.
        for (int i = 0; i < Singleton<DailyGiftsRecord>.Instance.collectedIndexes.Count; i++)
        {
            int collectedIndex = Singleton<DailyGiftsRecord>.Instance.collectedIndexes[i];
            result[collectedIndex] = DailyGiftCollectState.Collected;
        }

        return result;
    }
}
