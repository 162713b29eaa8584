/*
 * Row type read by LevelSuccessInterstitial. It selects rows whose purchased equals 1 for paying
 * users or 0 otherwise, then uses startLevel and levelInterval to space interstitial ads. id has
 * the Unique and NotNull flags and a private setter.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class InterstitialConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int id { get; private set; }
        [Sync(1)]
        public int purchased { get; set; }
        /// <summary>
        /// GetLevelInterval treats rows, in array order, as ascending startLevel ranges, and the
        /// first row's startLevel is the lowest level that can trigger an ad.
        /// </summary>
        [Sync(2)]
        public int startLevel { get; set; }
        [Sync(3)]
        public int levelInterval { get; set; }

        public InterstitialConfig() { }

        public InterstitialConfig(int Inid, int Inpurchased, int InstartLevel, int InlevelInterval)
        {
            id = Inid;
            purchased = Inpurchased;
            startLevel = InstartLevel;
            levelInterval = InlevelInterval;
        }

        public override string ToString()
        {
            string result = "InterstitialConfig : ";
            result += "id = " + id;
            result += ", purchased = " + purchased;
            result += ", startLevel = " + startLevel;
            result += ", levelInterval = " + levelInterval;
            return result;
        }
    }
}
