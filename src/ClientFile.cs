/*
 * A Windows form that turns a chosen file into a gzip-compressed upload file for one of three
 * report kinds: holdings, cash and cash equivalents, or end-of-day bank balances. When the form is
 * built it checks that the database is running, builds its controls and makes sure two Oracle
 * tables exist; the holding table is dropped and recreated on every start. Upload copies the
 * chosen file into a folder named after the report kind and passes the original path to a Loader
 * method for holdings and bank balances. Generate then reads the matching table (or, for cash, the
 * copied file) and writes a .gz file into that same folder. Get posts a gzip-compressed JSON login
 * body to the configured login URL and shows the returned token.
 */
namespace Utility
{
    using Ionic.Zlib;
    using Microsoft.CSharp.RuntimeBinder;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using newdllBase;
    using RestSharp;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// The combo box texts drive every branch: an exchange of "NSE" plus an API type chosen from
    /// "Holding", "Cash &amp; Cash Equivalent" and "Eod Balance" pick the folder, the loader and
    /// the generator, and any other text matches no branch.
    /// </summary>
    public class ClientFile : Form
    {
        private Panel panel1;
        private GroupBox groupBox1;
        private ComboBox cmbExch;
        private ComboBox cmbAPiTyp;
        private Button btnUpload;
        private Button btnBrowes;
        private TextBox txtFilePath;
        private Label label3;
        private Label label2;
        private Label label1;
        private Button btnGetToken;
        private TextBox txtToken;
        private Label label4;
        private Button btnAPIHolding;
        private ComboBox cmbClient;
        private Label label5;
        private IContainer components = null;

        /// <summary>
        /// When the database check fails, the constructor returns before InitializeComponent, so
        /// the form is left without controls and the tables are not checked.
        /// </summary>
        public ClientFile()
        {
            if (!GlobalFunctions.IsDatabaseActive())
            {
                MessageBox.Show("Database Not Running");
                Application.Exit();
                return;
            }
            this.InitializeComponent();
            this.CreateTable();
        }

        /// <summary>
        /// Cancelling the dialog leaves FileName empty, so the path box is cleared rather than
        /// kept.
        /// </summary>
        private void btnBrowes_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.ShowDialog();
            this.txtFilePath.Text = dialog.FileName;
        }

        private void btnGetToken_Click(object sender, EventArgs e)
        {
            this.txtToken.Text = this.getToken();
        }

