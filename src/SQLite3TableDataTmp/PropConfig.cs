/*
 * Row type with seven int columns, Id through ExpiryDate, Sync-numbered 0 to 6 in declaration
 * order. Id alone has the Unique and NotNull flags and a private setter, so within the class only
 * the full constructor assigns it. The parameterless constructor leaves every value at 0.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class PropConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id { get; private set; }
        [Sync(1)]
        public int NameId { get; set; }
        [Sync(2)]
        public int DescribeId { get; set; }
        [Sync(3)]
        public int Price { get; set; }
        [Sync(4)]
        public int Value { get; set; }
        [Sync(5)]
        public int Extras { get; set; }
        [Sync(6)]
        public int ExpiryDate { get; set; }

        public PropConfig() { }

        public PropConfig(int InId, int InNameId, int InDescribeId, int InPrice, int InValue, int InExtras, int InExpiryDate)
        {
            Id = InId;
            NameId = InNameId;
            DescribeId = InDescribeId;
            Price = InPrice;
            Value = InValue;
            Extras = InExtras;
            ExpiryDate = InExpiryDate;
        }

        /// <summary>
        /// Lists all seven values after "PropConfig : " in the same order as the constructor
        /// parameters.
        /// </summary>
        public override string ToString()
        {
            string result = "PropConfig : ";
            result += "Id = " + Id;
            result += ", NameId = " + NameId;
            result += ", DescribeId = " + DescribeId;
            result += ", Price = " + Price;
            result += ", Value = " + Value;
            result += ", Extras = " + Extras;
            result += ", ExpiryDate = " + ExpiryDate;
            return result;
        }
    }
}
