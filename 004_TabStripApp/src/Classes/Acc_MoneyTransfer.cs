/*
 * Holds one money transfer as read-only values set once by the constructor and exposed through
 * getter-only properties. It carries an id, origin and destination ids, a long amount, and date,
 * description and year kept as strings. InsertAcc_MoneyTransfer in Acc_MoneyTransferManager parses
 * Year with int.Parse, so Year must hold digits.
 */
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
     class Acc_MoneyTransfer
    {
        private string _id;
        private string _originId;
        private string _destinationId;
        private long _amount;
        private string _date;
        private string _description;
        private string _Year;

        public string Id
        {
            get { return _id; }
        }

        public string OriginId
        {
            get { return _originId; }
        }

        public string DestinationId
        {
            get { return _destinationId; }
        }

        public long Amount
        {
            get { return _amount; }
        }

        public string Date
        {
            get { return _date; }
        }

        public string Description
        {
            get { return _description; }
        }
        
        public string Year
        {
            get { return _Year; }
        }
        public Acc_MoneyTransfer(string id, string originId, string destinationId, long amount, string date, string description, string Year)
        {
             _id = id;
            _originId = originId;
            _destinationId = destinationId;
            _amount = amount;
            _date = date;
            _description = description;
            _Year = Year;
        }
    }
}
