// Stand-in for Oracle's OracleConnection (Oracle's client is not served for net48): a connection
// to the MariaDB server in Oracle mode that stubs/start runs, through MySqlConnector.
namespace Oracle.ManagedDataAccess.Client
{
    using MySqlConnector;
    using System.Data;
    using System.Data.Common;

    public sealed class OracleConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            // The server runs with NO_BACKSLASH_ESCAPES, as Oracle takes a backslash as itself, so
            // parameter values keep their backslashes unescaped too.
            set { Inner.ConnectionString = new MySqlConnectionStringBuilder(value) { NoBackslashEscapes = true }.ConnectionString; }
        }

        public override string Database => Inner.Database;

        public override string DataSource => Inner.DataSource;

        public override string ServerVersion => Inner.ServerVersion;

        public override ConnectionState State => Inner.State;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        public override void Close() => Inner.Close();

        public override void Open() => Inner.Open();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);

        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
