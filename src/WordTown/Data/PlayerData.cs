/*
 * Holds the player's saved progress and is the entry point for props, the currency, discounted
 * props and level data. InitPlayerData must run first, since it supplies the DataManager and the
 * shared prop and discount dictionaries that every other member reads or writes. Each change is
 * saved right away: prop and discount edits pass the whole dictionary to DataMgr, and changes to
 * synced properties go through the OnSyncOne override, which saves the player. PlayLevel is the
 * level being played and CurrentLevel is the highest level reached; CurrentLevelBegin takes a
 * snapshot of prop counts, and CurrentLevelFinished moves progress forward and logs usage.
 */
using System.Collections.Generic;
using Framework.Reflection.Sync;
using Framework.Tools;
using SQLite3TableDataTmp;
using ThirdParty.FbAPI;
using WordTown.Data;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;

/// <summary>
/// 数据命名空间
/// </summary>
namespace WordTown.Data
{
    /// <summary>
    /// 玩家数据
    /// </summary>
    public class PlayerData : SyncBase
    {
        /// <summary>
        /// 道具数据
        /// </summary>
        private Dictionary<int, PropLocalData> propDataDict;

        /// <summary>
        /// 折扣道具
        /// </summary>
        private Dictionary<int, DiscountLocalData> dynamicDataDict;

        /// <summary>
        /// 关卡数据
        /// </summary>
        private readonly Dictionary<int, LevelData> levelDataDict;

        /// <summary>
        /// 当前进度
        /// </summary>
        public int PlayLevel;

        /// <summary>
        /// 关卡开始时的记录数据
        /// </summary>
        private readonly RecordData levelStartRecordData;

        /// <summary>
        /// 默认构造方法
        /// </summary>
        public PlayerData()
        {
            // 反射构造方法
            Id = 0;
            // 关卡数据
            levelDataDict = new Dictionary<int, LevelData>(30);
            // 关卡开始时的记录数据
            levelStartRecordData = new RecordData();
        }

        /// <summary>玩家Id</summary>
        [Sync(0)]
        public int Id { get; private set; }

        /// <summary>当前关卡</summary>
        [Sync(1)]
        public int CurrentLevel { get; private set; }

        /// <summary>额外奖励ID</summary>
        [Sync(2)]
        public int ExtraRewardId { get; private set; }

        /// <summary>额外单词数量</summary>
        [Sync(3)]
        public int ExtraWordCount { get; private set; }

        /// <summary>
        /// 数据管理类
        /// </summary>
        public DataManager DataMgr { get; private set; }

        /// <summary>
        /// 根据关卡Id获取关卡数据，如果没有则生成该关卡
        /// </summary>
        /// <param name="InId">关卡Id</param>
        /// <returns>关卡数据</returns>
        public LevelData GetLevelDataById(int InId)
        {
            // A cached level is refreshed with UpdateLevelData on every lookup, so the Level
            // property refreshes it on each access. A missing level is created and cached once.
            if (levelDataDict.TryGetValue(InId, out LevelData result))
            {
                result.UpdateLevelData();
                return result;
            }
            result = new LevelData(this, InId);
            levelDataDict.Add(InId, result);
            return result;
        }

        /// <summary>
        /// 当前等级数据
        /// </summary>
        public LevelData Level => GetLevelDataById(PlayLevel);

        /// <summary>
        /// 初始化玩家数据
        /// </summary>
        /// <param name="InDataMgr">数据管理类</param>
        /// <param name="InPropDataDict">道具数据</param>
        /// <param name="InDynamicDataDict">折扣道具数据</param>
        public void InitPlayerData(DataManager InDataMgr, Dictionary<int, PropLocalData> InPropDataDict, Dictionary<int, DiscountLocalData> InDynamicDataDict)
        {
            // Use this overload when CurrentLevel is already loaded; PlayLevel starts from it. The
            // dictionaries are kept by reference, so later prop changes also show up in the
            // caller's dictionaries.
            DataMgr = InDataMgr;
            PlayLevel = CurrentLevel;
            propDataDict = InPropDataDict;
            dynamicDataDict = InDynamicDataDict;
        }

