/*
 * Holds one received-message row as seven values that the constructor sets once and that are read
 * only through getters. RowNumber and TotalCount are stored as passed; nothing here checks that
 * RowNumber lies within TotalCount.
 */
using System;

namespace TabStripApp.Classes
{
    /// <summary>
    /// One received message of the inbox, with its row number and the total row count of the page
    /// query it came from.
    /// </summary>
    public class Recive
    {
        int _id;
        string _from;
        string _to;
        string _messageBody;
        /// <summary>
        /// DateTime cannot be null, so a missing date must be replaced before the constructor is
        /// called.
        /// </summary>
        DateTime _reciveDate;
        int _rowNumber;
        int _totalCount;

        public int ID
        {
            get { return _id; }
        }
        public string From
        {
            get { return _from; }
        }
        public string To
        {
            get { return _to; }
        }
        public string MessageBody
        {
            get { return _messageBody; }
        }
        public DateTime ReciveDate
        {
            get { return _reciveDate; }
        }
        public int RowNumber
        {
            get { return _rowNumber; }
        }
        public int TotalCount
        {
            get { return _totalCount; }
        }

        /// <summary>
        /// The from and to addresses are strings stored unchanged, so null or empty values pass
        /// through.
        /// </summary>
        public Recive(int id, string from, string to, string messageBody, DateTime reciveDate, int rowNumber, int totalCount)
        {
            _id = id;
            _from = from;
            _to = to;
            _messageBody = messageBody;
            _reciveDate = reciveDate;
            _rowNumber = rowNumber;
            _totalCount = totalCount;
        }
    }
}
