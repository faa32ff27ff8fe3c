/*
 * Installs, upgrades or removes the application's SQL Server Express database by running SQL
 * scripts held in a resource class, and reports progress on the splash screen. SetupDatabase is
 * the entry point. It opens a static shared connection to the local instance and asks CheckVersion
 * how the version stored in the AppInfo table compares with the executable's version. It then
 * leaves the database alone, runs an upgrade chain chosen by the exact stored version, or builds a
 * new database through CreateDataBase. Every resource script goes through RunScript or
 * RunScriptWithReturnData, which split it at GO lines and run the batches one by one on the shared
 * connection and command. A connection string must be assigned by SetupDatabase or RemoveDB before
 * any script runs, and CheckVersion and GetDBVersion close the connection on their normal paths,
 * so the next script call opens it again.
 */
using System;
using System.Reflection;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Holds only static members, so one connection and one command are shared by every method and
    /// every caller. Each method assumes that no other call is using them at the same moment.
    /// </summary>
    class DBManager
    {
        #region  Ctor and Properties

        /// <summary>
        /// Shared by all methods and created without a connection string. RunScript,
        /// RunScriptWithReturnData and GetDBVersion never assign one, so they only work after
        /// SetupDatabase or RemoveDB has set it. A SqlConnection accepts a new ConnectionString
        /// only while it is not open.
        /// </summary>
        private static SqlConnection sqlCon = new SqlConnection();
        /// <summary>
        /// Reused by RunScript and RunScriptWithReturnData, which set its text and connection for
        /// each batch. CheckVersion and GetDBVersion replace it with new command objects bound to
        /// sqlCon. No method keeps a reference to an earlier instance, so replacing it affects
        /// nothing else.
        /// </summary>
        private static SqlCommand sqlCmd = new SqlCommand();
        /// <summary>
        /// Set to true only by CheckVersion when the stored version is lower than the executable's.
        /// Nothing in this class sets it back to false, so once set it stays true for the rest of
        /// the process.
        /// </summary>
        public static bool nversion = false;

        #endregion

        /// <summary>
        /// Drops the database by running the remove script on a connection built from
        /// MyAppConfig.ServerConnectionString, and returns whether every batch of that script ran.
        /// A failure to open the connection is shown in a message box and gives false.
        /// </summary>
        public static bool RemoveDB()
        {
            try
            {
                // A connection string can be assigned only while the connection is not open. An
                // already open connection therefore keeps the server and credentials it was opened
                // with, and the configured string is not applied in that case.
                if (sqlCon.State != ConnectionState.Open)
                    sqlCon.ConnectionString = MyAppConfig.ServerConnectionString();
                if (sqlCon.State == ConnectionState.Closed)
                    sqlCon.Open();

                // RunScript catches its own SqlException and returns false, so the catch below
                // only sees errors raised while opening the connection.
                return RunScript(DBManagerResource.WaterBillingFullDB_RemoveDB.ToString());
            }
            catch (SqlException ex)
            {
                // Closing here leaves the shared connection closed, so a later caller can assign a
                // new connection string and open it again.
                sqlCon.Close();
                // Uses the project's own message box instead of MessageBox. As in the other
                // handlers, the SQL error number comes first, followed by the message.
                ECP.PersianMessageBox.Show("Fail to connect to SQL Server Express\n" + ex.Number.ToString() + " " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Stops and then starts the SQLEXPRESS service. It waits up to 30 seconds for the stopped
        /// status and a fixed 5 seconds after the start. Any error, such as missing rights, a missing
        /// service or a service that does not stop in time, is swallowed, and startup simply continues.
        /// </summary>
        public static void SqlServiceRestar()
        {
            try
            {
                ServiceController sqlservice_stop = new ServiceController("Sql Server (SQLEXPRESS)");
                SplashScreen.SetStatus("Stoping SQLSERVER ...");
                //Stop
                if (sqlservice_stop.Status.Equals(ServiceControllerStatus.Running))
                    sqlservice_stop.Stop();
                // If the service was already stopped, the wait returns at once. If it is still not
                // stopped after 30 seconds, WaitForStatus throws, and the jump to the empty catch
                // skips the start step below, which can leave the service stopped.
                sqlservice_stop.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                sqlservice_stop.Refresh();

                // The start step uses its own controller, whose Status reflects the service state
                // after the wait above. Start is called only from Stopped, so a service that is
                // still in a pending state is left as it is.
                ServiceController sqlservice_start = new ServiceController("Sql Server (SQLEXPRESS)");
                SplashScreen.SetStatus("Starting SQLSERVER ...");
                //Start
                if (sqlservice_start.Status.Equals(ServiceControllerStatus.Stopped))
                    sqlservice_start.Start();
                // A fixed five-second pause is used instead of waiting for the Running status. The
                // service may therefore still be starting when the caller continues, and a start
                // that takes longer is not detected here.
                Thread.Sleep(5000);
                sqlservice_stop.Refresh();
            }
            catch { }
        }

        /// <summary>
        /// Runs the drop-user script and then the create-user script on the shared connection,
        /// which must already have a connection string. The callers in SetupDatabase ignore the
        /// returned value.
        /// </summary>
        public static bool RefreshSqlUser()
        {
            try
            {
                bool result = RunScript(DBManagerResource.WaterBillingFullDB_DropSqlUser.ToString());
                // The result of the drop script is overwritten here, so the method returns the
                // create script's result alone. A failed drop does not by itself make the method
                // return false, although its SQL error is still shown by RunScript.
                result = RunScript(DBManagerResource.WaterBillingFullDB_CreateSqlUser.ToString());
                return result;
            }
            catch 
            {
                // RunScript already turns a SqlException into false. This catch covers other
                // exceptions, such as InvalidOperationException when the connection is opened
                // without a connection string.
                return false;            
            }
        }

        /// <summary>
        /// Only updates the splash status text and touches no connection state.
        /// </summary>
        public static void splash()
        {
            SplashScreen.SetStatus("Checking DataBase Version ...");
        }

        /// <summary>
        /// CheckVersion returns these values as int, and SetupDatabase switches on their casts. The
        /// numbers therefore only have to stay distinct. Changing one only changes the int passed
        /// between those two methods.
        /// </summary>
        public enum VersionCheck
        {
            Failed = 0,
            Equal = 1,
            DatabaseIsMoreNew = 2,
            DatabaseIsOlder = 3,
            DatabaseNotFound = 4,
        }

        /// <summary>
        /// Connects to the local SQLEXPRESS instance with Windows authentication, compares
        /// versions, and then installs, upgrades or leaves the database as it is. Returns true when
        /// the versions already match, when an upgrade chain finishes, or when a new database was
        /// built. A newer database, a failed check, an unreadable stored version or an old version
        /// with no matching block all give false.
        /// </summary>
        public static bool SetupDatabase()
        {
            SplashScreen.SetStatus("Installing DataBase ...");
            // Starts as false. That is also the value returned for an older stored version that
            // matches no upgrade block, because no branch assigns result in that case.
            bool result=false;

            // The connection string names only the server, with no database, so the queries in
            // CheckVersion and GetDBVersion use names such as WaterBillingV2..AppInfo. Assigning
            // it requires sqlCon to be closed. On an open connection the assignment throws
            // InvalidOperationException, which this catch, limited to SqlException, does not
            // handle.
            try
            {
                //connect to the SQL Server Express instance on the local computer
                sqlCon.ConnectionString = "Server=.\\sqlexpress;Integrated Security=true";
                //open the database connection
                sqlCon.Open();
            }
            catch (SqlException ex)
            {
                // When the connection fails, the settings dialog opens modally before the error
                // message. SetupDatabase does not try to connect again and returns false, whatever
                // was done in the dialog.
                EditDBConnectionSetting connection_setting = new EditDBConnectionSetting ();
                connection_setting.ShowDialog ();
                MessageBox.Show("Fail to connect to SQL Server Express\n" + ex.Number.ToString() + " " + ex.Message);
                return result;
            }


            /////////////////////  Check version
            SplashScreen.SetStatus("Checking DataBase Version ...");
            // CheckVersion closes sqlCon on its normal paths, so each branch below starts with a
            // closed connection. RunScript, RunScriptWithReturnData or GetDBVersion then opens it
            // again with the connection string set above.
            switch (CheckVersion())
            {
                case (int)VersionCheck.Equal:
                    SplashScreen.SetStatus("DataBase Version Is Equal.");
                    result = true;
                    break;
                // Failed arrives after a SQL error or another exception, for example a stored
                // version value that is missing or cannot be parsed. CheckVersion has already
                // shown the message box in that case.
                case (int)VersionCheck.Failed:
                    SplashScreen.SetStatus("Checking DataBase Version Faild.");
                    result = false;
                    break;
                case (int)VersionCheck.DatabaseIsOlder:
                    SplashScreen.SetStatus("DataBase Version Is Older.");
                    SplashScreen.SetStatus("Updating DataBase ...");
                    // GetDBVersion opens the connection that CheckVersion just closed, reads the
                    // stored version a second time and closes the connection again. The upgrade
                    // scripts then reopen it through RunScript.
                    Version db_ver = GetDBVersion();
                    if (db_ver != null)
                    {
                        // Each upgrade block matches one exact stored version and replays, in
                        // release order, every script from that version up to the current schema.
                        // A script runs only while every earlier one succeeded, so result is false
                        // after a failed script.
                        // The order within a block matters because later scripts build on the
                        // tables and data changed by earlier ones. A stored version not listed in
                        // any block matches nothing, so result keeps its last value and no script
                        // runs. When a new release adds an upgrade script, it has to be appended
                        // to every block whose version predates it, and the new version needs its
                        // own block.
                        if (db_ver == new Version(2, 0, 0, 0))
                        {
                            // Each block starts with a plain assignment rather than &&, so the
                            // block's outcome does not depend on what result held before it.
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_4.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_UserFunction_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            // Every chain ends with the same pair of steps: the procedure-removal
                            // script, then the full procedure script. Both run after all table and
                            // data scripts of that chain.
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            // The version row is written after the schema and procedures. A later
                            // start then sees the new version only once the preceding scripts have
                            // run without error.
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            // Runs after the version script whatever result holds. Its return
                            // value is discarded, so a failed user refresh does not change what
                            // SetupDatabase returns.
                            RefreshSqlUser(); 
                        }
                        if (db_ver == new Version(2, 0, 1, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_4.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_UserFunction_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                        
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 2, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_4.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_UserFunction_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                        
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 3, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_4.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_UserFunction_FromV2_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                        
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 4, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_4.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                        
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 5, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                        
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 5, 1))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                        
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 6, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 6, 1))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 6, 2))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_6_2.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 6, 3))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_6_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 7, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_7.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 8, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV2_0_8.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(2, 0, 9, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(3, 0, 0, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(3, 0, 1, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(3, 0, 2, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(3, 0, 3, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_3.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(3, 0, 4, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(3, 0, 5, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV3_0_5.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(4, 0, 0, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            Initialization.UpdateToTinyBasicVersion = true;
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(4, 1, 0, 0))
                        {
                            // From this block on, Initialization.UpdateToTinyBasicVersion is not
                            // set. RefreshSqlUser still runs at the end of each block.
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV4_1_0.ToString());                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV4_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(5, 0, 0, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_0_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(5, 1, 0, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Tables_FromV5_1_0.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(5, 1, 1, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(5, 2, 0, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                        if (db_ver == new Version(5, 2, 1, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());
                            
                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                        // Reached only when the executable's version is above 5.3.0.0. An equal
                        // version takes the Equal branch and never gets here.
                        if (db_ver == new Version(5, 3, 0, 0))
                        {
                            result = RunScript(DBManagerResource.UpdateQuery_Data_FromV5_3_0.ToString());

                            result = result && RunScript(DBManagerResource.UpdateQuery_RemoveStoreProc.ToString());
                            result = result && RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
                            result = result && RunScript(DBManagerResource.UpdateQuery_Version.ToString());
                            RefreshSqlUser();
                        }
                    }
                    else
                    {
                        // GetDBVersion gives null when the database is no longer listed. It also
                        // gives null, after a message box, on a SQL error or a missing or
                        // unparsable version. The upgrade is then counted as failed.
                        result = false;
                    }
                    break;
                case (int)VersionCheck.DatabaseIsMoreNew:
                    SplashScreen.SetStatus("DataBase Version Is More New.");
                    result = false;
                    break;
                case (int)VersionCheck.DatabaseNotFound:
                    SplashScreen.SetStatus("DataBase Is Not Fount.");
                    // CheckVersion closed the connection after finding no database. The first
                    // script call inside CreateDataBase opens it again.
                    result = CreateDataBase();
                    // Set whatever CreateDataBase returned, so the flag is true even after a
                    // failed build.
                    Initialization.UpdateToTinyBasicVersion = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds a new database one step at a time and stops at the first step that returns false.
        /// Every later step is then skipped and the method returns false. Nothing here removes what
        /// the earlier steps created, so a failed build leaves a partial database behind.
        /// </summary>
        private static bool CreateDataBase()
        {

            bool result=true;
            string SQL_path="c:\\Program Files\\Microsoft SQL Server\\MSSQL.1\\MSSQL\\DATA\\";
  
            // result starts as true, so this first step always runs, and the default folder above
            // is always replaced by the query result.
            if (result)
            {
                SplashScreen.SetStatus("Check DB Path ...");
                 // RunScriptWithReturnData returns the first column of the first row produced by
                 // the path query. When the query fails or returns no row, it gives null.
                 // CreatingDataBase then removes the default folder text from the script instead
                 // of substituting a folder.
                 SQL_path = (string)(RunScriptWithReturnData(DBManagerResource.SQLQuerypath.ToString()));
            }
            if (result)
            {
                SplashScreen.SetStatus("Creating DataBase ...");
                // Creates the database with its files placed in the folder just read. Every later
                // step runs on the same shared connection.
                result = CreatingDataBase(SQL_path);
            }
            if (result)
            {
                SplashScreen.SetStatus("Adding DataBase Persian dll ...");
                result = AddPersianDateToDB();
            }
            if (result)
            {
                SplashScreen.SetStatus("Creating DataBase User Functions ...");
                result = RunScript(DBManagerResource.WaterBillingFullDB_userfunctions.ToString());
            }
            if (result)
            {
                SplashScreen.SetStatus("Creating DataBase Tables ...");
                result = RunScript(DBManagerResource.WaterBillingFullDB_Tables.ToString());
            }
            if (result)
            {
                SplashScreen.SetStatus("Creating DataBase Store Procedure ...");
                result = RunScript(DBManagerResource.WaterBillingFullDB_StoreProc.ToString());
            }
            if (result)
            {
                SplashScreen.SetStatus("Insert DataBase Initial Value ...");
                result = RunScript(DBManagerResource.WaterBillingFullDB_data.ToString());
            }
            if (result)
            {
                SplashScreen.SetStatus("Adding DataBase User ...");
                result = RunScript(DBManagerResource.WaterBillingFullDB_CreateSqlUser.ToString());
            }
            if (result)
            {
                SplashScreen.SetStatus("Enable SQL Authentication ...");
                // Enabling SQL authentication is the last step. If any earlier step fails, this
                // server setting is left unchanged.
                result = RunScript(DBManagerResource.WaterBillingFullDB_enableSQLLogin.ToString());
            }
            return result;

           

        }

        /// <summary>
        /// Substitutes the server's data folder for every occurrence of the fixed default folder in
        /// the create script, then runs the script. Example: a returned folder D:\SQLData\ turns
        /// each occurrence of the default path into D:\SQLData\. The replaced text ends with a
        /// backslash, so a folder without one is joined directly to whatever follows it in the
        /// script.
        /// </summary>
        private static bool CreatingDataBase(string SQLPath)
        {
            string SQLScript = DBManagerResource.WaterBillingFullDB.ToString();
            SQLScript = SQLScript.Replace("c:\\Program Files\\Microsoft SQL Server\\MSSQL.1\\MSSQL\\DATA\\", SQLPath);
            return RunScript(SQLScript);
        }


        /// <summary>
        /// Runs a script batch by batch like RunScript, but through ExecuteReader, and returns the
        /// first column of the first row produced. It stops at the first batch that yields a row,
        /// so later batches are not run. It returns null when no batch yields a row, or when a
        /// SqlException occurs after the error is shown.
        /// </summary>
        private static object RunScriptWithReturnData(string strScript)
        {
            string[] arrCmd = ParseScriptToCommands(strScript);
            try
            {
                // Opens with whatever connection string sqlCon already carries; this method never
                // sets one itself.
                if (sqlCon.State != ConnectionState.Open)
                    sqlCon.Open();

                sqlCmd.Connection = sqlCon;
                foreach (string strCmd in arrCmd)
                {
                    if (strCmd.Length > 0)
                    {
                        sqlCmd.CommandText = strCmd;
                        // A SqlConnection without MARS allows only one open reader at a time. The
                        // using block closes each reader before the next batch runs.
                        using (SqlDataReader sqldr = sqlCmd.ExecuteReader())
                        {
                            if (sqldr.Read())
                            {
                                // The value is read before the return disposes the reader, so the
                                // returned object stays valid after the reader closes.
                                return sqldr[0];
                            }
                        }
                    }
                }
            }
            catch (SqlException ex)
            {

                MessageBox.Show(ex.Number.ToString() + " " + ex.Message);
                return null;
            }
            return null;

        }

        /// <summary>
        /// Points the Persian date script at the DLL in the application's startup folder and runs
        /// it. Example: with a startup folder of D:\App, every C:\PersianDate_DataType.dll in the
        /// script becomes D:\App\PersianDate_DataType.dll. The match is exact and case-sensitive,
        /// so other spellings of that path are left as they are.
        /// </summary>
        private static bool AddPersianDateToDB()
        {
            string PersianDate = DBManagerResource.WaterBillingFullDB_PersianDate.ToString();
            string dllFile = @"PersianDate_DataType.dll";
            string path = Application.StartupPath;
            string pathString = Path.Combine(path, dllFile);
            PersianDate = PersianDate.Replace(@"C:\PersianDate_DataType.dll", pathString);
            return RunScript(PersianDate);

        }

        /// <summary>
        /// Runs each GO-separated batch of a script in order with ExecuteNonQuery and returns true
        /// when all of them ran. The first SqlException shows its number and message, and the
        /// method returns false. Batches that ran before it stay applied, because no transaction is
        /// opened here, and later batches are skipped. Exceptions other than SqlException propagate
        /// to the caller.
        /// </summary>
        private static bool RunScript(string strScript)
        {
            string[] arrCmd = ParseScriptToCommands(strScript);
            try
            {
                // Reopens the shared connection after CheckVersion or GetDBVersion closed it,
                // using the connection string already assigned. The connection is left open
                // afterwards for the next script.
                if (sqlCon.State != ConnectionState.Open)
                    sqlCon.Open();

                // The command created with the field starts with no connection, so it is bound
                // here before it is used.
                sqlCmd.Connection = sqlCon;
                foreach (string strCmd in arrCmd)
                {
                    // Skips empty pieces from ParseScriptToCommands, such as the one after a final
                    // GO line.
                    if (strCmd.Length > 0)
                    {
                        sqlCmd.CommandText = strCmd;
                        // Row counts are discarded; only an exception counts as a failure.
                        sqlCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SqlException ex)
            {
                
                MessageBox.Show(ex.Number.ToString()+ " "+  ex.Message);
                return false;
            }

            return true;

        }


        /// <summary>
        /// Reads the assembly version of a file in the application folder. The caller feeds the
        /// result to the Version constructor, so it must be a dotted numeric string; a file that
        /// cannot be loaded gives 0.0.0.0.
        /// </summary>
        public static string GetVersion(string fileName)
        {
            Assembly myAssembly = null;

            try
            {
                // LoadFrom loads the file into the running process in order to read its metadata.
                // Windows accepts the forward slash used to join the folder and the file name.
                myAssembly = Assembly.LoadFrom(Application.StartupPath + @"/" + fileName);

            }
            catch (Exception)
            {
                MessageBox.Show("خطا در خواندن نسخه نرم افزار");

            }
            // A loaded assembly's version always has four parts, so a loaded file gives a string
            // such as 5.3.0.0. The fallback uses the same four-part form.
            return myAssembly == null ? "0.0.0.0" : myAssembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Compares the version stored in the database with the executable's version and returns a
        /// VersionCheck value as int. It expects sqlCon to be open already, as SetupDatabase leaves
        /// it. It closes the connection on each path that gets a result from the database, but not
        /// when an exception is caught.
        /// </summary>
        private static int CheckVersion()
        {
            Version local_ver = new Version(GetVersion(@"WaterBilling.exe"));

            //db exists?
            try
            {
                // check to see if the database is already installed in the server
                sqlCmd = new SqlCommand("select count(*) from master..sysdatabases where name='WaterBillingV2'", sqlCon);
                // count(*) comes back as an int, so its text is compared with "0". The existence
                // check and the AppInfo query below both use the fixed database name
                // WaterBillingV2.
                string result = sqlCmd.ExecuteScalar().ToString();
                if (result == "0")
                {
                    // the db is not installed
                    sqlCon.Close();
                    return (int)VersionCheck.DatabaseNotFound;
                }

                //Verion equal?
                sqlCmd = new SqlCommand("SELECT value from WaterBillingV2..AppInfo where property='Version'", sqlCon);
                // The cast needs the value column to come back as a string. With no Version row,
                // ExecuteScalar returns null, the Version constructor then throws
                // ArgumentNullException, and the general catch reports Failed.
                result = (string)sqlCmd.ExecuteScalar();
                // Version parsing treats missing parts as -1, so a stored "5.3" is lower than an
                // executable version of 5.3.0.0. The comparisons below report DatabaseIsOlder, and
                // SetupDatabase then finds no block equal to 5.3 and runs no script.
                Version db_ver = new Version(result);
	            sqlCon.Close();
                if (db_ver == local_ver)
                    //equal
                    return (int)VersionCheck.Equal;
                if (db_ver > local_ver)
                    // DB New
                    return (int)VersionCheck.DatabaseIsMoreNew;
                if (db_ver < local_ver)
                {
                    // DB older
                    nversion = true;
                    return (int)VersionCheck.DatabaseIsOlder;
                }
	        }
	        catch (SqlException ex)
	        {
                // SQL errors, such as a missing AppInfo table, show their number and message and
                // give Failed.
                MessageBox.Show(ex.Number.ToString() + " " + ex.Message);
                return (int)VersionCheck.Failed;
	        }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (int)VersionCheck.Failed;
            }
            return (int)VersionCheck.Failed;
        }

        /// <summary>
        /// Reads the stored version again, repeating the existence check from CheckVersion, so that
        /// SetupDatabase can choose an upgrade chain. Unlike CheckVersion, it opens the connection
        /// itself, so it must be called while sqlCon is closed. Calling Open on an open connection
        /// throws InvalidOperationException, which the general catch turns into a message and null.
        /// </summary>
        private static Version GetDBVersion()
        {
            try
            {
                sqlCon.Open();
                // check to see if the database is already installed in the server
                sqlCmd = new SqlCommand("select count(*) from master..sysdatabases where name='WaterBillingV2'", sqlCon);
                string result = sqlCmd.ExecuteScalar().ToString();
                if (result == "0")
                {
                    // the db is not installed
                    sqlCon.Close();
                    // Null here means the database is no longer listed. Unlike the error paths,
                    // this case shows no message.
                    return null;
                }

                //get DB Verion
                sqlCmd = new SqlCommand("SELECT value from WaterBillingV2..AppInfo where property='Version'", sqlCon);
                result = (string)sqlCmd.ExecuteScalar();
                // Parsed by the same rules as in CheckVersion, so both methods see the same value
                // for the same stored text.
                Version db_ver = new Version(result);
                sqlCon.Close();
                return db_ver;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " " + ex.Message);
                return null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Splits a script into batches on a line that holds only "GO", ignoring case, with CRLF or
        /// LF line endings. This reproduces the batch separator that SqlCommand does not understand.
        /// Empty pieces, such as the one after a trailing GO line, are returned and skipped by the
        /// callers.
        /// </summary>
        private static string[] ParseScriptToCommands(string strScript)
        {
            // Example: "CREATE TABLE T (A int)\r\nGO\r\nINSERT ...\r\ngo\r\n" splits into "CREATE
            // TABLE T (A int)\r\n", "INSERT ...\r\n" and a final empty string. A line such as "GO
            // 2", or GO followed by a space, does not match and stays inside its batch.
            string[] arrCmd =
                Regex.Split(strScript, "^GO\r?$\n?", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            return arrCmd;
        }

        /// <summary>
        /// Writes the DLL bytes embedded in the resources to C:\PersianDate_DataType.dll. That is
        /// the same path the Persian date script names before AddPersianDateToDB swaps it for the
        /// startup folder.
        /// </summary>
        private static bool CopyPersiandll()
        {

            string dllFile = @"PersianDate_DataType.dll";

            string path = @"C:\";

            try
            {
                // Load the bytes into a file.
                byte[] DLL = DBManagerResource.PersianDate_DataType;

                string pathString = Path.Combine(path, dllFile);



                // File.Create replaces an existing file of that name, and the using block closes
                // the stream before true is returned.
                using (Stream file = File.Create(pathString))
                {
                    file.Write(DLL, 0, DLL.Length);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, such as being denied write access to the drive root, shows this
                // message and gives false.
                MessageBox.Show("Faild to copy persian dll.");
                return false;
            }


        }
    }
}
