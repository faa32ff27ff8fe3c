/*
 * Holds one read-only AbBaha record: a Min and Max bound, a Price as a long, the TaxDefinitionCode
 * it belongs to and a Title, all fixed by the constructor.
 */
using System.Windows.Forms;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class AbBaha
    {

        int _min, _max;
        long _price;
        string _TaxDefinitionCode, _Title;

        public int Min
        {
            get { return _min; }
        }

        public int Max
        {
            get { return _max; }
        }


        public long Price
        {
            get { return _price; }
        }

        /// <summary>
        /// The tax code that is bound to this setting.
        /// </summary>
        public string TaxDefinitionCode
        {
            get { return _TaxDefinitionCode; }
        }

        public string Title
        {
            get { return _Title; }
        }

        /// <summary>
        /// Stores the arguments as given, with no check that min is at most max or that the strings
        /// are non-null.
        /// </summary>
        public AbBaha(int min,int max,long price,string TaxDefinitionCode,string Title)
        {
            _min = min;
            _max = max;
            _price = price;
            _TaxDefinitionCode = TaxDefinitionCode;
            _Title = Title;
        }

    }
}
