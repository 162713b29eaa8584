using System.Collections.Generic;
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    /// <summary>
    /// 配置表数据池
    /// </summary>
    public class ConfigPool
    {
        /// <summary>
        /// 数据池
        /// </summary>
        private readonly Dictionary<int, SyncBase> configPool;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="InCapacity">初始容量</param>
        public ConfigPool(int InCapacity = 100)
        {
            // The capacity only presizes the dictionary; more than 100 entries still fit, it just
            // grows.
            configPool = new Dictionary<int, SyncBase>(InCapacity);
        }

        /// <summary>
        /// 根据Id查找数据
        /// </summary>
        /// <typeparam name="T">类型</typeparam>
        /// <param name="InId">数据Id</param>
        /// <returns>数据</returns>
        public T SelectConfigById<T>(int InId) where T : SyncBase
        {
            // A missing Id and a stored row of another type both give null, so callers cannot tell
            // the two apart.
            if (configPool.TryGetValue(InId, out SyncBase result))
            {
                return result as T;
            }
            return null;
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <param name="InId">数据Id</param>
        /// <param name="InBase">数据</param>
        public void InsertConfig(int InId, SyncBase InBase)
        {
            // The first insert for an Id wins; a later one with the same Id is dropped without
            // notice, not replaced.
            if (configPool.ContainsKey(InId)) return;
            configPool.Add(InId, InBase);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="InId">数据Id</param>
        public void DeleteConfig(int InId)
        {
            // 如果存在则移除
            if (configPool.ContainsKey(InId)) configPool.Remove(InId);
        }

        /// <summary>
        /// 清空数据池
        /// </summary>
        public void ClearPool()
        {
            // Clearing drops every cached row; later lookups return null until rows are inserted
            // again.
            configPool.Clear();
        }
    }
}
