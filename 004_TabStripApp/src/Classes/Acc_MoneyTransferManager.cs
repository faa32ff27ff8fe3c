/*
 * Runs money transfer operations through SQL Server stored procedures, each call opening and
 * closing its own connection from MyAppConfig.getConnectionString(). Reads return DataViews over
 * disconnected DataSets, and writes return bool. GetAccountBalance returns a Tuple whose first
 * item says whether the second is a real balance. Both GetAccountBalance and the parameterless
 * SelectAllAcc_MoneyTransfers take the year from Form1.CurrentYear.Year, which must parse as an
 * int. Before computing a balance, GetAccountBalance looks up the account through
 * Acc_AccountsManager and checks Acc_InitialAccountAmountManager, offering to open the initial
 * amount form if no initial amount exists.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace TabStripApp.Classes
{
    class Acc_MoneyTransferManager
    {
        /// <summary>
        /// برگرداندن انتقال وجه وقتی تاریخ ها به هم نزدیک باشند و سال مشخص نباشد
        /// </summary>
        /// <param name="az"></param>
        /// <param name="ta"></param>
        internal static DataView searchDateFilter(string az, string ta, string year="")
        {
            DataView dv = null; //for datagridview
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_MoneyTransfersWithDate", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                    // Parameter setup sits inside the try, so a non-numeric year, a failed
                    // connection or a failed fill is logged and the method returns null instead of
                    // throwing.
                    try
                    {
                        cmd.Parameters.AddWithValue("@StartDate", az);
                        cmd.Parameters.AddWithValue("@EndDate", ta);
                        // An empty year is sent as DBNull.Value, a database NULL. Any other value
                        // must parse as an int, so "12" becomes 12.
                        if (year == "")
                        {
                            cmd.Parameters.AddWithValue("@Year", DBNull.Value);
                        }
                        else
                        {
                            cmd.Parameters.AddWithValue("@Year", int.Parse(year));
                        }
                       
                         
                        cn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_MoneyTransfersWithDate");
                        dv = new DataView(ds.Tables["SelectAcc_MoneyTransfersWithDate"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
               
                }
                
            }
            return dv;
        }
        /// <summary>
        /// برگرداندن مانده حساب 
        /// </summary>
        public static Tuple<bool, long> GetAccountBalance(string id)
        {

            try
            {
                // Takes the fourth column of the first row of the account lookup as the key for
                // the initial amount check. An unknown id leaves no row, so Rows[0] throws and the
                // catch returns (false, 0).
                string accountNumber = Acc_AccountsManager.SelectAcc_Accounts(id).Table.Rows[0][3].ToString();
                if (!Acc_InitialAccountAmountManager.ExistAcc_InitialAccountAmountWithAccounts(accountNumber))
                {
                    // Yes opens the initial amount form modally and then goes on to query the
                    // balance whether or not anything was saved there. No ends the call with
                    // (false, 0).
                    if (ECP.PersianMessageBox.Show("برای این حساب ، تنظیمات ابتدای دوره انجام نشده است، مایل به ثبت موجودی اولیه هستید؟", "اخطار", ECP.PersianMessageBox.Buttons.YesNo, ECP.PersianMessageBox.Icon.WARNING, ECP.PersianMessageBox.DefaultButton.Button1, false) == DialogResult.Yes)
                    {
                        Hesabdari.Acc_InitialAccountAmount frm = new Hesabdari.Acc_InitialAccountAmount();
                        frm.ShowDialog();
                    }
                    else
                        return Tuple.Create(false, (long)0);
                }
                using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("CountAllAmountAcc_Accounts", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@AccAccountId", id));
                        // The current application year is parsed here. A non-numeric value is
                        // caught below and returned as (false, 0).
                        cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(Form1.CurrentYear.Year)));
                        cn.Open();

                        SqlDataReader dr = cmd.ExecuteReader();
                        // Only the first row is read. FinalAmount is turned into text and parsed
                        // as a long, so "250000" gives (true, 250000) and "-500" gives (true,
                        // -500). A NULL becomes an empty string, which long.Parse rejects, so the
                        // catch returns (false, 0).
                        if (dr.Read())
                        {
                            string finalAmount = dr["FinalAmount"].ToString();
                            return Tuple.Create(true, long.Parse(finalAmount));
                        }
                    }
                }
                
                // Reached when the procedure returns no rows. False here means no balance was
                // found, not that the balance is zero.
                return Tuple.Create(false, (long)0);
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return Tuple.Create(false, (long)0);
            }
        }
        /// <summary>
        /// درج انتقال وجه جدید در بانک اطلاعاتی
        /// </summary>
        /// <param name="moneytransfer"></param>
        /// <returns></returns>
        public static bool InsertAcc_MoneyTransfer(Acc_MoneyTransfer moneytransfer)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("InsertAcc_MoneyTransfer", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", moneytransfer.Id));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", moneytransfer.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@OriginId", moneytransfer.OriginId));
                    cmd.Parameters.Add(new SqlParameter("@Amount", moneytransfer.Amount));
                    cmd.Parameters.Add(new SqlParameter("@Date", moneytransfer.Date));
                    cmd.Parameters.Add(new SqlParameter("@Description", moneytransfer.Description));
                    // Year is parsed while the parameters are built, before the try, so a
                    // non-numeric Year throws to the caller instead of returning false. Failures
                    // while opening or executing are logged and return false.
                    cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(moneytransfer.Year)));
                   
                    
                try
                {
                    cn.Open();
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
        /// پاک کردن انتقال وجه با کد مورد پذیرش
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public static bool DeleteAcc_MoneyTransfer(string Id)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteAcc_MoneyTransfer", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Id",Id));
                
                // Any failure while opening or executing is logged and reported as false. Unlike
                // the category delete, no error number is inspected here.
                try
                {
                    cn.Open();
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
        /// گرفتن تمام اطلاعات جدول انتقال وجه
        /// </summary>
        public static DataView SelectAllAcc_MoneyTransfers()
        {
            // Lists only the transfers of the current application year. Like the overload that
            // takes the year directly, it has no try, so database and parse errors reach the
            // caller.
            DataView dv = null;
             using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
             {
                 using (SqlCommand cmd = new SqlCommand("SelectAllAcc_MoneyTransfers", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(Form1.CurrentYear.Year)));
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "SelectAllAcc_MoneyTransfers");
                dv = new DataView(ds.Tables["SelectAllAcc_MoneyTransfers"]);
            }
                 
             }
            return dv;
        }

        /// <summary>
        /// گرفتن تمام اطلاعات جدول انتقال وجه بر اساس سال
        /// </summary>
        public static DataView SelectAllAcc_MoneyTransfers(int year)
        {
            DataView dv = null; //for datagridview
             using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
             {
                 using (SqlCommand cmd = new SqlCommand("SelectAllAcc_MoneyTransfers", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Year",year));
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "SelectAllAcc_MoneyTransfers");
                dv = new DataView(ds.Tables["SelectAllAcc_MoneyTransfers"]);
            }
                 
             }
            return dv;
        }
        



        /// <summary>
        /// شماره گذاری سند بصورت اتوماتیک
        /// </summary>
        /// <returns></returns>
       public static int CountAllAcc_MoneyTransfers()
       {
           // Asks its own procedure for rows and returns the largest Id parsed as an int, so Ids
           // "9" and "11" give 11. It returns 0 when no rows come back. A null or non-numeric Id
           // throws, since nothing is caught here.
           DataView dv = null; //for datagridview
           using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
           {
               using (SqlCommand cmd = new SqlCommand("CountAllAcc_MoneyTransfers", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "CountAllAcc_MoneyTransfers");
                dv = new DataView(ds.Tables["CountAllAcc_MoneyTransfers"]);
                if (dv.Count == 0) return 0;
                else
                {
                    return (from r in dv.Table.AsEnumerable()
                            select r.Field<string>("Id")).ToList().Select(c => int.Parse(c)).Max();
                }
            }
               
           }
        }
    }
}
