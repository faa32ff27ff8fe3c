/*
 * Runs the program's start-up, settings, operators, error log, backup and restore, licence records
 * and bank accounts through its own manager classes against a live server. It checks return
 * values, SplashScreen.Status and the text of message boxes. All tests share the one database that
 * the Database collection fixture builds, so they run one at a time. Rows a test adds stay unless
 * the test removes them, and distinct names such as core_op1 or CORE-B1 keep the tests apart.
 * Start resets DBManager's private shared connection and then calls SetupDatabase, so a test can
 * replay a program start. Scalar runs raw SQL with numbered @p parameters to set up or inspect
 * state that the managers don't expose.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using TabStripApp;
using TabStripApp.Classes;
using Xunit;

namespace WaterBilling.Tests
{
    /// <summary>
    /// The core jobs through the program's own classes against the hosts: the start with its
    /// database install and upgrade, settings, operators, the error log, backup and restore,
    /// licence records and bank accounts.
    /// </summary>
    [Collection("Database")]
    public class CoreDatabaseTests
    {
        /// <summary>
        /// The program's assembly version. SetupDatabase is expected to stamp this exact string
        /// into the Version app-info entry, and tests that change that entry put this value back.
        /// </summary>
        static readonly string Version = typeof(DBManager).Assembly.GetName().Version.ToString();

        /// <summary>
        /// The program runs SetupDatabase once per start, so a new start begins with DBManager's
        /// shared connection closed.
        /// </summary>
        static bool Start()
        {
            // The private static field sqlCon is reached through reflection because nothing public
            // closes it. If the field is renamed, GetField returns null and the next line throws,
            // which fails every start test.
            FieldInfo field = typeof(DBManager).GetField("sqlCon", BindingFlags.NonPublic | BindingFlags.Static);
            ((SqlConnection)field.GetValue(null)).Close();
            // Hands back SetupDatabase's own result, so callers assert true or false and then read
            // SplashScreen.Status to see which branch ran.
            return DBManager.SetupDatabase();
        }

        /// <summary>The accounting year the fixture adds, for the tests that run after a new database.</summary>
        static void AddFixtureYear()
        {
            // The year is added, made active and read back into Form1.CurrentYear, in the same
            // order the fixture uses. Later tests that write rows tied to the year, such as the
            // tax slip insert, need it to exist.
            AccountingYearManager.AddAccountingYear(DatabaseFixture.Year, "سال آزمون");
            AccountingYearManager.UpdateActiveState(DatabaseFixture.Year, true);
            Form1.CurrentYear = AccountingYearManager.GetAccountingYear(DatabaseFixture.Year);
        }

        static object Scalar(string connectionString, string sql, params object[] values)
        {
            using (SqlConnection cn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(sql, cn))
            {
                for (int i = 0; i < values.Length; i++)
                    cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cn.Open();
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// Only the user name, the password and the last flag vary. The personal fields and the
        /// other permission flags are fixed, so a test can set hesabEbtedayeDore alone.
        /// </summary>
        static LoginUser Operator(string userName, string password, bool hesabEbtedayeDore)
        {
            return new LoginUser(userName, password, "علی", "رضایی", "09120000001", "ali@example.com", "اپراتور",
                true, false, true, false, true, false, true, false, hesabEbtedayeDore);
        }

        // ---- Start: install and upgrade of the database ----

        [Fact]
        public void Start_OnANewServer_CreatesTheDatabase()
        {
            // RemoveDB drops the database the fixture built. The sysdatabases count then confirms
            // that nothing named WaterBillingV2 is left before the start runs.
            Assert.True(DBManager.RemoveDB());
            Assert.Equal(0, Convert.ToInt32(Scalar(MyAppConfig.ServerConnectionString(),
                "select count(*) from master..sysdatabases where name='WaterBillingV2'")));

            // The flag is cleared first, so the later assertion proves that this start set it and
            // not an earlier one.
            Initialization.UpdateToTinyBasicVersion = false;
            Assert.True(Start());
            // Dropping the database also removed the fixture's accounting year, so it is added
            // back for the tests that follow.
            AddFixtureYear();

            // On a new install the last status step is the SQL authentication one, and the new
            // database gets the admin/admin login.
            Assert.Equal("Enable SQL Authentication ...", SplashScreen.Status);
            Assert.True(Initialization.UpdateToTinyBasicVersion);
            Assert.Equal(Version, AppInfoManager.GetAppInfo("Version"));
            Assert.True(LoginUserManager.ValidateLoginUser("admin", "admin"));
        }

        [Fact]
        public void Start_OnAnEqualDatabase_AcceptsIt()
        {
            // The database already carries this version, stamped by the fixture or an earlier
            // start, so SetupDatabase takes the equal-version branch and returns true.
            Assert.True(Start());
            Assert.Equal("DataBase Version Is Equal.", SplashScreen.Status);
        }

        [Fact]
        public void Start_OnAnOlderDatabase_UpgradesItAndStampsTheVersion()
        {
            Assert.True(AppInfoManager.UpdateAppInfo("Version", "5.3.0.0"));
            // What the upgrade must bring back: a table and a procedure of this version.
            Scalar(MyAppConfig.ServerConnectionString(), "DROP TABLE WaterBillingV2.Clients");
            Scalar(MyAppConfig.ServerConnectionString(), "DROP PROCEDURE WaterBillingV2.GetClient");

            Assert.True(Start());

            // The upgrade restamps the version and brings back the dropped Clients table and
            // GetClient procedure, which a round trip through ClientManager with id 7101 shows.
            Assert.Equal("Updating DataBase ...", SplashScreen.Status);
            Assert.Equal(Version, AppInfoManager.GetAppInfo("Version"));
            Assert.True(ClientManager.AddClient(7101, "710100001", new DateTime(2027, 1, 1), 0, "ارتقا", 0));
            Assert.Equal("ارتقا", ClientManager.GetClient(7101).Name);
        }

        [Fact]
        public void Start_OnAnOlderDatabase_WhoseUpgradeScriptFails_KeepsItsVersionAndFails()
        {
            string server = MyAppConfig.ServerConnectionString();
            // An older database that kept the contact ids as text and had no group members table yet:
            // the tables script cannot make GroupContact's key to Contact.
            Scalar(server, "DROP TABLE WaterBillingV2.GroupContact");
            Scalar(server, "ALTER TABLE WaterBillingV2.Contact MODIFY ContactId VARCHAR(36) NOT NULL");
            Assert.True(AppInfoManager.UpdateAppInfo("Version", "5.3.0.0"));
            try
            {
                // MessageBoxes closes the error box that the failed start opens and records its
                // text, so the test neither hangs nor loses the message. Disposing it stops its
                // timer.
                using (var boxes = new MessageBoxes())
                {
                    Assert.False(Start());
                    Assert.Contains("GroupContact", boxes.AllText, StringComparison.OrdinalIgnoreCase);
                }
                Assert.Equal("5.3.0.0", AppInfoManager.GetAppInfo("Version"));
            }
            finally
            {
                // The column type is restored and a start is run even when an assertion fails, so
                // the shared database is upgraded to the current version for the tests after this
                // one.
                Scalar(server, "ALTER TABLE WaterBillingV2.Contact MODIFY ContactId UUID NOT NULL");
                Start();
            }
            Assert.Equal(Version, AppInfoManager.GetAppInfo("Version"));
        }

        [Fact]
        public void GetVersion_OfAFileThatCannotBeLoaded_IsAnUnknownVersion()
        {
            using (var boxes = new MessageBoxes())
            {
                Assert.Equal("0.0.0.0", DBManager.GetVersion("NoSuchProgram.exe"));
                Assert.Contains("خطا در خواندن نسخه نرم افزار", boxes.AllText);
            }
        }

        [Fact]
        public void Start_OnANewerDatabase_RefusesIt()
        {
            Assert.True(AppInfoManager.UpdateAppInfo("Version", "9.0.0.0"));
            try
            {
                Assert.False(Start());
                Assert.Equal("DataBase Version Is More New.", SplashScreen.Status);
            }
            finally
            {
                AppInfoManager.UpdateAppInfo("Version", Version);
            }
        }

        [Fact]
        public void RefreshSqlUser_MakesTheProgramsLoginAgain()
        {
            // The program's database login exists for both host patterns, so both passwords are
            // changed. Clearing the pools makes the next read open a new connection with the old,
            // now wrong, password.
            foreach (string host in new[] { "%", "localhost" })
                Scalar(MyAppConfig.ServerConnectionString(), "SET PASSWORD FOR 'WaterBillingUser'@'" + host + "' = PASSWORD('changed')");
            SqlConnection.ClearAllPools();
            // Here a null result stands for the failed login, since the Version key does exist.
            Assert.Null(AppInfoManager.GetAppInfo("Version"));

            // The pool is cleared again after RefreshSqlUser, so the next read logs in anew with
            // the restored password.
            Assert.True(DBManager.RefreshSqlUser());
            SqlConnection.ClearAllPools();

            Assert.Equal(Version, AppInfoManager.GetAppInfo("Version"));
        }

        // ---- Settings ----

        [Fact]
        public void Config_IsAddedEditedAndReadBack()
        {
            // The two null arguments leave the arm image and the web site unset, and both read
            // back as null.
            Assert.True(ConfigManager.AddCfg("کرمان", "مرکزی", "ده‌نو", "3", "توضیح", "0101", 25000, null, null, 40000, 50000, 1000, 9));
            Config config = ConfigManager.GetCfg();
            Assert.Equal("ده‌نو", config.Village);
            Assert.Null(config.Arm);
            Assert.Null(config.WebSite);

            // EditCfg takes one argument more than AddCfg. The readback shows 30 landing in
            // Duration and 10 in Tax.
            Assert.True(ConfigManager.EditCfg("کرمان", "مرکزی", "ده‌نو", "4", "توضیح", "0101", 30000, new byte[] { 1, 2, 3 },
                "http://dehyari.example", 40000, 50000, 500, 30, 10));
            // UpdateMaliat sets the two flags apart from EditCfg. The first argument maps to
            // MaliatBarAbonman and the second to MaliatBarParametrha.
            Assert.True(ConfigManager.UpdateMaliat(true, false));

            config = ConfigManager.GetCfg();
            Assert.Equal("4", config.Block);
            Assert.Equal(30000, config.Abonman);
            Assert.Equal(new byte[] { 1, 2, 3 }, config.Arm);
            Assert.Equal(30, config.Duration);
            Assert.Equal(10m, config.Tax);
            Assert.True(config.MaliatBarAbonman);
            Assert.False(config.MaliatBarParametrha);
        }

        [Fact]
        public void AppInfoAndSmsAccount_AreSavedAndReadBack()
        {
            Assert.True(AppInfoManager.UpdateAppInfo("CoreTestKey", "مقدار"));
            Assert.Equal("مقدار", AppInfoManager.GetAppInfo("CoreTestKey"));
            // A key that was never saved reads as null.
            Assert.Null(AppInfoManager.GetAppInfo("NoSuchKey"));

            // The earlier values are kept and written back at the end, so later tests still see
            // the original record.
            Info before = InfoManager.GetInfo();
            Assert.True(InfoManager.EditInfo("coreuser", "corepass", "983000999999"));
            Assert.Equal("983000999999", InfoManager.GetInfo().Number);
            InfoManager.EditInfo(before.UserName, before.PassWord, before.Number);
        }

        [Fact]
        public void BackupSetting_IsSavedReadAndDeleted()
        {
            Assert.True(BackupSettingManager.AddBackupSetting(new BackupDataBaseSetting("/backups/dehyari", true, 7)));
            BackupDataBaseSetting setting = BackupSettingManager.GetBackupSetting();
            Assert.Equal("/backups/dehyari", setting.DefaultPath);
            Assert.True(setting.BackupOnExit);
            Assert.Equal(7, setting.BackupPeriod);

            // Once the setting is deleted, GetBackupSetting returns null instead of an empty
            // setting.
            Assert.True(BackupSettingManager.DeleteBackupSetting());
            Assert.Null(BackupSettingManager.GetBackupSetting());
        }

        // ---- Operators ----

        [Fact]
        public void Operator_IsAddedFoundEditedAndRemoved_AndLogsIn()
        {
            Assert.True(LoginUserManager.AddLoginUser(Operator("core_op1", "pass1", false)));
            Assert.True(LoginUserManager.ValidateLoginUser("core_op1", "pass1"));

            // The list is made of DataRowView rows. The new user's UserId, a Guid, is the key that
            // the later calls use.
            DataRowView row = LoginUserManager.GetLoginUsers().Cast<DataRowView>().Single(r => (string)r["UserName"] == "core_op1");
            Guid id = (Guid)row["UserId"];
            Assert.Contains(LoginUserManager.GetLoginUsersESS().Cast<DataRowView>(), r => (Guid)r["UserId"] == id);
            LoginUser user = LoginUserManager.GetLoginUser(id);
            // The stored password is the MD5 hash of the plain text.
            Assert.Equal(Security.GetMD5("pass1"), user.Password);
            Assert.True(user.AllowReporting);

            // The last flag passed here turns HesabEbtedayeDore on. The check goes through both
            // GetLoginUser and AllowHesabEbtedayeDore.
            Assert.True(LoginUserManager.EditLoginUser(id, "core_op1", "unused", "علی", "احمدی", "09120000002", "", "",
                true, true, true, true, true, true, true, true, true));
            user = LoginUserManager.GetLoginUser("core_op1");
            Assert.Equal("احمدی", user.LastName);
            Assert.True(user.HesabEbtedayeDore);
            Assert.True(LoginUserManager.AllowHesabEbtedayeDore("core_op1"));

            Assert.True(LoginUserManager.RemoveLoginUser(id));
            // A removed user reads back as null by id.
            Assert.Null(LoginUserManager.GetLoginUser(id));
        }

        [Fact]
        public void Password_IsChangedAndReset()
        {
            Assert.True(LoginUserManager.AddLoginUser(Operator("core_op2", "old", false)));

            // The new password uses Persian letters and a Persian digit. It must validate, and the
            // old one must fail.
            Assert.True(LoginUserManager.UpdateLoginPass("core_op2", "نو۱"));
            Assert.True(LoginUserManager.ValidateLoginUser("core_op2", "نو۱"));
            Assert.False(LoginUserManager.ValidateLoginUser("core_op2", "old"));

            // A reset password is the user name.
            Assert.True(LoginUserManager.RefreshLoginPass("core_op2"));
            Assert.True(LoginUserManager.ValidateLoginUser("core_op2", "core_op2"));
        }

        [Fact]
        public void ProgramPassword_IsSetCheckedAndRead()
        {
            // The program-wide password goes through stored procedures named by the caller. Since
            // pa55# is refused, the check is case-sensitive, and GetLoginPass returns the plain
            // text.
            Assert.True(SP_Caller.UpdateLogin("UpdateLogin", "Pa55#"));
            Assert.True(SP_Caller.CheckLoginPass("CheckLoginPass", "Pa55#"));
            Assert.False(SP_Caller.CheckLoginPass("CheckLoginPass", "pa55#"));
            Assert.Equal("Pa55#", SP_Caller.GetLoginPass());
        }

        // A connection left open by each call would use up the pool's 100 connections.
        [Fact]
        public void ProgramPassword_IsCheckedMoreTimesThanThePoolHoldsConnections()
        {
            Assert.True(SP_Caller.UpdateLogin("UpdateLogin", "Pa55#"));
            for (int i = 0; i < 101; i++)
                Assert.True(SP_Caller.CheckLoginPass("CheckLoginPass", "Pa55#"));
        }

        [Fact]
        public void ProgramPassword_IsReadMoreTimesThanThePoolHoldsConnections()
        {
            Assert.True(SP_Caller.UpdateLogin("UpdateLogin", "Pa55#"));
            for (int i = 0; i < 101; i++)
                Assert.Equal("Pa55#", SP_Caller.GetLoginPass());
        }

        [Fact]
        public void SP_Counter_ReadsTheCountOfAProcedure()
        {
            // Adds at least one person, so the count is not zero. The generic procedure counter
            // must then agree with UserManager's own count.
            Import_ExcelToTable.UserManager.AddUser(new Import_ExcelToTable.User("7000000001", "رضا", "کریمی", "1", "", "09120000003",
                "", "1360/01/01", true, "", "", "", "", "", ""));
            int count = SP_Caller.SP_Counter_0_Param("GetPersonsCount");
            Assert.True(count >= 1);
            Assert.Equal(Import_ExcelToTable.UserManager.GetPersonsCount(), count);
        }

        [Fact]
        public void AllowHesabEbtedayeDore_IsFalse_WithoutThePermission()
        {
            Assert.True(LoginUserManager.AddLoginUser(Operator("core_op3", "p", false)));
            Assert.False(LoginUserManager.AllowHesabEbtedayeDore("core_op3"));
        }

        [Fact]
        public void Login_FailsWithAWrongPasswordOrAnUnknownUser()
        {
            // A wrong password for a known user and an unknown user both give false.
            Assert.False(LoginUserManager.ValidateLoginUser("admin", "wrong"));
            Assert.False(LoginUserManager.ValidateLoginUser("core_nobody", "admin"));
        }

        [Fact]
        public void DuplicateUserName_IsFound_AndNotAddedTwice()
        {
            Assert.False(LoginUserManager.IsDuplicateUserName("core_op4"));
            Assert.True(LoginUserManager.AddLoginUser(Operator("core_op4", "first", false)));
            Assert.True(LoginUserManager.IsDuplicateUserName("core_op4"));

            // A second add with a taken name returns false, and the first password still logs in.
            Assert.False(LoginUserManager.AddLoginUser(Operator("core_op4", "second", false)));
            Assert.True(LoginUserManager.ValidateLoginUser("core_op4", "first"));
        }

        // ---- Error log ----

        [Fact]
        public void LogException_WritesIntoTheDatabaseAndTheTextLog()
        {
            // A fresh Guid makes the message unique, so a count of exactly 1 proves that this call
            // wrote one row.
            string text = "core log " + Guid.NewGuid();
            LogException.Write("CoreDatabaseTests", text);
            Assert.Equal(1, Convert.ToInt32(Scalar(MyAppConfig.getConnectionString(),
                "SELECT COUNT(*) FROM ExceptionLog WHERE Source = @p0 AND Message = @p1", "CoreDatabaseTests", text)));

            // The one-argument overload writes to the text file at DBConnection.ErrorLogPath,
            // where each entry is followed by ----.
            LogException.Write(text);
            Assert.Contains(text + "----", File.ReadAllText(DBConnection.ErrorLogPath));
        }

        // ---- Backup and restore ----

        [Fact]
        public void BackUp_ThenRestore_BringsTheDataBack()
        {
            // A Guid in the temporary file name keeps separate runs apart.
            string file = Path.Combine(Path.GetTempPath(), "core-backup-" + Guid.NewGuid().ToString("N") + ".bak");
            Assert.True(AccountIdManagment.AddBankAccount(new AccountId("CORE-R1", "ملی", "1111")));
            Assert.True(new BackUpRestore().BackUp("WaterBillingV2", file));
            // The account is changed after the backup, so reading 1111 after the restore proves
            // the data came from the file.
            Assert.True(AccountIdManagment.UpdateBankAccount(new AccountId("CORE-R1", "ملی", "2222")));

            Assert.True(new BackUpRestore().Restore(file));

            Assert.Equal("1111", AccountIdManagment.GetBankAccount("CORE-R1").AccountNumber);
            // The server's version string is expected to contain MariaDB.
            Assert.Contains("MariaDB", new BackUpRestore().GetSqlServerVersion());
            File.Delete(file);
        }

        [Fact]
        public void Restore_OfAMissingFile_ShowsTheError()
        {
            // A restore of a missing file returns false and opens an error box. The version read
            // afterwards shows that the database is still in place.
            Assert.False(new BackUpRestore().Restore(Path.Combine(Path.GetTempPath(), "core-no-such-backup.bak")));
            Assert.StartsWith("خطایی رخ داده است", ECP.PersianMessageBox.LastText);
            Assert.Equal(Version, AppInfoManager.GetAppInfo("Version"));
        }

        [Fact]
        public void Restore_WhileTheServerIsUnreachable_ReturnsFalse()
        {
            // The setting is kept so the finally block can restore it. The comma form names a host
            // and a port.
            string serverName = MyAppConfig.Setting("ServerName");
            // No server listens on this port.
            MyAppConfig.SaveSetting("ServerName", "127.0.0.1,1");
            try
            {
                Assert.False(new BackUpRestore().Restore(Path.Combine(Path.GetTempPath(), "core-no-such-backup.bak")));
                Assert.StartsWith("خطایی رخ داده است", ECP.PersianMessageBox.LastText);
            }
            finally
            {
                MyAppConfig.SaveSetting("ServerName", serverName);
            }
            // After the setting is restored, the database reads normally again.
            Assert.Equal(Version, AppInfoManager.GetAppInfo("Version"));
        }

        // ---- Licence records ----

        [Fact]
        public void Client_IsAddedListedFoundUpdatedAndRemoved()
        {
            // The date reads back as 2027/3/7 without zero padding, and a value not passed reads
            // as NotSet.
            Assert.True(ClientManager.AddClient(7001, "700100001", new DateTime(2027, 3, 7), 12, "دهیاری نمونه", 5));
            Client client = ClientManager.GetClientList().Single(c => c.Id == 7001);
            Assert.Equal("2027/3/7", client.Exp);
            Assert.Equal("NotSet", client.HId);
            Assert.Equal(12, client.ExpC);
            Assert.Equal(5, client.MJ);
            // GetClientWithCId finds the same record through its second field.
            Assert.Equal(7001, ClientManager.GetClientWithCId("700100001").Id);

            Assert.True(ClientManager.UpdateClientHId(7001, "11"));
            Assert.Equal("11", ClientManager.GetClient(7001).HId);

            Assert.True(ClientManager.RemoveClient(7001));
            // A removed client reads back as null.
            Assert.Null(ClientManager.GetClient(7001));
        }

        // ---- Bank accounts ----

        [Fact]
        public void BankAccount_IsAddedEditedListedAndDeleted()
        {
            Assert.True(AccountIdManagment.AddBankAccount(new AccountId("CORE-B1", "ملت", "100200")));
            Assert.True(AccountIdManagment.UpdateBankAccount(new AccountId("CORE-B1", "ملت", "100300")));
            Assert.Contains(AccountIdManagment.GetBankAccounts(), a => a.Id == "CORE-B1" && a.AccountNumber == "100300");
            // GetBankAccount finds the account by Id and returns its bank name.
            Assert.Equal("ملت", AccountIdManagment.GetBankAccount("CORE-B1").BankName);

            Assert.True(AccountIdManagment.DeleteBankAccount("CORE-B1"));
            Assert.Null(AccountIdManagment.GetBankAccount("CORE-B1"));
        }

        [Fact]
        public void BankAccount_WithATakenId_IsRefusedWithTheCodesMessage()
        {
            Assert.True(AccountIdManagment.AddBankAccount(new AccountId("CORE-B2", "ملت", "200")));
            // A taken Id is refused with a message box and false rather than an exception, and the
            // first account stays.
            Assert.False(AccountIdManagment.AddBankAccount(new AccountId("CORE-B2", "صادرات", "300")));
            Assert.Equal("بانک با این شماره وجود دارد", ECP.PersianMessageBox.LastText);
        }

        [Fact]
        public void BankAccount_UsedByATaxSlip_IsNotDeleted()
        {
            Assert.True(AccountIdManagment.AddBankAccount(new AccountId("CORE-B3", "ملت", "300")));
            // A tax slip row for the fixture's year is inserted directly so that it refers to
            // CORE-B3. DeleteBankAccount must then refuse and leave the account.
            Scalar(MyAppConfig.getConnectionString(),
                "INSERT INTO TaxSlipPaymentDoc (PaymentNum, ParticipationNum, TaxDefinitionCode, Amount, PayDate, AccountId, Year) " +
                "VALUES (@p0, 1, @p1, 1000, @p2, @p3, @p4)", "CORE-S3", "1", "1403/01/05", "CORE-B3", DatabaseFixture.Year);

            Assert.False(AccountIdManagment.DeleteBankAccount("CORE-B3"));
            Assert.StartsWith("شما قادر به حذف نمی باشید", ECP.PersianMessageBox.LastText);
            Assert.NotNull(AccountIdManagment.GetBankAccount("CORE-B3"));
        }
    }
}
