/*
 * Holds one income document's values as read-only properties backed by private fields that are set
 * only in the constructors. Amount is a long, and every other value, including Year and both
 * dates, is kept as a string.
 */
namespace TabStripApp.Classes
{
    /// <summary>
    /// Fields have no setters, so a changed document needs a new instance.
    /// </summary>
    internal class Acc_IncomDocument
    {
        string _Id;

        public string Id
        {
            get { return _Id; }
        }
        long _Amount;

        public long Amount
        {
            get { return _Amount; }
        }
        string _Date;

        public string Date
        {
            get { return _Date; }
        }
        string _CurrentDate;

        public string CurrentDate
        {
            get { return _CurrentDate; }
        }
        string _AccMainCatId;

        public string AccMainCatId
        {
            get { return _AccMainCatId; }

        }
        string _AccSubCatId;

        public string AccSubCatId
        {
            get { return _AccSubCatId; }
        }
        string _Description;

        public string Description
        {
            get { return _Description; }
        }
        string _AccountingCode;

        public string AccountingCode
        {
            get { return _AccountingCode; }

        }
        string _AccAccountId;

        public string AccAccountId
        {
            get { return _AccAccountId; }

        }
        string _Year;

        public string Year
        {
            get { return _Year; }
        }

        /// <summary>
        /// Full constructor; parameter order differs from field order, with accAccountId before
        /// accountingCode, so callers must match positions carefully.
        /// </summary>
        public Acc_IncomDocument(string id, long amount, string accMainCatId, string accSubCatId, string date, string currentDate, string description, string accAccountId, string accountingCode,string Year)
        {
            this._Id = id;
            this._Amount = amount;
            this._Date = date;
            this._CurrentDate = currentDate;
            this._AccMainCatId = accMainCatId;
            this._AccSubCatId = accSubCatId;
            this._Description = description;
            this._AccountingCode = accountingCode;
            this._AccAccountId = accAccountId;
            this._Year = Year;
        }
        
        /// <summary>
        /// Omits the accounting code, leaving AccountingCode null; anything that reads it must
        /// allow for null.
        /// </summary>
        public Acc_IncomDocument(string id, long amount, string accMainCatId, string accSubCatId, string date, string currentDate, string description, string accAccountId,string Year)
        {
            this._Id = id;
            this._Amount = amount;
            this._Date = date;
            this._CurrentDate = currentDate;
            this._AccMainCatId = accMainCatId;
            this._AccSubCatId = accSubCatId;
            this._Description = description;
            this._AccAccountId = accAccountId;
            this._Year = Year;
        }
    }
}
