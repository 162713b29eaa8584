/*
 * Tests the player data layer through the game's own managers. Most tests start the map scene,
 * which opens DataManager's database in the test's own save folder. They then drive analytics
 * reports, props and gold, and key-value prefs, checking results in the captured log, the UI and
 * stored rows. The SQLite, sync, queue and PlayerPrefsData tests build their objects directly,
 * without a scene. Prefs and player rows persist only through that database, so a CloseDb followed
 * by a fresh Start reopens the same saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Data;
using WordTown.Manager;
using WordTown.UIController;
using Xunit;

namespace Game.Tests
{
    /// <summary>Reports, props and gold, prefs, and the data layer under them.</summary>
    public class DataTests : GameTest
    {
        /// <summary>
        /// Three Sync-indexed columns, which the SQLite helper turns into a table named "Row",
        /// keyed by Id in SelectTbyId and SelectDictT.
        /// </summary>
        public class Row : SyncBase
        {
            [Sync(0)] public int Id { get; private set; }
            [Sync(1)] public string Name { get; private set; }
            [Sync(2)] public double Score { get; private set; }

            /// <summary>
            /// The setters are private, so values go in through OnSyncOne by Sync index: 0 sets Id,
            /// 1 sets Name and 2 sets Score.
            /// </summary>
            public static Row Of(int InId, string InName, double InScore)
            {
                var row = new Row();
                row.OnSyncOne(0, InId);
                row.OnSyncOne(1, InName);
                row.OnSyncOne(2, InScore);
                return row;
            }
        }

        [Fact]
        public void AnalyticsReportsPostOneFormEachWithDeviceInstallTimeAndLevel()
        {
            Start("MapSceneController");
            BQAnalyReport.PutLossrate();
            BQAnalyReport.PutUserGuide(3);
            Run("wait 0.1");
            // Each logged POST body is split on ", " into fields, and each field is split at its
            // first '=' only, so a value containing '=' stays whole; a form that repeats a key
            // would make ToDictionary throw.
            var forms = Regex.Matches(Log, @"Server POST http://analytics\.example/report \{(.*)\}")
                .Select(m => m.Groups[1].Value.Split(", ").Select(f => f.Split('=', 2)).ToDictionary(f => f[0], f => f[1])).ToList();
            // Only Lossrate and UserGuide are sent here, so DAU and DeviceInfo come from starting
            // the scene; sorting makes the check independent of send order.
            Assert.Equal(new[] { "DAU", "DeviceInfo", "Lossrate", "UserGuide" }, forms.Select(f => f["Event"]).OrderBy(e => e));
            var installed = DataManager.Instance.GetString("InstallApkTime");
            Assert.NotEmpty(installed);
            // Level "40000" is the stored level on a fresh save; ScreenTests.StartGame stores
            // 40000 + level - 1, so level 1 is 40000.
            Assert.All(forms, f => Assert.Equal((installed, "Stand-in", "US", "40000"), (f["InstallApkTime"], f["DeviceBrand"], f["UserCountry"], f["Level"])));
            Assert.Equal("3", forms.Single(f => f["Event"] == "UserGuide")["Step"]);
        }

        [Fact]
        public void PropsAndGoldAddUseBuyAndShortOfGoldOpensGuideThenShop()
        {
            Start("MapSceneController");
            var player = DataManager.Player;
            // Starting from an empty save: credit 100, add 2 of prop 10001 and use one (1 left),
            // then buy one 10003, which takes the balance from 100 to 60.
            player.CreditBalance(100);
            Assert.Equal("100", Get<Text>("UiController/MainUI/Gold/Text").text);
            player.AddProp(10001, 2);
            Assert.True(player.UseProp(10001));
            var bought = new List<bool>();
            player.BuyProp(10003, bought.Add);
            Assert.Equal((60, 1, 1), (player.GetBalance(), player.GetPropCount(10003), player.GetPropCount(10001)));
            // Gold is kept as the prop row 10010, whose Count matches the balance of 60.
            Assert.Equal(60, DataManager.Instance.LocalSQLite3Operate.SelectTbyId<PropLocalData>(10010).Count);
            // With 60 gold this buy fails: its callback receives false and a guide opens on the
            // top layer, and tapping the guide closes it and opens the shop.
            player.BuyProp(10001, bought.Add);
            Run("wait 1", "tap UiController/TopLayer/UiGuideCommon(Clone)", "wait 1");
            Assert.Equal(new[] { true, false }, bought);
            Assert.Null(EngineHost.Find("UiController/TopLayer/UiGuideCommon(Clone)"));
            Find("UiController/MiddleLayer/UIShop(Clone)");
            UiController.Instance.CloseUI("Shop");
            Run("wait 1");
            // A direct debit of 61 against 60 also fails, but this time it opens the shop without
            // the guide, and the balance stays at 60.
            Assert.False(player.DebitBalance(61));
            Run("wait 1");
            Assert.Null(EngineHost.Find("UiController/TopLayer/UiGuideCommon(Clone)"));
            Find("UiController/MiddleLayer/UIShop(Clone)");
            Assert.Equal("60", Get<Text>("UiController/MainUI/Gold/Text").text);
        }

        [Fact]
        public void PrefsSurviveARestartOnTheSameSave()
        {
            Start("MapSceneController");
            var data = DataManager.Instance;
            data.SetInt("n", 7);
            data.SetInt("n", 8);
            data.SetBool("b", true);
            // The apostrophe checks that string values survive quoting in the stored SQL.
            data.SetString("s", "it's");
            data.CloseDb();
            Start("MapSceneController");
            // n was set to 7, overwritten with 8, and survived the restart, so AddInt 2 gives 10.
            data.AddInt("n", 2);
            Assert.Equal((10, true, "it's"), (data.GetInt("n"), data.GetBool("b"), data.GetString("s")));
            // Keys that were never set return the given default, or false when no default is
            // given.
            Assert.Equal((5, false, "d"), (data.GetInt("x", 5), data.GetBool("y"), data.GetString("z", "d")));
        }

        [Fact]
        public void SqliteQueriesFilterOrderKeyAndWrite()
        {
            // Points the database folder at this test's save folder, so rules.db is deleted by
            // Dispose.
            Application.persistentDataPath = SaveDir;
            var db = SQLite3Factory.OpenToWrite("rules.db");
            try
            {
                db.CreateTable<Row>(true);
                Assert.True(db.TableExists("Row"));
                db.InsertT(Row.Of(3, "c", 1.5));
                db.InsertT(Row.Of(1, "a", 2.5));
                db.InsertT(Row.Of(2, "b", 0.5));
                int[] Ids(Row[] InRows) => InRows.Select(r => r.Id).ToArray();
                // Rows come back in insertion order (3, 1, 2), not sorted by Id, so Score > 1.0
                // returns 3 (1.5) and then 1 (2.5).
                Assert.Equal(new[] { 3, 1 }, Ids(db.SelectArrayT<Row>(new[] { "Score" }, new[] { ">" }, new object[] { 1.0 })));
                // Without a joiner array the conditions are combined with AND: Id < 3 and Name =
                // 'b' leaves only row 2.
                Assert.Equal(new[] { 2 }, Ids(db.SelectArrayT<Row>(new[] { "Id", "Name" }, new[] { "<", "=" }, new object[] { 3, "b" })));
                // An OR joiner turns Id = 3 or Name = 'b' into rows 3 and 2.
                Assert.Equal(new[] { 3, 2 }, Ids(db.SelectArrayT<Row>(new[] { "Id", "Name" }, new[] { "=", "=" }, new object[] { 3, "b" }, new[] { "OR" })));
                Assert.Equal(new[] { 3, 1 }, Ids(db.SelectArrayT<Row>(new[] { "Name" }, new[] { "<>" }, new object[] { "b" })));
                // An unknown column returns null and logs "[Error]" instead of throwing.
                Assert.Null(db.SelectArrayT<Row>(new[] { "Nope" }, new[] { "=" }, new object[] { 1 }));
                Assert.Contains("[Error]", Log);
                Assert.Null(db.SelectTbyId<Row>(9));
                Assert.Equal(("a", 2.5), (db.SelectTbyId<Row>(1).Name, db.SelectTbyId<Row>(1).Score));
                // SelectDictT takes raw WHERE text and keys the rows by Id: Score < 2 matches 3
                // (1.5) and 2 (0.5).
                var dict = db.SelectDictT<Row>("Score < 2");
                Assert.Equal(new[] { 2, 3 }, dict.Keys.OrderBy(k => k));
                Assert.Equal("c", dict[3].Name);
                // Id 1 exists, so its row is replaced in place; id 4 does not exist, so it is
                // appended.
                db.UpdateOrInsert(Row.Of(1, "z", 9));
                db.UpdateOrInsert(Row.Of(4, "d", 0));
                db.Update("UPDATE Row SET Name = 'q''s' WHERE Id = 2");
                // An empty filter returns every row in table order 3, 1, 2, 4, with the updated
                // names of rows 1 and 2.
                Assert.Equal(new[] { "c", "z", "q's", "d" }, db.SelectDictT<Row>(string.Empty).Values.Select(r => r.Name));
                Assert.Equal(9, db.SelectTbyId<Row>(1).Score);
            }
            finally
            {
                // Runs even when an assertion fails, so the file is released before Dispose
                // deletes the folder.
                db.CloseDb();
            }
        }

        [Fact]
        public void SyncOneConvertsSetsPrivateSetterAndRaisesUntilUnregistered()
        {
            var prop = new PropLocalData(7, 0);
            var seen = new List<(object, object)>();
            SyncBase.DlgtPropertyChanged listener = (o, c) => seen.Add((o, c));
            prop.RegisterPropertyChanged("Count", listener);
            // Index 1 is Count: a long 5 and a string "6" are both converted to int, and the
            // listener receives (old, new) pairs.
            prop.OnSyncOne(1, 5L);
            prop.OnSyncOne(1, "6");
            prop.UnRegisterPropertyChanged("Count", listener);
            // After unregistering, the value is still set to 9 but no event reaches the list.
            prop.OnSyncOne(1, 9.0);
            Assert.Equal(9, prop.Count);
            Assert.Equal(new (object, object)[] { (0, 5), (5, 6) }, seen);
        }

        [Fact]
        public void BuyChargesCountTimesPriceAndFailureOrShortfallChangesNothing()
        {
            Start("MapSceneController");
            var player = DataManager.Player;
            // Of the 300 credited, the successful buys cost 250 in total, leaving 50; the failed
            // buy of 10004, the failed BuyPropAndUse and both refused UseProp calls change neither
            // the balance nor any count.
            player.CreditBalance(300);
            var calls = new List<bool>();
            player.BuyProp(10002, calls.Add, 3);
            player.BuyProp(10003, calls.Add, 2, 15);
            player.BuyProp(10004, calls.Add);
            Assert.True(player.BuyPropAndUse(10003));
            Assert.False(player.BuyPropAndUse(10004, 51));
            Assert.False(player.UseProp(10002, 4));
            Assert.False(player.UseProp(10009));
            Assert.Equal(new[] { true, true, false }, calls);
            Assert.Equal((50, 3, 2, 0), (player.GetBalance(), player.GetPropCount(10002), player.GetPropCount(10003), player.GetPropCount(10004)));
        }

        [Fact]
        public void CircularQueueKeepsFifoOrderAcrossWrappedGrowth()
        {
            var queue = new CircularQueue<int>(2);
            var model = new Queue<int>();
            int next = 0;
            // The script holds 15 enqueues and 15 dequeues, with a peak of 10 items, and dequeues
            // between them move the head so that growth happens while the buffer is wrapped; the
            // reference Queue checks order and count at every step.
            foreach (var step in "EEDEEEEDDEEEEEEEDDDEEDDDDDDDDD")
            {
                if (step == 'E')
                {
                    queue.Enqueue(next);
                    model.Enqueue(next++);
                }
                else
                {
                    Assert.Equal(model.Dequeue(), queue.Dequeue());
                }
                Assert.Equal(model.Count, queue.Count);
            }
            // The capacity has grown from 2 to 16 to hold the peak of 10, and it does not shrink
            // when the queue empties.
            Assert.Equal(16, queue.Capacity);
        }

        [Theory]
        [InlineData(0.0, false, 0)]
        [InlineData(2.5, true, 2)]
        public void PrefsReadNumbersAsBoolAboveZeroAndRoundedInt(double InValue, bool InBool, int InInt)
        {
            // Zero reads as false and 0, while 2.5 reads as true and as the int 2.
            var prefs = new PlayerPrefsData("k").SetDouble(InValue);
            Assert.Equal((InBool, InInt), (prefs.GetBool(), prefs.GetInt()));
        }

        [Fact]
        public void PrefsKeepLongsPastIntAndDatesOutsideUtc()
        {
            // Moves the process to a non-UTC zone; ClearCachedData makes TimeZoneInfo.Local pick
            // up the new TZ, so a local DateTime must round-trip without a zone shift.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // The value is above int.MaxValue (2147483647), so it only survives if it is kept
                // as a long.
                var prefs = new PlayerPrefsData("k").SetLong(5000000000L);
                var date = new DateTime(2026, 12, 14, 8, 30, 0);
                Assert.Equal((5000000000L, date), (prefs.GetLong(), prefs.SetDateTime(date).GetDateTime()));
            }
            finally
            {
                // Restores the previous zone, even after a failure, so later tests see the local
                // time they expect.
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
