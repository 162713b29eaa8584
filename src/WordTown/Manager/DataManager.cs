/*
 * Owns the two SQLite databases. Static.db is opened for reading and holds configuration rows;
 * Dynamic.db is opened for writing and holds player state, per-level progress and a key-value
 * preference table. Init must run first, because it opens both databases, sets the static Player
 * and screen sizes, and on a first run creates every local table. The preference accessors, config
 * queries and update methods all go through the handles it opens. Config reads by id can be cached
 * in a ConfigPool, while player, prop, discount and level data are written back by upsert or by
 * direct SQL updates.
 */
using UnityEngine;
using Framework.Reflection.Sync;
using System.Collections.Generic;
using System;

using WordTown.Data;
using Framework.Tools;
using ThirdParty.Debug;
using WordTown.UI;
using WordTown.UIController;
using Framework.Reflection.SQLite3Helper;

namespace WordTown.Manager
{
    public class DataManager : Singleton<DataManager>
    {
        /// <summary>
        /// 静态数据配置表
        /// </summary>
        public SQLite3Operate ConfigSQLite3Operate { get; private set; }
        /// <summary>
        /// 动态数据配置表
        /// </summary>
        public SQLite3Operate LocalSQLite3Operate { get; private set; }

        /// <summary>
        /// 配置表数据池
        /// </summary>
        private ConfigPool configPool;
        /// <summary>
        /// 玩家数据
        /// </summary>
        public static PlayerData Player { get; private set; }
        /// <summary>
        /// 屏幕高度
        /// </summary>
        public static int RealScreenHeight { get; private set; }
        /// <summary>
        /// 屏幕宽度
        /// </summary>
        public static int RealScreenWidth { get; private set; }

