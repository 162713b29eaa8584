/*
 * Row type pairing an Id, flagged Unique and NotNull with a private setter, with a Describe
 * string. Sync numbers are 0 and 1.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class DescribeConfigEN : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public string Describe { get; set; }

        public DescribeConfigEN() { }

        public DescribeConfigEN(int InId, string InDescribe)
        {
            Id = InId;
            Describe = InDescribe;
        }

        /// <summary>
        /// Gives "DescribeConfigEN : Id = …, Describe = …"; a null Describe prints as empty.
        /// </summary>
        public override string ToString()
        {
            string result = "DescribeConfigEN : ";
            result += "Id = " + Id;
            result += ", Describe = " + Describe;
            return result;
        }
    }
}