        /// <summary>
        /// 初始化玩家数据
        /// </summary>
        /// <param name="InDataMgr">数据管理类</param>
        /// <param name="InLevel">级别</param>
        /// <param name="InExtraRewardId">额外奖励Id</param>
        /// <param name="InExtraWordCount">额外单词数量</param>
        /// <param name="InPropDataDict">道具数据</param>
        /// <param name="InDynamicDataDict">折扣道具数据</param>
        public void InitPlayerData(DataManager InDataMgr, int InLevel, int InExtraRewardId, int InExtraWordCount, Dictionary<int, PropLocalData> InPropDataDict, Dictionary<int, DiscountLocalData> InDynamicDataDict)
        {
            // Sets the progress fields directly with a given level, and PlayLevel and CurrentLevel
            // start out equal.
            DataMgr = InDataMgr;
            CurrentLevel = InLevel;
            PlayLevel = InLevel;
            ExtraRewardId = InExtraRewardId;
            ExtraWordCount = InExtraWordCount;
            propDataDict = InPropDataDict;
            dynamicDataDict = InDynamicDataDict;
        }

        #region 货币

        /// <summary>
        /// 获取余额
        /// </summary>
        /// <returns>余额</returns>
        public int GetBalance()
        {
            // The balance is stored as the count of prop 10010, so it uses the same prop storage
            // and change events as every other prop.
            return GetPropCount(10010);
        }

        /// <summary>
        /// 获得货币
        /// </summary>
        /// <param name="InValue">余额</param>
        public void CreditBalance(int InValue)
        {
            AddProp(10010, InValue);
        }

        /// <summary>
        /// 使用货币
        /// </summary>
        /// <param name="InValue">余额</param>
        /// <returns>使用减扣</returns>
        public bool DebitBalance(int InValue)
        {
            // On failure no coins are taken, and the player is sent toward the shop. The first
            // time, the GuideGoldNotEnough flag (default true) opens guide 20035, whose callback
            // opens the Shop, and then the flag is cleared. After that, each failure opens the
            // Shop directly.
            bool result = UseProp(10010, InValue);
            if (!result)
            {
                if (DataMgr.GetBool("GuideGoldNotEnough", true))
                {
                    UiGuideCommon guide = UiController.Instance.OpenUI("GuideCommon") as UiGuideCommon;
                    guide.Init(20035, -1, delegate { UiController.Instance.OpenUI("Shop"); });
                    DataMgr.SetBool("GuideGoldNotEnough", false);
                }
                else
                {
                    UiController.Instance.OpenUI("Shop");
                }
            }
            return result;
        }
        #endregion

        #region 道具
        /// <summary>
        /// 获取道具数量
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <returns>道具数量</returns>
        public int GetPropCount(int InPropId)
        {
            // An unknown prop id counts as 0 and is not added to the dictionary.
            return propDataDict.TryGetValue(InPropId, out PropLocalData result) ? result.Count : 0;
        }

        /// <summary>
        /// 注册道具数量改变事件
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <param name="InPropertyChangedFuc">道具更改委托事件</param>
        public void RegisterPropCountChanged(int InPropId, SyncBase.DlgtPropertyChanged InPropertyChangedFuc)
        {
            // Creates a zero-count entry if needed, so a handler can be attached before the player
            // ever owns the prop; AddProp will then update this same object.
            if (!propDataDict.TryGetValue(InPropId, out PropLocalData result))
            {
                result = new PropLocalData(InPropId, 0);
                propDataDict.Add(InPropId, result);
            }
            result.RegisterPropertyChanged("Count", InPropertyChangedFuc);
        }

        /// <summary>
        /// 注销道具数量改变事件
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <param name="InPropertyChangedFuc">道具更改委托事件</param>
        public void UnRegisterPropCountChanged(int InPropId, SyncBase.DlgtPropertyChanged InPropertyChangedFuc)
        {
            // 查找道具数据
            if (propDataDict.TryGetValue(InPropId, out PropLocalData propData))
            {
                // 反注册道具数量事件
                propData.UnRegisterPropertyChanged("Count", InPropertyChangedFuc);
            }
        }

