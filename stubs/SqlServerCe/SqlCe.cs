// Replacement for SQL Server Compact (System.Data.SqlServerCe): the classes the add-in calls, handing on to
// SQLite through Mono.Data.Sqlite. As SQL CE: a Data Source must name an existing file (none is created),
// N'...' literals are accepted, integer scalars come back as int, every database error is a SqlCeException,
// and a transaction does not stop another connection from writing (the file is used in WAL mode).
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public sealed class SqlCeConnection : IDisposable
    {
        private readonly string dataSource;
        internal SqliteConnection Inner;

        /// <summary>
        /// Only the Data Source key is read; other keys such as Password, which SQL CE honours, are
        /// ignored here.
        /// </summary>
        public SqlCeConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    dataSource = part.Substring(eq + 1).Trim();
            }
        }

        public void Open()
        {
            string path = (dataSource ?? "").Replace('\\', '/');
            if (!File.Exists(path))
                throw new SqlCeException("The database file cannot be found. Check the path to the database. [ Data Source = " + dataSource + " ]", null);
            Inner = new SqliteConnection("Data Source=" + path + ";Journal Mode=WAL");
            Inner.Open();
            Execute("PRAGMA busy_timeout=5000");
        }

        internal void Execute(string sql)
        {
            try
            {
                using (SqliteCommand cmd = Inner.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (DbException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(this);
        }

        public void Close()
        {
            if (Inner != null)
            {
                Inner.Dispose();
                Inner = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }

    public sealed class SqlCeTransaction : IDisposable
    {
        private readonly SqlCeConnection conn;
        private bool done;

        internal SqlCeTransaction(SqlCeConnection conn)
        {
            this.conn = conn;
            conn.Execute("BEGIN");
        }

        public void Commit()
        {
            done = true;
            conn.Execute("COMMIT");
        }

        public void Rollback()
        {
            done = true;
            conn.Execute("ROLLBACK");
        }

        public void Dispose()
        {
            if (!done && conn.Inner != null) Rollback();
        }
    }

    public sealed class SqlCeParameter
    {
        public SqlCeParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public sealed class SqlCeParameterCollection : IEnumerable<SqlCeParameter>
    {
        private readonly List<SqlCeParameter> list = new List<SqlCeParameter>();

        public SqlCeParameter Add(SqlCeParameter value)
        {
            list.Add(value);
            return value;
        }

        public SqlCeParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlCeParameter(parameterName, value));
        }

        public IEnumerator<SqlCeParameter> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public sealed class SqlCeCommand
    {
        private static readonly Regex NationalLiteral = new Regex(@"(?<![\w'])N'");
        private readonly string commandText;
        private readonly SqlCeConnection connection;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
            Parameters = new SqlCeParameterCollection();
        }

        // SQLite では接続で BEGIN したトランザクションにどのコマンドも入る
        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
            : this(commandText, connection) { }

        public SqlCeParameterCollection Parameters { get; private set; }

        internal SqliteCommand Prepare()
        {
            // On a connection that was never opened, Inner is null and this throws
            // NullReferenceException, where SQL CE throws InvalidOperationException.
            SqliteCommand cmd = connection.Inner.CreateCommand();
            cmd.CommandText = NationalLiteral.Replace(commandText, "'");
            foreach (SqlCeParameter p in Parameters)
                cmd.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand cmd = Prepare()) return cmd.ExecuteNonQuery();
            }
            catch (DbException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public object ExecuteScalar()
        {
            try
            {
                using (SqliteCommand cmd = Prepare())
                {
                    object value = cmd.ExecuteScalar();
                    if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue) return (int)(long)value;
                    return value;
                }
            }
            catch (DbException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }
    }

    public sealed class SqlCeDataAdapter
    {
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
            : this(new SqlCeCommand(selectCommandText, selectConnection)) { }

        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public SqlCeCommand SelectCommand { get; set; }

        /// <summary>Fills the named table; an empty result still brings its columns.</summary>
        public int Fill(DataSet dataSet, string srcTable)
        {
            DataTable table = dataSet.Tables.Contains(srcTable) ? dataSet.Tables[srcTable] : dataSet.Tables.Add(srcTable);
            int rows = 0;
            try
            {
                using (SqliteCommand cmd = SelectCommand.Prepare())
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    if (table.Columns.Count == 0)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                            table.Columns.Add(reader.GetName(i), reader.GetFieldType(i) ?? typeof(object));
                    }
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        // Values go into columns by position, whereas the library's DataAdapter
                        // matches result columns to table columns by name and adds any that are
                        // missing, so a table filled earlier must already have the same column
                        // order.
                        for (int i = 0; i < values.Length; i++) values[i] = GetValue(reader, i, table.Columns[i].DataType);
                        table.Rows.Add(values);
                        rows++;
                    }
                }
            }
            catch (DbException e)
            {
                throw new SqlCeException(e.Message, e);
            }
            return rows;
        }

        // datetime の列に文字列で入った日時（SQL CE が暗黙に変換していたもの）も読む
        private static object GetValue(SqliteDataReader reader, int i, Type type)
        {
            if (reader.IsDBNull(i)) return DBNull.Value;
            try
            {
                return reader.GetValue(i);
            }
            catch (FormatException)
            {
                if (type != typeof(DateTime)) throw;
                return DateTime.Parse(reader.GetString(i), CultureInfo.CurrentCulture);
            }
        }
    }
}
