/*
 * Holds one person's data for UserManager.AddUser, which sends every property as a
 * stored-procedure parameter of the same name. The constructor copies fifteen row values into
 * private fields. Getter-only properties expose them, so they cannot change after creation. The
 * four legal-entity values are auto-properties that the caller sets afterwards. Until set,
 * IsHoghoghi is false and the other three are null.
 */
namespace Import_ExcelToTable
{
    /// <summary>
    /// A household head (person) read from one row of the Excel sheet. The row's values are fixed by
    /// the constructor; the legal-entity fields are set afterwards.
    /// </summary>
    class User
    {
        /// <summary>
        /// These fields are assigned only in the constructor.
        /// </summary>
        string _s_m;
        string _firstname;
        string _lastname;
        string _s_s;
        string _phone;
        string _mobile;
        string _address;
        string _birthdate;
        /// <summary>
        /// _gender is a bool and _jensiat a string; both are kept and passed on separately.
        /// </summary>
        bool _gender;
        string _jensiat;
        string _eadress;
        string _dehestan;
        string _ecklas;
        string _taarikhtavalod;
        string _description;

        public string S_M
        {
            get { return _s_m; }
        }
        public string FirstName
        {
            get { return _firstname; }
        }
        public string LastName
        {
            get { return _lastname; }
        }
        public string S_S
        {
            get { return _s_s; }
        }
        public string Phone
        {
            get { return _phone; }
        }
        public string Mobile
        {
            get { return _mobile; }
        }
        public string Address
        {
            get { return _address; }
        }
        public string BirthDate
        {
            get { return _birthdate; }
        }
        public bool Gender
        {
            get { return _gender; }
        }
        public string Jensiat
        {
            get { return _jensiat; }
        }
        public string EAdress
        {
            get { return _eadress; }
        }
        public string Dehestan
        {
            get { return _dehestan; }
        }
        public string Ecklas
        {
            get { return _ecklas; }
        }
        public string TaarikhTavalod
        {
            get { return _taarikhtavalod; }
        }
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// حقوقی: the person is a legal entity (organisation).
        /// </summary>
        public bool IsHoghoghi { get; set; }
        /// <summary>
        /// Stays null unless the caller sets it, which is what AddUser then sends.
        /// </summary>
        public string OrganName { get; set; }
        public string CodeMelisazman { get; set; }
        public string ShenaseEghtesadi { get; set; }

        /// <summary>
        /// Fourteen parameters are strings and only gender is a bool, so two swapped string
        /// arguments still compile. Callers must pass the values in exactly this order.
        /// </summary>
        public User(string s_m, string firstname, string lastname, string s_s, string phone, string mobile,
            string address, string birthdate, bool gender, string jensiat, string eadress, string dehestan,
            string ecklas, string taarikhtavalod, string description)
        {
            _s_m = s_m;
            _firstname = firstname;
            _lastname = lastname;
            _s_s = s_s;
            _phone = phone;
            _mobile = mobile;
            _address = address;
            _birthdate = birthdate;
            _gender = gender;
            _jensiat = jensiat;
            _eadress = eadress;
            _dehestan = dehestan;
            _ecklas = ecklas;
            _taarikhtavalod = taarikhtavalod;
            _description = description;
        }
    }
}
