/*
 * Stores an account main category's id, name and nature once in the constructor, without
 * validation, and exposes them through read-only properties.
 */
namespace TabStripApp.Classes
{
    class Acc_MainCategory
    {
        private string _id;
        private string _name;
        private NatureCategory _nature;
        public string Id
        {
            get { return _id; }
        }
        public string Name
        {
            get { return _name; }
        }
        public NatureCategory Nature
        {
            get { return _nature; }
        }
        public Acc_MainCategory(string id, string name, NatureCategory nature)
        {
            _id = id;
            _name = name;
            _nature = nature;
        }
        public enum NatureCategory
        {
            bedehkar,
            bestankar,
            /// <summary>
            /// These two members reuse the underlying values of bedehkar and bestankar, so each
            /// pair compares equal and ToString may print either name.
            /// </summary>
            هزینه = bedehkar,
            درآمد = bestankar
        }


    }
}
