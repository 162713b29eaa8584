/*
 * Row type with three int columns, Id, Rebate and Time, Sync-numbered 0 to 2. Id alone has the
 * Unique and NotNull flags, and only the constructor can set it.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class DiscountConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int Rebate { get; set; }
        [Sync(2)]
        public int Time { get; set; }

        public DiscountConfig() { }

        public DiscountConfig(int InId, int InRebate, int InTime)
        {
            Id = InId;
            Rebate = InRebate;
            Time = InTime;
        }

        /// <summary>
        /// Concatenates the three values after the "DiscountConfig : " label.
        /// </summary>
        public override string ToString()
        {
            string result = "DiscountConfig : ";
            result += "Id = " + Id;
            result += ", Rebate = " + Rebate;
            result += ", Time = " + Time;
            return result;
        }
    }
}
