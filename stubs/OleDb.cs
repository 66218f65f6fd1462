// Stand-in for System.Data.OleDb, which Mono does not implement, and for the Access engine, which
// is not on these machines: the classes that SongBase.Data uses, each handing its work on to SQLite
// through Mono.Data.Sqlite. The database is the file that the connection string's Data Source
// names, e.g. "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=songs.db".
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : DbConnection
    {
        internal readonly SqliteConnection Sqlite = new SqliteConnection();

        /// <summary>
        /// Only Data Source is kept, and the Provider key is never read. The real OleDbConnection
        /// loads the provider the string names.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Sqlite.ConnectionString = "Data Source=" + builder["Data Source"];
        }

        public new OleDbCommand CreateCommand()
        {
            return new OleDbCommand(null, this);
        }

        public override void Open() => Sqlite.Open();
        public override void Close() => Sqlite.Close();
        public override ConnectionState State => Sqlite.State;
        public override string ConnectionString { get => Sqlite.ConnectionString; set => Sqlite.ConnectionString = value; }
        public override string Database => Sqlite.Database;
        public override string DataSource => Sqlite.DataSource;
        public override string ServerVersion => Sqlite.ServerVersion;
        public override void ChangeDatabase(string databaseName) => Sqlite.ChangeDatabase(databaseName);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Sqlite.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => CreateCommand();
    }

    public class OleDbCommand : DbCommand
    {
        private readonly SqliteCommand sqlite = new SqliteCommand();
        private OleDbConnection connection;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            DbConnection = connection;
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (OleDbConnection)value;
                sqlite.Connection = connection == null ? null : connection.Sqlite;
            }
        }

        public override string CommandText { get => sqlite.CommandText; set => sqlite.CommandText = value; }
        /// <summary>
        /// Statements are run as SQLite SQL rather than in the named provider's dialect.
        /// </summary>
        public override int ExecuteNonQuery() => sqlite.ExecuteNonQuery();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => sqlite.ExecuteReader(behavior);
        protected override DbParameterCollection DbParameterCollection => sqlite.Parameters;
        protected override DbParameter CreateDbParameter() => sqlite.CreateParameter();
        public override object ExecuteScalar() => sqlite.ExecuteScalar();
        public override int CommandTimeout { get => sqlite.CommandTimeout; set => sqlite.CommandTimeout = value; }
        public override CommandType CommandType { get => sqlite.CommandType; set => sqlite.CommandType = value; }
        public override bool DesignTimeVisible { get => sqlite.DesignTimeVisible; set => sqlite.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => sqlite.UpdatedRowSource; set => sqlite.UpdatedRowSource = value; }
        protected override DbTransaction DbTransaction { get => sqlite.Transaction; set => sqlite.Transaction = (SqliteTransaction)value; }
        public override void Cancel() => sqlite.Cancel();
        public override void Prepare() => sqlite.Prepare();
    }

    // Fill and Update are the framework's own (DbDataAdapter), over the commands above.
    public class OleDbDataAdapter : DbDataAdapter
    {
    }
}
