using System.Data.SQLite;
using System.IO;
using UnityEngine;

namespace jalriNor.Datas.Sqlites.YxSqlite
{
    public static class YxSqliteHelper
    {
        /// <summary>
        /// Connection string for the database file dbName under the app's persistent data folder.
        /// </summary>
        public static string GetConnectionString(string dbName)
        {
            return new SQLiteConnectionStringBuilder { DataSource = Path.Combine(Application.persistentDataPath, dbName) }.ToString();
        }
    }
}
