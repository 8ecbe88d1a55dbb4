// Stand-in for System.Data.OleDb on the Jet engine, which Mono does not have: runs the Jet SQL
// that the program writes on SQLite. Date literals #yyyy-M-d H:m:s# and DateTime parameters
// become one sortable text form, "delete * from" and datepart('h', x) their SQLite forms, and
// ? markers are bound by position. SQL errors come back as OleDbException.
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbCommand
    {
        private const string DateForm = "yyyy-MM-dd HH:mm:ss";

        public OleDbCommand()
        {
            CommandText = "";
            Parameters = new OleDbParameterCollection();
        }

        public OleDbCommand(string commandText, OleDbConnection connection) : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbTransaction Transaction { get; set; }
        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = ToSqlite())
                return Run(() => command.ExecuteNonQuery());
        }

        public OleDbDataReader ExecuteReader()
        {
            SqliteCommand command = ToSqlite();
            return new OleDbDataReader(Run(() => command.ExecuteReader()));
        }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        private SqliteCommand ToSqlite()
        {
            SqliteCommand command = new SqliteCommand(ToSqliteText(CommandText), Connection.Sqlite);
            if (Transaction != null)
                command.Transaction = Transaction.Sqlite;
            foreach (object value in Parameters.Values)
            {
                SqliteParameter parameter = new SqliteParameter();
                parameter.Value = value is DateTime ? ((DateTime)value).ToString(DateForm, CultureInfo.InvariantCulture) : value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private static string ToSqliteText(string jet)
        {
            string sql = Regex.Replace(jet, @"#(\d+)-(\d+)-(\d+)(?:\s+(\d+):(\d+):(\d+))?#", m =>
            {
                int[] part = new int[6];
                for (int i = 0; i < 6; i++)
                    int.TryParse(m.Groups[i + 1].Value, out part[i]);
                return "'" + new DateTime(part[0], part[1], part[2], part[3], part[4], part[5]).ToString(DateForm, CultureInfo.InvariantCulture) + "'";
            });
            sql = Regex.Replace(sql, @"delete\s+\*\s+from", "delete from", RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"datepart\(\s*'h'\s*,\s*([\w.]+)\s*\)", "cast(strftime('%H', $1) as integer)", RegexOptions.IgnoreCase);
        }
    }

    internal class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        /// <summary>
        /// OLE DB binds ? markers by position, so the name is not used.
        /// </summary>
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value ?? DBNull.Value);
        }

        public void Clear()
        {
            Values.Clear();
        }
    }
}