        /// <summary>
        /// 增加道具
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <param name="InAddValue">道具数量</param>
        public void AddProp(int InPropId, int InAddValue)
        {
            // 查找道具数据
            if (propDataDict.TryGetValue(InPropId, out PropLocalData prop))
            {
                // Index 1 matches the [Sync(1)] Count of PropLocalData, so the update goes through
                // the sync path. For example, a count of 5 plus 3 syncs 8.
                prop.OnSyncOne(1, prop.Count + InAddValue);
                propDataDict[InPropId] = prop;
            }
            else
            {
                // A new prop gets its count through the constructor, which does not raise the
                // change event, so the event is raised by hand with 0 as the old value.
                prop = new PropLocalData(InPropId, InAddValue);
                propDataDict.Add(InPropId, prop);
                // 强制派发数值改变事件
                prop.OnPropertyChanged("Count", 0, InAddValue);
            }
            // 取得道具后打点
            FbManager.Instance.LogAppEvent($"prop_gain_{InPropId}", null, new Dictionary<string, object>
            {
                { "prop_num", InAddValue },
                { "level_id",PlayLevel}
            });

            // 保存数据
            DataMgr.UpdatePropData(propDataDict);
        }

        /// <summary>
        /// 使用道具
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <param name="InUseValue">道具数量</param>
        /// <returns>使用道具</returns>
        public bool UseProp(int InPropId, int InUseValue = 1)
        {
            // 查找道具数据
            if (propDataDict.TryGetValue(InPropId, out PropLocalData prop))
            {
                // 道具数量足够则减扣
                if (prop.Count >= InUseValue)
                {
                    // Deducts only when the full amount is available, with no partial use; for
                    // example, a count of 2 and a use of 3 returns false and changes nothing.
                    // Unlike DebitBalance, this method opens no UI when it fails.
                    prop.OnSyncOne(1, prop.Count - InUseValue);
                    DataMgr.UpdatePropData(propDataDict);
                    return true;
                }
            }
            // A missing prop also returns false.
            return false;
        }

        /// <summary>
        /// 购买道具并使用
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <param name="InPrice">价格，-1表示使用表格中的价格</param>
        /// <returns></returns>
        public bool BuyPropAndUse(int InPropId, int InPrice = -1)
        {
            // Deducts the price without adding the prop, so the caller applies the effect right
            // away. A price of -1 means the PropConfig table price is used.
            if (InPrice == -1)
            {
                PropConfig propData = DataMgr.SelectConfigById<PropConfig>(InPropId, true);
                // If the debit fails, DebitBalance has already opened the guide or shop, and this
                // method just returns false.
                if (DebitBalance(propData.Price))
                {
                    FbManager.Instance.LogAppEvent("prop_buy_" + InPropId, null, new Dictionary<string, object>
                    {
                        { "prop_num", 1 },
                        { "level_id",PlayLevel}
                    });
                    // The spend is reported to FbManager only after the debit succeeds.
                    FbManager.Instance.SpentCredits(propData.Price, InPropId);
                    return true;
                }
            }
            else
            {
                // An explicit price is debited as given, and its event is logged without a
                // level_id.
                if (DebitBalance(InPrice))
                {
                    FbManager.Instance.LogAppEvent("prop_buy_" + InPropId, null, new Dictionary<string, object>
                    {
                        { "prop_num", 1 }
                    });
                    FbManager.Instance.SpentCredits(InPrice, InPropId);
                    return true;
                }
            }
     
            return false;
        }

        /// <summary>
        /// 购买道具
        /// </summary>
        /// <param name="InPropId">道具Id</param>
        /// <param name="InBuyCallback">购买回调</param>
        /// <param name="InCount">数量</param>
        /// <param name="InPrice">价格，-1表示使用表格中的价格</param>
        public void BuyProp(int InPropId, System.Action<bool> InBuyCallback, int InCount = 1, int InPrice = -1)
        {
            // The total cost is InCount times the unit price; for example, 3 at a table price of
            // 50 debits 150. The props are added only after a successful debit.
            if (InPrice == -1)
            {
                PropConfig propData = DataMgr.SelectConfigById<PropConfig>(InPropId, true);
                if (DebitBalance(InCount * propData.Price))
                {
                    FbManager.Instance.LogAppEvent("prop_buy_" + InPropId, null, new Dictionary<string, object>
                    {
                        { "prop_num", InCount },
                        {"level_id",PlayLevel}
                    });
                    FbManager.Instance.SpentCredits(InCount * propData.Price, InPropId);
                    // 增加道具
                    AddProp(InPropId, InCount);
                    // Each success path returns right after the callback, so the callback runs
                    // exactly once per call.
                    InBuyCallback(true);
                    return;
                }
            }
            else
            {
                if (DebitBalance(InCount * InPrice))
                {
                    FbManager.Instance.LogAppEvent("prop_buy_" + InPropId, null, new Dictionary<string, object>
                    {
                        { "prop_num", InCount }
                    });
                    FbManager.Instance.SpentCredits(InCount * InPrice, InPropId);
                    // 增加道具
                    AddProp(InPropId, InCount);
                    InBuyCallback(true);
                    return;
                }
            }

            // Reached only when the debit failed.
            InBuyCallback(false);
        }
        #endregion
        #region 动态折扣道具