        /// <summary>
        /// Returns the token from the login response, or the empty string if any step throws,
        /// because the catch block swallows every exception and token keeps its initial value.
        /// </summary>
        public string getToken()
        {
            // Sets TLS 1.2 for the whole process before the request is made.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            string token = "";
            HttpWebResponse response = null;
            string sUserName = string.Empty;
            string sLoginId = string.Empty;
            string sMemberCode = string.Empty;
            string sPassword = string.Empty;
            string[] fields = null;
            string input = string.Empty;
            // ApiUser.ini is opened relative to the working directory, and each line is split on
            // '|' in the order user name, member code, login id, password; a line with fewer than
            // four fields is skipped, and the last line that qualifies wins.
            StreamReader reader = new StreamReader("ApiUser.ini");
            while (!reader.EndOfStream)
            {
                input = reader.ReadLine();
                fields = input.Split(new char[] { '|' });
                if (fields.Length > 3)
                {
                    sUserName = fields[0];
                    sLoginId = fields[2];
                    sMemberCode = fields[1];
                    sPassword = fields[3];
                }
            }
            reader.Close();
            try
            {
                // The password field must be valid Base64, or FromBase64String throws and the
                // method returns an empty token.
                byte[] bytes = Encoding.UTF8.GetBytes(sLoginId);
                byte[] key = Convert.FromBase64String(sPassword);
                byte[] encrypted = PaswordGenrator.Encrypt(bytes, key);
                string encryptedText = Convert.ToBase64String(encrypted);

                string loginBody = "";
                // The login body is picked by an exact match on the client combo text; if no entry
                // matches, loginBody stays empty and an empty body is compressed and sent.
                if (this.cmbClient.Text == "Alpha Capital")
                {
                    loginBody = "{\"memberCode\":\"<MEMBER_CODE_ALPHA>\",\"loginId\":\"api_user_alpha\",\"password\":\"<PASSWORD_ALPHA>\"}";
                }
                if (this.cmbClient.Text == "Bravo Capital")
                {
                    loginBody = "{\"memberCode\":\"<MEMBER_CODE_BRAVO>\",\"loginId\":\"api_user_bravo\",\"password\":\"<PASSWORD_BRAVO>\"}";
                }
                if (this.cmbClient.Text == "Charlie Capital")
                {
                    loginBody = "{\"memberCode\":\"<MEMBER_CODE_CHARLIE>\",\"loginId\":\"api_user_charlie\",\"password\":\"<PASSWORD_CHARLIE>\"}";
                }
                if (this.cmbClient.Text == "Delta Capital")
                {
                    loginBody = "{\"memberCode\":\"<MEMBER_CODE_DELTA>\",\"loginId\":\"api_user_delta\",\"password\":\"<PASSWORD_DELTA>\"}";
                }
                if (this.cmbClient.Text == "Echo Capital")
                {
                    loginBody = "{\"memberCode\":\"<MEMBER_CODE_ECHO>\",\"loginId\":\"api_user_echo\",\"password\":\"<PASSWORD_ECHO>\"}";
                }
                // The JSON body is gzip-compressed and written as raw bytes, so ContentLength must
                // be the compressed length, and the Content-Encoding header tells the server to
                // inflate it.
                byte[] loginBytes = Encoding.UTF8.GetBytes(loginBody);
                byte[] sParam = gzCompress.Compress(loginBytes);
                string compressedText = Encoding.UTF8.GetString(sParam);
                // The endpoint comes from the LoginUrl appSetting; if that key is missing,
                // WebRequest.Create gets null, throws, and the method returns an empty token.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["LoginUrl"]);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Accept = "*/*";
                request.Headers.Add("Accept-Encoding", "gzip, deflate, br");
                request.Headers.Add("Content-Encoding", "Gzip");
                request.ContentLength = sParam.Length;
                using (Stream requestStream = request.GetRequestStream())
                {
                    requestStream.Write(sParam, 0, sParam.Length);
                    requestStream.Close();
                }
                response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();
                // The response is always inflated as gzip, so a reply that is not gzip-encoded
                // makes the read throw and yields an empty token.
                stream = new Ionic.Zlib.GZipStream(stream, CompressionMode.Decompress);
                StreamReader responseReader = new StreamReader(stream, Encoding.Default);
                // Removing every bracket turns a reply holding a one-object array, such as
                // [{"token":"t"}], into {"token":"t"} so it can be read as a flat dictionary; any
                // bracket inside a value is removed as well.
                string responseText = responseReader.ReadToEnd().Replace("[", "").Replace("]", "");
                // Deserializing into Dictionary<string, string> only works while every value is a
                // scalar; a nested object or array makes it throw.
                Dictionary<string, string> dictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseText);
                // A reply without a "token" key throws KeyNotFoundException, which ends in an
                // empty token.
                token = dictionary["token"];
                if (token == "")
                {
                    string errorCode = dictionary["errorCode"];
                }
                response.Close();
                stream.Close();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return token;
        }

