namespace TabStripApp.Properties
{
    /// <summary>The images of the program's forms (Resources.resx).</summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("TabStripApp.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static System.Drawing.Bitmap addpic
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("addpic", resourceCulture); }
        }

        internal static System.Drawing.Bitmap book_publisher1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("book_publisher1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap contentlist_002
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("contentlist_002", resourceCulture); }
        }

        internal static System.Drawing.Bitmap contentlist_0021
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("contentlist_0021", resourceCulture); }
        }

        internal static System.Drawing.Bitmap del1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("del1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap mini_che
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("mini_che", resourceCulture); }
        }

        internal static System.Drawing.Bitmap mini_che1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("mini_che1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap search
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("search", resourceCulture); }
        }

        internal static System.Drawing.Bitmap search1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("search1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap untitledz_copy
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("untitledz_copy", resourceCulture); }
        }
    }
}
