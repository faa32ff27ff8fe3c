/*
 * Holds one immutable SMS record: the constructor sets the id, recipient, date, message and count
 * once, and read-only properties return them unchanged.
 */
using System;

namespace TabStripApp.Classes
{
    class Sms
    {
        int _id;
        string _to;
        DateTime _date;
        string _message;
        int _count;

        public int SmsID
        {
            get { return _id; }
        }
        public string To
        {
            get { return _to; }
        }
        public DateTime Date
        {
            get { return _date; }
        }
        public string Message
        {
            get { return _message; }
        }
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// No argument is checked, so a null recipient or message and any count, including zero or
        /// negative, are stored exactly as given.
        /// </summary>
        public Sms(int id, string to, DateTime date, string message, int count)
        {
            _id = id;
            _to = to;
            _date = date;
            _message = message;
            _count = count;
        }
    }
}
