/*
 * Reads and writes bank account records through stored procedures, one static method per
 * operation. Each method opens its own connection from MyAppConfig.getConnectionString(), passes
 * AccountId fields as named parameters, and disposes the connection and command when it returns.
 * The write methods report success as a bool, logging database errors through LogException and
 * showing a message for selected SQL error numbers. The read methods let exceptions reach the
 * caller and build a new AccountId from each row.
 */
using ECP;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TabStripApp.Classes;

namespace TabStripApp
{
    class AccountIdManagment
    {

        /// <summary>
        /// افزودن بانک
        /// </summary>
        /// <param name="ai">بانک مورد نظر</param>
        /// <returns>نوع عملیات</returns>
        public static bool AddBankAccount(AccountId ai)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddBankAccount", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Parameters are matched by name to the procedure's declared parameters, and a
                    // property that is null is treated as not supplied rather than as a database
                    // NULL.
                    cmd.Parameters.Add(new SqlParameter("@Id", ai.Id));
                    cmd.Parameters.Add(new SqlParameter("@BankName", ai.BankName));
                    cmd.Parameters.Add(new SqlParameter("@AccountNumber", ai.AccountNumber));
                    try
                    {
                        cn.Open();

                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException exp)
                    {
                        // Only SqlException is caught; any other exception from Open or
                        // ExecuteNonQuery propagates to the caller instead of producing false.
                        int ErrNum = exp.Number;

                        LogException.Write(exp.Message);

                        switch (ErrNum)
                        {
                            // Error 2627 gets a user message about a bank with this number already
                            // existing; every other SQL error is only logged, and both paths
                            // return false.
                            case 2627:
                                PersianMessageBox.Show("بانک با این شماره وجود دارد");
                                break;
                            default:
                                break;
                        }
                        return false;
                    }
                }
            }            
        }

        /// <summary>
        /// بروز رسانی بانک
        /// </summary>
        /// <param name="ai">بانک مورد نظر</param>
        /// <returns>نوع عملیات</returns>
        public static bool UpdateBankAccount(AccountId ai)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateBankAccount", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", ai.Id));
                    cmd.Parameters.Add(new SqlParameter("@BankName", ai.BankName));
                    cmd.Parameters.Add(new SqlParameter("@AccountNumber", ai.AccountNumber));

                    try
                    {
                        cn.Open();

                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exp)
                    {
                        // Unlike AddBankAccount, this catches every exception type and shows no
                        // message, so the caller sees only false and the log entry.
                        LogException.Write(exp.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// حذف بانک
        /// </summary>
        /// <param name="Id">ایدی بانک</param>
        /// <returns>نوع عملیات</returns>
        public static bool DeleteBankAccount(string Id)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteBankAccount", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
               
                    cmd.Parameters.Add(new SqlParameter("@Id", Id));
       
                    try
                    {
                        cn.Open();

                        cmd.ExecuteNonQuery();
                        return true;
                    }

                    catch (SqlException exp)
                    {
                        LogException.Write(exp.Message);
                        // Error 547 gets a message that the bank is used elsewhere and cannot be
                        // deleted; other SQL errors are only logged.
                        if (exp.Number == 547)
                            PersianMessageBox.Show("شما قادر به حذف نمی باشید.این بانک در جای دیگر مورد استفاده قرار گرفته است");
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// دریافت لیست بانک ها
        /// </summary>
        public static List<AccountId> GetBankAccounts()
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetAccountId", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // There is no try block here, so a failed open or read throws to the caller
                    // rather than returning an empty list.
                    cn.Open();
                    // A result set with no rows yields an empty list, not null.
                    List<AccountId> retlist = new List<AccountId>();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // The direct string casts mean a NULL in any of the three columns
                            // throws InvalidCastException and fails the whole call.
                            AccountId ai = new AccountId((string)dr["Id"], (string)dr["BankName"], (string)dr["AccountNumber"]);
                            retlist.Add(ai);
                        }
                    }
                    return retlist;
                }    
            }
        }

        /// <summary>
        /// دریافت بانک با Id
        /// </summary>
        /// <param name="AccountId">ایدی بانک</param>
        /// <returns>یک بانک با مشخصات داده شده</returns>
        public static AccountId GetBankAccount(string AccountId)
        {
            AccountId ai = null;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBankAccount", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", AccountId));

                    cn.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first row is used because the method returns from inside the
                        // loop; any further rows for the same id are ignored.
                        while (dr.Read())
                        {
                            ai = new AccountId((string)dr["Id"], (string)dr["BankName"], (string)dr["AccountNumber"]);
                            return ai;
                        }
                    }
                    // Reached only when no row came back, so an unknown id gives null.
                    return ai;
                }
            }
        }

    }
}
