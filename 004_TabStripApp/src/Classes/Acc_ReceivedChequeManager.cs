/*
 * Wraps the received-cheque stored procedures in static methods. Each method opens its own
 * SqlConnection from MyAppConfig.getConnectionString(), runs one procedure and disposes the
 * connection through using blocks, so no connection object is shared between calls. DataView
 * readers fill a DataSet and return a view over the table named after the procedure, or null when
 * an exception was caught and its message logged. Writers return true when ExecuteNonQuery
 * completes and false when opening or executing throws. Callers therefore mostly see failure as
 * null, -1 or false rather than as an exception, and the number of affected rows is never checked.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Sql;
using ECP;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Holds no state, and every member is static and self-contained, so the methods can be called
    /// in any order.
    /// </summary>
    class Acc_ReceivedChequeManager
    {

        /// <summary>
        /// Returns every received cheque as a DataView. An empty result gives a view whose Count is
        /// 0, while a failed open or query leaves DV null and returns null.
        /// </summary>
        public static DataView SelectAllAcc_ReceivedCheque()
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAllAcc_ReceivedCheque", sqlCon))
                {
                    try
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        sqlCon.Open();
                        // The adapter uses the connection that is already open, and the using
                        // block on sqlCon closes it once the view is built. The DataView keeps a
                        // reference to the filled table, so it stays usable after the method
                        // returns.
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAllAcc_ReceivedCheque");
                        DV = new DataView(ds.Tables["SelectAllAcc_ReceivedCheque"]);



                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return DV;
        }

        internal static DataView SelectAcc_ExpenseDocuments(string acc_ExpenseDocumentID)
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ExpenseDocuments", sqlCon))
                {
                    try
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Id", acc_ExpenseDocumentID);
                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ExpenseDocuments");
                        DV = new DataView(ds.Tables["SelectAcc_ExpenseDocuments"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return DV;
        }
                
        /// <summary>
        /// Despite its name, this returns the largest Id rather than a row count. It gives 0 when
        /// the procedure yields no rows, the maximum of the Ids parsed as integers otherwise, and
        /// -1 when anything in the try throws. For Ids "3", "12" and "7" the result is 12.
        /// </summary>
        public static int CountAllAcc_ReceivedCheque()
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("CountAllAcc_ReceivedCheque", sqlCon))
                {
                    try
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "CountAllAcc_ReceivedCheque");
                        DV = new DataView(ds.Tables["CountAllAcc_ReceivedCheque"]);
                        // Checking Count first avoids calling Max on an empty list, which would
                        // throw and turn the empty case into -1.
                        if (DV.Count == 0)
                            return 0;
                        else
                        {
                            // Each Id must be a string column holding a decimal integer. A null, a
                            // non-numeric value or one beyond int range makes this line throw, and
                            // the catch below turns that into -1. The comparison is numeric, so
                            // "12" beats "7" even though it sorts lower as text.
                            int max = DV.Table.AsEnumerable().Select(r => r.Field<string>("Id")).ToList().Max(c => int.Parse(c));

                            return max;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);

                    }
                }
            }
            // This line is reached only after an exception was logged, so -1 marks failure and is
            // distinct from the 0 of an empty table.
            return -1;
        }


        /// <summary>
        /// Inserts a cheque with eleven parameters, including NoteID.
        /// </summary>
        public static bool InsertAcc_ReceivedCheque(Acc_ReceivedCheque temp)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("InsertAcc_ReceivedCheque", sqlCon))
                {
                    // Parameters are built before the try, so an exception while reading temp's
                    // properties, such as a null temp, reaches the caller instead of being logged.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", temp.Id));
                    cmd.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                    cmd.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                    cmd.Parameters.Add(new SqlParameter("@AccPersonId", temp.AccPersonId));
                    cmd.Parameters.Add(new SqlParameter("@ReceivedDate", temp.ReceivedDate));
                    cmd.Parameters.Add(new SqlParameter("@DueDate", temp.DueDate));
                    cmd.Parameters.Add(new SqlParameter("@SerialCheque", temp.SerialCheque));
                    cmd.Parameters.Add(new SqlParameter("@Reminder", temp.Reminder));
                    cmd.Parameters.Add(new SqlParameter("@Status", temp.Status));
                    cmd.Parameters.Add(new SqlParameter("@Description", temp.Description));
                    cmd.Parameters.Add(new SqlParameter("@NoteID",temp.NoteID));
               


                    try
                    {
                        sqlCon.Open();
                        // The value returned by ExecuteNonQuery is discarded, so true means only
                        // that no exception occurred, not that a row was written.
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
        /// Removes the cheque whose Id matches id.
        /// </summary>
        internal static bool DeleteAcc_ReceivedCheque(string id)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteAcc_ReceivedCheque", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));



                    try
                    {
                        sqlCon.Open();
                        // Deleting an Id that matches no row still returns true, since the
                        // affected row count is not read.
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
        /// Sends the same ten fields as the insert but not NoteID. temp.Id selects the row, and a
        /// null temp throws before the try.
        /// </summary>
        internal static bool UpdateAcc_ReceivedCheque(Acc_ReceivedCheque temp)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_ReceivedCheque", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", temp.Id));
                    cmd.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                    cmd.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                    cmd.Parameters.Add(new SqlParameter("@AccPersonId", temp.AccPersonId));
                    cmd.Parameters.Add(new SqlParameter("@ReceivedDate", temp.ReceivedDate));
                    cmd.Parameters.Add(new SqlParameter("@DueDate", temp.DueDate));
                    cmd.Parameters.Add(new SqlParameter("@SerialCheque", temp.SerialCheque));
                    cmd.Parameters.Add(new SqlParameter("@Reminder", temp.Reminder));
                    cmd.Parameters.Add(new SqlParameter("@Status", temp.Status));
                    cmd.Parameters.Add(new SqlParameter("@Description", temp.Description));






                    try
                    {
                        sqlCon.Open();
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
        /// Fetches one cheque by Id as a DataView. An unknown Id gives an empty view, and an
        /// exception gives null.
        /// </summary>
        public static DataView SelectAcc_ReceivedCheque(string AccReceivedChequeId)
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ReceivedCheque", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        cmd.Parameters.AddWithValue("Id", AccReceivedChequeId);
                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ReceivedCheque");
                        DV = new DataView(ds.Tables["SelectAcc_ReceivedCheque"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return DV;
        }

        /// <summary>
        /// Changes only the status of one cheque. The status value is typed as
        /// Acc_PaymentCheque.PaymentChequeStatus, so received cheques take their statuses from the
        /// payment-cheque enum.
        /// </summary>
        public static bool UpdateStatusAcc_ReceivedCheque(string AccReceivedChequeId, Acc_PaymentCheque.PaymentChequeStatus status)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateStatusAcc_ReceivedCheque", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", AccReceivedChequeId));
                    cmd.Parameters.Add(new SqlParameter("@Status", status));



                    try
                    {
                        sqlCon.Open();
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
        /// Links a cheque to an income document and sets or clears that link's date.
        /// </summary>
        internal static bool UpdateIncomeDocumentIDAcc_ReceivedCheque(string AccReceivedChequeId, string incomeDocumentId, string date)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateIncomeDocumentIDAcc_ReceivedCheque", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", AccReceivedChequeId));
                    cmd.Parameters.Add(new SqlParameter("@IncomeDocumentID", incomeDocumentId));
                    // date must not be null: this check runs before the try, so a null throws
                    // NullReferenceException to the caller. An empty string is sent as SQL NULL,
                    // and any other text is passed unchanged for the procedure to interpret.
                    if (date.Equals(""))
                        cmd.Parameters.Add(new SqlParameter("@IncomeDocumentDate", DBNull.Value));
                    else
                        cmd.Parameters.Add(new SqlParameter("@IncomeDocumentDate", date));

                    try
                    {
                        sqlCon.Open();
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

        internal static DataView searchDateFilter(string az, string ta)
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ReceivedChequeWithDate", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        cmd.Parameters.AddWithValue("@StartDate", az);
                        cmd.Parameters.AddWithValue("@EndDate", ta);

                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ReceivedChequeWithDate");
                        DV = new DataView(ds.Tables["SelectAcc_ReceivedChequeWithDate"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return DV;
        }

        /// <summary>
        /// Runs UpdateAccountNumberAcc_PaymentCheque with the cheque id and the account id.
        /// Returns true when no exception occurs.
        /// </summary>
        internal static bool UpdateAccountNumberAcc_PaymentCheque(string chequeID, string accountId)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAccountNumberAcc_PaymentCheque", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", chequeID));
                    cmd.Parameters.Add(new SqlParameter("@AccountID", accountId));



                    // As with the other writers, false tells the caller only that an exception was
                    // logged; no detail is passed back.
                    try
                    {
                        sqlCon.Open();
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