        /// <summary>
        /// 获取折扣数据
        /// </summary>
        /// <param name="InId"></param>
        /// <returns></returns>
        public DiscountLocalData GetDiscountData(int InId)
        {
            // Returns null for an id with no discount record.
            return dynamicDataDict.TryGetValue(InId, out DiscountLocalData result) ? result : null;
        }

        /// <summary>
        /// 设置折扣数据
        /// </summary>
        /// <param name="InId"></param>
        /// <param name="InDiscountData"></param>
        public void SetDynamicData(int InId, DiscountLocalData InDiscountData)
        {
            // Inserts or replaces the record, then saves the whole discount dictionary.
            if (dynamicDataDict.ContainsKey(InId))
            {
                dynamicDataDict[InId] = InDiscountData;
            }
            else
            {
                dynamicDataDict.Add(InId, InDiscountData);
            }

            DataMgr.UpdateDynamicData(dynamicDataDict);
        }
        #endregion
        /// <summary>
        /// 开始关卡
        /// </summary>
        public void CurrentLevelBegin()
        {
            // Takes a snapshot of the prop counts and extra word count through RecordData.Init.
            // CurrentLevelFinished compares against this snapshot, so this call needs to come
            // first.
            levelStartRecordData.Init();
        }

        /// <summary>
        /// 关卡结束
        /// </summary>
        public void CurrentLevelFinished()
        {
            // PlayLevel always advances, but progress is saved only when it passes CurrentLevel.
            // For example, with CurrentLevel 5, finishing level 5 makes PlayLevel 6 and saves
            // CurrentLevel 6. Replaying level 3 makes PlayLevel 4, and nothing is saved or logged.
            PlayLevel++;
            if (PlayLevel > CurrentLevel)
            {
                RecordData recordData = new RecordData();
                // Subtracts the start snapshot field by field from a new RecordData; the resulting
                // fields become the event parameters below.
                recordData.GetDifferenceValue(levelStartRecordData);
                // Index 1 is the [Sync(1)] CurrentLevel. Through the override below, this also
                // calls DataMgr.UpdatePlayerData.
                OnSyncOne(1, PlayLevel);
                FbManager.Instance.LogAppEvent($"current_level_1.0.13.19_{PlayLevel}", null, new Dictionary<string, object>
                {
                    {"install_time",DataMgr.GetString("InstallApkTime", string.Empty)},
                    {"ab_exchange_used_num", recordData.AbExchange},
                    {"slot_machine_used_num", recordData.SlotMachine},
                    {"hint_used_num", recordData.Hint},
                    {"shuffle_used_num", recordData.Shuffle},
                    {"prompt_topic_used_num", recordData.PromptTopic},
                    {"gold_used_num", recordData.Gold},
                    {"extra_gain_num", recordData.ExtraWord},
                    {"ab_exchange_discount_used_num", recordData.AbExchangeDiscount},
                    {"slot_machine_discount_used_num", recordData.SlotMachineDiscount},
                    {"hint_discount_used_num", recordData.HintDiscount},
                    {"shuffle_discount_used_num", recordData.ShuffleDiscount},
                    {"prompt_topic_discount_used_num", recordData.PromptTopicDiscount},
                });
            }
        }

        /// <summary>
        /// 同步属性时保存数据
        /// </summary>
        /// <param name="InIndex"></param>
        /// <param name="InValue"></param>
        public override void OnSyncOne(int InIndex, object InValue)
        {
            // The base call runs first so that the save sees the new value; the save needs
            // DataMgr, so InitPlayerData must already have run.
            base.OnSyncOne(InIndex, InValue);
            DataMgr.UpdatePlayerData();
        }


        /// <summary>
        /// 转成String方便显示
        /// </summary>
        /// <returns>描述</returns>
        public override string ToString()
        {
            // PlayLevel is printed as the selected level, next to the highest reached level.
            return "CurLevel = " + CurrentLevel + ", Extra word = " + ExtraWordCount + ", Select level = " + PlayLevel;
        }
    }
}
