using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;

namespace Report1.DataClass
{
    /// <summary>
    /// Runs the program's SQL on the database named by source. The values, when given, are
    /// bound to the ? markers in order.
    /// </summary>
    public class dataQuery
    {
        public static string source;

        /// <summary>
        /// The result as one table called name, or a DataSet without tables on a database error.
        /// </summary>
        public DataSet getDataSet(string name, string sql, params object[] values)
        {
            DataSet ds = new DataSet();
            OleDbConnection conn = new OleDbConnection(source);
            try
            {
                conn.Open();
                DataTable table = new DataTable(name);
                table.Load(NewCommand(conn, sql, values).ExecuteReader());
                ds.Tables.Add(table);
            }
            catch (OleDbException)
            {
            }
            finally
            {
                conn.Close();
            }
            return ds;
        }

        /// <summary>
        /// The first column of the first row as text, numbers in the invariant form that SQL
        /// takes, "" when there is none.
        /// </summary>
        public string getOneRecord(string name, string sql, params object[] values)
        {
            DataSet ds = getDataSet(name, sql, values);
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return Convert.ToString(ds.Tables[0].Rows[0][0], CultureInfo.InvariantCulture);
            return "";
        }

        public void InsertRecord(string sql, params object[] values)
        {
            updateSQL(sql, values);
        }

        public void updateSQL(string sql, params object[] values)
        {
            RunAll(new List<string> { sql }, values);
        }

        /// <summary>
        /// Runs every statement on one connection in one transaction.
        /// </summary>
        public void InsertRecords(List<string> sqls)
        {
            RunAll(sqls, new object[0]);
        }

        private void RunAll(List<string> sqls, object[] values)
        {
            OleDbConnection conn = new OleDbConnection(source);
            OleDbTransaction trans = null;
            try
            {
                conn.Open();
                trans = conn.BeginTransaction();
                foreach (string sql in sqls)
                {
                    OleDbCommand cmd = NewCommand(conn, sql, values);
                    cmd.Transaction = trans;
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (OleDbException)
            {
                if (trans != null) trans.Rollback();
            }
            finally
            {
                conn.Close();
            }
        }

        private static OleDbCommand NewCommand(OleDbConnection conn, string sql, object[] values)
        {
            OleDbCommand cmd = new OleDbCommand(sql, conn);
            foreach (object value in values)
                cmd.Parameters.AddWithValue("?", value);
            return cmd;
        }
    }
}
