/*
 * Row type for an achievement table. Its seven int properties carry Sync numbers 0 to 6 in
 * declaration order, and only Id has the Unique and NotNull constraint flags. The parameterless
 * constructor leaves every value at 0. The full constructor sets all seven and is the only code in
 * the class that sets the private Id setter.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class AchievementConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int Condition { get; set; }
        [Sync(2)]
        public int Time { get; set; }
        [Sync(3)]
        public int CarryoutTime { get; set; }
        [Sync(4)]
        public int PropId { get; set; }
        [Sync(5)]
        public int PropNum { get; set; }
        [Sync(6)]
        public int Front { get; set; }

        public AchievementConfig() { }

        public AchievementConfig(int InId, int InCondition, int InTime, int InCarryoutTime, int InPropId, int InPropNum, int InFront)
        {
            Id = InId;
            Condition = InCondition;
            Time = InTime;
            CarryoutTime = InCarryoutTime;
            PropId = InPropId;
            PropNum = InPropNum;
            Front = InFront;
        }

        /// <summary>
        /// Builds "AchievementConfig : Id = …, Condition = …" by concatenation, listing the fields
        /// in Sync order.
        /// </summary>
        public override string ToString()
        {
            string result = "AchievementConfig : ";
            result += "Id = " + Id;
            result += ", Condition = " + Condition;
            result += ", Time = " + Time;
            result += ", CarryoutTime = " + CarryoutTime;
            result += ", PropId = " + PropId;
            result += ", PropNum = " + PropNum;
            result += ", Front = " + Front;
            return result;
        }
    }
}
