namespace TabStripApp.Classes
{
    /// <summary>
    /// A detail heading under one main category. Like Acc_MainCategory it is immutable: the
    /// constructor sets code, name and parent.
    /// </summary>
    class Acc_SubCategory
    {
        private string _id;
        private string _name;
        private string _mainCategoryId;
        public string Id
        {
            get { return _id; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string MainCategoryId
        {
            get { return _mainCategoryId; }
        }
        public Acc_SubCategory(string id, string name, string mainCategoryId)
        {
            _id = id;
            _name = name;
            _mainCategoryId = mainCategoryId;
        }
    }
}
