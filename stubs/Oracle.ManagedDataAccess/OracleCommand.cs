// Stand-in for Oracle's OracleCommand (Oracle's client is not served for net48): runs the command
// on MariaDB through MySqlConnector, after the two rewrites of Oracle SQL that MariaDB needs.
namespace Oracle.ManagedDataAccess.Client
{
    using MySqlConnector;
    using System.Data;
    using System.Data.Common;
    using System.Text.RegularExpressions;

    public sealed class OracleCommand : DbCommand
    {
        private readonly MySqlCommand inner = new MySqlCommand();
        private OracleConnection connection;

        public override string CommandText
        {
            // Returns the rewritten text, not the text that was set; Oracle's OracleCommand
            // returns it unchanged.
            get { return inner.CommandText; }
            // MariaDB does not parse "VARCHAR2(50 BYTE)", and takes parameters as @name, not :name.
            set { inner.CommandText = Regex.Replace(Regex.Replace(value ?? "", @"(\d+)\s+BYTE\s*\)", "$1)"), @":([A-Za-z_]\w*)", "@$1"); }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (OracleConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (MySqlTransaction)value; }
        }

        public override void Cancel() => inner.Cancel();

        public override int ExecuteNonQuery() => inner.ExecuteNonQuery();

        public override object ExecuteScalar() => inner.ExecuteScalar();

        public override void Prepare() => inner.Prepare();

        protected override DbParameter CreateDbParameter() => inner.CreateParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => inner.ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
