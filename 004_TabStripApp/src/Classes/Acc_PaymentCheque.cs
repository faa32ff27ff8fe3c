/*
 * Holds one payment cheque as values fixed by the constructor. These are the account and person
 * ids, a 64-bit amount, the received date, serial and due date as strings, a reminder flag, a
 * description and a status. NoteID and ExpenseDocumentsID are not set by the constructor, so they
 * start at 0 and null and can be assigned only from within the same assembly.
 */
using System;

namespace TabStripApp.Classes
{
    class Acc_PaymentCheque
    {
        private string _Id;
        private string _AccAccountId;
        private string _AccPersonId;
        private Int64 _Amount;
        private string _ReceivedDate;
        private string _SerialCheque;
        private string _DueDate;
        private bool _Reminder;
        private string _Description;
        private PaymentChequeStatus _Status;

        /// <summary>
        /// Each status has an explicit number from 1 to 5. The numeric value of a member therefore
        /// stays fixed if members are reordered, and no member has the value 0 that an unset enum
        /// field holds.
        /// </summary>
        public enum PaymentChequeStatus
        {
            Return = 1,
            Passed = 2,
            GiveBack = 3,
            Leep = 4,
            General = 5
        }
        public string Id
        {
            get { return _Id; }
            
        }


        public string AccPersonId
        {
            get { return _AccPersonId; }
        }

        public Int64 Amount
        {
            get { return _Amount; }
        }

        /// <summary>
        /// Returns the received date that was given to the constructor.
        /// </summary>
        public string CreationueDate
        {
            get { return _ReceivedDate; }
        }

        public string SerialCheque
        {
            get { return _SerialCheque; }
        }

        public string DueDate
        {
            get { return _DueDate; }
        }

        public bool Reminder
        {
            get { return _Reminder; }
        }

        public string Description
        {
            get { return _Description; }
        }
        public PaymentChequeStatus Status
        {
            get { return _Status; }
        }

        public string AccAccountId
        {
            get { return _AccAccountId; }
        }

        public int NoteID { get; internal set; }
        public string ExpenseDocumentsID { get; internal set; }

        /// <summary>
        /// In the argument list, description comes before reminder, although the fields are
        /// assigned in the opposite order.
        /// </summary>
        public Acc_PaymentCheque(string id, string accAccountId, string accPersonId, Int64 amount, string receivedDate, string serialCheque, string dueDate, string description, bool reminder, PaymentChequeStatus status)
        {
            _Id = id;
            _AccAccountId = accAccountId;
            _AccPersonId = accPersonId;
            _Amount = amount;
            _ReceivedDate = receivedDate;
            _SerialCheque = serialCheque;
            _DueDate = dueDate;
            _Reminder = reminder;
            _Description = description;
            _Status = status;
        }
    }
}
