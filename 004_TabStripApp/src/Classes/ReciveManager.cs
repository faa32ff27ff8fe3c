/*
 * Stores, pages, searches and deletes received messages through SQL Server stored procedures. Each
 * call opens its own connection from MyAppConfig.getConnectionString() and disposes it before
 * returning. The three write methods (add, remove one, remove all) catch any exception, pass its
 * message to LogException.Write and report success as a bool. The two read methods let exceptions
 * reach the caller. Both read methods turn each result row into a Recive, including the row number
 * and total count columns the procedures return with the message fields. The class has no fields,
 * so no state is kept between calls and the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace TabStripApp.Classes
{
    public class ReciveManager
    {
        /// <summary>
        /// Returns true whenever the procedure runs without throwing; the affected-row count from
        /// ExecuteNonQuery is ignored.
        /// </summary>
        public static bool AddReciveMessage(string from, string to, string messagebody
            , DateTime recivedate)
        {
            using (SqlConnection con =
                 new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd =
                     new SqlCommand("AddReciveMessage", con))
                {
                    // With StoredProcedure the command text is a procedure name and SqlClient
                    // binds parameters by name, so each @ name must equal the procedure's
                    // parameter name.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@From", from);
                    cmd.Parameters.AddWithValue("@To", to);
                    cmd.Parameters.AddWithValue("@MessageBody", messagebody);
                    cmd.Parameters.AddWithValue("@ReciveDate", recivedate);
                    try
                    {
                        // Open sits inside the try, so an unreachable server or a bad connection
                        // string also ends in a logged false instead of an exception.
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Only the message text is written; the exception type and stack trace are
                        // not passed on.
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

        public static List<Recive> GetReciveMessage(int startRowIndex, int MaximumeRow)
        {
            var list = new List<Recive>();
            using (SqlConnection con =
                 new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd =
                         new SqlCommand("GetReciceMessages", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@startRowIndex", startRowIndex);
                    cmd.Parameters.AddWithValue("@maximumRows", MaximumeRow);
                    // Open and the reads are not in a try, so connection or SQL errors propagate
                    // to the caller and no partial list is returned.
                    con.Open();
                    using (SqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            // Row_Number and TotalCount come with every row, letting a pager know
                            // each row's position and the full result size without a second query.
                            // A NULL in From, To or MessageBody makes the (string) cast throw.
                            Recive r = new Recive(Convert.ToInt32(sdr["ID"]),
                                (string)sdr["From"],
                                (string)sdr["To"],
                                (string)sdr["MessageBody"],
                                Convert.ToDateTime(sdr["ReciveDate"]),
                                Convert.ToInt32(sdr["Row_Number"]),
                                Convert.ToInt32(sdr["TotalCount"]));
                            list.Add(r);
                        }
                    }
                }
                // An empty list, not null, comes back when the procedure yields no rows.
                return list;
            }
        }

        /// <summary>
        /// The dates stay strings, so AddWithValue sends them as text and any date conversion or
        /// format rule is left to the procedure.
        /// </summary>
        public static List<Recive> GetReciveMessageSearch(string date1, string date2, 
            string messagebody)
        {
            var list = new List<Recive>();
            using (SqlConnection con =
                 new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd =
                         new SqlCommand("GetReciveMessages_SearchDate", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Date1", date1);
                    // Parameters are added out of signature order; this does not matter because
                    // stored procedure parameters are bound by name.
                    cmd.Parameters.AddWithValue("@MessageBody", messagebody);
                    cmd.Parameters.AddWithValue("@Date2", date2);
                    con.Open();
                    using (SqlDataReader sdr = cmd.ExecuteReader())
                    {
                        while (sdr.Read())
                        {
                            Recive r = new Recive(Convert.ToInt32(sdr["ID"]),
                                (string)sdr["From"],
                                (string)sdr["To"],
                                (string)sdr["MessageBody"],
                                Convert.ToDateTime(sdr["ReciveDate"]),
                                Convert.ToInt32(sdr["Row_Number"]),
                                Convert.ToInt32(sdr["TotalCount"]));
                            list.Add(r);
                        }
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// The long ID is boxed into the SqlParameter, which types it as bigint. A true result
        /// means only that the call did not throw.
        /// </summary>
        public static bool RemoveReciveMessage(long ID)
        {
            using (SqlConnection con =
                 new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd =
                     new SqlCommand("RemoveReciveMessage", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ID", ID));
                    try
                    {
                        con.Open();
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
        /// Sends no parameters; the same log-and-return-false handling as the other write methods
        /// applies.
        /// </summary>
        public static bool RemoveReciveMessageAll()
        {
            using (SqlConnection con =
                 new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd =
                     new SqlCommand("RemoveReciveMessageAll", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        con.Open();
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

    }
}
