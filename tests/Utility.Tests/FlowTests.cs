namespace Utility.Tests
{
    using Newtonsoft.Json.Linq;
    using System;
    using System.Data;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// Browse's result typed into the path box, then Upload and Genrate File, for each API type.
    /// </summary>
    public class FlowTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test writes its inputs to its own
        /// folder.
        /// </summary>
        private readonly string inputs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "utility-tests-" + Guid.NewGuid().ToString("N"))).FullName;

        [Fact]
        public void HoldingFileBecomesTheHoldingRequest()
        {
            string file = Write("AAAPA1234A_HS_13122026_01.csv",
                "RECID,MPAN,WDATE,MDEMATACC,MTYPE,UCC,CNAME,CPAN,ISIN,SECURITY_COMM_TYPE,NCOMMODITIES,UTYPE,PLEDGE_BALQTY,FREE_BALQTY,TOTAL",
                "7,AAAPA1234A,13-12-2026,1201000000000001,Own,UCC1,Ravi Kumar,ABCPK1234F,INE002A01018,Equity,,Shares,0,100,100",
                "8,AAAPA1234A,13-12-2026,1201000000000002,Client,UCC2,Asha Rao,BCDPR2345G,INE467B01029,Equity,,Shares,10,40,50");
            using (ClientFile form = FormDriver.Open())
            {
                // This stale row must be gone after the upload, which shows the table is emptied
                // before loading.
                FormDriver.Query("insert into HOLDING_APIRECORD (RECID) values (:p0)", "stale");
                // Today's report row must be removed while the one from three days ago stays, as
                // the asserts below check.
                FormDriver.Query("insert into HOLDING_APIRECORD_REPORT (ENTRYDATE) values (:p0)", DateTime.Now);
                FormDriver.Query("insert into HOLDING_APIRECORD_REPORT (ENTRYDATE) values (:p0)", DateTime.Now.AddDays(-3));

                Run(form, "Holding", file);

                // The header line is loaded as a row, and rows keep file order.
                Assert.Equal(new[] { "RECID", "7", "8" }, FormDriver.Query("select RECID from HOLDING_APIRECORD").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
                Assert.Empty(FormDriver.Query("select * from HOLDING_APIRECORD_REPORT where trunc(ENTRYDATE) = trunc(sysdate)").Rows);
                Assert.NotEmpty(FormDriver.Query("select * from HOLDING_APIRECORD_REPORT where trunc(ENTRYDATE) != trunc(sysdate)").Rows);
            }
            // Outputs go to folders relative to the working directory: "Holding", "CASH" and
            // "Bank". The output name keeps the input name, with .txt.gz in place of .csv.
            JObject request = JObject.Parse(Gunzip(Path.Combine("Holding", "AAAPA1234A_HS_13122026_01.txt.gz")));
            Assert.Equal("AAAPA1234A", (string)request["memberPan"]);
            // The file name date and WDATE are the same here, so these asserts cannot tell which
            // of them the dates come from.
            Assert.Equal("13-12-2026", (string)request["filePeriodDate"]);
            Assert.Equal("13-12-2026", (string)request["date"]);
            JArray holdingData = (JArray)request["holdingData"];
            // recId is renumbered from 1 in the request rather than taken from the file's 7 and 8.
            Assert.Equal(new[] { "1", "2" }, holdingData.Select(d => (string)d["recId"]));
            Assert.Equal("Ravi Kumar", (string)holdingData[0]["clientName"]);
            Assert.Equal("50", (string)holdingData[1]["totalQty"]);
        }

        [Fact]
        public void CashFileIsGzippedAsUploaded()
        {
            string file = Write("AAAPA1234A_CC_13122026.csv", "Cash,Balance", "Margin,125.50");
            using (ClientFile form = FormDriver.Open())
            {
                Run(form, "Cash & Cash Equivalent", file);
            }
            // The cash file is not parsed; its text must come back unchanged after gunzipping.
            Assert.Equal(File.ReadAllText(file), Gunzip(Path.Combine("CASH", "AAAPA1234A_CC_13122026.csv.gz")));
        }

        [Fact]
        public void EodBalanceFileOfTheLastUploadBecomesTheBankRequest()
        {
            string first = Write("AAAPA1234A_BA_13122026.csv", "Bank Account No,IFSC,Bank Account Type,13-12-2026", "001100110011,HDFC0000001,Client,250000.50");
            string second = Write("BBBPB1234B_BA_14122026.csv", "Bank Account No,IFSC,Bank Account Type,14-12-2026", "002200220022,ICIC0000002,Own,1200.00");
            using (ClientFile form = FormDriver.Open())
            {
                // The first file is only uploaded, so the request must hold the second file's row
                // alone.
                FormDriver.Type(form, "cmbAPiTyp", "Eod Balance");
                FormDriver.Type(form, "txtFilePath", first);
                FormDriver.Click(form, "btnUpload");
                Run(form, "Eod Balance", second);
            }
            // Keys come from the header line of the file, including its date column.
            Assert.Equal(
                "{\"BankBalanceData\":[{\"Bank Account No\":\"002200220022\",\"IFSC\":\"ICIC0000002\",\"Bank Account Type\":\"Own\",\"14-12-2026\":\"1200.00\"}]}",
                Gunzip(Path.Combine("Bank", "BBBPB1234B_BA_14122026.txt.gz")));
        }

        /// <summary>
        /// Order matters: type, then path, then Upload, then Generate.
        /// </summary>
        private static void Run(ClientFile form, string apiType, string file)
        {
            FormDriver.Type(form, "cmbAPiTyp", apiType);
            FormDriver.Type(form, "txtFilePath", file);
            FormDriver.Click(form, "btnUpload");
            FormDriver.Click(form, "btnAPIHolding");
        }

        private string Write(string name, params string[] lines)
        {
            string path = Path.Combine(inputs, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        private static string Gunzip(string path)
        {
            using (GZipStream gzip = new GZipStream(File.OpenRead(path), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gzip))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
