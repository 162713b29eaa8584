using Framework.Reflection.Sync;

namespace WordTown.Data
{
    /// <summary>
    /// 本地道具数据
    /// </summary>
    public class PropLocalData : SyncBase
    {
        /// <summary>
        /// 默认构造方法
        /// </summary>
        public PropLocalData()
        {
            // 反射构造方法
        }

        /// <summary>
        /// 定义构造方法
        /// </summary>
        /// <param name="InId">道具Id</param>
        /// <param name="InCount">道具数量</param>
        public PropLocalData(int InId, int InCount)
        {
            // Id and Count come from the Sync(0) and Sync(1) slots; Count is written elsewhere
            // through index 1.
            Id = InId;
            Count = InCount;
        }

        /// <summary>道具Id</summary>
        [Sync(0)]
        public int Id { get; private set; }

        /// <summary>道具数量</summary>
        [Sync(1)]
        public int Count { get; private set; }
    }
}