        /// <summary>
        /// The copy is needed for cash, because getCASH later compresses the file from the CASH
        /// folder rather than the original, so Upload must run before Generate for that report
        /// kind.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            string path = "";
            // Maps the API type to its working folder: "Holding" to Holding, "Cash & Cash
            // Equivalent" to CASH and "Eod Balance" to Bank.
            if (this.cmbExch.Text == "NSE")
            {
                if (this.cmbAPiTyp.Text == "Holding")
                {
                    path = "Holding";
                }
                if (this.cmbAPiTyp.Text == "Cash & Cash Equivalent")
                {
                    path = "CASH";
                }
                if (this.cmbAPiTyp.Text == "Eod Balance")
                {
                    path = "Bank";
                }
            }
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The folder is emptied first, so it only ever holds the latest upload and whatever
            // Generate writes after it.
            this.clearFolder(path);
            string fileName = this.txtFilePath.Text;
            FileInfo info = new FileInfo(fileName);
            string name = info.Name;
            // File.Copy without the overwrite flag throws if the target exists, so any file of the
            // same name is deleted first.
            File.Delete(path + @"\" + name);
            File.Copy(fileName, path + @"\" + name);

            // The loaders get the original path, not the copy; cash has no loader here and is only
            // copied.
            if (this.cmbAPiTyp.Text == "Eod Balance")
            {
                Loader.FileBankNewLoading(fileName);
            }
            if (this.cmbAPiTyp.Text == "Holding")
            {
                Loader.FileLoading(fileName);
            }
            MessageBox.Show(this.cmbAPiTyp.Text + " File Uploaded");
        }

        /// <summary>
        /// Dispatches to the generator for the chosen API type, and each generator writes its .gz
        /// file into the same folder that Upload uses.
        /// </summary>
        private void btnAPIHolding_Click(object sender, EventArgs e)
        {
            string sUserName = string.Empty;
            string sMemberCode = string.Empty;
            string sLoginId = string.Empty;
            string sPassword = string.Empty;
            string[] fields = null;
            string input = string.Empty;
            StreamReader reader = new StreamReader("ApiUser.ini");
            while (!reader.EndOfStream)
            {
                input = reader.ReadLine();
                fields = input.Split(new char[] { '|' });
                if (fields.Length > 3)
                {
                    sUserName = fields[0];
                    sLoginId = fields[2];
                    sMemberCode = fields[1];
                    sPassword = fields[3];
                }
            }
            reader.Close();
            int dayOffset = DayOfWeek.Saturday - DateTime.Now.DayOfWeek;
            DateTime lastSaturday = DateTime.Now.AddDays(-7 + dayOffset);
            string path = "";
            if (this.cmbExch.Text == "NSE")
            {
                if (this.cmbAPiTyp.Text == "Holding")
                {
                    path = "Holding";
                }
                if (this.cmbAPiTyp.Text == "Cash & Cash Equivalent")
                {
                    path = "CASH";
                }
                if (this.cmbAPiTyp.Text == "Eod Balance")
                {
                    path = "Bank";
                }
            }
            string fileName = this.txtFilePath.Text;
            FileInfo info = new FileInfo(fileName);
            string baseName = info.Name.Replace(".csv", "").Replace(".CSV", "");
            string token = this.txtToken.Text;
            string postUrl = "";
            // Both the URL and the dispatch below run only when the exchange is "NSE", so any
            // other exchange text does nothing.
            if (this.cmbExch.Text == "NSE")
            {
                if (this.cmbAPiTyp.Text == "Holding")
                {
                    postUrl = "https://api.nseindia.com/inspectionapi/tradingHoldingUpload/1.0";
                }
                if (this.cmbAPiTyp.Text == "Cash & Cash Equivalent")
                {
                    postUrl = "https://api.nseindia.com/inspectionapi/tradingCashAndCashEquivalentUpload/1.0";
                }
                if (this.cmbAPiTyp.Text == "Eod Balance")
                {
                    postUrl = "https://api.nseindia.com/inspectionapi/tradingEodBalanceUpload/1.0";
                }
                string emptyBody = "";
                byte[] bytes = Encoding.UTF8.GetBytes(emptyBody);
                byte[] sParam = gzCompress.Compress(bytes);
                string compressedText = Encoding.UTF8.GetString(sParam);
                if (this.cmbAPiTyp.Text == "Holding")
                {
                    this.getHolding(token, postUrl);
                }
                if (this.cmbAPiTyp.Text == "Cash & Cash Equivalent")
                {
                    this.getCASH(token, postUrl);
                }
                if (this.cmbAPiTyp.Text == "Eod Balance")
                {
                    this.getBank(token, postUrl);
                }
            }
        }

        /// <summary>
        /// Deletes files first and then recurses into each subfolder before deleting it, because
        /// DirectoryInfo.Delete() without the recursive flag only removes an empty directory.
        /// </summary>
        private void clearFolder(string FolderName)
        {
            DirectoryInfo info = new DirectoryInfo(FolderName);
            foreach (FileInfo file in info.GetFiles())
            {
                file.Delete();
            }
            foreach (DirectoryInfo subDirectory in info.GetDirectories())
            {
                this.clearFolder(subDirectory.FullName);
                subDirectory.Delete();
            }
        }

        /// <summary>
        /// Looks each table up in dba_tables by its upper-case name, which is how Oracle stores
        /// names that are not quoted.
        /// </summary>
        public void CreateTable()
        {
            IDbCommand command = GlobalFunctions.CreateCommand();
            // EODBALANCE_UPLOADNEW is created only when it is missing, so its rows outlive a
            // restart.
            command.CommandText = " SELECT * FROM dba_tables where table_name='EODBALANCE_UPLOADNEW' ";
            DataTable dataTable =  GlobalFunctions.GetDataTable(command);
            if (dataTable.Rows.Count == 0)
            {
                string commandText = " CREATE TABLE SYSADM.EODBALANCE_UPLOADNEW " +
                        " ( BANCKACNO   VARCHAR2(50 BYTE), " +
                        "   IFSC        VARCHAR2(20 BYTE), " +
                        "   AC_TYPE     VARCHAR2(50 BYTE), " +
                        "   DAY1        VARCHAR2(15 BYTE), " +
                        "  UPLOAD_DATE  DATE )";
                command = null;
                command = GlobalFunctions.CreateCommand();
                command.CommandText = commandText;
                GlobalFunctions.ExecuteNonQuery(command);
            }

            dataTable = null;
            command = null;
            command = GlobalFunctions.CreateCommand();
            command.CommandText = " SELECT * FROM dba_tables where table_name='HOLDING_APIRECORD' ";
            dataTable = GlobalFunctions.GetDataTable(command);
            // HOLDING_APIRECORD is created if it is missing and dropped and recreated if it
            // exists, so it is empty after every start and the Holding upload has to run again
            // before Generate.
            if (dataTable.Rows.Count == 0)
            {
                string commandText = " CREATE TABLE SYSADM.HOLDING_APIRECORD ( " +
                          "   RECID               VARCHAR2(100 BYTE), " +
                          "   MPAN                VARCHAR2(100 BYTE), " +
                          "   WDATE               VARCHAR2(100 BYTE), " +
                          "   MDEMATACC           VARCHAR2(100 BYTE), " +
                          "   MTYPE               VARCHAR2(100 BYTE), " +
                          "   UCC                 VARCHAR2(100 BYTE), " +
                          " " +
                          "   CNAME               VARCHAR2(100 BYTE), " +
                          "   CPAN                VARCHAR2(100 BYTE), " +
                          "   ISIN                VARCHAR2(100 BYTE), " +
                          "   SECURITY_COMM_TYPE  VARCHAR2(100 BYTE), " +
                          "   NCOMMODITIES        VARCHAR2(100 BYTE), " +
                          "   UTYPE               VARCHAR2(100 BYTE), " +
                          "   PLEDGE_BALQTY       VARCHAR2(100 BYTE), " +
                          "   FREE_BALQTY         VARCHAR2(100 BYTE), " +
                          "   TOTAL               VARCHAR2(100 BYTE))";
                command = null;
                command = GlobalFunctions.CreateCommand();
                command.CommandText = commandText;
                GlobalFunctions.ExecuteNonQuery(command);
            }
            else
            {
                string commandText = " drop table SYSADM.HOLDING_APIRECORD";
                command = null;
                command = GlobalFunctions.CreateCommand();
                command.CommandText = commandText;
                GlobalFunctions.ExecuteNonQuery(command);
                string createText = " CREATE TABLE SYSADM.HOLDING_APIRECORD ( " +
                                  "   RECID               VARCHAR2(100 BYTE), " +
                                  "   MPAN                VARCHAR2(100 BYTE), " +
                                  "   WDATE               VARCHAR2(100 BYTE), " +
                                  "   MDEMATACC           VARCHAR2(100 BYTE), " +
                                  "   MTYPE               VARCHAR2(100 BYTE), " +
                                  "   UCC                 VARCHAR2(100 BYTE), " +
                                  " " +
                                  "   CNAME               VARCHAR2(100 BYTE), " +
                                  "   CPAN                VARCHAR2(100 BYTE), " +
                                  "   ISIN                VARCHAR2(100 BYTE), " +
                                  "   SECURITY_COMM_TYPE  VARCHAR2(100 BYTE), " +
                                  "   NCOMMODITIES        VARCHAR2(100 BYTE), " +
                                  "   UTYPE               VARCHAR2(100 BYTE), " +
                                  "   PLEDGE_BALQTY       VARCHAR2(100 BYTE), " +
                                  "   FREE_BALQTY         VARCHAR2(100 BYTE), " +
                                  "   TOTAL               VARCHAR2(100 BYTE))";
                command = null;
                command = GlobalFunctions.CreateCommand();
                command.CommandText = createText;
                GlobalFunctions.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Builds the holding request JSON from HOLDING_APIRECORD and writes it gzip-compressed to
        /// the Holding folder.
        /// </summary>
        public void getHolding(string Token, string posturl)
        {
            string holdingJson = "";
            string separator = "";
            HoldingResponseBody body = new HoldingResponseBody();
            HoldingData data = new HoldingData();
            HoldingRecord record = new HoldingRecord();
            IDbCommand oCommand = null;
            string fileName = this.txtFilePath.Text;
            FileInfo info = new FileInfo(fileName);
            string name = info.Name;
            // The chosen file name must have at least three '_'-separated parts, and the third
            // must be at least eight characters long.
            string[] nameParts = name.Split(new char[] { '_' });
            string dateToken = nameParts[2];

            // Splits the eight-character token into 2, 2 and 4 characters joined by hyphens; for
            // example, "12345678" becomes "12-34-5678", which is used as both the file period date
            // and the date.
            string periodDate = dateToken.Substring(0, 2) + "-" + dateToken.Substring(2, 2) + "-" + dateToken.Substring(4, 4);
            oCommand = GlobalFunctions.CreateCommand();
            oCommand.CommandText = "SELECT * from HOLDING_APIRECORD   ";
            DataTable holding = GlobalFunctions.GetDataTable(oCommand);
            // On an empty table, memberPan and holdingData stay null, so the request is written
            // with empty member PAN and holdingData values.
            if (holding.Rows.Count != 0)
            {
                oCommand = null;
                oCommand = GlobalFunctions.CreateCommand();
                // Clears today's rows from HOLDING_APIRECORD_REPORT, using trunc on both sides so
                // the whole current day matches, whatever the time of day.
                oCommand.CommandText = "delete from HOLDING_APIRECORD_REPORT where trunc(ENTRYDATE)=trunc(sysdate)";
                GlobalFunctions.ExecuteNonQuery(oCommand);
                string weekDay = "";
                int rowNumber = 1;
                int recordId = 1;
                // Rows[1] is the second row, the first one kept by the loop below, so the member
                // PAN is taken from it and the table needs at least two rows.
                record.memberPan = holding.Rows[1]["MPAN"].ToString();
                record.lastWeekDay = periodDate;
                record.weekDay = periodDate;
                // The first row is skipped, so table row 2 gets recId "1", row 3 gets "2", and so
                // on.
                foreach (DataRow row in holding.Rows)
                {
                    if (rowNumber != 1)
                    {
                        weekDay = row["WDATE"].ToString();
                        data.recId = recordId.ToString();
                        data.dmat = row["MDEMATACC"].ToString();
                        data.accountType = row["MTYPE"].ToString();
                        data.ucc = row["UCC"].ToString();
                        data.clientName = row["CNAME"].ToString();
                        data.pan = row["CPAN"].ToString();
                        data.isin = row["ISIN"].ToString();
                        data.securityType = row["SECURITY_COMM_TYPE"].ToString();
                        data.nameOfCommodity = row["NCOMMODITIES"].ToString();
                        data.unitType = row["UTYPE"].ToString();
                        data.totalPldgQty = row["PLEDGE_BALQTY"].ToString();
                        data.freeBalQty = row["FREE_BALQTY"].ToString();
                        data.totalQty = row["TOTAL"].ToString();
                        // The same HoldingData instance is refilled and serialized on every pass,
                        // so each JSON object holds that row's values; the separator is empty
                        // before the first object and a comma after it, which joins the objects
                        // with commas.
                        holdingJson = holdingJson + separator + JsonConvert.SerializeObject(data);
                        if (rowNumber != 1)
                        {
                            separator = ",";
                        }
                        recordId++;
                    }
                    rowNumber++;
                }
                // Wraps the objects in brackets to form a JSON array and adds spaces after colons
                // and commas and inside braces; the replacements run over the whole text, values
                // included.
                record.holdingData = "[" + holdingJson.Replace(":", ": ").Replace(",", ", ").Replace("{", "{ ").Replace("}", " }") + "]";
            }
            // holdingData is already JSON text, so it is inserted without quotes, while the other
            // values are quoted by hand and not escaped.
            string sRequestString = "{ \"memberPan\": \"" + record.memberPan + "\", \"filePeriodDate\": \"" + record.weekDay + "\", \"date\": \"" + record.weekDay + "\",\"holdingData\": " + record.holdingData + "}";

            string path = "Holding";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The output is named <memberPan>_HS_<dateToken>_01.txt.gz, so the member PAN and the
            // date token from the input name decide the name.
            string outName = record.memberPan + "_HS_" + dateToken + "_01.txt";
            byte[] bytes = Encoding.UTF8.GetBytes(sRequestString);
            byte[] sParam = gzCompress.Compress(bytes);
            string compressedText = Encoding.UTF8.GetString(sParam);

            string gzName = outName + ".gz";

            File.WriteAllBytes(path + "\\" + gzName, sParam);
            MessageBox.Show("Holding File Genrated");
        }

        /// <summary>
        /// Compresses the file that Upload copied into CASH to a .gz of the same name plus ".gz";
        /// it throws if that copy is missing.
        /// </summary>
        public void getCASH(string Token, string posturl)
        {
            string path = "CASH";
            string fileName = this.txtFilePath.Text;
            FileInfo info = new FileInfo(fileName);
            string name = info.Name;
            string outFileName = name + ".gz";
            // File.Delete does not throw when the file is absent, so a first run goes straight on.
            File.Delete(path + "\\" + outFileName);
            CompressStringToFile(path + "\\" + name, path + "\\" + outFileName);
            MessageBox.Show("Cash File Genrated");
        }

        /// <summary>
        /// Despite its name, this compresses a file: it reads sourceFile in 1024-byte chunks until
        /// Read returns 0 and writes each chunk through gzip into destinationFile, which
        /// File.Create truncates or creates.
        /// </summary>
        public void CompressStringToFile(string sourceFile, string destinationFile)
        {
            using (FileStream inFile = File.OpenRead(sourceFile))
            {
                using (FileStream outFile = File.Create(destinationFile))
                {
                    using (GZipStream Compress = new GZipStream(outFile, CompressionMode.Compress))
                    {
                        byte[] buffer = new byte[1024];
                        int bytesRead = inFile.Read(buffer, 0, buffer.Length);
                        while (bytesRead > 0)
                        {
                            Compress.Write(buffer, 0, bytesRead);
                            bytesRead = inFile.Read(buffer, 0, buffer.Length);
                        }
                        // Closing the gzip stream flushes the remaining compressed data and the
                        // gzip trailer before the file streams are disposed.
                        Compress.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the bank balance JSON from EODBALANCE_UPLOADNEW and writes it gzip-compressed to
        /// the Bank folder.
        /// </summary>
        public void getBank(string Token, string posturl)
        {
            string bankBalanceJson = "";
            string formatString = string.Empty;
            string daysArgs = "";
            string rowsJson = "";
            IDbCommand oCommand = null;
            BankEod account = new BankEod();
            BankEodD day = new BankEodD();
            BankData bankData = new BankData();
            oCommand = GlobalFunctions.CreateCommand();

            // The row whose IFSC column holds the text 'IFSC' is the header row, and its DAY1
            // value is the day label used for both the JSON key and the file name.
            oCommand.CommandText = "SELECT * from EODBALANCE_UPLOADNEW where IFSC='IFSC' ";
            DataTable eOD = GlobalFunctions.GetDataTable(oCommand);
            if (eOD.Rows.Count != 0)
            {
                int rowCount = 0;
                // If the header row appears more than once, only the first one read is used.
                day.DayN1 = eOD.Rows[0]["DAY1"].ToString();
                daysArgs = eOD.Rows[0]["DAY1"].ToString();
                oCommand = null;
                oCommand = GlobalFunctions.CreateCommand();

                // All rows except the header row are data; the same BankEod instance is refilled
                // for each one and serialized, then the results are joined with commas.
                oCommand.CommandText = "SELECT * from EODBALANCE_UPLOADNEW where IFSC!='IFSC' ";
                DataTable accountRows = GlobalFunctions.GetDataTable(oCommand);
                foreach (DataRow row in accountRows.Rows)
                {
                    account.Bank_Account_No = row["BANCKACNO"].ToString();
                    account.IFSC = row["IFSC"].ToString();
                    account.Bank_Account_Type = row["AC_TYPE"].ToString();
                    account.Day1 = row["DAY1"].ToString();
                    if (rowCount == 0)
                    {
                        rowsJson = JsonConvert.SerializeObject(account);
                    }
                    else
                    {
                        rowsJson = rowsJson + "," + JsonConvert.SerializeObject(account);
                    }
                    rowCount++;
                }
                // Property names cannot contain spaces, so the keys are renamed after
                // serialization: Day1 becomes the header's day label, and the underscore names
                // become the spaced ones; the replacements also hit any value containing those
                // words.
                formatString = rowsJson.Replace("Day1", day.DayN1).Replace("Bank_Account_Type", "Bank Account Type").Replace("Bank_Account_No", "Bank Account No");
            }
            // Without a header row, formatString stays empty and the array is "[]".
            bankData.BankBalanceData = "[" + formatString + "]";
            // BankBalanceData is a string, so JsonConvert quotes it and escapes its inner quotes
            // and backslashes. Undoing those escapes and dropping the quotes around brackets and
            // braces turns it back into a raw array: {"BankBalanceData":"[{\"IFSC\":\"X\"}]"}
            // becomes {"BankBalanceData":[{"IFSC":"X"}]}; escapes inside values stay.
            bankBalanceJson = JsonConvert.SerializeObject(bankData).Replace("\\\"", "\"").Replace(@"\\", @"\").Replace("\"{", "{").Replace("}\"", "}").Replace("\"[", "[").Replace("]\"", "]");
            string path = "Bank";
            string filePrefix = "";

            string fileName = this.txtFilePath.Text;
            FileInfo info = new FileInfo(fileName);
            string shortName = info.Name;
            string[] nameParts = shortName.Split(new char[] { '_' });
            // The output name starts with the first '_'-separated part of the chosen file name.
            filePrefix = nameParts[0];
            // These change process-wide settings for later web requests.
            System.Net.ServicePointManager.Expect100Continue = true;
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // Hyphens are removed from the day label for the file name, so "12-34-5678" gives
            // <prefix>_BA_12345678.txt.gz, and an empty label gives <prefix>_BA_.txt.gz.
            string dayText = daysArgs.Replace("-", "");
            string outName = filePrefix + "_BA_" + dayText + ".txt";
            byte[] bytes = Encoding.UTF8.GetBytes(bankBalanceJson);
            byte[] sParam = gzCompress.Compress(bytes);
            string compressedText = Encoding.UTF8.GetString(sParam);

            string gzName = outName + ".gz";

            // WriteAllBytes overwrites any earlier file with the same name.
            File.WriteAllBytes(path + "\\" + gzName, sParam);
            MessageBox.Show("Bank File Genrated");
        }

        private static string getString(byte[] b)
        {
            return Encoding.UTF8.GetString(b);
        }

        /// <summary>
        /// Frees the designer component container as well as the form when disposing from code.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the three button handlers; the exchange defaults to "NSE",
        /// the client box defaults to its first entry, and the API box starts as "Select API",
        /// which matches no branch until the user picks an item.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cmbExch = new System.Windows.Forms.ComboBox();
            this.cmbAPiTyp = new System.Windows.Forms.ComboBox();
            this.btnGetToken = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.btnBrowes = new System.Windows.Forms.Button();
            this.txtToken = new System.Windows.Forms.TextBox();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAPIHolding = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbClient = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.NavajoWhite;
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(614, 328);
            this.panel1.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.groupBox1.Controls.Add(this.cmbClient);
            this.groupBox1.Controls.Add(this.cmbExch);
            this.groupBox1.Controls.Add(this.cmbAPiTyp);
            this.groupBox1.Controls.Add(this.btnGetToken);
            this.groupBox1.Controls.Add(this.btnUpload);
            this.groupBox1.Controls.Add(this.btnBrowes);
            this.groupBox1.Controls.Add(this.txtToken);
            this.groupBox1.Controls.Add(this.txtFilePath);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnAPIHolding);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(14, 20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(583, 283);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "NSE/BSE API";
            // 
            // cmbExch
            // 
            this.cmbExch.FormattingEnabled = true;
            this.cmbExch.Items.AddRange(new object[] {
            "NSE"});
            this.cmbExch.Location = new System.Drawing.Point(158, 27);
            this.cmbExch.Name = "cmbExch";
            this.cmbExch.Size = new System.Drawing.Size(333, 21);
            this.cmbExch.TabIndex = 4;
            this.cmbExch.Text = "NSE";
            // 
            // cmbAPiTyp
            // 
            this.cmbAPiTyp.FormattingEnabled = true;
            this.cmbAPiTyp.Items.AddRange(new object[] {
            "Holding",
            "Cash & Cash Equivalent",
            "Eod Balance"});
            this.cmbAPiTyp.Location = new System.Drawing.Point(158, 131);
            this.cmbAPiTyp.Name = "cmbAPiTyp";
            this.cmbAPiTyp.Size = new System.Drawing.Size(333, 21);
            this.cmbAPiTyp.TabIndex = 4;
            this.cmbAPiTyp.Text = "Select API";
            // 
            // btnGetToken
            // 
            this.btnGetToken.Location = new System.Drawing.Point(419, 96);
            this.btnGetToken.Name = "btnGetToken";
            this.btnGetToken.Size = new System.Drawing.Size(72, 23);
            this.btnGetToken.TabIndex = 3;
            this.btnGetToken.Text = "Get";
            this.btnGetToken.UseVisualStyleBackColor = true;
            this.btnGetToken.Click += new System.EventHandler(this.btnGetToken_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Location = new System.Drawing.Point(402, 175);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(89, 23);
            this.btnUpload.TabIndex = 3;
            this.btnUpload.Text = "Upload";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnBrowes
            // 
            this.btnBrowes.Location = new System.Drawing.Point(321, 175);
            this.btnBrowes.Name = "btnBrowes";
            this.btnBrowes.Size = new System.Drawing.Size(75, 23);
            this.btnBrowes.TabIndex = 3;
            this.btnBrowes.Text = "Browse";
            this.btnBrowes.UseVisualStyleBackColor = true;
            this.btnBrowes.Click += new System.EventHandler(this.btnBrowes_Click);
            // 
            // txtToken
            // 
            this.txtToken.Location = new System.Drawing.Point(158, 98);
            this.txtToken.Name = "txtToken";
            this.txtToken.Size = new System.Drawing.Size(255, 20);
            this.txtToken.TabIndex = 2;
            // 
            // txtFilePath
            // 
            this.txtFilePath.Location = new System.Drawing.Point(158, 175);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(156, 20);
            this.txtFilePath.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(33, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Get Token";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(33, 30);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Select Exchange";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(69, 134);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Select API";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 180);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Select File";
            // 
            // btnAPIHolding
            // 
            this.btnAPIHolding.Location = new System.Drawing.Point(402, 218);
            this.btnAPIHolding.Name = "btnAPIHolding";
            this.btnAPIHolding.Size = new System.Drawing.Size(95, 30);
            this.btnAPIHolding.TabIndex = 0;
            this.btnAPIHolding.Text = "Genrate File";
            this.btnAPIHolding.UseVisualStyleBackColor = true;
            this.btnAPIHolding.Click += new System.EventHandler(this.btnAPIHolding_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(33, 66);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Select Client";
            // 
            // cmbClient
            // 
            this.cmbClient.FormattingEnabled = true;
            this.cmbClient.Items.AddRange(new object[] {
            "Alpha Capital",
            "Bravo Capital",
            "Charlie Capital",
            "Delta Capital",
            "Echo Capital"});
            this.cmbClient.Location = new System.Drawing.Point(158, 63);
            this.cmbClient.Name = "cmbClient";
            this.cmbClient.Size = new System.Drawing.Size(333, 21);
            this.cmbClient.TabIndex = 4;
            this.cmbClient.Text = "Alpha Capital";
            // 
            // ClientFile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 352);
            this.Controls.Add(this.panel1);
            this.Name = "ClientFile";
            this.Text = "NSEApi";
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
