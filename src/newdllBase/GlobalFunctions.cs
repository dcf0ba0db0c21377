namespace newdllBase
{
    using Oracle.ManagedDataAccess.Client;
    using System;
    using System.Configuration;
    using System.Data;

    /// <summary>
    /// Database access on one shared Oracle connection, whose connection string is
    /// "OracleConnection" in App.config.
    /// </summary>
    public static class GlobalFunctions
    {
        /// <summary>
        /// One connection serves the whole process. It is created on first use and never closed
        /// here.
        /// </summary>
        private static OracleConnection connection;

        /// <summary>
        /// Any failure to open gives false, including a missing "OracleConnection" entry, which
        /// fails when the connection string is read.
        /// </summary>
        public static bool IsDatabaseActive()
        {
            try
            {
                OpenConnection();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static IDbCommand CreateCommand()
        {
            return OpenConnection().CreateCommand();
        }

        public static DataTable GetDataTable(IDbCommand command)
        {
            DataTable dataTable = new DataTable();
            // The reader is disposed before returning, and the table keeps all rows already
            // loaded.
            using (IDataReader reader = command.ExecuteReader())
            {
                dataTable.Load(reader);
            }
            return dataTable;
        }

        public static int ExecuteNonQuery(IDbCommand command)
        {
            return command.ExecuteNonQuery();
        }

        private static OracleConnection OpenConnection()
        {
            if (connection == null)
            {
                connection = new OracleConnection(ConfigurationManager.ConnectionStrings["OracleConnection"].ConnectionString);
            }
            // Reopens a connection found in any state other than Open, so callers always get an
            // open one.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
            return connection;
        }
    }
}
