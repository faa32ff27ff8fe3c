/*
 * Runs a database backup through a server-side stored procedure, and maps the running operating
 * system's version number to a display name. BackUp opens its own connection from the string it is
 * given, so it shares no state with the static connection in DBManager. GetWindowsVersion uses no
 * database at all.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace SqlScriptExecuter
{
    class BackUpRestore
    {
        public bool BackUp(string DataBaseName,string DataBasePath,string connectionString)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand("BackUpDB", con);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DBName", DataBaseName));
                    cmd.Parameters.Add(new SqlParameter("@Path", DataBasePath));
                    con.Open();
                    cmd.ExecuteReader();
                    con.Close();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Version.ToString gives major.minor.build.revision, for example "6.1.7600.0", which
        /// matches the "6.1.7600" test and yields "Windows 7". The tests run from top to bottom and
        /// the first match wins. A version that matches none returns the empty string, so callers
        /// must handle that case.
        /// </summary>
        public string GetWindowsVersion()
        {
            string strVersion = Environment.OSVersion.Version.ToString();
            string strWindowsVersion = "";

            if (strVersion.Contains("1.04"))
                strWindowsVersion = "Windows 1.0";
            else if (strVersion.Contains("2.11"))
                strWindowsVersion = "Windows 2.0";
            else if (strVersion.StartsWith("3.0"))
                strWindowsVersion = "Windows 3.0";
            else if (strVersion.Contains("3.10.528"))
                strWindowsVersion = "Windows NT 3.1";
            else if (strVersion.Contains("3.11 3.11"))
                strWindowsVersion = "Windows for Workgroups";
            else if (strVersion.Contains("3.5 3.5.807"))
                strWindowsVersion = "Windows NT Workstation";
            else if (strVersion.Contains("3.51 3.51.1057"))
                strWindowsVersion = "Windows NT Workstation";
            else if (strVersion.Contains("4.0.950"))
                strWindowsVersion = "Windows 95";
            else if (strVersion.Contains("4.0.1381"))
                strWindowsVersion = "Windows NT Workstation 4.0";
            else if (strVersion.Contains("4.1.1998"))
                strWindowsVersion = "Windows 98";
            else if (strVersion.Contains("4.1.2222"))
                strWindowsVersion = "Windows 98 Second Edition";
            else if (strVersion.Contains("4.90.3000"))
                strWindowsVersion = "Windows Me";
            else if (strVersion.Contains("5.0.2195"))
                strWindowsVersion = "Windows 2000 Professional";
            else if (strVersion.Contains("5.1.2600"))
                strWindowsVersion = "Windows XP";
            else if (strVersion.Contains("5.2.3790"))
                strWindowsVersion = "Windows XP x64";
            else if (strVersion.Contains("6.0.6000"))
                strWindowsVersion = "Windows Vista";
            else if (strVersion.Contains("6.0.6002"))
                strWindowsVersion = "Windows Vista SP2";
            else if (strVersion.Contains("6.1.7600"))
                strWindowsVersion = "Windows 7";
            else if (strVersion.Contains("6.2.9200"))
                strWindowsVersion = "Windows 8";
            else if (strVersion.Contains("6.3.9600"))
                strWindowsVersion = "Windows 8.1";

            return strWindowsVersion;
        }
    }
}
