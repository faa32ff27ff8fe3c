using System.Data.SqlClient;
using System.Windows.Forms;
using TabStripApp;
using TabStripApp.Classes;
using Xunit;

namespace WaterBilling.Tests
{
    /// <summary>
    /// The tests that use the database run one after another in this collection, on a database
    /// that the program's own start (DBManager.SetupDatabase) creates anew through the hosts.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    public class DatabaseFixture
    {
        public const string Year = "1403";

        public DatabaseFixture()
        {
            // A message box that no test answers would wait for a click for ever.
            ECP.PersianMessageBox.Responder = text => DialogResult.OK;
            Execute(MyAppConfig.ServerConnectionString(), "DROP DATABASE IF EXISTS WaterBillingV2");
            Assert.True(DBManager.SetupDatabase(), "SetupDatabase: " + SplashScreen.Status);
            AccountingYearManager.AddAccountingYear(Year, "سال آزمون");
            AccountingYearManager.UpdateActiveState(Year, true);
            Form1.CurrentYear = AccountingYearManager.GetAccountingYear(Year);
        }

        public static void Execute(string connectionString, string sql)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                cn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
