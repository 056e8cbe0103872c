using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using jalriNor.Datas.Sqlites.Orm.Attributes;
using jalriNor.Datas.Sqlites.YxSqlite;

namespace jalriNor.Datas.Sqlites.Orm
{
    /// <summary>
    /// A SQLite database whose tables are the row types listed by the generator: one table per
    /// type, one column per public field (less those marked Ignore), keyed by the IsPrimaryKey
    /// field. Opening it creates the missing tables, columns and rows from the data files; a row
    /// already there keeps its columns not marked Upgrade (what the player owns) and takes the
    /// Upgrade columns from the data. Calls from several threads are serialised by a lock.
    /// </summary>
    public abstract class SqliteOrmModel
    {
        private readonly object sync = new object();
        private SQLiteConnection connection;

        protected SqliteOrmModel()
        {
            lock (sync)
            {
                Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
                connection = new SQLiteConnection(YxSqliteHelper.GetConnectionString(GetDbName()));
                connection.Open();
                foreach (GenerateInfo info in NewGenerator().GetGenerateInfos())
                {
                    UpgradeTable(info);
                }
            }
        }

        protected abstract string GetDbName();

        protected abstract Generator NewGenerator();

        /// <summary>
        /// All rows of T's table in table order (the data file's order, then rows added later).
        /// </summary>
        public List<T> SelectAll<T>()
        {
            Table table = Table.Of(typeof(T));
            List<T> rows = new List<T>();
            lock (sync)
            {
                using (SQLiteCommand command = new SQLiteCommand("SELECT " + string.Join(", ", table.columns.Select(c => Quote(c.Name))) + " FROM " + table.name + " ORDER BY rowid", connection))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T row = Activator.CreateInstance<T>();
                        for (int i = 0; i < table.columns.Length; i++)
                        {
                            if (!reader.IsDBNull(i))
                            {
                                table.columns[i].SetValue(row, Convert.ChangeType(reader.GetValue(i), table.columns[i].FieldType, CultureInfo.InvariantCulture));
                            }
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// Writes every column of the item to its row, found by primary key.
        /// </summary>
        public void Update<T>(T item)
        {
            Table table = Table.Of(typeof(T));
            lock (sync)
            {
                UpdateRow(table, item, table.columns);
            }
        }

        public virtual void CloseConnection()
        {
            lock (sync)
            {
                if (connection != null)
                {
                    connection.Dispose();
                    connection = null;
                }
            }
        }

        private void UpgradeTable(GenerateInfo info)
        {
            Table table = Table.Of(info.type);
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                Execute("CREATE TABLE IF NOT EXISTS " + table.name + " (" + string.Join(", ", table.columns.Select(c => Quote(c.Name) + " " + SqlType(c) + (c == table.key ? " PRIMARY KEY" : ""))) + ")");
                // Columns that the table of an older version lacks are added, and filled from the data.
                HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (SQLiteCommand command = new SQLiteCommand("PRAGMA table_info(" + table.name + ")", connection))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        existing.Add(reader.GetString(1));
                    }
                }
                List<FieldInfo> added = table.columns.Where(c => !existing.Contains(c.Name)).ToList();
                foreach (FieldInfo column in added)
                {
                    Execute("ALTER TABLE " + table.name + " ADD COLUMN " + Quote(column.Name) + " " + SqlType(column));
                }
                List<FieldInfo> upgrade = table.columns.Where(c => ColumnOf(c)?.Upgrade == true).Union(added).ToList();
                foreach (object row in ReadData(info, table))
                {
                    if (UpdateRow(table, row, upgrade) == 0)
                    {
                        Execute("INSERT INTO " + table.name + " (" + string.Join(", ", table.columns.Select(c => Quote(c.Name))) + ") VALUES (" + string.Join(", ", table.columns.Select(c => "@" + c.Name)) + ")", row, table.columns);
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Sets the given columns of the row with the item's key; returns the number of rows changed
        /// (0 when the row is not there). The key is set too, so the SET list is never empty.
        /// </summary>
        private int UpdateRow(Table table, object item, IEnumerable<FieldInfo> columns)
        {
            List<FieldInfo> set = columns.Prepend(table.key).Distinct().ToList();
            return Execute("UPDATE " + table.name + " SET " + string.Join(", ", set.Select(c => Quote(c.Name) + " = @" + c.Name)) + " WHERE " + Quote(table.key.Name) + " = @" + table.key.Name, item, set);
        }

        private int Execute(string sql, object item = null, IEnumerable<FieldInfo> columns = null)
        {
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                foreach (FieldInfo column in columns ?? Enumerable.Empty<FieldInfo>())
                {
                    command.Parameters.AddWithValue("@" + column.Name, column.GetValue(item));
                }
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the table's data file: CSV, a header of field names, then one row per line
        /// (values may be "quoted", with "" for a quote; an empty value leaves a number at 0).
        /// </summary>
        private static List<object> ReadData(GenerateInfo info, Table table)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", info.dataFile));
            FieldInfo[] fields = SplitCsv(lines[0]).Select(name => table.columns.First(c => c.Name == name)).ToArray();
            List<object> rows = new List<object>();
            foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
            {
                List<string> values = SplitCsv(line);
                object row = Activator.CreateInstance(info.type);
                for (int i = 0; i < fields.Length; i++)
                {
                    if (fields[i].FieldType == typeof(string))
                    {
                        fields[i].SetValue(row, values[i]);
                    }
                    else if (values[i].Length > 0)
                    {
                        fields[i].SetValue(row, Convert.ChangeType(values[i], fields[i].FieldType, CultureInfo.InvariantCulture));
                    }
                }
                rows.Add(row);
            }
            return rows;
        }

        private static List<string> SplitCsv(string line)
        {
            List<string> values = new List<string>();
            StringBuilder value = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    value.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    values.Add(value.ToString());
                    value.Clear();
                }
                else
                {
                    value.Append(c);
                }
            }
            values.Add(value.ToString());
            return values;
        }

        private static ColumnAttribute ColumnOf(FieldInfo field)
        {
            return field.GetCustomAttribute<ColumnAttribute>();
        }

        private static string SqlType(FieldInfo column)
        {
            Type type = column.FieldType;
            return type == typeof(string) ? "TEXT" : type == typeof(float) || type == typeof(double) ? "REAL" : "INTEGER";
        }

        private static string Quote(string name)
        {
            return "\"" + name + "\"";
        }

        /// <summary>
        /// A row type's table: its quoted name, its columns in declaration order and its key.
        /// </summary>
        private class Table
        {
            private static readonly ConcurrentDictionary<Type, Table> tables = new ConcurrentDictionary<Type, Table>();

            public readonly string name;
            public readonly FieldInfo[] columns;
            public readonly FieldInfo key;

            private Table(Type type)
            {
                name = Quote(type.Name);
                columns = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => ColumnOf(f)?.Ignore != true).OrderBy(f => f.MetadataToken).ToArray();
                key = columns.First(f => ColumnOf(f)?.IsPrimaryKey == true);
            }

            public static Table Of(Type type)
            {
                return tables.GetOrAdd(type, t => new Table(t));
            }
        }
    }
}
