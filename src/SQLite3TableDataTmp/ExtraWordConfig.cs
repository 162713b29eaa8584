/*
 * Row type with Id, MinWordNum, WordNum and Gold, Sync-numbered 0 to 3. Id alone has the Unique
 * and NotNull flags and a private setter.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class ExtraWordConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int MinWordNum { get; set; }
        /// <summary>
        /// WordNum is a float while MinWordNum and Gold are ints, so the constructor and readers
        /// must treat this column as fractional.
        /// </summary>
        [Sync(2)]
        public float WordNum { get; set; }
        [Sync(3)]
        public int Gold { get; set; }

        public ExtraWordConfig() { }

        public ExtraWordConfig(int InId, int InMinWordNum, float InWordNum, int InGold)
        {
            Id = InId;
            MinWordNum = InMinWordNum;
            WordNum = InWordNum;
            Gold = InGold;
        }

        public override string ToString()
        {
            string result = "ExtraWordConfig : ";
            result += "Id = " + Id;
            result += ", MinWordNum = " + MinWordNum;
            result += ", WordNum = " + WordNum;
            result += ", Gold = " + Gold;
            return result;
        }
    }
}
