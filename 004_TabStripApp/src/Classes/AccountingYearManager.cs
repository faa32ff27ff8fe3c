/*
 * Manages accounting years stored in the database, each call opening its own SqlConnection and
 * running one stored procedure. Reads come in two shapes: the DataView methods fill a disconnected
 * DataSet table named AccountingYears, and the List methods map reader rows to AccountingYear
 * objects through the same four columns. Write methods pass the year string plus a description or
 * a state flag and report success as a bool, logging any exception through LogException. Among the
 * read methods, only GetActiveAccountingYearsList catches errors, and there a connection failure
 * also opens the connection-settings dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;


namespace TabStripApp.Classes
{
    /// <summary>
    /// Holds only static methods and shares no state between them, so each call is independent of
    /// the others.
    /// </summary>
    class AccountingYearManager
    {

        /// <summary>
        /// Add a year of accounting.
        /// </summary>
        /// <param name="year">Syntax: '97 or '92 or '13 or ...</param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static bool AddAccountingYear(string year, string description)
        {
            // The using blocks dispose the command and close the connection on every path,
            // including the return from inside try.
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddAccountingYear", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The year is sent as the string given, in the short form the doc comment
                    // shows, with no format check here.
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@Description", description));
                    try
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        // True means only that no exception was thrown; a procedure that changes
                        // no rows still yields true.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged by message only and turned into false, so the caller
                        // never sees the exception.
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all of the years as a DataView.
        /// </summary>
        /// <returns></returns>
        public static DataView GetAccountingYears()
        {
            DataView tbl = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetAccountingYears", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // SqlDataAdapter.Fill would open and close a closed connection on its own;
                    // opening it first means Fill leaves it open, and the using block closes it.
                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // Loads the result into a table named AccountingYears; the DataView built next
                    // reads that name back, so both strings must match.
                    da.Fill(ds, @"AccountingYears");
                    // The DataView wraps a table held in memory, so it stays usable after the
                    // connection is closed on return.
                    tbl = new DataView(ds.Tables[@"AccountingYears"]);

                }
            }
            // Errors from Open or Fill are not caught here and reach the caller.
            return tbl;
        }
        /// <summary>
        /// Gets all of the years that is marked as active, 
        /// as a DataView.
        /// </summary>
        /// <returns></returns>
        public static DataView GetActiveAccountingYears()
        {
            // Same steps as GetAccountingYears, running GetActiveAccountingYears instead.
            DataView tbl = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetActiveAccountingYears", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, @"AccountingYears");
                    tbl = new DataView(ds.Tables[@"AccountingYears"]);

                }
            }
            return tbl;
        }

        /// <summary>
        /// Gets all of the years that is not closed!
        /// </summary>
        /// <returns>DataView</returns>
        public static DataView GetOpenAccountingYears()
        {
            // Same steps as GetAccountingYears with the GetOpenAccountingYears procedure; this
            // code applies no filter of its own, so the rows are whatever the procedure returns.
            DataView tbl = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetOpenAccountingYears", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cnn.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, @"AccountingYears");
                    tbl = new DataView(ds.Tables[@"AccountingYears"]);

                }
            }
            return tbl;
        }
        /// <summary>
        /// Gets all years as a List of AccuntingYear.
        /// </summary>
        /// <returns></returns>
        public static List<AccountingYear> GetAccountingYearsList()
        {
            // Runs the same procedure as GetAccountingYears but maps rows to objects; an empty
            // result gives an empty list, and errors propagate.
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetAccountingYears", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cnn.Open();

                    List<AccountingYear> yearslist = new List<AccountingYear>();
                    using (SqlDataReader r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // Year and Description are cast straight to string, so a NULL in
                            // either throws InvalidCastException; IsActive and IsClosed go through
                            // Convert.ToBoolean, which accepts a bit or a numeric value such as 0
                            // or 1.
                            AccountingYear year = new AccountingYear
                            (
                                (string)r["Year"],
                                (string)r["Description"],
                                Convert.ToBoolean(r["IsActive"]),
                                Convert.ToBoolean(r["IsClosed"])
                            );

                            yearslist.Add(year);
                        }
                    }
                    return yearslist;
                }
            }
        }
        /// <summary>
        /// Gets all years that is active as a List of AccountingYear.
        /// </summary>
        /// <returns></returns>
        public static List<AccountingYear> GetActiveAccountingYearsList()
        {
            // Unlike the other read methods, this one catches SqlException, so callers can get
            // null instead of an exception and must check for it before using the list.
            try
            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetActiveAccountingYears", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cnn.Open();

                        List<AccountingYear> yearslist = new List<AccountingYear>();
                        using (SqlDataReader r = cmd.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                AccountingYear year = new AccountingYear
                                (
                                    (string)r["Year"],
                                    (string)r["Description"],
                                    Convert.ToBoolean(r["IsActive"]),
                                    Convert.ToBoolean(r["IsClosed"])
                                );

                                yearslist.Add(year);
                            }
                        }
                        // An empty result returns an empty list, so null from this method only
                        // ever means a SqlException was caught; other exception types still
                        // propagate.
                        return yearslist;
                    }
                }
            }
            catch (SqlException sex)
            {
                // Severity class 20 with a message containing network-related is treated as a
                // connection failure: a Persian message asks the user to check the settings, then
                // EditDBConnectionSetting opens as a modal dialog and blocks until it closes.
                if (sex.Class == 20 && sex.Message.Contains("network-related")) // connection error
                {
                    MessageBox.Show(@"درارتباط با پایگاه داده خطایی رخ داده است تنظیمات را بررسی کنید");
                    EditDBConnectionSetting eds = new EditDBConnectionSetting();
                    eds.ShowDialog();
                }

                // Every SqlException is logged and turns into null, whether or not the dialog was
                // shown; the query is not run again after the dialog closes.
                LogException.Write(sex.Message);
                return null;
            }
        }
        /// <summary>
        /// Gets all years that is not closed yet as a List of AccountingYear.
        /// </summary>
        /// <returns></returns>
        public static List<AccountingYear> GetOpenAccountingYearsList()
        {
            // Object counterpart of GetOpenAccountingYears, with the same column mapping and no
            // error handling.
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetOpenAccountingYears", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cnn.Open();

                    List<AccountingYear> yearslist = new List<AccountingYear>();
                    using (SqlDataReader r = cmd.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            AccountingYear year = new AccountingYear
                            (
                                (string)r["Year"],
                                (string)r["Description"],
                                Convert.ToBoolean(r["IsActive"]),
                                Convert.ToBoolean(r["IsClosed"])
                            );

                            yearslist.Add(year);
                        }
                    }
                    return yearslist;
                }
            }
        }

        /// <summary>
        /// Gets an AccountingYear specific by Year Number.
        /// </summary>
        /// <param name="year">Syntax: '97 or '92 or '13 or ...</param>
        /// <returns>AccountingYear</returns>
        public static AccountingYear GetAccountingYear(string year)
        {
            // Stays null when the procedure returns no row.
            AccountingYear y = null;
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetAccountingYear", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cnn.Open();
                    using (SqlDataReader r = cmd.ExecuteReader())
                    {
                        // Each row overwrites y, so if the procedure returned more than one row
                        // the last one wins.
                        while (r.Read())
                        {
                            y = new AccountingYear
                            (
                                (string)r["Year"],
                                (string)r["Description"],
                                Convert.ToBoolean(r["IsActive"]),
                                Convert.ToBoolean(r["IsClosed"])
                            );

                        }

                    }
                    return y;
                }
            }
        }


        /// <summary>
        /// Edit descritption of an AccountingYear.
        /// </summary>
        /// <param name="year">Syntax: '97 or '92 or '13 or ...</param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static bool EditAccountingYear(string year, string description)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("EditAccountingYear", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the year and the new description are sent; the active and closed states
                    // change through UpdateActiveState and UpdateCloseState.
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@Description", description));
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
        /// Remove an AccountingYear.
        /// </summary>
        /// <param name="year">Syntax: '97 or '92 or '13 or ...</param>
        /// <returns></returns>
        public static bool RemoveAccountingYear(string year)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveAccountingYear", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    try
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        // Returns true once the procedure runs, even if no row matched the year;
                        // any database error is logged and becomes false.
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
        /// Update Active-State of an AccountingYear.
        /// </summary>
        /// <param name="year">Syntax: '97 or '92 or '13 or ...</param>
        /// <param name="IsActive">true, as active</param>
        /// <returns></returns>
        public static bool UpdateActiveState(string year, bool IsActive)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateActiveState", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    // Sends the flag as given, so the same method both sets and clears the active
                    // state.
                    cmd.Parameters.Add(new SqlParameter("@IsActive", IsActive));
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
        /// Update Close-State of an AccountingYear.
        /// </summary>
        /// <param name="year">Syntax: '97 or '92 or '13 or ...</param>
        /// <param name="IsClosed">true, as closed</param>
        /// <returns></returns>
        public static bool UpdateCloseState(string year, bool IsClosed)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateCloseState", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    // Passing false sends false, so the same call both sets and clears the closed
                    // state.
                    cmd.Parameters.Add(new SqlParameter("@IsClosed", IsClosed));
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


    }
}
