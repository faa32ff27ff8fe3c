/*
 * Holds two read-only data shapes: Client carries seven values and CustomeField three, each stored
 * once by its constructor and read back through get-only properties, so an instance never changes
 * after it is built.
 */
namespace TabStripApp.Classes
{
    class Client
    {
        int _id;
        string _cid;
        string _hid;
        string _exp;
        int _expc;
        string _name;
        int _mj;

        public int Id
        {
            get { return _id; }
        }
        public string CId 
        {
            get { return _cid; }
        }
        public string HId
        {
            get { return _hid; }
        }
        public string Exp
        {
            get { return _exp; }
        }
        public int ExpC
        {
            get { return _expc; }
        }
        public string Name
        {
            get { return _name; }
        }
        public int MJ
        {
            get { return _mj; }
        }

        /// <summary>
        /// Assigns each argument to its field unchanged and with no checks, so null strings or
        /// negative numbers are stored and returned as given.
        /// </summary>
        public Client(int id, string cid, string hid, string exp, int expc, string name, int mj)
        {
            _id = id;
            _cid = cid;
            _hid = hid;
            _exp = exp;
            _expc = expc;
            _name = name;
            _mj = mj;

        }
    }

    class CustomeField
    {
        int _id;
        string _fieldname;
        int _fieldcount;

        public int ID
        {
            get { return _id; }
        }
        public string FieldName
        {
            get { return _fieldname; }
        }
        public int FieldCount
        {
            get { return _fieldcount; }
        }

        /// <summary>
        /// Same pattern as the Client constructor: the three arguments are kept exactly as passed.
        /// </summary>
        public CustomeField(int id, string fieldname, int fieldcount)
        {
            _id = id;
            _fieldname = fieldname;
            _fieldcount = fieldcount;
        }
    }

   
}
