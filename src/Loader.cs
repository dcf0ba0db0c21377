namespace Utility
{
    using newdllBase;
    using System.Data;
    using System.IO;

    /// <summary>
    /// Loads the comma-separated upload files, header line included, into their tables.
    /// </summary>
    public static class Loader
    {
        /// <summary>
        /// Value i of a line binds to column i, so this order must match the field order of the
        /// holding file.
        /// </summary>
        private static readonly string[] HoldingColumns =
        {
            "RECID", "MPAN", "WDATE", "MDEMATACC", "MTYPE", "UCC", "CNAME", "CPAN", "ISIN",
            "SECURITY_COMM_TYPE", "NCOMMODITIES", "UTYPE", "PLEDGE_BALQTY", "FREE_BALQTY", "TOTAL"
        };

        private static readonly string[] BankColumns = { "BANCKACNO", "IFSC", "AC_TYPE", "DAY1" };

        /// <summary>
        /// Replaces the rows of HOLDING_APIRECORD with the lines of the file.
        /// </summary>
        public static void FileLoading(string path)
        {
            LoadFile(path, "HOLDING_APIRECORD", HoldingColumns, false);
        }

        /// <summary>
        /// Replaces the rows of EODBALANCE_UPLOADNEW with the lines of the file, dated now.
        /// </summary>
        public static void FileBankNewLoading(string path)
        {
            LoadFile(path, "EODBALANCE_UPLOADNEW", BankColumns, true);
        }

        private static void LoadFile(string path, string table, string[] columns, bool withUploadDate)
        {
            IDbCommand command = GlobalFunctions.CreateCommand();
            // The table is emptied before the insert, so it holds only the lines of this file. No
            // transaction covers the delete and the inserts, so a failure partway leaves only the
            // lines inserted before it.
            command.CommandText = "delete from " + table;
            GlobalFunctions.ExecuteNonQuery(command);
            // For the bank file this gives "insert into EODBALANCE_UPLOADNEW (BANCKACNO, IFSC,
            // AC_TYPE, DAY1, UPLOAD_DATE) values (:BANCKACNO, :IFSC, :AC_TYPE, :DAY1, sysdate)".
            string insertText = "insert into " + table + " (" + string.Join(", ", columns) + (withUploadDate ? ", UPLOAD_DATE" : "") +
                                ") values (:" + string.Join(", :", columns) + (withUploadDate ? ", sysdate" : "") + ")";
            // The header line is not skipped; it goes in as a row like any other.
            foreach (string line in File.ReadAllLines(path))
            {
                // A plain split on commas, so a quoted value containing a comma shifts the later
                // fields. Fields beyond the column count are ignored, and a line with fewer fields
                // throws IndexOutOfRangeException.
                string[] values = line.Split(new char[] { ',' });
                command = GlobalFunctions.CreateCommand();
                command.CommandText = insertText;
                for (int i = 0; i < columns.Length; i++)
                {
                    IDbDataParameter parameter = command.CreateParameter();
                    // The name equals the column name, so it matches the :name placeholder built
                    // above.
                    parameter.ParameterName = columns[i];
                    parameter.Value = values[i];
                    command.Parameters.Add(parameter);
                }
                GlobalFunctions.ExecuteNonQuery(command);
            }
        }
    }
}
