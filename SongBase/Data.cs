/*
 * Wraps one connection string and one SQL text, held in the two properties, and runs that text
 * against SQL Server through SqlClient or an OLE DB source such as Access through OleDb. A caller
 * sets Selectsql first. It then calls sqlset or sqlsatrt to read rows into a named table, sqladd
 * to execute the statement without reading results, or sqladp to get an OleDb adapter bound to the
 * statement. Each of these calls opens its own connection and closes it before returning, so only
 * the connection string and SQL text persist between calls.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace SongBase
{
    public class Data
    {
        private string _connecttoDatastring;
        public string ConnecttoDatastring
        {
            get { return _connecttoDatastring; }
            set { _connecttoDatastring = value; }
        }

        private string _selectsql;
        public string Selectsql
        {
            get { return _selectsql; }
            set { _selectsql = value; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="con">连接参数</param>
        public Data( string con)
        {
            _connecttoDatastring = con;
            // Selectsql starts as null, so it must be assigned before any read or write method is
            // called.
            _selectsql =null;
        }
        /// <summary>
        /// 读数据
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="sa">1：SqlServer 2：Access</param>
        /// <returns>DataSet</returns>
        public DataSet sqlset( string tablename,int sa)
        {
            // Only the value 1 selects SqlClient; every other value, not just 2, takes the OleDb
            // branch below.
            if (sa == 1)
            {
                SqlConnection con = new SqlConnection(_connecttoDatastring);
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                // The SQL text is read when the method runs, so changing Selectsql between calls
                // changes what the next call executes.
                cmd.CommandText = _selectsql;
                SqlDataAdapter adp = new SqlDataAdapter();
                adp.SelectCommand = cmd;
                DataSet ds = new DataSet();
                // Fill puts the result under the given table name, so callers must read
                // ds.Tables[tablename] and not index 0. If Fill throws, the connection is closed
                // and the exception reaches the caller.
                try
                {
                    adp.Fill(ds, tablename);
                }
                finally
                {
                    con.Close();
                }
                // The DataSet holds a disconnected copy of the rows, so it stays readable after
                // the connection has been closed.
                return ds;
            }
            else
            {
                // This branch mirrors the SqlClient one with the OleDb types, so both providers
                // fill the result under the same table name.
                OleDbConnection con = new OleDbConnection(_connecttoDatastring);
                con.Open();
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = _selectsql;
                OleDbDataAdapter adp = new OleDbDataAdapter();
                adp.SelectCommand = cmd;
                DataSet ds = new DataSet();
                try
                {
                    adp.Fill(ds, tablename);
                }
                finally
                {
                    con.Close();
                }
                return ds ;
            }
        }
        /// <summary>
        /// 改变数据是否出错
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="sa">1：SqlServer 2：Access</param>
        /// <returns>DataTable</returns>
        public DataTable sqlsatrt(string tablename, int sa)
        {
            DataTable dt ;
            // The outer catch also covers a failed Open or a bad connection string, so every
            // failure returns null instead of throwing, and the caller cannot tell which step
            // failed.
            try
            {
                if (sa == 1)
                {
                    SqlConnection con = new SqlConnection(_connecttoDatastring);
                    con.Open();
                    SqlCommand cmd = con.CreateCommand();
                    cmd.CommandText = _selectsql;
                    SqlDataAdapter adp = new SqlDataAdapter();
                    adp.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    try
                    {
                        adp.Fill(ds, tablename);
                    }
                    finally
                    {
                        con.Close();
                    }
                    // The table is looked up by the same name passed to Fill. For example,
                    // tablename "Songs" fills and returns ds.Tables["Songs"].
                    dt = ds.Tables[tablename];
                }
                else
                {
                    OleDbConnection con = new OleDbConnection(_connecttoDatastring);
                    con.Open();
                    OleDbCommand cmd = con.CreateCommand();
                    cmd.CommandText = _selectsql;
                    OleDbDataAdapter adp = new OleDbDataAdapter();
                    adp.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    try
                    {
                        adp.Fill(ds, tablename);
                    }
                    finally
                    {
                        con.Close();
                    }
                    dt = ds.Tables[tablename];
                }
            }
            catch
            {
                dt = null;
            }
                // Callers must check for null before using the table.
                return dt;

        }
        /// <summary>
        /// 对数据进行写操作
        /// </summary>
        public OleDbDataAdapter sqladp()
        {
            OleDbConnection con = new OleDbConnection(_connecttoDatastring);
            con.Open();
            // The command reads the Selectsql property, which returns the same field the other
            // methods use.
            OleDbCommand cmd = new OleDbCommand(Selectsql, con);
            OleDbDataAdapter adp = new OleDbDataAdapter();
            adp.SelectCommand = cmd;
            // Closing here leaves the adapter usable, since DataAdapter.Fill opens a closed
            // connection itself and restores it afterwards. The adapter carries only a select
            // command, with no insert, update or delete command set.
            con.Close();
            return adp;
        }
        /// <summary>
        /// 在已存数据下实行添加
        /// </summary>
        /// <param name="sa">1：SqlServer 2：Access</param>
        public void sqladd( int sa)
        {
            // Here the SQL text is executed as a statement that returns no rows, so Selectsql must
            // hold a write statement such as an INSERT despite its name.
            if (sa == 1)
            {
                SqlConnection con = new SqlConnection(_connecttoDatastring);
                con.Open();
                SqlCommand cmd = con.CreateCommand();
                cmd.CommandText = _selectsql;
                // A failing statement closes the connection and its exception reaches the caller.
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    con.Close();
                }
            }
            else
            {
                OleDbConnection con = new OleDbConnection(_connecttoDatastring);
                con.Open();
                OleDbCommand cmd = con.CreateCommand();
                cmd.CommandText = _selectsql;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    con.Close();
                }
            }
        }
    }
}
