/*
 * One row of the slot machine probability table: a prize prop id and count, an integer
 * Probability, and a MinLevel to MaxLevel range of levels. The [Sync(n)] attributes give each
 * property a fixed index from 0 to 5 for the SyncBase framework, and Id carries the NotNull and
 * Unique SQLite3 column constraints, so each row needs its own Id.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;
using UnityEngine;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// 插槽机概率配置
    /// </summary>
    public class SlotMachineConfig : SyncBase
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SlotMachineConfig()
        {

        }

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public SlotMachineConfig(int InId, int InPropId, int InPropNum, int InProbability, int InMinLevel, int InMaxLevel)
        {
            // Id has a private setter, so in this class only this constructor assigns it; the
            // parameterless constructor leaves every property at 0.
            Id = InId;
            PropId = InPropId;
            PropNum = InPropNum;
            Probability = InProbability;
            MinLevel = InMinLevel;
            MaxLevel = InMaxLevel;
        }

        /// <summary>Id</summary>
        [Sync(0)]
        [SQLite3Constraint(SQLite3Constraint.NotNull | SQLite3Constraint.Unique)]
        public int Id
        {
            get;
            private set;
        }

        /// <summary>奖品Id</summary>
        [Sync(1)]
        public int PropId
        {
            get;
            set;
        }

        /// <summary>奖品数量</summary>
        [Sync(2)]
        public int PropNum
        {
            get;
            set;
        }

        /// <summary>概率</summary>
        [Sync(3)]
        public int Probability
        {
            get;
            set;
        }

        /// <summary>最小生效关卡</summary>
        [Sync(4)]
        public int MinLevel
        {
            get;
            set;
        }

        /// <summary>最大生效关卡</summary>
        [Sync(5)]
        public int MaxLevel
        {
            get;
            set;
        }

        /// <summary>
        /// 转成String方便显示
        /// </summary>
        /// <returns>描述</returns>
        public override string ToString()
        {
            // Lists all six properties in the same order as their Sync indices, for log output.
            return "SlotMachineConfig : Id = " + Id + ", PropId = " + PropId + ", PropNum = " + PropNum + ", Probability = " + Probability + ", MinLevel = " + MinLevel + ", MaxLevel = " + MaxLevel;
        }
    }
}
