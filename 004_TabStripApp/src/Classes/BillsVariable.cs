/*
 * Holds one bill's code and six pairs of a string P value with an int V value. The constructor
 * sets them once and they are exposed only through getters, so an instance cannot change after it
 * is created. BillsVariableManager.AddVariableField reads each getter into a stored-procedure
 * parameter of the same name.
 */
namespace TabStripApp.Classes
{
   internal class  BillsVariable
    {
        private int _id;
        private long _billcode;
        private string _p1;
        private int _v1;
        private string _p2;
        private int _v2;
        private string _p3;
        private int _v3;
        private string _p4;
        private int _v4;
        private string _p5;
        private int _v5;
        private string _p6;
        private int _v6; 

             
        //************ properties ***********************
        public int Id { get { return _id; } }

        public long BillCode { get { return _billcode; } }

        public string P1 { get { return _p1; } }
        public int V1 { get { return _v1; } }

        public string P2 { get { return _p2; } }
        public int V2 { get { return _v2; } }

        public string P3 { get { return _p3; } }
        public int V3 { get { return _v3; } }

        public string P4 { get { return _p4; } }
        public int V4 { get { return _v4; } }

        public string P5 { get { return _p5; } }
        public int V5 { get { return _v5; } }

        public string P6 { get { return _p6; } }
        public int V6 { get { return _v6; } }


        /// <summary>
        /// Arguments pair up in order, pn with vn. Nothing is checked, so null strings and any int,
        /// including zero or a negative number, are stored as given.
        /// </summary>
        public BillsVariable(long billcode,string p1,int v1,string p2,int v2,string p3,int v3,string p4,int v4, string p5, int v5, string p6, int v6)
        {
            this._billcode = billcode;
            this._p1 = p1;
            this._v1 = v1;
            this._p2 = p2;
            this._v2 = v2;
            this._p3 = p3;
            this._v3 = v3;
            this._p4 = p4;
            this._v4 = v4;
            this._p5 = p5;
            this._v5 = v5;
            this._p6 = p6;
            this._v6 = v6;
        }
    }
}
