/*
 * Holds one day's display data: the config's day number, the gift list parsed from its prop id and
 * count fields, and a collect state that UIDailyGiftsItem updates after collection.
 */
using SQLite3TableDataTmp;
using System.Collections.Generic;
using WordTown.Data;

public class UIDailyGiftsItemData
{
    public int dayNumber;
    public List<PropLocalData> giftsData;
    public DailyGiftCollectState collectState;

    public UIDailyGiftsItemData(SigninConfig pConfigData, DailyGiftCollectState pCollectState)
    {
        dayNumber = pConfigData.Day;
        giftsData = CommonMethod.ParsePropString(pConfigData.PropId, pConfigData.PropNum);
        collectState = pCollectState;
    }
}
