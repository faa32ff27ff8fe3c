namespace TabStripApp.Classes
{
    /// <summary>
    /// Holds one user's account details and permission flags. Every field is set only in the
    /// constructor and exposed through get-only properties, so an instance cannot change after it
    /// is built.
    /// </summary>
    class LoginUser
    {
        string _username;
        string _password;
        string _firstname;
        string _lastname;
        string _mobile;
        string _email;
        string _description;
        bool _allowlbills;
        bool _allowwaterprice;
        bool _allowsetting;
        bool _allowsubscriber;
        bool _allowreporting;
        bool _allowpayments;
        bool _allowmessages;
        bool _allowfirstinfo;
        bool _hesabEbtedaDore;
        /// <summary>
        /// Each property returns its stored value with no checks, so a null passed to the
        /// constructor comes back as null.
        /// </summary>
        public string UserName { get { return _username; } }
        public string Password { get { return _password; } }
        public string FirstName { get { return _firstname; } }
        public string LastName { get { return _lastname; } }
        public string Mobile { get { return _mobile; } }
        public string Email { get { return _email; } }
        public string Description { get { return _description; } }
        public bool AllowBills { get { return _allowlbills; } }
        public bool AlloWaterPrice { get { return _allowwaterprice; } }
        public bool AllowSetting { get { return _allowsetting; } }
        public bool AllowSubscriber { get { return _allowsubscriber; } }
        public bool AllowReporting { get { return _allowreporting; } }
        public bool AllowMessages { get { return _allowmessages; } }
        public bool AllowPayments { get { return _allowpayments; } }
        public bool AllowFirstInfo { get { return _allowfirstinfo; } }
        public bool HesabEbtedayeDore { get { return _hesabEbtedaDore; } }
        /// <summary>
        /// Arguments are positional, and many share a type, so a swapped pair still compiles. Note
        /// that allowmessage comes before allowpayments here, the reverse of the field and property
        /// order.
        /// </summary>
        public LoginUser(string username, string password, string firstname, string lastname, string mobile, string email
            , string description, bool allowbills, bool allowwaterprice, bool allowsetting, bool allowsubscriber, bool allowreporting, bool allowmessage, bool allowpayments, bool allowfirstinfo, bool hesabEbtedaDore)
        {
            _username = username;
            _password = password;
            _firstname = firstname;
            _lastname = lastname;
            _mobile = mobile;
            _email = email;
            _description = description;
            _allowlbills = allowbills;
            _allowwaterprice = allowwaterprice;
            _allowsetting = allowsetting;
            _allowsubscriber = allowsubscriber;
            _allowreporting = allowreporting;
            // This mapping follows the parameter order, with messages before payments. Reordering
            // either side without the other swaps the two permissions for every caller.
            _allowmessages = allowmessage;
            _allowpayments = allowpayments;
            _allowfirstinfo = allowfirstinfo;
            _hesabEbtedaDore = hesabEbtedaDore;
        }
    }
}
