using System.Configuration;

namespace TabStripApp
{
    /// <summary>
    /// The program's connection strings and online tax-pay information, read from the settings file
    /// shipped with the program (WaterBilling.exe.config, appSettings).
    /// </summary>
    public static class MyAppConfig
    {
        /// <summary>The database of the program, reached with the login the CreateSqlUser script makes.</summary>
        public static string getConnectionString()
        {
            return "Data Source=" + Setting("ServerName") + ";Initial Catalog=WaterBillingV2;User ID=" + Setting("SqlUser")
                + ";Password=" + Setting("SqlPassword");
        }

        /// <summary>The server itself, with Windows authentication, for restoring and dropping the database.</summary>
        public static string ServerConnectionString()
        {
            return "Data Source=" + Setting("ServerName") + ";Integrated Security=true";
        }

        /// <summary>The four online tax-pay entries, in the order OnlineTaxPaySetting saves them.</summary>
        public static string[] GetOnlineTaxPayInfo()
        {
            return new string[] { Setting("OnlineTaxPay0"), Setting("OnlineTaxPay1"), Setting("OnlineTaxPay2"), Setting("OnlineTaxPay3") };
        }

        public static void SaveOnlineTaxPayInfo(string[] info)
        {
            for (int i = 0; i < info.Length; i++)
                SaveSetting("OnlineTaxPay" + i, info[i]);
        }

        public static string SmsServiceUrl()
        {
            return Setting("SmsServiceUrl");
        }

        // The settings file as last read or saved; a saved change is seen at once.
        private static Configuration config;

        public static string Setting(string key)
        {
            if (config == null)
                config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            KeyValueConfigurationElement entry = config.AppSettings.Settings[key];
            return entry == null ? null : entry.Value;
        }

        /// <summary>Writes one entry into the program's settings file.</summary>
        public static void SaveSetting(string key, string value)
        {
            config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (config.AppSettings.Settings[key] == null)
                config.AppSettings.Settings.Add(key, value);
            else
                config.AppSettings.Settings[key].Value = value;
            config.Save(ConfigurationSaveMode.Modified);
        }
    }
}
