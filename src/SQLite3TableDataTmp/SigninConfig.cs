/*
 * Row type with Id, Day, PropId and PropNum, Sync-numbered 0 to 3. Id has the Unique and NotNull
 * flags and a private setter.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class SigninConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int Day { get; set; }
        /// <summary>
        /// Unlike the int PropId and PropNum of AchievementConfig, both are strings here, and they
        /// stay null after the parameterless constructor.
        /// </summary>
        [Sync(2)]
        public string PropId { get; set; }
        [Sync(3)]
        public string PropNum { get; set; }

        public SigninConfig() { }

        public SigninConfig(int InId, int InDay, string InPropId, string InPropNum)
        {
            Id = InId;
            Day = InDay;
            PropId = InPropId;
            PropNum = InPropNum;
        }

        public override string ToString()
        {
            string result = "SigninConfig : ";
            result += "Id = " + Id;
            result += ", Day = " + Day;
            result += ", PropId = " + PropId;
            result += ", PropNum = " + PropNum;
            return result;
        }
    }
}
