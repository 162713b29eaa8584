/*
 * Row type with eight properties, Sync-numbered 0 to 7, matching Iap field for field. Lowercase id
 * has the Unique and NotNull flags and a private setter. price is a float and porpid and number
 * are strings. The other properties are ints, and the parameterless constructor leaves them at 0.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class IapConfig : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int id { get; private set; }
        [Sync(1)]
        public float price { get; set; }
        [Sync(2)]
        public string porpid { get; set; }
        [Sync(3)]
        public string number { get; set; }
        [Sync(4)]
        public int discount { get; set; }
        [Sync(5)]
        public int sell { get; set; }
        [Sync(6)]
        public int DescribeID { get; set; }
        [Sync(7)]
        public int Time { get; set; }

        public IapConfig() { }

        public IapConfig(int Inid, float Inprice, string Inporpid, string Innumber, int Indiscount, int Insell, int InDescribeID, int InTime)
        {
            id = Inid;
            price = Inprice;
            porpid = Inporpid;
            number = Innumber;
            discount = Indiscount;
            sell = Insell;
            DescribeID = InDescribeID;
            Time = InTime;
        }

        /// <summary>
        /// Labels the text "IapConfig : ". The float price converts with the current culture, and
        /// null strings print as empty.
        /// </summary>
        public override string ToString()
        {
            string result = "IapConfig : ";
            result += "id = " + id;
            result += ", price = " + price;
            result += ", porpid = " + porpid;
            result += ", number = " + number;
            result += ", discount = " + discount;
            result += ", sell = " + sell;
            result += ", DescribeID = " + DescribeID;
            result += ", Time = " + Time;
            return result;
        }
    }
}
