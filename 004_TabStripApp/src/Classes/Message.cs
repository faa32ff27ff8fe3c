/*
 * Holds one outgoing-message record as fourteen values that the constructor sets once and that are
 * read through getters, with no checks or conversions. The constructor is positional, and many
 * neighbouring parameters share a type (string or int), so swapped arguments still compile. The
 * int and DateTime fields cannot hold null, so a database null must become a value before
 * construction. The string fields keep null as given.
 */
using System;

namespace TabStripApp.Classes
{
    /// <summary>
    /// One saved batch of a sent message (up to 80 recipients), as the outbox procedures return it.
    /// GroupMID and DoreID are null until the service has answered.
    /// </summary>
    class Message
    {
        string _id;
        string _message;
        DateTime _sendDate;
        int _sendSmsCount;
        string _reciptionsNumbers;
        string _encoding;
        int _totalOfSms;
        string _messageStatus;
        int _groupSmsCount;
        int _stepSend;
        int _groupStatus;
        string _groupMID;
        int _groupID;
        string _doreID;

        public string ID
        {
            get { return _id; }
        }
        /// <summary>
        /// MessageBody returns the _message field, named message in the constructor.
        /// </summary>
        public string MessageBody
        {
            get { return _message; }
        }
        public DateTime SendDate
        {
            get { return _sendDate; }
        }
        public int SendSmsCount
        {
            get { return _sendSmsCount; }
        }
        public string ReciptionsNumbers
        {
            get { return _reciptionsNumbers; }
        }
        /// <summary>
        /// Encoding here is a plain string property, stored exactly as passed.
        /// </summary>
        public string Encoding
        {
            get { return _encoding; }
        }
        public int TotalOfSms
        {
            get { return _totalOfSms; }
        }
        public string MessageStatus
        {
            get { return _messageStatus; }
        }
        public int GroupSmsCount
        {
            get { return _groupSmsCount; }
        }
        public int StepSend
        {
            get { return _stepSend; }
        }
        public int GroupStatus
        {
            get { return _groupStatus; }
        }
        public string GroupMID
        {
            get { return _groupMID; }
        }
        public int GroupID
        {
            get { return _groupID; }
        }
        public string DoreID
        {
            get { return _doreID; }
        }

        /// <summary>
        /// Arguments are assigned strictly by position. For example, stepSend, groupStatus and
        /// groupID are all ints, so mixing them up goes unnoticed until the values are read.
        /// </summary>
        public Message(string id, string message, DateTime sendDate, int sendSmsCount, string reciptionsNumbers, string encoding, int totalOfSms, string messageStatus, int groupSmsCount, int stepSend, int groupStatus, string groupMID, int groupID, string doreID)
        {
            _id = id;
            _message = message;
            _sendDate = sendDate;
            _sendSmsCount = sendSmsCount;
            _reciptionsNumbers = reciptionsNumbers;
            _encoding = encoding;
            _totalOfSms = totalOfSms;
            _messageStatus = messageStatus;
            _groupSmsCount = groupSmsCount;
            _stepSend = stepSend;
            _groupStatus = groupStatus;
            _groupMID = groupMID;
            _groupID = groupID;
            _doreID = doreID;
        }
    }
}
