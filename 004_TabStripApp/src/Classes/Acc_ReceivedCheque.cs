/*
 * Holds one received cheque as values that only the constructor sets, plus a NoteID that only code
 * in the same assembly can assign.
 */
namespace TabStripApp.Classes
{
    class Acc_ReceivedCheque
    {
        /// <summary>
        /// Every member has an explicit value starting at 1, so a stored integer status maps back
        /// by number. The enum's default value 0 matches none of the names.
        /// </summary>
        public enum ReceivedChequeStatus
        {
            Return = 1,
            Passed = 2,
            GiveBack = 3,
            Leep = 4,
            General = 5,
        }

        string _Id;
        string _AccAccountId;
        string _AccPersonId;
        long _Amount;
        string _ReceivedDate;
        string _SerialCheque;
        string _DueDate;
        bool _Reminder;
        string _Description;
        ReceivedChequeStatus _Status;

        public string Id
        {
            get { return _Id; }
        }
        public string AccPersonId
        {
            get { return _AccPersonId; }
        }
        public long Amount
        {
            get { return _Amount; }
        }
        public string ReceivedDate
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
        public ReceivedChequeStatus Status
        {
            get { return _Status; }
        }
        public string AccAccountId
        {
            get { return _AccAccountId; }
        }

        /// <summary>
        /// The constructor does not set this, so it stays 0 until code in the assembly assigns it.
        /// </summary>
        public int NoteID { get; internal set; }

        /// <summary>
        /// Arguments come in a different order from the fields, with description before reminder.
        /// Dates and the serial stay plain strings and are stored without parsing or validation.
        /// </summary>
        public Acc_ReceivedCheque(string id,
          string accAccountId,
           string accPersonId,
            long amount,
             string receivedDate,
              string serialCheque,
                string dueDate,
                 string description,
                  bool reminder,
                   ReceivedChequeStatus status
            )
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
