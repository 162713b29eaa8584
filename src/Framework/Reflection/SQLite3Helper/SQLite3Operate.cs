using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Framework.Reflection.Sync;
using Microsoft.Data.Sqlite;

namespace Framework.Reflection.SQLite3Helper
{
    /// <summary>
    /// Tables of SyncBase classes: a table per class, a column per [Sync] property, the Sync(0) column the key.
    /// </summary>
    public class SQLite3Operate
    {
        private readonly SqliteConnection connection;

        public SQLite3Operate(SqliteConnection InConnection)
        {
            connection = InConnection;
        }

        /// <summary>
        /// True when the table exists.
        /// </summary>
        public bool TableExists(string InTableName)
        {
            using (SqliteCommand command = Command("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @p0", InTableName))
            {
                return Convert.ToInt64(command.ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// Creates the table of T; InIsDropExisting drops a table of that name first.
        /// </summary>
        public void CreateTable<T>(bool InIsDropExisting) where T : SyncBase
        {
            string table = Quote(typeof(T).Name);
            if (InIsDropExisting)
            {
                Update("DROP TABLE IF EXISTS " + table);
            }
            Update("CREATE TABLE " + table + " (" + string.Join(", ", SyncBase.GetSyncProperties(typeof(T)).Select(ColumnDefinition)) + ")");
        }

        /// <summary>
        /// Inserts InValue as a row.
        /// </summary>
        public void InsertT<T>(T InValue) where T : SyncBase
        {
            PropertyInfo[] properties = SyncBase.GetSyncProperties(typeof(T));
            string sql = "INSERT INTO " + Quote(typeof(T).Name) + " (" + string.Join(", ", properties.Select(InProperty => Quote(InProperty.Name)))
                + ") VALUES (" + string.Join(", ", properties.Select((InProperty, InIndex) => "@p" + InIndex)) + ")";
            Execute(sql, properties.Select(InProperty => InProperty.GetValue(InValue)).ToArray());
        }

        /// <summary>
        /// Writes InValue over the row of its key.
        /// </summary>
        public void UpdateT<T>(T InValue) where T : SyncBase
        {
            PropertyInfo[] properties = SyncBase.GetSyncProperties(typeof(T));
            string sql = "UPDATE " + Quote(typeof(T).Name) + " SET " + string.Join(", ", properties.Select((InProperty, InIndex) => Quote(InProperty.Name) + " = @p" + InIndex))
                + " WHERE " + Quote(properties[0].Name) + " = @p0";
            Execute(sql, properties.Select(InProperty => InProperty.GetValue(InValue)).ToArray());
        }

        /// <summary>
        /// Updates the row of InValue's key, or inserts it.
        /// </summary>
        public void UpdateOrInsert<T>(T InValue) where T : SyncBase
        {
            if (ValueExists<T>(SyncBase.GetSyncProperties(typeof(T))[0].GetValue(InValue)))
            {
                UpdateT(InValue);
            }
            else
            {
                InsertT(InValue);
            }
        }

        /// <summary>
        /// True when the table of T has a row with key InKey.
        /// </summary>
        public bool ValueExists<T>(object InKey) where T : SyncBase
        {
            return ValueExists(typeof(T).Name, SyncBase.GetSyncProperties(typeof(T))[0].Name, InKey);
        }

        /// <summary>
        /// True when InTableName has a row whose InColumnName is InValue.
        /// </summary>
        public bool ValueExists(string InTableName, string InColumnName, object InValue)
        {
            using (SqliteCommand command = Command("SELECT 1 FROM " + Quote(InTableName) + " WHERE " + Quote(InColumnName) + " = @p0 LIMIT 1", InValue))
            {
                return command.ExecuteScalar() != null;
            }
        }

        /// <summary>
        /// The row with key InKey, null when missing.
        /// </summary>
        public T SelectTbyId<T>(object InKey) where T : SyncBase, new()
        {
            return SelectTByKeyValue<T>(SyncBase.GetSyncProperties(typeof(T))[0].Name, InKey);
        }

        /// <summary>
        /// The first row whose InColumnName is InValue, null when missing.
        /// </summary>
        public T SelectTByKeyValue<T>(string InColumnName, object InValue) where T : SyncBase, new()
        {
            return Select<T>(" WHERE " + Quote(InColumnName) + " = @p0 ORDER BY rowid LIMIT 1", InValue).FirstOrDefault();
        }

        /// <summary>
        /// Rows where each column compares (InOperators) to its value, joined by InConnectOperators (AND when null); null on failure.
        /// </summary>
        public T[] SelectArrayT<T>(string[] InColumnNames, string[] InOperators, object[] InValues, string[] InConnectOperators = null) where T : SyncBase, new()
        {
            try
            {
                string condition = string.Empty;
                for (int i = 0; i < InColumnNames.Length; i++)
                {
                    condition += (i == 0 ? " WHERE " : " " + (InConnectOperators == null ? "AND" : InConnectOperators[i - 1]) + " ")
                        + Quote(InColumnNames[i]) + " " + InOperators[i] + " @p" + i;
                }
                return Select<T>(condition + " ORDER BY rowid", InValues).ToArray();
            }
            catch (Exception ex)
            {
                ThirdParty.Debug.Log.Error(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Rows matching the SQL condition InCondition (all when empty), keyed by their Sync(0) value.
        /// </summary>
        public Dictionary<int, T> SelectDictT<T>(string InCondition) where T : SyncBase, new()
        {
            PropertyInfo key = SyncBase.GetSyncProperties(typeof(T))[0];
            return Select<T>(string.IsNullOrEmpty(InCondition) ? string.Empty : " WHERE " + InCondition)
                .ToDictionary(InItem => Convert.ToInt32(key.GetValue(InItem)));
        }

        /// <summary>
        /// Runs InSql as it is.
        /// </summary>
        public void Update(string InSql)
        {
            Execute(InSql);
        }

        /// <summary>
        /// Closes the database.
        /// </summary>
        public void CloseDb()
        {
            connection.Dispose();
        }

        private List<T> Select<T>(string InTail, params object[] InValues) where T : SyncBase, new()
        {
            PropertyInfo[] properties = SyncBase.GetSyncProperties(typeof(T));
            List<T> result = new List<T>();
            string sql = "SELECT " + string.Join(", ", properties.Select(InProperty => Quote(InProperty.Name))) + " FROM " + Quote(typeof(T).Name) + InTail;
            using (SqliteCommand command = Command(sql, InValues))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    T item = new T();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        properties[i].SetValue(item, SyncBase.ConvertValue(reader.GetValue(i), properties[i].PropertyType));
                    }
                    result.Add(item);
                }
            }
            return result;
        }

        private void Execute(string InSql, params object[] InValues)
        {
            using (SqliteCommand command = Command(InSql, InValues))
            {
                command.ExecuteNonQuery();
            }
        }

        private SqliteCommand Command(string InSql, params object[] InValues)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = InSql;
            for (int i = 0; i < InValues.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, InValues[i] ?? DBNull.Value);
            }
            return command;
        }

        private static string ColumnDefinition(PropertyInfo InProperty)
        {
            Type type = InProperty.PropertyType;
            string result = Quote(InProperty.Name) + (type == typeof(string) ? " TEXT" : type == typeof(float) || type == typeof(double) ? " REAL" : " INTEGER");
            SQLite3ConstraintAttribute attribute = InProperty.GetCustomAttribute<SQLite3ConstraintAttribute>(true);
            if (attribute != null && (attribute.Constraint & SQLite3Constraint.NotNull) != 0)
            {
                result += " NOT NULL";
            }
            if (attribute != null && (attribute.Constraint & SQLite3Constraint.Unique) != 0)
            {
                result += " UNIQUE";
            }
            return result;
        }

        private static string Quote(string InName)
        {
            return "\"" + InName.Replace("\"", "\"\"") + "\"";
        }
    }
}
