/*
 * Reads and writes single named settings kept in the database, passing a property name to the
 * UpdateAppInfo and GetAppInfo stored procedures over a fresh connection per call.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class AppInfoManager
    {
        /// <summary>
        /// Returns true when the procedure runs without an exception, even if no row matched;
        /// failures are logged by message and become false.
        /// </summary>
        public static bool UpdateAppInfo(string property, string value)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAppInfo", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Property", property));
                    cmd.Parameters.Add(new SqlParameter("@Value", value));
                    try
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null both when the property has no row and on any failure, so null does not tell
        /// callers which case happened; a failure is logged.
        /// </summary>
        public static string GetAppInfo(string property)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetAppInfo", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Property", property));
                        cnn.Open();

                        using (SqlDataReader r = cmd.ExecuteReader())
                        {
                            // Only the first row is read, since the return leaves the loop, the
                            // reader and the connection at once; further rows are ignored.
                            while (r.Read())
                            {
                                // A NULL Value becomes an empty string through DBNull.ToString, so
                                // empty means a stored NULL or empty text, while null means no row
                                // or a failure.
                                return r["Value"].ToString();
                            }
                        }

                        return null;

                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }
    }
}
