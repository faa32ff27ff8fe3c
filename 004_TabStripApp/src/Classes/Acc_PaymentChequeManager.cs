/*
 * Wraps the payment-cheque stored procedures in static methods. Each method opens its own
 * SqlConnection from MyAppConfig.getConnectionString(), runs one procedure and disposes the
 * connection on exit. Reads fill a DataSet through a SqlDataAdapter and return a DataView over the
 * table named after the procedure; writes call ExecuteNonQuery and report success as a bool. No
 * state is shared between calls, so they can be made in any order. Most failures are logged
 * through LogException.Write and become null, false or -1 rather than an exception.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using TabStripApp.Classes;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Has no fields and every member is static, so each call is independent of the others.
    /// </summary>
    class Acc_PaymentChequeManager
    {
        /// <summary>
        /// Returns every row of SelectAllAcc_PaymentCheque as a DataView, or null if opening or
        /// filling fails, so callers must check for null before binding it.
        /// </summary>
        public static DataView SelectAllAcc_PaymentCheque()
        {
            DataView dw = null;

            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("SelectAllAcc_PaymentCheque", sqlConnection))
                {
                    try
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        // The connection is opened here rather than by Fill, so Fill leaves it
                        // open and the using block is what closes it.
                        sqlConnection.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                        DataSet ds = new DataSet();
                        // The DataSet table takes the procedure's name so the lookup on the next
                        // line finds it by the same string; renaming one without the other breaks
                        // that lookup.
                        sda.Fill(ds, "SelectAllAcc_PaymentCheque");
                        dw = new DataView(ds.Tables["SelectAllAcc_PaymentCheque"]);
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged; dw is still null, and that null is what the
                        // caller receives.
                        LogException.Write(ex.Message);
                    }
                }
            }
            return dw;
        }

        internal static DataView SelectAcc_ExpenseDocuments(string acc_ExpenseDocumentID)
        {
            DataView dw = null;

            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("SelectAcc_ExpenseDocuments", sqlConnection))
                {
                    try
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        // AddWithValue infers the SQL type from the .NET string, so the ID goes to
                        // the procedure as nvarchar.
                        sqlCommand.Parameters.AddWithValue("@Id", acc_ExpenseDocumentID);
                        sqlConnection.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelectAcc_ExpenseDocuments");
                        dw = new DataView(ds.Tables["SelectAcc_ExpenseDocuments"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return dw;
        }

        /// <summary>
        /// Returns the largest numeric Id, not a row count: 0 when the procedure returns no rows,
        /// the maximum Id parsed as int otherwise, and -1 when anything fails.
        /// </summary>
        public static int CountAllAcc_PaymentCheque()
        {
            DataView dw = null;

            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("CountAllAcc_PaymentCheque", sqlConnection))
                {
                    try
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlConnection.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "CountAllAcc_PaymentCheque");
                        dw = new DataView(ds.Tables["CountAllAcc_PaymentCheque"]);
                        // Empty results return 0 before Max runs, because Max on an empty sequence
                        // throws.
                        if (dw.Count == 0)
                            return 0;
                        else
                        {
                            // Ids are read as strings and compared after int.Parse, so "3", "12"
                            // and "7" give 12 rather than the text maximum "7". A null,
                            // non-numeric or non-string Id throws, is caught below and yields -1.
                            return (from r in dw.Table.AsEnumerable()
                                    select r.Field<string>("Id")).ToList().Max(c => int.Parse(c));
                        }
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            // Reached only through the catch path, so -1 is what the caller sees on failure.
            return -1;
        }

        /// <summary>
        /// Inserts one cheque from temp's properties, NoteID included, and returns false after
        /// logging if opening or executing fails. temp must not be null, since its properties are
        /// read before the try block.
        /// </summary>
        public static bool InsertAcc_PaymentCheque(Acc_PaymentCheque temp)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("InsertAcc_PaymentCheque", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", temp.Id));
                    sqlCommand.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                    sqlCommand.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                    sqlCommand.Parameters.Add(new SqlParameter("@AccPersonId", temp.AccPersonId));
                    // The name @CreationueDate has to match the procedure's parameter exactly,
                    // spelling included.
                    sqlCommand.Parameters.Add(new SqlParameter("@CreationueDate", temp.CreationueDate));
                    sqlCommand.Parameters.Add(new SqlParameter("@DueDate", temp.DueDate));
                    sqlCommand.Parameters.Add(new SqlParameter("@SerialCheque", temp.SerialCheque));
                    sqlCommand.Parameters.Add(new SqlParameter("@Reminder", temp.Reminder));
                    sqlCommand.Parameters.Add(new SqlParameter("@Status", temp.Status));
                    sqlCommand.Parameters.Add(new SqlParameter("@Description", temp.Description));
                    sqlCommand.Parameters.Add(new SqlParameter("@NoteID", temp.NoteID));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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
        /// Links a cheque to an expense document and stores the document date, with an empty date
        /// string stored as SQL NULL. date must not be null, because Equals is called on it outside
        /// the try and that exception would reach the caller.
        /// </summary>
        internal static bool UpdateExpenseDocumentIDAcc_PaymentCheque(string AccPaymentChequeId, string expenseDocumentId,string date)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("UpdateExpenseDocumentIDAcc_PaymentCheque", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", AccPaymentChequeId));
                    sqlCommand.Parameters.Add(new SqlParameter("@ExpenseDocumentID", expenseDocumentId));
                    if (date.Equals(""))
                        sqlCommand.Parameters.Add(new SqlParameter("@ExpenseDocumentDate", DBNull.Value));
                    else
                        sqlCommand.Parameters.Add(new SqlParameter("@ExpenseDocumentDate", date));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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
        /// Deletes one cheque by Id. True means only that the command ran without error; the
        /// affected-row count is not checked, so a missing Id also returns true.
        /// </summary>
        internal static bool DeleteAcc_PaymentCheque(string id)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("DeleteAcc_PaymentCheque", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", id));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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

        internal static bool UpdateAcc_PaymentCheque(Acc_PaymentCheque temp)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("UpdateAcc_PaymentCheque", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", temp.Id));
                    sqlCommand.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                    sqlCommand.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                    sqlCommand.Parameters.Add(new SqlParameter("@AccPersonId", temp.AccPersonId));
                    sqlCommand.Parameters.Add(new SqlParameter("@ReceivedDate", temp.CreationueDate));
                    sqlCommand.Parameters.Add(new SqlParameter("@DueDate", temp.DueDate));
                    sqlCommand.Parameters.Add(new SqlParameter("@SerialCheque", temp.SerialCheque));
                    sqlCommand.Parameters.Add(new SqlParameter("@Reminder", temp.Reminder));
                    sqlCommand.Parameters.Add(new SqlParameter("@Status", temp.Status));
                    sqlCommand.Parameters.Add(new SqlParameter("@Description", temp.Description));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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
        /// Fetches the rows for one cheque Id as a DataView, or null if the query fails.
        /// </summary>
        public static DataView SelectAcc_PaymentCheque(string AccPaymentChequeId)
        {
            DataView dw = null;
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("SelectAcc_PaymentCheque", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        sqlCommand.Parameters.AddWithValue("Id", AccPaymentChequeId);
                        sqlConnection.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelectAcc_PaymentCheque");
                        dw = new DataView(ds.Tables["SelectAcc_PaymentCheque"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return dw;
        }

        /// <summary>
        /// Changes only the status of one cheque. The enum is sent as its underlying integer value.
        /// </summary>
        public static bool UpdateStatusAcc_PaymentCheque(string AccPaymentChequeId, Acc_PaymentCheque.PaymentChequeStatus status)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("UpdateStatusAcc_PaymentCheque", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", AccPaymentChequeId));
                    sqlCommand.Parameters.Add(new SqlParameter("@Status", status));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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

        internal static DataView searchDateFilter(string az, string ta)
        {
            DataView dw = null;

            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("SelectAcc_PaymentChequeWithDate", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        sqlCommand.Parameters.AddWithValue("@StartDate", az);
                        sqlCommand.Parameters.AddWithValue("@EndDate", ta);
                        sqlConnection.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelectAcc_PaymentChequeWithDate");
                        dw = new DataView(ds.Tables["SelectAcc_PaymentChequeWithDate"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return dw;
        }
    }
}
