namespace Utility
{
    // Request bodies of the exchange's upload files; Json.NET writes the members in this order.

    public class HoldingResponseBody
    {
    }

    /// <summary>
    /// Every member is a string, so quantities are written as JSON strings, for example "50" rather
    /// than 50.
    /// </summary>
    public class HoldingData
    {
        public string recId;
        public string dmat;
        public string accountType;
        public string ucc;
        public string clientName;
        public string pan;
        public string isin;
        public string securityType;
        public string nameOfCommodity;
        public string unitType;
        public string totalPldgQty;
        public string freeBalQty;
        public string totalQty;
    }

    public class HoldingRecord
    {
        public string memberPan;
        public string lastWeekDay;
        public string weekDay;
        public string holdingData;
    }

    public class BankEod
    {
        public string Bank_Account_No;
        public string IFSC;
        public string Bank_Account_Type;
        public string Day1;
    }

    public class BankEodD
    {
        public string DayN1;
    }

    public class BankData
    {
        public string BankBalanceData;
    }
}
