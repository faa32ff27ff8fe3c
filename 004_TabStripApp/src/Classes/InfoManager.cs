/*
 * Reads and writes one set of username, password and number through three stored procedures, using
 * the connection string from MyAppConfig. Info is a read-only holder whose values are set only by
 * its constructor. GetInfo returns the last row read, while EditInfo and AddInfo pass their values
 * as parameters and report success as a bool. The two write methods log the message of any
 * exception through LogException. Each method opens and disposes its own connection, so no state
 * is shared between calls.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Its three fields are set once in the constructor and exposed only through getters.
    /// </summary>
    class Info
    {
        private string _username;
        private string _password;
        private string _number;

        public string UserName { get { return _username; } }
        public string PassWord { get { return _password; } }
        public string Number { get { return _number; } }

        public Info(string username, string password, string number)
        {
            _username = username;
            _password = password;
            _number = number;
        }
    }
    class InfoManager
    {

        public static Info GetInfo()
        {
            // This stays null when the procedure returns no rows.
            Info info = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetInfo", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                con.Open();
                using (SqlDataReader reader = com.ExecuteReader())
                {
                    // Each row overwrites info, so if the procedure returns three rows only the
                    // third is returned.
                    while (reader.Read())
                    {
                        // A DBNull column makes the string cast throw, and GetInfo has no catch,
                        // so the exception reaches the caller.
                        info = new Info((string)reader["Username"], (string)reader["Password"], (string)reader["Number"]);
                    }
                }
                return info;
            }
        }

        public static bool EditInfo(string username, string password, string number)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("EditInfo", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                com.Parameters.Add(new SqlParameter("@UserName", username));
                com.Parameters.Add(new SqlParameter("@Password", password));
                com.Parameters.Add(new SqlParameter("@Number", number));
                // Because the connection is opened inside the try, a failure to connect is logged
                // and returns false, the same as a procedure error.
                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
                    return (true);
                }
                catch (Exception exc)
                {
                    LogException.Write(exc.Message);
                    return (false);
                }
            }
        }

        public static bool AddInfo()
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("AddInfo", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                // All three parameters are sent as empty strings, so the new record starts blank
                // until EditInfo fills it.
                com.Parameters.Add(new SqlParameter("@UserName", ""));
                com.Parameters.Add(new SqlParameter("@Password", ""));
                com.Parameters.Add(new SqlParameter("@Number", ""));
                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
                    return (true);
                }
                catch (Exception exc)
                {
                    LogException.Write(exc.Message);
                    return (false);
                }
            }
        }
    }
}
