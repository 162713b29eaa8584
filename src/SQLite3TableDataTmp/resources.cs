/*
 * Row type mapping an int id, flagged Unique and NotNull with a private setter, to a resource
 * string. Sync numbers are 0 and 1.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using LitJson;

namespace SQLite3TableDataTmp
{
    public class resources : SyncBase
    {
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int id { get; private set; }
        [Sync(1)]
        public string resource { get; set; }

        public resources() { }

        public resources(int Inid, string Inresource)
        {
            id = Inid;
            resource = Inresource;
        }

        /// <summary>
        /// Gives "resources : id = …, resource = …", printing a null resource as empty.
        /// </summary>
        public override string ToString()
        {
            string result = "resources : ";
            result += "id = " + id;
            result += ", resource = " + resource;
            return result;
        }
    }
}
