/*
 * Reads and writes expense document rows through named SQL Server stored procedures, each method
 * opening its own connection from MyAppConfig.getConnectionString() and disposing it before
 * returning. Read methods fill a fresh DataSet with a SqlDataAdapter and return a DataView over
 * the single named table, so callers get disconnected data. Insert, update and delete take an
 * Acc_ExpenseDocument or an Id and report success as a flag, writing exception messages to
 * LogException instead of throwing. The two search methods also catch and log, returning null on
 * failure, while the plain select and count methods let exceptions reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace TabStripApp.Classes
{
   internal class Acc_ExpenseDocumentManager
    {
        public static DataView SelectAllAcc_ExpenseDocuments()
        {
            DataView temp = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAllAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    #region Parameters

                    cmd.Parameters.Add(new SqlParameter("@Year", DBNull.Value));
                    #endregion
                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // The table name given to Fill must match the key used on the next line,
                    // otherwise ds.Tables returns null and the DataView constructor fails.
                    da.Fill(ds, "SelectAllAcc_ExpenseDocuments");
                    temp = new DataView(ds.Tables["SelectAllAcc_ExpenseDocuments"]);
                }
            }
            return temp;
        }

        public static DataView SelectAllAcc_ExpenseDocuments(int year)
        {
            DataView temp = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAllAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    #region Parameters

                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    #endregion
                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "SelectAllAcc_ExpenseDocuments");
                    temp = new DataView(ds.Tables["SelectAllAcc_ExpenseDocuments"]);
                }
            }
            return temp;
        }

        internal static DataView SelectAcc_ExpenseDocuments(string acc_ExpenseDocumentID)
        {
            DataView temp = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    #region Parameters

                    cmd.Parameters.AddWithValue("@Id", acc_ExpenseDocumentID);

                    #endregion
                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "SelectAcc_ExpenseDocuments");
                    temp = new DataView(ds.Tables["SelectAcc_ExpenseDocuments"]);
                }
            }
            return temp;
        }

        /// <summary>
        /// Returns the largest Id in the procedure's result, parsed as an integer, not a row count.
        /// Example: Ids "3", "12" and "7" give 12, because the comparison is numeric, not by
        /// string. A null or non-numeric Id makes int.Parse throw, and nothing here catches it.
        /// </summary>
        public static int CountAllAcc_ExpenseDocuments()
        {
            DataView temp = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("CountAllAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "CountAllAcc_ExpenseDocuments");
                    temp = new DataView(ds.Tables["CountAllAcc_ExpenseDocuments"]);

                    // An empty result must return early because Max on an empty sequence throws
                    // InvalidOperationException.
                    if (temp.Count == 0)
                        return 0;
                    else
                    {
                        return temp.Table.AsEnumerable().Select(r => r.Field<string>("Id")).ToList().Max(c => int.Parse(c));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the document and returns (true, new Id) when the procedure yields a row, or
        /// (false, "") when it yields no row or any exception is caught and logged.
        /// </summary>
        public static Tuple<bool, string> InsertAcc_ExpenseDocuments(Acc_ExpenseDocument temp)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("InsertAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    #region Parameters
                    cmd.Parameters.Add(new SqlParameter("@Id", temp.Id));
                    cmd.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                    cmd.Parameters.Add(new SqlParameter("@AccMainCatId", temp.AccMainCatId));
                    cmd.Parameters.Add(new SqlParameter("@AccSubCatId", temp.AccSubCatId));
                    cmd.Parameters.Add(new SqlParameter("@AccountingCode", temp.AccountingCode));
                    cmd.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                    cmd.Parameters.Add(new SqlParameter("@Date", temp.Date));
                    cmd.Parameters.Add(new SqlParameter("@CurrentDate", temp.CurrentDate));
                    cmd.Parameters.Add(new SqlParameter("@Description", temp.Description));
                    // Year is a string on the document and is parsed here, before the try block,
                    // so a non-numeric Year throws FormatException to the caller instead of being
                    // logged.
                    cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(temp.Year)));
                    #endregion

                    try
                    {
                        cnn.Open();
                        SqlDataReader dr = cmd.ExecuteReader();
                        // Success depends on the procedure returning at least one row with an Id
                        // column; only the first row is read.
                        if (dr.Read())
                        {
                            string accExpenseDocId = dr["Id"].ToString();
                            return new Tuple<bool, string>(true, accExpenseDocId);
                        }
                        else
                            return new Tuple<bool, string>(false, "");
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged; the stack trace and exception type are
                        // dropped.
                        LogException.Write(ex.Message);
                        return new Tuple<bool, string>(false, "");
                    }
                }
            }
        }

        /// <summary>
        /// Deletes by Id and returns true whenever the procedure runs without an exception, even if
        /// it removed no rows, because the affected-row count is ignored.
        /// </summary>
        internal static bool DeleteAcc_ExpenseDocuments(string id)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    #region Parameters
                    cmd.Parameters.Add(new SqlParameter("@Id", id));
                    #endregion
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
        /// Updates every field of the document matched by Id; like delete, true means only that no
        /// exception occurred, not that a row changed.
        /// </summary>
        internal static bool UpdateAcc_ExpenseDocuments(Acc_ExpenseDocument temp)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_ExpenseDocuments", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    #region Parameters
                    cmd.Parameters.Add(new SqlParameter("@Id", temp.Id));
                    cmd.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                    cmd.Parameters.Add(new SqlParameter("@AccMainCatId", temp.AccMainCatId));
                    cmd.Parameters.Add(new SqlParameter("@AccSubCatId", temp.AccSubCatId));
                    cmd.Parameters.Add(new SqlParameter("@AccountingCode", temp.AccountingCode));
                    cmd.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                    cmd.Parameters.Add(new SqlParameter("@Date", temp.Date));
                    cmd.Parameters.Add(new SqlParameter("@CurrentDate", temp.CurrentDate));
                    cmd.Parameters.Add(new SqlParameter("@Description", temp.Description));
                    // Parsed before the try block, so a bad Year escapes the method unlogged.
                    cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(temp.Year)));
                    #endregion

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

        internal static DataView searchDateFilter(string az, string ta,string year="")
        {
            DataView temp = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ExpenseDocumentsWithDate", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        #region Parameters 
                        cmd.Parameters.AddWithValue("@StartDate", az);
                        cmd.Parameters.AddWithValue("@EndDate", ta);
                        // A null year matches neither test and reaches int.Parse, which throws;
                        // the catch below then logs it and the method returns null.
                        if (year == "همه" || year=="")
                        {
                            cmd.Parameters.AddWithValue("@Year", DBNull.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@Year", int.Parse(year));
                        }
                        #endregion
                        cnn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ExpenseDocumentsWithDate");
                        temp = new DataView(ds.Tables["SelectAcc_ExpenseDocumentsWithDate"]);
                    }
                    catch (Exception ex)
                    {
                        // When anything fails, temp stays null, so callers must check for null
                        // before using the view.
                        LogException.Write(ex.Message);
                    }
                }
            }
            return temp;
        }
        
        /// <summary>
        /// Filters by date range and optionally by main and sub category; an empty string for
        /// either category becomes DBNull, leaving that filter to the procedure's NULL handling.
        /// </summary>
        internal static DataView SelectDocWithCategory(string az, string ta,string mainCat, string subCat)
        {
            DataView temp = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ExpenseDocumentsWithCategory", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        #region Parameters 
                        cmd.Parameters.AddWithValue("@StartDate", az);
                        cmd.Parameters.AddWithValue("@EndDate", ta);

                        // Only the exact empty string maps to DBNull; whitespace is sent as a real
                        // value.
                        if (mainCat!="")
                        {
                            cmd.Parameters.AddWithValue("@MainCat", mainCat);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@MainCat", DBNull.Value);
                        }

                        if (subCat!="")
                        {
                            cmd.Parameters.AddWithValue("@SubCat", subCat);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@SubCat", DBNull.Value);
                        }

                        #endregion
                        cnn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ExpenseDocumentsWithCategory");
                        temp = new DataView(ds.Tables["SelectAcc_ExpenseDocumentsWithCategory"]);
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged and the method returns null rather than an empty
                        // view.
                        LogException.Write(ex.Message);
                    }
                }
            }
            return temp;
        }
    }
}
