namespace TabStripApp {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DBManagerResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DBManagerResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TabStripApp.DBManagerResource", typeof(DBManagerResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static System.Drawing.Icon Icon_png {
            get {
                object obj = ResourceManager.GetObject("Icon_png", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static byte[] PersianDate_DataType {
            get {
                object obj = ResourceManager.GetObject("PersianDate_DataType", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static System.Drawing.Bitmap splash_screen3 {
            get {
                object obj = ResourceManager.GetObject("splash_screen3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string SQLQuerypath {
            get {
                return ResourceManager.GetString("SQLQuerypath", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV2_0_6_2 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV2_0_6_2", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV2_0_7 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV2_0_7", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV2_0_8 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV2_0_8", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV3_0_5 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV3_0_5", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV4_0_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV4_0_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV4_1_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV4_1_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Data_FromV5_3_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Data_FromV5_3_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_RemoveStoreProc {
            get {
                return ResourceManager.GetString("UpdateQuery_RemoveStoreProc", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_2 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_2", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_3 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_3", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_4 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_4", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_5 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_5", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_6_3 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_6_3", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_7 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_7", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV2_0_8 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV2_0_8", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV3_0_3 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV3_0_3", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV3_0_5 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV3_0_5", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV4_0_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV4_0_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV4_1_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV4_1_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV5_0_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV5_0_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Tables_FromV5_1_0 {
            get {
                return ResourceManager.GetString("UpdateQuery_Tables_FromV5_1_0", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_UserFunction_FromV2_0_3 {
            get {
                return ResourceManager.GetString("UpdateQuery_UserFunction_FromV2_0_3", resourceCulture);
            }
        }
        
        internal static string UpdateQuery_Version {
            get {
                return ResourceManager.GetString("UpdateQuery_Version", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB {
            get {
                return ResourceManager.GetString("WaterBillingFullDB", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_CreateSqlUser {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_CreateSqlUser", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_data {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_data", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_DropSqlUser {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_DropSqlUser", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_enableSQLLogin {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_enableSQLLogin", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_PersianDate {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_PersianDate", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_RemoveDB {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_RemoveDB", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_StoreProc {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_StoreProc", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_Tables {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_Tables", resourceCulture);
            }
        }
        
        internal static string WaterBillingFullDB_userfunctions {
            get {
                return ResourceManager.GetString("WaterBillingFullDB_userfunctions", resourceCulture);
            }
        }
    }
}
