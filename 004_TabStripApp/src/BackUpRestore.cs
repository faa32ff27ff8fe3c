/*
 * Backs up and restores the application database and reports OS and SQL Server version strings.
 * BackUp runs a stored procedure over the normal connection string. Restore sends a raw batch over
 * MyAppConfig.ServerConnectionString() that puts the database into single-user mode, restores it
 * from a file and then switches it back to multi-user. Both report success as a bool, and the
 * version helpers return an empty string when nothing matches or the lookup fails.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;
using ECP;
using TabStripApp.Classes;

namespace TabStripApp
{
    class BackUpRestore
    {
        /// <summary>
        /// The database name and target path are passed to the procedure unchanged; every
        /// exception, including a failed open, is swallowed and turned into false.
        /// </summary>
        public bool BackUp(string DataBaseName, string DataBasePath)
        {
            try
            {
                using (SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    SqlCommand Cmd = new SqlCommand("BackUpDB", Cnn);
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@DBName", DataBaseName));
                    Cmd.Parameters.Add(new SqlParameter("@Path", DataBasePath));

                    Cnn.Open();
                    // The procedure is run through a reader that is never read; the connection, and
                    // the reader with it, is closed also when an exception occurs.
                    Cmd.ExecuteReader();
                    Cnn.Close();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public bool Restore(string strFileName)
        {
            // Empties this process's connection pools first, so idle pooled connections are
            // released before the database is switched to single-user mode.
            SqlConnection.ClearAllPools();
            SqlConnection Cnn = new SqlConnection();
            Cnn.ConnectionString = MyAppConfig.ServerConnectionString();
            // ROLLBACK IMMEDIATE rolls back and disconnects other sessions, and USE master moves
            // this session off the target database. REPLACE lets the restore overwrite the
            // existing database, FILE = 1 takes the first backup set in the file, and STATS = 10
            // reports progress in 10 percent steps.
            SqlCommand Sc = new SqlCommand(
                "ALTER DATABASE WaterBillingV2 SET SINGLE_USER WITH ROLLBACK IMMEDIATE USE master;" +
                "RESTORE DATABASE [WaterBillingV2] FROM  DISK = @FileName" +
                " WITH  FILE = 1,  NOUNLOAD,  REPLACE,  STATS = 10 ", Cnn);
            // The file name travels as a parameter; a null name is sent as an empty string, so the
            // restore fails on the server and the catch path runs.
            Sc.Parameters.AddWithValue("@FileName", strFileName ?? "");

            try
            {
                Cnn.Open();
                Sc.ExecuteNonQuery();
                // The multi-user switch runs only after both the restore and the RefreshSqlUser
                // call succeed; a failure in either jumps to the catch block.
                DBManager.RefreshSqlUser();
                Sc.CommandText = ("ALTER DATABASE WaterBillingV2 SET MULTI_USER ");
                Sc.ExecuteNonQuery();
                Cnn.Close();
                return true;
            }
            catch (Exception exp)
            {
                // The same command is reused to return the database to multi-user mode after a
                // failure, if the connection is open; if this statement also fails, the exception
                // leaves the method uncaught, after the connection is closed.
                Sc.CommandText = ("ALTER DATABASE WaterBillingV2 SET MULTI_USER ");
                Sc.Connection = Cnn;
                if (Cnn.State == ConnectionState.Open)
                    Sc.ExecuteNonQuery();
                Cnn.Close();
                PersianMessageBox.Show("خطایی رخ داده است : \r\n" + exp.Message);
                return false;
            }
            finally
            {
                // Runs on every path; closing a connection that is already closed is allowed, so
                // the earlier Close calls do no harm.
                Cnn.Close();
            }
        }

        public string GetWindowsVersion()
        {
            // Matches by substring against the full version text. For example, 6.1.7601.65536
            // contains 6.1.7601 and yields Windows 7 SP1. The first matching branch wins, so more
            // specific entries must come before broader ones, and an unmatched version returns an
            // empty string.
            string strVersion = Environment.OSVersion.Version.ToString();
            string windowVerion = "";
            if (strVersion.Contains("1.04"))
            {
                windowVerion = "Windows 1.0";
            }
            else if (strVersion.Contains("2.11"))
            {
                windowVerion = "Windows 2.0";
            }
            else if (strVersion.Contains("3.10.528"))
            {
                windowVerion = "Windows NT 3.1";
            }
            else if (strVersion.Contains("3.11 3.11"))
            {
                windowVerion = "Windows for Workgroups";
            }
            else if (strVersion.Contains("3.5 3.5.807"))
            {
                windowVerion = "Windows NT Workstation";
            }
            else if (strVersion.Contains("3.51 3.51.1057"))
            {
                windowVerion = "Windows NT Workstation";
            }
            else if (strVersion.Contains("4.0.950"))
            {
                windowVerion = "Windows 95";
            }
            else if (strVersion.Contains("4.0.1381"))
            {
                windowVerion = "Windows NT Workstation 4.0";
            }
            else if (strVersion.Contains("4.1.1998"))
            {
                windowVerion = "Windows 98";
            }
            else if (strVersion.Contains("4.1.2222"))
            {
                windowVerion = "Windows 98 Second Edition";
            }
            else if (strVersion.Contains("4.90.3000"))
            {
                windowVerion = "Windows Me";
            }
            else if (strVersion.Contains("5.0.2195"))
            {
                windowVerion = "Windows 2000 Professional";
            }
            else if (strVersion.Contains("5.1.2600"))
            {
                windowVerion = "Windows XP";
            }
            else if (strVersion.Contains("5.2.3790"))
            {
                windowVerion = "Windows XP x64";
            }
            else if (strVersion.Contains("6.0.6000"))
            {
                windowVerion = "Windows Vista";
            }
            else if (strVersion.Contains("6.0.6002"))
            {
                windowVerion = "Windows Vista SP2";
            }
            else if (strVersion.Contains("6.1.7600"))
            {
                windowVerion = "Windows 7";
            }
            else if (strVersion.Contains("6.1.7601"))
            {
                windowVerion = "Windows 7 SP1";
            }
            else if (strVersion.Contains("6.2.9200"))
            {
                windowVerion = "Windows 8";
            }
            else if (strVersion.Contains("6.3.9200"))
            {
                windowVerion = "Windows 8.1";
            }
            else if (strVersion.Contains("6.3.9600"))
            {
                windowVerion = "Windows 8.1 SP1";
            }
            else if (strVersion.Contains("10.0"))
            {
                windowVerion = "Windows 10";
            }
            return windowVerion;
        }

        public string GetSqlServerVersion()
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetSqlServerVersion", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cn.Open();
                        // Only the SQLServerVersion column of the first row is read, and the
                        // reader is closed when the connection is disposed.
                        SqlDataReader dr = cmd.ExecuteReader();
                        if (dr.Read())
                            return dr["SQLServerVersion"].ToString();
                    }
                }
            }
            catch (Exception)
            {

            }

            // Reached both when the procedure returns no row and when an exception was swallowed,
            // so callers cannot tell these two cases apart.
            return "";

        }
    }
}
