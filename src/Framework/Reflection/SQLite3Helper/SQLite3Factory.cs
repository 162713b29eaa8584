using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace Framework.Reflection.SQLite3Helper
{
    /// <summary>
    /// Opens the game's databases.
    /// </summary>
    public static class SQLite3Factory
    {
        /// <summary>
        /// The config database: StreamingAssets/&lt;name without .db&gt;.sql loaded into memory.
        /// </summary>
        public static SQLite3Operate OpenToRead(string InName)
        {
            string script = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, Path.GetFileNameWithoutExtension(InName) + ".sql"));
            SQLite3Operate operate = Open("Data Source=:memory:");
            operate.Update(script);
            return operate;
        }

        /// <summary>
        /// The save database: a file in persistentDataPath, made when missing.
        /// </summary>
        public static SQLite3Operate OpenToWrite(string InName)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return Open(new SqliteConnectionStringBuilder
            {
                DataSource = Path.Combine(Application.persistentDataPath, InName),
                Pooling = false
            }.ToString());
        }

        private static SQLite3Operate Open(string InConnectionString)
        {
            SqliteConnection connection = new SqliteConnection(InConnectionString);
            connection.Open();
            return new SQLite3Operate(connection);
        }
    }
}
