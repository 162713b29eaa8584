using System;
using Framework.Reflection.Sync;

namespace WordTown.Data
{
    /// <summary>
    /// 本地存储数据
    /// </summary>
    public class PlayerPrefsData : SyncBase
    {
        /// <summary>
        /// 默认构造方法
        /// </summary>
        public PlayerPrefsData()
        {
            
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="InPrefsKey">Key</param>
        public PlayerPrefsData(string InPrefsKey)
        {
            PrefsKey = InPrefsKey;
        }

        /// <summary>Key</summary>
        [Sync(0)]
        public string PrefsKey { get; private set; }

        /// <summary>数字</summary>
        [Sync(1)]
        public double NumValue { get; private set; }

        /// <summary>文本</summary>
        [Sync(2)]
        public string TextValue { get; private set; }

        /// <summary>
        /// 获取Int值
        /// </summary>
        /// <returns>int</returns>
        public int GetInt()
        {
            // Convert.ToInt32 rounds to the nearest even number at .5, so 2.5 reads back as 2.
            return Convert.ToInt32(NumValue);
        }

        /// <summary>
        /// 设置Int值
        /// </summary>
        /// <param name="InValue">int值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetInt(int InValue)
        {
            NumValue = InValue;
            return this;
        }

        /// <summary>
        /// 获取Float值
        /// </summary>
        /// <returns>float</returns>
        public float GetFloat()
        {
            return Convert.ToSingle(NumValue);
        }

        /// <summary>
        /// 设置Float值
        /// </summary>
        /// <param name="InValue">float值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetFloat(float InValue)
        {
            NumValue = InValue;
            return this;
        }

        /// <summary>
        /// 获取Double值
        /// </summary>
        /// <returns>double</returns>
        public double GetDouble()
        {
            return NumValue;
        }

        /// <summary>
        /// 设置Double值
        /// </summary>
        /// <param name="InValue">double值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetDouble(double InValue)
        {
            NumValue = InValue;
            return this;
        }

        /// <summary>
        /// 获取Long值
        /// </summary>
        /// <returns>long</returns>
        public long GetLong()
        {
            return Convert.ToInt64(NumValue);
        }

        /// <summary>
        /// 设置Long值
        /// </summary>
        /// <param name="InValue">long值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetLong(long InValue)
        {
            NumValue = InValue;
            return this;
        }

        /// <summary>
        /// 获取Bool值
        /// </summary>
        /// <returns>bool</returns>
        public bool GetBool()
        {
            // Any value above zero is true; zero and negatives are false.
            return NumValue > double.Epsilon;
        }

        /// <summary>
        /// 设置Bool值
        /// </summary>
        /// <param name="InValue">bool值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetBool(bool InValue)
        {
            NumValue = InValue ? 1 : 0;
            return this;
        }

        /// <summary>
        /// 获取DateTime值
        /// </summary>
        /// <returns>DateTime</returns>
        public DateTime GetDateTime()
        {
            // The same unconverted epoch that SetDateTime subtracts, so a value reads back the same.
            DateTime result = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Appending seven zeros turns seconds into ticks; for example "60" becomes 600000000
            // ticks, one minute. Empty or null text fails to parse.
            TimeSpan timeSpan = new TimeSpan(long.Parse(TextValue + "0000000"));
            return result.Add(timeSpan);
        }

        /// <summary>
        /// 设置DateTime值
        /// </summary>
        /// <param name="InValue">DateTime值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetDateTime(DateTime InValue)
        {
            TimeSpan dt = InValue - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Stored as whole seconds, so any fraction of a second is rounded away.
            TextValue = Convert.ToInt64(dt.TotalSeconds).ToString();
            return this;
        }

        /// <summary>
        /// 获取String值
        /// </summary>
        /// <returns>string</returns>
        public string GetString()
        {
            return TextValue;
        }

        /// <summary>
        /// 设置String值
        /// </summary>
        /// <param name="InValue">string值</param>
        /// <returns>PlayerPrefsData</returns>
        public PlayerPrefsData SetString(string InValue)
        {
            TextValue = InValue;
            return this;
        }
    }
}
