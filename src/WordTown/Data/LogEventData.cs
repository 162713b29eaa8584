using Framework.Reflection.Sync;

namespace WordTown.Data
{
    /// <summary>
    /// 打点数据
    /// </summary>
    public class LogEventData : SyncBase
    {
        /// <summary>
        /// 默认构造方法
        /// </summary>
        public LogEventData()
        {
            
        }
    }
}
