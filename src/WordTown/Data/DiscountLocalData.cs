/*
 * A saved record of a discounted prop: its id, a count and a begin-time string, all with private
 * setters. The count changes only through AddCount and TimeUp, and PlayerData stores these records
 * by id and saves the whole set.
 */
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    /// <summary>
    /// 折扣动态道具
    /// </summary>
    public class DiscountLocalData : SyncBase
    {
        public DiscountLocalData()
        {
            
        }
        
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="InId">道具Id</param>
        /// <param name="InCount">数量</param>
        public DiscountLocalData(int InId, int InCount)
        {
            Id = InId;
            Count = InCount;
            // BeginTime starts as an empty string rather than null, which is the same value TimeUp
            // restores.
            BeginTime = string.Empty;
        }
        
        /// <summary>道具Id</summary>
        [Sync(0)]
        public int Id { get; private set; }
        
        /// <summary>数量</summary>
        [Sync(1)]
        public int Count { get; private set; }
        
        /// <summary>折扣起始时间</summary>
        [Sync(2)]
        public string BeginTime { get; private set; }

        /// <summary>
        /// 增加数量
        /// </summary>
        /// <param name="InCount">数量</param>
        public void AddCount(int InCount)
        {
            // There is no bounds check, so a negative InCount lowers the count; for example, 5
            // plus -2 gives 3.
            Count += InCount;
        }

        /// <summary>
        /// 时间到，数量清零，折扣时间清空
        /// </summary>
        public void TimeUp()
        {
            // Resets the count and the begin time together, so the record goes back to the state
            // the constructor left it in.
            Count = 0;
            BeginTime = string.Empty;
        }

        /// <summary>
        /// 转成String方便显示
        /// </summary>
        /// <returns>描述</returns>
        public override string ToString()
        {
            // BeginTime is added without a label, so a record with no time ends in ", ".
            return "Id = " + Id + ", Count = " + Count + ", " + BeginTime;
        }
    }
}
