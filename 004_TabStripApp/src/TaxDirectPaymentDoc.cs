namespace TabStripApp
{
    /// <summary>
    /// Read-only details of one tax payment made at the desk (direct payment document). All values
    /// are fixed at construction, like TaxSlipPaymentDoc.
    /// </summary>
    class TaxDirectPaymentDoc
    {
        private string _PaymentNum;
        private string _TaxDefinitionCode;
        private int _ParticipationNum;
        private long _Amount;
        private string _PayDate;
        private string _PayerName;
        private string _ReceiverName;
        private string _Year;
        private string _Description;

        public string PaymentNum { get { return _PaymentNum; } }
        public string TaxDefinitionCode { get { return _TaxDefinitionCode; } }
        public int ParticipationNum { get { return _ParticipationNum; } }
        public long Amount { get { return _Amount; } }
        public string PayDate { get { return _PayDate; } }
        public string PayerName { get { return _PayerName; } }
        public string ReceiverName { get { return _ReceiverName; } }
        public string Year { get { return _Year; } }
        public string Description { get { return _Description; } }

        public TaxDirectPaymentDoc(string PaymentNum, int ParticipationNum, string taxDefinitionCode, long Amount, string PayDate, string PayerName, string ReceiverName, string Year, string Description)
        {
            _PaymentNum = PaymentNum;
            _ParticipationNum = ParticipationNum;
            _Amount = Amount;
            _PayDate = PayDate;
            _PayerName = PayerName;
            _ReceiverName = ReceiverName;
            _Year = Year;
            _Description = Description;
            _TaxDefinitionCode = taxDefinitionCode;
        }
    }
}
