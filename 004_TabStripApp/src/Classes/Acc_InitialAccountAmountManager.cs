/*
 * Holds an account's opening balance for a year, and stores, updates, deletes and looks up such
 * balances through SQL Server stored procedures. Each call opens its own connection from
 * MyAppConfig.getConnectionString(). Acc_InitialAccountAmount is a read-only carrier whose
 * constructor fixes all four values, and the manager copies its properties into same-named
 * procedure parameters. Several lookups read the year from Form1.CurrentYear.Year instead of
 * taking it as an argument, so that static value has to be set before they are called. Most
 * methods log failures through LogException.Write and return false, null or -1, while
 * SelectAsYearAcc_InitialAccountAmount lets exceptions propagate.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    /// <summary>
    /// The fields are set once in the constructor and exposed only through getters, so a changed
    /// balance needs a new instance.
    /// </summary>
    class Acc_InitialAccountAmount
    {
        private string _id;
        private string _accountId;
        /// <summary>
        /// Opening balance is held as a long, which SqlParameter sends as a bigint value.
        /// </summary>
        private long initialAmount;
        private string _year;
        public string Id { get { return _id; } }
        /// <summary>
        /// شماره  حساب
        /// </summary>
        public string AccountId { get { return _accountId; } }
        public long InitialAmount { get { return initialAmount; } }
        public string Year { get { return _year; } }
        /// <summary>
        /// Arguments are in the order id, account, balance, year: the second is stored as AccountId
        /// and the third as InitialAmount.
        /// </summary>
        public Acc_InitialAccountAmount(string id,string  AccountId , long initialBalance,string Year)
        {
            _id = id;
            initialAmount = initialBalance;
            _accountId = AccountId;
            _year=Year;
        }
       
    }
    class Acc_InitialAccountAmountManager
    {
        /// <summary>
        /// درج موجودی اولیه
        /// </summary>
        /// <param name="acc_initial"></param>
        /// <returns></returns>
        public static bool InsertAcc_InitialAccountAmount(Acc_InitialAccountAmount acc_initial)
        {
            // The Id is supplied by the caller rather than generated here. Returns true when the
            // procedure runs without throwing, and false after logging otherwise.
            using (SqlConnection conn = new SqlConnection(
                                MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("InsertAcc_InitialAccountAmount", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", acc_initial.Id));
                    cmd.Parameters.Add(new SqlParameter("@AccountID", acc_initial.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@InitialAmount", acc_initial.InitialAmount));
                    cmd.Parameters.Add(new SqlParameter("@Year", acc_initial.Year));
                    try
                    {
                        conn.Open();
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
        /// True only when the current-year lookup by account number returns at least one row. A
        /// query failure is logged and also reported as false, so it cannot be told apart from no
        /// balance existing.
        /// </summary>
        internal static bool ExistAcc_InitialAccountAmountWithAccounts(string accountNumber)
        {
            try
            {
                DataView dataview = null;
                using (SqlConnection conn = new SqlConnection(
                                            MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("SelecAcc_InitialAccountAmountWithAccountsNumber", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // The same procedure is called by
                        // SelectAcc_InitialAccountAmountWithAccountsNumber with an account number.
                        cmd.Parameters.AddWithValue("@AccountsNumber", accountNumber);
                        // The year comes from shared static state, so the answer depends on which
                        // year Form1 holds at the time of the call.
                        cmd.Parameters.AddWithValue("@year", Form1.CurrentYear.Year);
                        conn.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelecAcc_InitialAccountAmountWithAccountsNumber");
                        dataview = new DataView(ds.Tables["SelecAcc_InitialAccountAmountWithAccountsNumber"]);
                        if (dataview.Count > 0)
                            return true;
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// به روزرسانی موجودی اولیه
        /// </summary>
        /// <param name="acc_initial"></param>
        /// <returns></returns>
        public static bool UpdateAcc_InitialAccountAmount(Acc_InitialAccountAmount acc_initial)
        {
            // Overwrites the balance identified by Id with all four values. True means only that
            // no exception occurred, not that a row was found.
            using (SqlConnection conn = new SqlConnection(
                                 MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_InitialAccountAmount", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", acc_initial.Id));
                    cmd.Parameters.Add(new SqlParameter("@AccountID", acc_initial.AccountId));
                    cmd.Parameters.Add(new SqlParameter("@InitialAmount", acc_initial.InitialAmount));
                    cmd.Parameters.Add(new SqlParameter("@Year", acc_initial.Year));
                    try
                    {
                        conn.Open();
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
        /// حذف موجودی اولیه
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static bool DeleteAcc_InitialAccountAmount(string Id)
        {
            // Deletes by Id alone; as with the other writes, an Id that matches nothing still
            // returns true unless the procedure raises an error.
            using (SqlConnection conn = new SqlConnection(
                                MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteAcc_InitialAccountAmount", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", Id));
                    try
                    {
                        conn.Open();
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
        /// Lists balances for an explicit year. There is no try/catch, so SQL errors reach the
        /// caller.
        /// </summary>
        public static DataView SelectAsYearAcc_InitialAccountAmount(int year)
        {
            DataView dataview = null;
            using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAsYearAcc_InitialAccountAmount", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    conn.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "SelectAsYearAcc_InitialAccountAmount");
                    dataview = new DataView(ds.Tables["SelectAsYearAcc_InitialAccountAmount"]);
                }
            }
            return dataview;
        }
        /// <summary>
        /// Same scheme as the income document count: the result is the largest Id parsed as int,
        /// for example Ids "2" and "11" give 11. It returns 0 for no rows, and -1 after logging
        /// when the query, the string read of Id, or the parse fails.
        /// </summary>
        public static int CountAcc_InitialAccountAmount()
        {
            DataView dataview = null;
            using (SqlConnection conn = new SqlConnection(
                                MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("CountAcc_InitialAccountAmount", conn))
                {
                    try
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        conn.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "CountAcc_InitialAccountAmount");
                        dataview = new DataView(ds.Tables["CountAcc_InitialAccountAmount"]);
                        if (dataview.Count == 0)
                            return 0;
                        int max = dataview.Table.AsEnumerable().Select(r => r.Field<string>("Id")).ToList<string>().Max<string>(c => int.Parse(c));
                        return max;
                    }
                    catch(Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Looks up balances by account Id for Form1.CurrentYear.Year and returns the view, or null
        /// after logging on failure. The view is returned from inside the using blocks, which still
        /// dispose the command and connection.
        /// </summary>
        internal static DataView SelectAcc_InitialAccountAmountWithAccounts(string accountid)
        {
            try
            {
            DataView dataview = null;
            using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelecAcc_InitialAccountAmountWithAccounts", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@AccountsId", accountid);
                    cmd.Parameters.AddWithValue("@year", Form1.CurrentYear.Year);
                    conn.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "SelecAcc_InitialAccountAmountWithAccounts");
                    dataview = new DataView(ds.Tables["SelecAcc_InitialAccountAmountWithAccounts"]);
                    return dataview;
                }
            }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }
        internal static DataView SelectAcc_InitialAccountAmountWithAccountsNumber(string accountnumber)
        {
            try
            {
                DataView dataview = null;
                using (SqlConnection conn = new SqlConnection(
                                   MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("SelecAcc_InitialAccountAmountWithAccountsNumber", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@AccountsNumber", accountnumber);
                        cmd.Parameters.AddWithValue("@year", Form1.CurrentYear.Year);
                        conn.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelecAcc_InitialAccountAmountWithAccountsNumber");
                        dataview = new DataView(ds.Tables["SelecAcc_InitialAccountAmountWithAccountsNumber"]);
                        return dataview;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Unlike the two lookups above, the year is an argument rather than
        /// Form1.CurrentYear.Year, so balances for any year can be read. Returns null on failure
        /// after logging.
        /// </summary>
        internal static DataView GetAcc_InitialAccountWithAccountsIDEndYear(string accountid,int year)
        {
            try
            {
                DataView dataview = null;
                using (SqlConnection conn = new SqlConnection(
                                   MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("SelectAcc_InitialAccountWithAccountsIDEndYear", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@accountid", accountid);
                        cmd.Parameters.AddWithValue("@year", year);
                        conn.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelectAcc_InitialAccountWithAccountsIDEndYear");
                        dataview = new DataView(ds.Tables["SelectAcc_InitialAccountWithAccountsIDEndYear"]);
                        return dataview;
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
