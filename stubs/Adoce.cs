// Stand-in for InTheHand.Data.Adoce, the handheld's library for Pocket Access (.cdb) files, which
// can't be had here. It keeps only the members that the forms call and does their work over a
// SQLite file through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace InTheHand.Data.Adoce
{
    /// <summary>
    /// Every error of this stand-in reaches the callers as this type.
    /// </summary>
    public class AdoceException : Exception
    {
        private int m_ErrorCode;

        public AdoceException(string message, Exception inner) : base(message, inner)
        {
            SqliteException sqlErr = inner as SqliteException;
            m_ErrorCode = (sqlErr != null) ? (int)sqlErr.ErrorCode : -1;
        }

        public int ErrorCode
        {
            get { return m_ErrorCode; }
        }

        /// <summary>
        /// Runs the work, handing any other error on as an AdoceException.
        /// </summary>
        internal static T Wrap<T>(Func<T> work)
        {
            try
            {
                return work();
            }
            catch (AdoceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new AdoceException(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// ConnectionString is a device path from the device's root, such as
    /// "\Program Files\1TripPPC\1Trip.cdb"; the current folder stands for that root.
    /// </summary>
    public class AdoceConnection
    {
        private string m_ConnectionString;
        private SqliteConnection m_Conn;

        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }

        public void Open()
        {
            string strPath = Path.Combine(Environment.CurrentDirectory,
                m_ConnectionString.TrimStart('\\').Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(strPath))
                throw new AdoceException("The database file " + strPath + " does not exist.", null);
            m_Conn = AdoceException.Wrap(delegate
            {
                SqliteConnection conn = new SqliteConnection("Data Source=" + strPath + ";FailIfMissing=True");
                conn.Open();
                return conn;
            });
        }

        public void Close()
        {
            if (m_Conn != null)
                m_Conn.Close();
        }

        public AdoceCommand CreateCommand()
        {
            return new AdoceCommand("", this);
        }

        internal SqliteCommand NewSqliteCommand(string text)
        {
            if (m_Conn == null || m_Conn.State != ConnectionState.Open)
                throw new AdoceException("The connection is not open.", null);
            SqliteCommand cmd = m_Conn.CreateCommand();
            cmd.CommandText = text;
            return cmd;
        }
    }

    public class AdoceCommand
    {
        private string m_CommandText;
        private AdoceConnection m_Connection;

        public AdoceCommand(string text, AdoceConnection connection)
        {
            m_CommandText = text;
            m_Connection = connection;
        }

        public string CommandText
        {
            get { return m_CommandText; }
            set { m_CommandText = value; }
        }

        internal AdoceConnection Connection
        {
            get { return m_Connection; }
        }

        public int ExecuteNonQuery()
        {
            return AdoceException.Wrap(delegate
            {
                using (SqliteCommand cmd = m_Connection.NewSqliteCommand(m_CommandText))
                    return cmd.ExecuteNonQuery();
            });
        }
    }

    /// <summary>
    /// Fill appends the rows of SelectCommand, unchanged; Update inserts the Added rows and
    /// deletes the Deleted rows of the table named after FROM in SelectCommand.
    /// </summary>
    public class AdoceDataAdapter
    {
        private AdoceCommand m_SelectCommand;

        public AdoceDataAdapter(string commandText, AdoceConnection connection)
        {
            m_SelectCommand = new AdoceCommand(commandText, connection);
        }

        public AdoceCommand SelectCommand
        {
            get { return m_SelectCommand; }
            set { m_SelectCommand = value; }
        }

        #region Fill
        public int Fill(DataSet dataSet, string tableName)
        {
            return AdoceException.Wrap(delegate { return DoFill(dataSet, tableName); });
        }

        private int DoFill(DataSet dataSet, string tableName)
        {
            AdoceConnection conn = m_SelectCommand.Connection;
            List<object[]> rows = new List<object[]>();
            string[] names, baseTables, baseColumns;
            Type[] types;
            using (SqliteCommand cmd = conn.NewSqliteCommand(m_SelectCommand.CommandText))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable schema = reader.GetSchemaTable();
                int n = reader.FieldCount;
                names = new string[n];
                baseTables = new string[n];
                baseColumns = new string[n];
                types = new Type[n];
                for (int i = 0; i < n; i++)
                {
                    names[i] = reader.GetName(i);
                    baseTables[i] = schema.Rows[i]["BaseTableName"] as string;
                    baseColumns[i] = schema.Rows[i]["BaseColumnName"] as string;
                    types[i] = reader.GetFieldType(i);
                }
                while (reader.Read())
                {
                    object[] values = new object[n];
                    reader.GetValues(values);
                    rows.Add(values);
                }
            }

            // A column that another source table of the result also has is named "[Table].[Column]".
            Dictionary<string, List<string>> tableColumns = new Dictionary<string, List<string>>();
            foreach (string t in baseTables)
            {
                if (!string.IsNullOrEmpty(t) && !tableColumns.ContainsKey(t))
                    tableColumns[t] = ColumnsOf(conn, t);
            }
            List<string> used = new List<string>();
            for (int i = 0; i < names.Length; i++)
            {
                foreach (string t in tableColumns.Keys)
                {
                    if (t != baseTables[i] && !string.IsNullOrEmpty(baseTables[i])
                        && tableColumns[t].Contains(baseColumns[i]))
                    {
                        names[i] = "[" + baseTables[i] + "].[" + baseColumns[i] + "]";
                        break;
                    }
                }
                string name = names[i];
                for (int k = 1; used.Contains(name); k++)
                    name = names[i] + k.ToString();
                names[i] = name;
                used.Add(name);
            }

            DataTable table = dataSet.Tables[tableName];
            if (table == null)
                table = dataSet.Tables.Add(tableName);
            for (int i = 0; i < names.Length; i++)
            {
                if (!table.Columns.Contains(names[i]))
                    table.Columns.Add(names[i], types[i]);
            }
            foreach (object[] values in rows)
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < names.Length; i++)
                    row[names[i]] = values[i];
                table.Rows.Add(row);
                row.AcceptChanges();
            }
            return rows.Count;
        }

        private static List<string> ColumnsOf(AdoceConnection conn, string table)
        {
            List<string> columns = new List<string>();
            using (SqliteCommand cmd = conn.NewSqliteCommand("PRAGMA table_info(\"" + table + "\")"))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                    columns.Add(reader["name"].ToString());
            }
            return columns;
        }
        #endregion

        #region Update
        public int Update(DataSet dataSet, string tableName)
        {
            return Update(dataSet.Tables[tableName]);
        }

        public int Update(DataTable dataTable)
        {
            return AdoceException.Wrap(delegate { return DoUpdate(dataTable); });
        }

        private int DoUpdate(DataTable dataTable)
        {
            Match m = Regex.Match(m_SelectCommand.CommandText, @"\bFROM\s+\[?(\w+)", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new AdoceException("No table to update in: " + m_SelectCommand.CommandText, null);
            string target = m.Groups[1].Value;
            AdoceConnection conn = m_SelectCommand.Connection;
            List<DataRow> done = new List<DataRow>();

            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                    continue;
                List<string> terms = new List<string>();
                using (SqliteCommand cmd = conn.NewSqliteCommand(""))
                {
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        object value = row[col, DataRowVersion.Original];
                        if (value == DBNull.Value)
                        {
                            terms.Add("\"" + col.ColumnName + "\" IS NULL");
                        }
                        else
                        {
                            terms.Add("\"" + col.ColumnName + "\" = @p" + col.Ordinal);
                            cmd.Parameters.Add(new SqliteParameter("@p" + col.Ordinal, value));
                        }
                    }
                    cmd.CommandText = "DELETE FROM \"" + target + "\" WHERE " + string.Join(" AND ", terms.ToArray());
                    cmd.ExecuteNonQuery();
                }
                done.Add(row);
            }

            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState != DataRowState.Added)
                    continue;
                List<string> columns = new List<string>();
                List<string> values = new List<string>();
                using (SqliteCommand cmd = conn.NewSqliteCommand(""))
                {
                    foreach (DataColumn col in dataTable.Columns)
                    {
                        columns.Add("\"" + col.ColumnName + "\"");
                        values.Add("@p" + col.Ordinal);
                        cmd.Parameters.Add(new SqliteParameter("@p" + col.Ordinal, row[col]));
                    }
                    cmd.CommandText = "INSERT INTO \"" + target + "\" (" + string.Join(", ", columns.ToArray())
                        + ") VALUES (" + string.Join(", ", values.ToArray()) + ")";
                    cmd.ExecuteNonQuery();
                }
                done.Add(row);
            }

            foreach (DataRow row in done)
                row.AcceptChanges();
            return done.Count;
        }
        #endregion
    }
}