        /// <summary>
        /// 数据管理器初始化
        /// </summary>
        public void Init()
        {
            Log.Info("DataManager init.");
            // Scales a 720 by 1280 reference to the real screen width. For example, a 1080-wide
            // screen gives a multiple of 1.5, so RealScreenWidth is 1080 and RealScreenHeight is
            // 1920, whatever the real height is.
            float multiple = Screen.width / 720f;
            RealScreenHeight = (int)(1280f * multiple);
            RealScreenWidth = (int)(720f * multiple);
            ConfigSQLite3Operate = SQLite3Factory.OpenToRead("Static.db");
            LocalSQLite3Operate = SQLite3Factory.OpenToWrite("Dynamic.db");

            // An existing PlayerData table means saved data: the player row with id 0 is loaded
            // and given its saved prop and discount rows.
            if (LocalSQLite3Operate.TableExists("PlayerData"))
            {
                Player = LocalSQLite3Operate.SelectTbyId<PlayerData>(0);
                Player.InitPlayerData(this, LocalSQLite3Operate.SelectDictT<PropLocalData>(string.Empty), LocalSQLite3Operate.SelectDictT<DiscountLocalData>(string.Empty));
                BQAnalyReport.PutLossrate();
            }
            else
            {
                Player = new PlayerData();
                // First run: a fresh player with these starting values is saved, then the prop,
                // preference, level and discount tables are created, so later reads find every
                // table.
                Player.InitPlayerData(this, 40000, 1, 0, new Dictionary<int, PropLocalData>(25), new Dictionary<int, DiscountLocalData>(15));

                LocalSQLite3Operate.CreateTable<PlayerData>(true);
                LocalSQLite3Operate.InsertT<PlayerData>(Player);
                LocalSQLite3Operate.CreateTable<PropLocalData>(true);
                LocalSQLite3Operate.CreateTable<PlayerPrefsData>(true);
                // PlayerPrefsData is created here, before any Get or Set call below needs it. The
                // install time is stored in local time.
                LocalSQLite3Operate.InsertT<PlayerPrefsData>(new PlayerPrefsData("IsFirstPlay").SetBool(true));
                LocalSQLite3Operate.InsertT<PlayerPrefsData>(new PlayerPrefsData("InstallApkTime").SetString(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

                LocalSQLite3Operate.CreateTable<LevelLocalData>(true);
                LocalSQLite3Operate.CreateTable<DiscountLocalData>(true);
            }

            configPool = new ConfigPool(100);
            // IsDeviceInfoLoad defaults to true when missing, so device info is gathered on the
            // first launch. After that, only an empty UserCountry, such as SetDeviceInfo leaves
            // when it fails, makes this run again.
            if (GetBool("IsDeviceInfoLoad", true) || string.IsNullOrEmpty(GetString("UserCountry", string.Empty)))
            {
                SetDeviceInfo();
                BQAnalyReport.PutDeviceInfo();
                SetBool("IsDeviceInfoLoad", false);
            }

            // CurrentDay holds the local date as MM/dd/yyyy, so this path sends PutDAU at most
            // once per calendar day, on the first Init of that day.
            if (GetString("CurrentDay", string.Empty) != DateTime.Now.ToString("MM/dd/yyyy"))
            {
                SetString("CurrentDay", DateTime.Now.ToString("MM/dd/yyyy"));
                BQAnalyReport.PutDAU();
            }
        }

        public void ExtraGuide()
        {
            Log.Info("Register extra word.");
            // Declared before the lambda so the lambda can capture it and unregister itself. This
            // makes the handler run once, on the first ExtraWordCount change.
            SyncBase.DlgtPropertyChanged action = null;
            action = (object InOldValue, object InCurValue) =>
            {

                // Needs a UiGame in the loaded scene when the count changes, because
                // FindObjectOfType returns null otherwise.
                UnityEngine.Object.FindObjectOfType<UiGame>().SetExtraActive(true);
                DataManager.Player.UnRegisterPropertyChanged("ExtraWordCount", action);
                var ui = (UiGuideCommon)MonoSingleton<UiController>.Instance.OpenUI("GuideCommon");
                ui.Init(20033, -1, null);
                SetBool("GuideExtra", false);
            };
            Player.RegisterPropertyChanged("ExtraWordCount", action);
        }

        /// <summary>
        /// 设置玩家信息
        /// </summary>
        public void SetDeviceInfo()
        {
            try
            {
                // Calls methods on the current Android activity. Off Android, or if any call
                // fails, the exception is caught and logged.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    string screenSize = jo.Call<int>("getDeviceHeight") + "x" + jo.Call<int>("getDeviceWidth");
                    string appVersion = jo.Call<string>("getVersion");
                    string brand = jo.Call<string>("getPhoneBrand");
                    string model = jo.Call<string>("getPhoneModel");
                    string level = jo.Call<int>("getBuildLevel").ToString();
                    string version = jo.Call<string>("getBuildVersion");
                    string country = jo.Call<string>("getCountry");
                    // All seven Java calls finish before the first SetString, so one failing call
                    // leaves every key unwritten. That includes UserCountry, which makes Init
                    // retry on its next run.
                    SetString("ScreenSize", screenSize);
                    SetString("AppVersion", appVersion);
                    SetString("DeviceBrand", brand);
                    SetString("DeviceModel", model);
                    SetString("BuildLevel", level);
                    SetString("BuildVersion", version);
                    SetString("UserCountry", country);
                    Log.Info("GetDeviceInfo :\nScreen = " + screenSize +
                        "\nappVersion = " + appVersion +
                        "\nbrand = " + brand +
                        "\nmodel = " + model +
                        "\nlevel = " + level +
                        "\nversion = " + version +
                        "\ncountry = " + country
                        );
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message);
            }
        }

        #region SetPrefs
        public void SetInt(string InKey, int InValue)
        {
            // Each preference is one PlayerPrefsData row keyed by name; UpdateOrInsert replaces an
            // existing row or adds a new one.
            LocalSQLite3Operate.UpdateOrInsert<PlayerPrefsData>(new PlayerPrefsData(InKey).SetInt(InValue));
        }

        public int GetInt(string InKey, int InDefaultValue = default(int))
        {
            // A missing key returns the default without creating a row.
            return LocalSQLite3Operate.ValueExists<PlayerPrefsData>(InKey) ? LocalSQLite3Operate.SelectTbyId<PlayerPrefsData>(InKey).GetInt() : InDefaultValue;
        }

        public void AddInt(string InKey, int InIncrement = 1)
        {
            // A read-modify-write through GetInt, where a missing key counts as 0: AddInt("x") on
            // a new key stores 1, and calling it again stores 2.
            LocalSQLite3Operate.UpdateOrInsert<PlayerPrefsData>(new PlayerPrefsData(InKey).SetInt(GetInt(InKey) + InIncrement));
        }

        public void SetString(string InKey, string InValue)
        {
            LocalSQLite3Operate.UpdateOrInsert<PlayerPrefsData>(new PlayerPrefsData(InKey).SetString(InValue));
        }

        public string GetString(string InKey, string InDefaultValue = "")
        {
            return LocalSQLite3Operate.ValueExists("PlayerPrefsData", "PrefsKey", InKey) ? LocalSQLite3Operate.SelectTbyId<PlayerPrefsData>(InKey).GetString() : InDefaultValue;
        }

        public void SetBool(string InKey, bool InValue)
        {
            LocalSQLite3Operate.UpdateOrInsert<PlayerPrefsData>(new PlayerPrefsData(InKey).SetBool(InValue));
        }

        public bool GetBool(string InKey, bool InDefaultValue = default(bool))
        {
            return LocalSQLite3Operate.ValueExists<PlayerPrefsData>(InKey) ? LocalSQLite3Operate.SelectTbyId<PlayerPrefsData>(InKey).GetBool() : InDefaultValue;
        }
        #endregion

        #region SelectConfig
        /// <summary>
        /// 查询静态数据配置
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="InId"></param>
        /// <param name="InIsStoreToPool"></param>
        /// <returns></returns>
        public T SelectConfigById<T>(int InId, bool InIsStoreToPool = true) where T : SyncBase, new()
        {
            // With pooling, a cache hit skips the database; a miss reads Static.db and stores the
            // row in the pool for later calls with the same id.
            if (InIsStoreToPool)
            {
                T readData = configPool.SelectConfigById<T>(InId);
                if (readData == null)
                {
                    readData = ConfigSQLite3Operate.SelectTbyId<T>(InId);
                    configPool.InsertConfig(InId, readData);
                }
                return readData;
            }
            else
            {
                // Without pooling, the pool is neither read nor written.
                return ConfigSQLite3Operate.SelectTbyId<T>(InId);
            }
        }

        public T[] SelectConfigArrayT<T>(string[] InPropertyNames, string[] InOperators, object[] InExpectedValues, string[] InConnectOperators = null) where T : SyncBase, new()
        {
            // The arrays are parallel condition parts; e.g. {"id"}, {">"}, {0}, as IAPManger.Init
            // passes them, selects rows with id above 0.
            return ConfigSQLite3Operate.SelectArrayT<T>(InPropertyNames, InOperators, InExpectedValues, InConnectOperators);
        }

        /// <summary>
        /// 查询描述表数据
        /// </summary>
        /// <param name="InId"></param>
        /// <returns></returns>
        public string SelectDescribeById(int InId)
        {
            var describeConfig = ConfigSQLite3Operate.SelectTbyId<SQLite3TableDataTmp.DescribeConfigEN>(InId);
            // A missing description row gives an empty string.
            return describeConfig == null ? string.Empty : describeConfig.Describe;
        }
        #endregion

        #region Update Data
        public void UpdatePlayerData()
        {
            // Writes the whole current Player object back to its row.
            LocalSQLite3Operate.UpdateT<PlayerData>(Player);
        }

        public void UpdatePropData(IDictionary<int, PropLocalData> InPropData)
        {
            // This only upserts: the dictionary keys are unused, and rows for entries no longer in
            // the dictionary stay in the database.
            foreach (var item in InPropData)
            {
                LocalSQLite3Operate.UpdateOrInsert<PropLocalData>(item.Value);
            }
        }

        /// <summary>
        /// 更新动态配置表
        /// </summary>
        /// <param name="InSyncBases"></param>
        public void UpdateDynamicData(IDictionary<int, DiscountLocalData> InSyncBases)
        {
            foreach (var item in InSyncBases)
            {
                // Same upsert pattern as UpdatePropData, applied to discount rows.
                LocalSQLite3Operate.UpdateOrInsert<DiscountLocalData>(item.Value);
            }
        }
        #endregion

        /// <summary>
        /// 获取关卡数据
        /// </summary>
        /// <param name="InLevelId"></param>
        /// <param name="InExtraWord"></param>
        /// <param name="InRewardGold"></param>
        /// <returns></returns>
        public LevelLocalData GetLevelLocalData(int InLevelId, string[] InExtraWord, int InRewardGold)
        {
            // An existing level row is returned as saved, ignoring InExtraWord and InRewardGold;
            // those values seed only a newly inserted row.
            if (LocalSQLite3Operate.ValueExists<LevelLocalData>(InLevelId))
            {
                return LocalSQLite3Operate.SelectTbyId<LevelLocalData>(InLevelId);
            }
            else
            {
                var data = new LevelLocalData(InLevelId, InExtraWord, InRewardGold);
                LocalSQLite3Operate.InsertT<LevelLocalData>(data);
                return data;
            }
        }

        /// <summary>
        /// 更新额外答案
        /// </summary>
        /// <param name="InLevelId"></param>
        /// <param name="InExtraWord"></param>
        public void UpdateExtraWord(int InLevelId, IList<string> InExtraWord)
        {
            string strExtraWord = string.Empty;
            int count = InExtraWord.Count;
            if (count > 0)
            {
                // Joins the words with '|': ["CAT", "DOG"] becomes "CAT|DOG", a single word has no
                // separator, and an empty list stores an empty string.
                strExtraWord += InExtraWord[0];
            }
            for (int i = 1; i < count; i++)
            {
                strExtraWord += '|' + InExtraWord[i];
            }

            // Doubling single quotes keeps a word such as it's inside the SQL string literal as
            // 'it''s'.
            LocalSQLite3Operate.Update("UPDATE LevelLocalData SET ExtraWord = '" + strExtraWord.Replace("'", "''") + "' WHERE Level = " + InLevelId);
        }

        /// <summary>
        /// 关卡完成后更新金币奖励
        /// </summary>
        /// <param name="InLevelId"></param>
        /// <param name="InRewardGold"></param>
        public void UpdateRewardGold(int InLevelId, int InRewardGold)
        {
            // Both values are ints, so they go into the SQL text as plain numbers.
            LocalSQLite3Operate.Update("UPDATE LevelLocalData SET RewardGold = " + InRewardGold + " WHERE Level = " + InLevelId);
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void CloseDb()
        {
            // Closes both databases. Every accessor here uses these handles, so any later query
            // needs the databases opened again, as Init does.
            LocalSQLite3Operate.CloseDb();
            ConfigSQLite3Operate.CloseDb();
        }
    }
}
