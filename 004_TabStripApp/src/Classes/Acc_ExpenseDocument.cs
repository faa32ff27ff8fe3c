/*
 * Holds one expense document as read-only values set once through a constructor; nothing here
 * touches the database.
 */
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class Acc_ExpenseDocument
    {
        string _Id;
        /// <summary>
        /// Amount is the only field that is a long; every other field is a string.
        /// </summary>
        long _Amount;
        string _Date;
        string _CurrentDate;
        string _AccMainCatId;
        string _AccSubCatId;
        string _Description;
        string _AccountingCode;
        string _AccAccountId;
        string _Year;

        public string Id
        {
            get { return _Id; }
        }
        public long Amount
        {
            get { return _Amount; }
        }
        public string Date
        {
            get { return _Date; }
        }
        public string CurrentDate
        {
            get { return _CurrentDate; }
        }
        public string AccMainCatId
        {
            get { return _AccMainCatId; }
        }
        public string AccSubCatId
        {
            get { return _AccSubCatId; }
        }
        public string Description
        {
            get { return _Description; }
        }
        public string AccountingCode
        {
            get { return _AccountingCode; }
        }
        public string AccAccountId
        {
            get { return _AccAccountId; }
        }
        public string Year
        {
            get { return _Year; }
        }
        //------------------------
        public Acc_ExpenseDocument(string id, long amount, string accMainCatId, string accSubCatId, string date, string currentDate, string description, string accAccountId, string accountingCode,string Year)
        {
            // The parameter order differs from the field order. The category ids come before date
            // and currentDate, and accountingCode comes after accAccountId. Callers passing
            // arguments by position must follow the parameter list, not the property list.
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
        /// Same as the first constructor without accountingCode, so AccountingCode stays null for
        /// documents built this way.
        /// </summary>
        public Acc_ExpenseDocument(string id, long amount, string accMainCatId, string accSubCatId, string date, string currentDate, string description, string accAccountId,  string Year)
        {
            this._Id = id;
            this._Amount = amount;

            this._Date = date;
            this._CurrentDate = currentDate;
            this._AccMainCatId = accMainCatId;
            this._AccSubCatId = accSubCatId;
            this._Description = description;
            this._Year = Year;
            this._AccAccountId = accAccountId;
        }
    }
}
