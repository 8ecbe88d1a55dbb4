// Stand-in for System.Data.OleDb on the Jet engine (report1.mdb), which Mono does not have.
// The program's Jet database is kept in SQLite through Mono.Data.Sqlite; a database file
// that does not exist yet is made from the .sql schema of the same name beside it.
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        private readonly string path;
        internal SqliteConnection Sqlite;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(StdevFunction));
        }

        public OleDbConnection(string connectionString)
        {
            // Data Source names the .mdb file; backslashes in it are path separators.
            path = Regex.Match(connectionString, @"Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Replace('\\', '/');
        }

        public ConnectionState State
        {
            get { return Sqlite == null ? ConnectionState.Closed : Sqlite.State; }
        }

        public void Open()
        {
            bool isNew = !File.Exists(path);
            Sqlite = new SqliteConnection("Data Source=" + path + ";Version=3");
            OleDbCommand.Run(() =>
            {
                Sqlite.Open();
                if (isNew)
                {
                    using (SqliteCommand create = new SqliteCommand(File.ReadAllText(Path.ChangeExtension(path, ".sql")), Sqlite))
                        create.ExecuteNonQuery();
                }
                return 0;
            });
        }

        public void Close()
        {
            if (Sqlite != null)
                Sqlite.Close();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Sqlite.BeginTransaction());
        }
    }

    internal class OleDbTransaction
    {
        internal readonly SqliteTransaction Sqlite;

        internal OleDbTransaction(SqliteTransaction transaction)
        {
            Sqlite = transaction;
        }

        public void Commit()
        {
            Sqlite.Commit();
        }

        public void Rollback()
        {
            Sqlite.Rollback();
        }
    }

    internal class OleDbException : Exception
    {
        public OleDbException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Jet's stdev aggregate: the sample standard deviation, null for fewer than two values.
    /// </summary>
    [SqliteFunction(Name = "stdev", Arguments = 1, FuncType = FunctionType.Aggregate)]
    internal class StdevFunction : SqliteFunction
    {
        public override void Step(object[] args, int stepNumber, ref object contextData)
        {
            if (args[0] == null || args[0] is DBNull)
                return;
            double x = Convert.ToDouble(args[0]);
            double[] sums = (double[])(contextData ?? (contextData = new double[3]));
            sums[0] += 1;
            sums[1] += x;
            sums[2] += x * x;
        }

        public override object Final(object contextData)
        {
            double[] sums = (double[])contextData;
            if (sums == null || sums[0] < 2)
                return DBNull.Value;
            double variance = (sums[2] - sums[1] * sums[1] / sums[0]) / (sums[0] - 1);
            return Math.Sqrt(Math.Max(variance, 0));
        }
    }
}
