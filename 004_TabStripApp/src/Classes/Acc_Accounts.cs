/*
 * Holds one account record as six values that the constructor sets once and that are read only
 * through getters. Nothing here validates, converts or changes them afterward.
 */
namespace TabStripApp.Classes
{
    /// <summary>
    /// A money account (bank or cash) of the council. Read-only: the constructor sets every field.
    /// </summary>
    class Acc_Accounts
    {
        private string _id;
        private string _bankId;
        private string _name;
        private string _accountNumber;
        private string _description;
        /// <summary>
        /// The flag is stored as given; nothing in this class checks how many accounts have it set.
        /// </summary>
        private bool _isDefualt;
        public string Id
        {
            get { return _id; }
        }
        public string BankId
        {
            get { return _bankId; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string AccountNumber
        {
            get { return _accountNumber; }
        }
        public string Description
        {
            get { return _description; }
        }
        public bool IsDefualt
        {
            get { return _isDefualt; }
        }
        /// <summary>
        /// Every argument is stored unchanged, nulls included, and the string ids are not parsed.
        /// </summary>
        public Acc_Accounts(string id, string bankId, string name, string accountNumber, string description, bool isDefualt)
        {
            _id = id;
            _bankId = bankId;
            _name = name;
            _accountNumber = accountNumber;
            _description = description;
            _isDefualt = isDefualt;
        }
    }
}
