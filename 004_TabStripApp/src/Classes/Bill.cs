/*
 * Holds the data of a single bill as a read-only record. The constructor takes every value at once
 * and copies each argument into its private field. Nothing in the class writes these fields
 * afterwards, and each public property only returns its field. Dates and the year are kept as
 * strings exactly as passed, with no parsing or range checks.
 */
namespace TabStripApp.Classes
{
    /// <summary>
    /// Has no parameterless constructor, so every instance has to be created through the full
    /// 25-argument constructor below.
    /// </summary>
    class Bill
    {
        private long _billcode;
        private int _participationnum;
        private string _billserial;
        private string _year;
        private int _period;
        private long _totalamount;
        private string _prereaddate;
        private string _nowreaddate;
        private int _prenum;
        private int _nownum;
        private int _abonman;
        private long _bedehkari;
        private long _bestankari;
        private int _tax;
        private string _billdate;
        private string _expirationdate;
        private bool _ispaid;
        private string _paydate;
        private string _description;
        /// <summary>
        /// Assigning a byte array copies only the reference, so this field and the caller's array
        /// are the same object.
        /// </summary>
        private byte[] _BarCode;
        private long _functionamount;
        private long _feeamount;
        /// <summary>
        /// This is an int rather than a bool, so its value is not limited to 0 and 1.
        /// </summary>
        private int _isworking;
        private string _TaxDefinitionCode;
        private string _DepositId;

        public long BillCode { get { return _billcode; } }
        public int ParticipationNum { get { return _participationnum; } }
        public string BillSerial { get { return _billserial; } }
        public string Year { get { return _year; } }
        public int Period { get { return _period; } }
        public long TotalAmount { get { return _totalamount; } }
        public string PreReadDate { get { return _prereaddate; } }
        public string NowReadDate { get { return _nowreaddate; } }
        public int PreNum { get { return _prenum; } }
        public int NowNum { get { return _nownum; } }
        public int Abonman { get { return _abonman; } }
        public long Bedehkari { get { return _bedehkari; } }
        public long Bestankari { get { return _bestankari; } }
        public int Tax { get { return _tax; } }
        public string BillDate { get { return _billdate; } }
        public string ExpirationDate { get { return _expirationdate; } }
        public bool IsPaid { get { return _ispaid; } }
        public string PayDate { get { return _paydate; } }
        public string Description { get { return _description; } }
        /// <summary>
        /// Returns the stored array itself, so a caller that changes its elements also changes what
        /// later reads of BarCode see.
        /// </summary>
        public byte[] BarCode { get { return _BarCode; } }
        public long FunctionAmount { get { return _functionamount; } }
        public long FeeAmount { get { return _feeamount; } }
        public int IsWorking { get { return _isworking; } }
        public string TaxDefinitionCode { get { return _TaxDefinitionCode; } }
        public string DepositID { get { return _DepositId; } }

        /// <summary>
        /// The parameter order differs from the field order: TaxDefinitionCode comes third and
        /// Deposit comes last. Positional calls must follow this signature. Several neighbouring
        /// parameters share a type, such as TaxDefinitionCode, billserial and year, so swapping two
        /// of them still compiles and silently stores values in the wrong fields.
        /// </summary>
        public Bill(long billcode, int participationnum, string TaxDefinitionCode, string billserial, string year, int period, long totalamount, string prereaddate, string nowreaddate, int prenum, int nownum, int abonman, long bedehkari, long bestankari, int tax, string billdate, string expirationdate, bool ispaid, string paydate, string description, byte[] barcode, long functionamount, long feeamount, int isworking, string Deposit)
        {
            this._billcode = billcode;
            this._participationnum = participationnum;
            this._billserial = billserial;
            this._year = year;
            this._period = period;
            this._totalamount = totalamount;
            this._prereaddate = prereaddate;
            this._nowreaddate = nowreaddate;
            this._prenum = prenum;
            this._nownum = nownum;
            this._abonman = abonman;
            this._bedehkari = bedehkari;
            this._bestankari = bestankari;
            this._tax = tax;
            this._billdate = billdate;
            this._expirationdate = expirationdate;
            this._ispaid = ispaid;
            this._paydate = paydate;
            this._description = description;
            this._BarCode = barcode;
            this._functionamount = functionamount;
            this._feeamount = feeamount;
            this._isworking = isworking;
            // TaxDefinitionCode is stored here even though it is passed third, right after
            // participationnum.
            this._TaxDefinitionCode = TaxDefinitionCode;
            this._DepositId = Deposit;
        }
    }
}
