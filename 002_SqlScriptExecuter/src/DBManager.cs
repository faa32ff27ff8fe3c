/*
 * Runs SQL script text on one SQL Server connection that is held in static fields and shared by
 * every method, and reads an application version number from a database. SetupDatabase must run
 * first, because it alone sets the connection string. The script methods reopen the connection if
 * it is closed, while GetDBVersion uses it as it is and closes it on success. Scripts are split
 * into batches at GO lines.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Data;
using System.Windows.Forms;


namespace SqlScriptExecuter
{
    class DBManager
    {
        static SqlConnection sqlCon = new SqlConnection();
        static SqlCommand sqlCmd = new SqlCommand();

        public static bool SetupDatabase(string conString)
        {
            bool blnSetupSuccessfull = false;

            try
            {
                // The connection string is assigned only while the connection is not open. A call
                // made while it is already open keeps the earlier server settings and still
                // returns true.
                if (sqlCon.State != ConnectionState.Open)
                {
                    sqlCon.ConnectionString = conString;
                    sqlCon.Open();
                }

                blnSetupSuccessfull = true;
            }
            catch (SqlException ex)
            {
                MessageBox.Show("Fail to connect to SQL Server Express"
                                + "\n" + ex.Number.ToString() + " " + ex.Message);
                return blnSetupSuccessfull;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return blnSetupSuccessfull;

        }

        public static DataTable RunScriptWithReturnData(string strFile)
        {
            try
            {

                // Only the first non-empty batch runs. Its rows come back as a table, or null if
                // it returns none, and later batches are never sent. An empty script splits into
                // one empty string, so nothing runs and the final return gives null.
                string[] CommandString = ParseScriptToCommands(strFile);
                if (sqlCon.State != ConnectionState.Open)
                {
                    sqlCon.Open();
                }
                sqlCmd.Connection = sqlCon;
                foreach (string sql in CommandString)
                {
                    if (sql.Length > 0)
                    {
                        sqlCmd.CommandText = sql;
                        using (SqlDataReader reader = sqlCmd.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                DataTable dt = new DataTable();
                                dt.Load(reader);
                                return dt;
                            }
                            else return null;
                        }
                    }
                }
                
            }
            catch (SqlException sqlEx)
            {
                MessageBox.Show(sqlEx.Number.ToString() + " " + sqlEx.Message);
                return null;
            }

            return null;
        }

        public static bool RunScript(string strFile)
        {
            try
            {

                string[] CommandString = ParseScriptToCommands(strFile);
                if (sqlCon.State != ConnectionState.Open)
                {
                    sqlCon.Open();
                }
                sqlCmd.Connection = sqlCon;
                // Batches run in script order with no transaction around them. When one fails, the
                // earlier ones stay applied and the method returns false.
                foreach (string sql in CommandString)
                {
                    if (sql.Length > 0)
                    {
                        sqlCmd.CommandText = sql;
                        sqlCmd.ExecuteNonQuery();
                    }
                }

            }
            catch (SqlException sqlEx)
            {
                MessageBox.Show(sqlEx.Number.ToString() + " " + sqlEx.Message);
                return false;
            }
            return true;
        }

        public static Version GetDBVersion()
        {
            try
            {
                // The connection must already be open, as SetupDatabase leaves it. On a closed
                // connection ExecuteScalar throws, and the general catch shows the message and
                // returns null.
                sqlCmd = new SqlCommand("select count(*) from master..sysdatabases where name='Dehyari2'", sqlCon);
                if (sqlCmd.ExecuteScalar().ToString()=="0")
                {
                    sqlCon.Close();
                    return null;
                }

                sqlCmd = new SqlCommand("SELECT value from Dehyari2..AppInfo where property='Version'", sqlCon);
                // The stored text needs at least major and minor parts, for example "2.1.0" gives
                // 2.1.0. A value such as "2", or a missing row, makes the Version constructor
                // throw, and the general catch turns that into null.
                Version version = new Version((String)sqlCmd.ExecuteScalar());
                sqlCon.Close();
                return version;
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Number.ToString() + " " + ex.Message);
                return null;
                
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return null;
            }

        }


        /// <summary>
        /// For "A\nGO\nB" the split gives "A\n" and "B". A GO on the first line, or two in a row,
        /// leaves an empty string, which the callers skip by its length.
        /// </summary>
        private static string[] ParseScriptToCommands(string strScript)
        {
            // A batch ends at a line that holds only "GO", in any case, with CRLF or LF line
            // endings, including a GO on the last line of the file.
            return Regex.Split(strScript, "^GO\r?$\n?", RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
    }
}
