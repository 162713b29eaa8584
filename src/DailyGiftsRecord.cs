/*
 * Tracks which days of the repeating gift cycle the player has collected, saving them through
 * DataManager as one comma-separated string: a short date, then the collected day indexes. The
 * constructor works out today's index from the stored install time and reloads the saved indexes,
 * but drops them once the saved cycle would have run past its end. RecordTodayCollected adds
 * today's index, updates the total and consecutive-day counters, and rewrites the whole string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Framework.Tools;
using UnityEngine;
using WordTown.Manager;

public class DailyGiftsRecord : Singleton<DailyGiftsRecord>
{
    private const string DAILY_GIFTS_INFO_KEY = "DailyGiftsInfoKey";
    private const char DAILY_GIFTS_INFO_SEPARATOR = ',';

    /// <summary>
    /// Today's position in the cycle, wrapped by UIDailyGifts.MAX_DAY_INDEX; it is set once in the
    /// constructor.
    /// </summary>
    public int todayIndex;
    /// <summary>
    /// Stays default when nothing valid was loaded, so the next RecordTodayCollected sees a gap
    /// other than one day and restarts the streak at 1.
    /// </summary>
    public DateTime recordedDay = default(DateTime);
    /// <summary>
    /// Captured once at construction; every day calculation in this class uses this value.
    /// </summary>
    public DateTime today = DateTime.Today;
    public List<int> collectedIndexes = new List<int>();

    public DailyGiftsRecord()
    {
        todayIndex = GetTodayIndex();
        string infosStr = Singleton<DataManager>.Instance.GetString(DAILY_GIFTS_INFO_KEY, string.Empty);

        if (string.IsNullOrEmpty(infosStr))
        {
            return;
        }

        string[] infos = infosStr.Split(DAILY_GIFTS_INFO_SEPARATOR);
        // Needs a date plus at least one index; otherwise nothing is loaded.
        if (infos.Length < 2)
        {
            return;
        }

        try
        {
            // If the date does not parse, recordedDay stays default and no indexes are loaded.
            recordedDay = Convert.ToDateTime(infos[0]);
        }
        catch (Exception)
        {
            return;
        }

        int lastCollectedIndex = CommonMethod.TryParseInt(infos[infos.Length - 1]);
        // Discards the save once the last index plus the days elapsed reaches the cycle length.
        // For example, index 25 saved three days ago gives 28, so a fresh cycle starts.
        if (lastCollectedIndex + (today - recordedDay).Days >= UIDailyGifts.MAX_DAY_INDEX)
        {
            return;
        }

        // Starts at 1 because entry 0 is the date.
        for (int i = 1; i < infos.Length; i++)
        {
            collectedIndexes.Add(CommonMethod.TryParseInt(infos[i]));
        }
    }

    public bool TodayCollected
    {
        get
        {
            return collectedIndexes.Contains(todayIndex);
        }
    }

    private int GetTodayIndex()
    {
        string apkTime = Singleton<DataManager>.Instance.GetString("InstallApkTime", string.Empty);
        DateTime installTime = Convert.ToDateTime(apkTime).Date;
        // Whole days since install, wrapped to the cycle. For example, 30 days gives 30 % 28 = 2.
        int gapDays = (today - installTime).Days;
        return gapDays % UIDailyGifts.MAX_DAY_INDEX;
    }

    /// <summary>
    /// 记录今日已领取礼物。
    /// 请仅在领取礼物后调用。
    /// </summary>
    public void RecordTodayCollected()
    {
        int totalTimes = Singleton<DataManager>.Instance.GetInt("TotalDailyRewardTime", 0) + 1;
        Singleton<DataManager>.Instance.SetInt("TotalDailyRewardTime", totalTimes);

        // Exactly one day since the last save extends the streak; any other gap, including a first
        // collection, resets it to 1.
        if ((today - recordedDay).TotalDays == 1)//连续性
        {
           int continueDayTimes= Singleton<DataManager>.Instance.GetInt("ContinueDailyRewardTime", 0) + 1;
           Singleton<DataManager>.Instance.SetInt("ContinueDailyRewardTime", continueDayTimes);
        }
        else
        {
            Singleton<DataManager>.Instance.SetInt("ContinueDailyRewardTime", 1);
        }

        StringBuilder infoBuilder = new StringBuilder();
        // Written in the short date format that the constructor reads back with
        // Convert.ToDateTime.
        infoBuilder.Append(today.ToShortDateString());
        // Adding to the in-memory list also makes TodayCollected true for this instance.
        collectedIndexes.Add(todayIndex);
        for (int i = 0; i < collectedIndexes.Count; i++)
        {
            infoBuilder.Append(DAILY_GIFTS_INFO_SEPARATOR).Append(collectedIndexes[i]);
        }
        Singleton<DataManager>.Instance.SetString(DAILY_GIFTS_INFO_KEY, infoBuilder.ToString());
    }
}
