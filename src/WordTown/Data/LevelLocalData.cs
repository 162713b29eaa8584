/*
 * Saved data for one level: the level number, its extra words and a gold reward. The extra words
 * are stored as one '|'-joined string in the Sync(1) property, and GetExtraWord splits them back
 * into an array.
 */
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    /// <summary>
    /// 关卡动态数据
    /// </summary>
    public class LevelLocalData : SyncBase
    {
        /// <summary>
        /// 默认构造方法
        /// </summary>
        public LevelLocalData()
        {
            // 反射构造方法
        }

        /// <summary>
        /// 定义构造方法
        /// </summary>
        /// <param name="InLevel">关卡等级</param>
        /// <param name="InExtraWord">额外词语</param>
        /// <param name="InRewardGold">金币奖励</param>
        public LevelLocalData(int InLevel, string[] InExtraWord, int InRewardGold)
        {
            Level = InLevel;
            // If InExtraWord is null or empty, the result stays an empty string. Otherwise the
            // words are joined with '|'; for example, ["ab", "cd"] gives "ab|cd".
            string result = string.Empty;
            if(null != InExtraWord)
            {
                // 连接词语
                int length = InExtraWord.Length;
                if (length > 0) result = InExtraWord[0];
                // 遍历词语
                for (int i = 1; i < length; i++)
                {
                    result += "|" + InExtraWord[i];
                }
            }
            ExtraWord = result;
            RewardGold = InRewardGold;
        }

        /// <summary>关卡等级</summary>
        [Sync(0)]
        public int Level { get; private set; }

        /// <summary>额外词语</summary>
        [Sync(1)]
        public string ExtraWord { get; private set; }

        /// <summary>金币奖励</summary>
        [Sync(2)]
        public int RewardGold { get; private set; }

        /// <summary>
        /// 获取额外词语
        /// </summary>
        /// <returns>词语数组</returns>
        public string[] GetExtraWord()
        {
            // An empty or null ExtraWord returns null rather than an empty array. A stored word
            // that itself contains '|' comes back as two words.
            if (string.IsNullOrEmpty(ExtraWord)) return null;
            return ExtraWord.Split('|');
        }
    }
}
