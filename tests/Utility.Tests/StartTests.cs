namespace Utility.Tests
{
    using System;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void StartKeepsEodBalanceRowsAndEmptiesHoldingRecords()
        {
            string marker = Guid.NewGuid().ToString("N");
            // Building and disposing a form first runs the start-up work once, so a second start
            // must deal with the rows inserted next.
            new ClientFile().Dispose();
            FormDriver.Query("insert into EODBALANCE_UPLOADNEW (BANCKACNO) values (:p0)", marker);
            FormDriver.Query("insert into HOLDING_APIRECORD (RECID) values (:p0)", "dropped-on-start");

            using (new ClientFile())
            {
                // The EOD balance row survives a start, while every holding row is removed.
                Assert.Equal(1, FormDriver.Query("select * from EODBALANCE_UPLOADNEW where BANCKACNO = :p0", marker).Rows.Count);
                Assert.Empty(FormDriver.Query("select * from HOLDING_APIRECORD").Rows);
            }
        }
    }
}
