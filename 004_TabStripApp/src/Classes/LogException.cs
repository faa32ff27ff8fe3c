/*
 * Records error text in one of two places: Write(source, message) runs the AddException stored
 * procedure on a connection built from MyAppConfig.getConnectionString, and Write(message) appends
 * a line to the file at DBConnection.ErrorLogPath. Errors from opening or running the command in
 * the first overload, and any error in the second, are caught and discarded, so a failed log write
 * gives the caller no signal.
 */
using System;
using System.Data.SqlClient;
using System.IO;

namespace TabStripApp.Classes
{
    class LogException
    {
        public static void Write(String source, String message)
        {

            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddException", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Source", source);
                    cmd.Parameters.AddWithValue("@Message", message);
                    // The timestamp is the local machine time at the moment of the call.
                    cmd.Parameters.AddWithValue("@Date", DateTime.Now);
                    try
                    {
                        cn.Open();
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }


        public static void Write(String message)
        {
            try
            {

                String logfile = DBConnection.ErrorLogPath;
                // Creates the file on first use and appends afterwards; each entry is the message,
                // four dashes, the current time passed through Persia.Calendar.ConvertToPersian,
                // then a newline.
                if (File.Exists(logfile))
                    File.AppendAllText(logfile, message + "----" + (Persia.Calendar.ConvertToPersian(DateTime.Now)) + Environment.NewLine);
                else
                    using (StreamWriter sw = File.CreateText(logfile))
                    {
                        sw.Write(message + "----" + (Persia.Calendar.ConvertToPersian(DateTime.Now)) + Environment.NewLine);
                    };

            }
            catch
            {

            }
        }
    }
}
