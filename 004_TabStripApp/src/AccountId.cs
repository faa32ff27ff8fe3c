/*
 * Holds one bank account record as three strings, an id, a bank name and an account number, set
 * once by the constructor and exposed read-only afterwards.
 */
namespace TabStripApp
{
    class AccountId
    {
        private string _Id;
        private string _BankName;
        private string _AccountNumber;
        public string Id { get { return _Id; } }
        public string BankName { get { return _BankName; } }
        public string AccountNumber { get { return _AccountNumber; } }

        public AccountId(string Id, string BankName, string AccountNumber)
        {
            _Id = Id;
            _BankName = BankName;
            _AccountNumber = AccountNumber;
        }
    }
}
