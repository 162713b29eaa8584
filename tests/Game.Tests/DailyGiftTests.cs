/*
 * Tests for the daily gift calendar and its record. One test opens the calendar in the Game scene
 * and collects day one's gift. The others set saved prefs (install time, claim key, streak and
 * total counters), or edit fields of the Record singleton, then check the day index, the kept
 * claims, the counters and the per-day states from UIDailyGiftsData. States() reads the record, so
 * edits to Record's fields change what it returns.
 */
using System;
using System.Linq;
using Framework.Tools;
using WordTown.Manager;
using Xunit;

namespace Game.Tests
{
    /// <summary>Daily gifts (job 15) with DailyGiftsRecord's cycle and streak and UIDailyGiftsData's states.</summary>
    public class DailyGiftTests : GameTest
    {
        private const string Day1 = "UiController/MiddleLayer/UIDailyGifts(Clone)/itemsParent/itemAsset(Clone)";

        private static DataManager Prefs => DataManager.Instance;

        private static DailyGiftsRecord Record => Singleton<DailyGiftsRecord>.Instance;

        /// <summary>
        /// Each day's collectState as a digit, in day order; the asserts expect 28 digits.
        /// </summary>
        private static string States() => string.Concat(new UIDailyGiftsData().dailyGiftItemsData.Select(d => (int)d.collectState));

        /// <summary>
        /// Collecting day one credits 20 gold and saves "today's short date,0", where index 0 is
        /// the first day. It also sets the streak to 1 and removes the item's path. A second
        /// CollectGifts on the same item changes neither the balance nor the total of 1.
        /// </summary>
        [Fact]
        public void CalendarCollectsTodaysGiftsOnceAndRecordsTheClaim()
        {
            Start("GameSceneController", "UITimeReward", "GmCommand");
            Assert.True(Find(Day1 + "/collectButton").activeSelf);
            Assert.True(Find(Day1 + "#2/cannotCollectButton").activeSelf);
            var item = Get<UIDailyGiftsItem>(Day1);
            Run($"call {Day1} UIDailyGiftsItem.CollectGifts", "wait 1");
            Assert.True(item.collectedButton.activeSelf && !item.collectButton.activeSelf);
            Assert.Null(UnityEngine.EngineHost.Find(Day1));
            Assert.Equal(20, DataManager.Player.GetBalance());
            Assert.True(Record.TodayCollected);
            Assert.Equal(DateTime.Today.ToShortDateString() + ",0", Prefs.GetString("DailyGiftsInfoKey"));
            Assert.Equal(1, Prefs.GetInt("ContinueDailyRewardTime"));
            item.CollectGifts();
            Run("wait 1");
            Assert.Equal(20, DataManager.Player.GetBalance());
            Assert.Equal(1, Prefs.GetInt("TotalDailyRewardTime"));
        }

        /// <summary>
        /// The rows say that 30 days after install today's index is 2, and 5 days after it is 5. A
        /// claim at index 20 made 7 days ago is kept, one made 8 days ago is dropped, and a key
        /// with no indexes keeps none.
        /// </summary>
        [Theory]
        [InlineData(30, 7, ",20", 2, "20")]
        [InlineData(30, 8, ",20", 2, "")]
        [InlineData(5, 1, "", 5, "")]
        public void RecordWrapsTodayAndDropsClaimsPastTheCycle(int InInstalled, int InClaimed, string InIndexes, int InToday, string InKept)
        {
            Start("MapSceneController");
            Prefs.SetString("InstallApkTime", DateTime.Now.AddDays(-InInstalled).ToString("yyyy-MM-dd HH:mm:ss"));
            Prefs.SetString("DailyGiftsInfoKey", DateTime.Today.AddDays(-InClaimed).ToShortDateString() + InIndexes);
            var record = new DailyGiftsRecord();
            Assert.Equal(InToday, record.todayIndex);
            Assert.Equal(InKept, string.Join(",", record.collectedIndexes));
        }

        /// <summary>
        /// With a streak of 3 and a total of 7 saved, a claim one day after the recorded one makes
        /// the streak 4, while a two-day gap resets it to 1. The total becomes 8 either way. A
        /// fresh DailyGiftsRecord then reads back today as the day and claims 4 and 5.
        /// </summary>
        [Theory]
        [InlineData(1, 4)]
        [InlineData(2, 1)]
        public void ClaimContinuesStreakOnlyAfterExactlyOneDay(int InDaysSinceClaim, int InStreak)
        {
            Start("MapSceneController");
            Prefs.SetInt("ContinueDailyRewardTime", 3);
            Prefs.SetInt("TotalDailyRewardTime", 7);
            Record.recordedDay = Record.today.AddDays(-InDaysSinceClaim);
            Record.todayIndex = 5;
            Record.collectedIndexes.Add(4);
            Record.RecordTodayCollected();
            Assert.Equal(InStreak, Prefs.GetInt("ContinueDailyRewardTime"));
            Assert.Equal(8, Prefs.GetInt("TotalDailyRewardTime"));
            var saved = new DailyGiftsRecord();
            Assert.Equal(Record.today, saved.recordedDay);
            Assert.Equal(new[] { 4, 5 }, saved.collectedIndexes);
        }

        /// <summary>
        /// With today at index 3 and days 1 and 2 collected, day 0 reads 0, days 1 and 2 read 2,
        /// today reads 1 and later days read 0. Collecting day 3 turns it to 2. A recorded day
        /// later than today makes every day read 0.
        /// </summary>
        [Fact]
        public void CalendarStatesFollowTheRecordAndDistrustAnEarlierClock()
        {
            Start("MapSceneController");
            Record.todayIndex = 3;
            Record.collectedIndexes.AddRange(new[] { 1, 2 });
            Assert.Equal("0221" + new string('0', 24), States());
            Record.collectedIndexes.Add(3);
            Assert.Equal("0222" + new string('0', 24), States());
            Record.recordedDay = Record.today.AddDays(1);
            Assert.Equal(new string('0', 28), States());
        }
    }
}
