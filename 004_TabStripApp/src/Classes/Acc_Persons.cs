/*
 * Holds one person record as nine strings, each passed once to the constructor and then exposed
 * only through a read-only property with no setter, so a record cannot change after it is built.
 */
namespace TabStripApp.Classes
{
    class Acc_Persons
    {
        /// <summary>
        /// Backing fields are written only by the constructor; nothing else in the class assigns
        /// them.
        /// </summary>
        string _id;
        string _name;
        string _family;
        string _organizationName;
        string _s_m;
        string _mobile;
        string _phone;
        string _address;
        string _description;

        public string Id
        {
            get
            {
                return _id;
            }
        }
        public string Family
        {
            get
            {
                return _family;
            }
        }
        public string OrganizationName
        {
            get
            {
                return _organizationName;
            }
        }
        public string Name
        {
            get
            {
                return _name;
            }
        }
        public string S_M
        {
            get
            {
                return _s_m;
            }
        }
        public string Address
        {
            get
            {
                return _address;
            }
        }
        public string Mobile
        {
            get
            {
                return _mobile;
            }
        }
        public string Phone
        {
            get
            {
                return _phone;
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Since every parameter is a string, a caller that swaps positions compiles fine yet
        /// stores values in the wrong fields; note address precedes mobile and phone here. No
        /// argument is checked, so null or empty values are kept and returned as given.
        /// </summary>
        public Acc_Persons(string id, string name,string family, string organizationName, string s_m, string address, string mobile, string phone, string description)
        {
            _organizationName = organizationName;
            _id = id;
            _family = family;
            _name = name;
            _s_m = s_m;
            _address = address;
            _mobile = mobile;
            _phone = phone;
            _description = description;

        }

    }
}
