/*
 * Stores and loads tax direct payment documents and fetches the taxes a payment document can
 * cover, all through stored procedures. Add, update and delete pass the fields of a
 * TaxDirectPaymentDoc, or only its payment number, as named parameters and return a bool; they log
 * SQL errors and show messages for a few error numbers. GetTaxDirectPaymentDoc maps result rows
 * into TaxDirectPaymentDoc objects, and GetNextId proposes the next payment number from the
 * current maximum. Four lookup methods return taxes by year and by either participation number or
 * national code as DataViews, optionally narrowed to one tax definition code.
 */
using ECP;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using TabStripApp.Classes;

namespace TabStripApp
{
    class TaxDirectPaymentDocManagment
    {
        /// <summary>
        /// افزودن پرداخت
        /// </summary>
        /// <param name="dpd">اشتراکی که میخواهید پرداخت او را اضافه کنید</param>
        /// <returns>نوع عملیات</returns>
        public static bool AddTaxDirectPaymentDoc(TaxDirectPaymentDoc dpd)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddTaxDirectPaymentDoc", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Parameters are matched by name, so their order here does not matter. A
                    // property that is null is treated as not supplied, which is one way to reach
                    // error 201 below.
                    cmd.Parameters.Add(new SqlParameter("@PaymentNum", dpd.PaymentNum));
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", dpd.ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@Amount", dpd.Amount));
                    cmd.Parameters.Add(new SqlParameter("@PayDate", dpd.PayDate));
                    cmd.Parameters.Add(new SqlParameter("@PayerName", dpd.PayerName));
                    cmd.Parameters.Add(new SqlParameter("@ReceiverName", dpd.ReceiverName));
                    cmd.Parameters.Add(new SqlParameter("@Year", dpd.Year));
                    cmd.Parameters.Add(new SqlParameter("@Description", dpd.Description));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", dpd.TaxDefinitionCode));
                    try
                    {
                        cn.Open();
                        // The row count from ExecuteNonQuery is ignored; success means only that
                        // no exception was raised.
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException exp)
                    {
                        // Only SqlException is caught; other exception types reach the caller.
                        int ErrNum = exp.Number;

                        LogException.Write(exp.Message);

                        switch (ErrNum)
                        {
                            case 6522:// عدم اعتبار تاریخ
                                PersianMessageBox.Show("تاریخ را با فرمت صحیح وارد نمایید، مانند 1300/01/01");
                                break;
                            // Error 547 is shown as a participation number that does not exist,
                            // and 201 as no tax being selected. Numbers not listed are only
                            // logged, and every SQL error returns false.
                            case 547:
                                PersianMessageBox.Show("اشتراکی با این شماره وجود ندارد");
                                break;
                            case 201:
                                PersianMessageBox.Show("عوارضی انتخاب نشده است");
                                break;
                        }

                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// بروز رسانی پرداخت
        /// </summary>
        /// <param name="dpd">اشتراکی که روزآمد میشود</param>
        /// <returns>نوع عملیات</returns>
        public static bool UpdateTaxDirectPaymentDoc(TaxDirectPaymentDoc dpd)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateTaxDirectPaymentDoc", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // PaymentNum is sent alongside the other eight fields; the C# side does not
                    // check that the document exists before the call.
                    cmd.Parameters.Add(new SqlParameter("@PaymentNum", dpd.PaymentNum));
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", dpd.ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@Amount", dpd.Amount));
                    cmd.Parameters.Add(new SqlParameter("@PayDate", dpd.PayDate));
                    cmd.Parameters.Add(new SqlParameter("@PayerName", dpd.PayerName));
                    cmd.Parameters.Add(new SqlParameter("@ReceiverName", dpd.ReceiverName));
                    cmd.Parameters.Add(new SqlParameter("@Year", dpd.Year));
                    cmd.Parameters.Add(new SqlParameter("@Description", dpd.Description));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", dpd.TaxDefinitionCode));


                    try
                    {
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException exp)
                    {
                        // Only 547 gets a message here; the date and missing-parameter cases
                        // handled in AddTaxDirectPaymentDoc are only logged.
                        int ErrNum = exp.Number;

                        LogException.Write(exp.Message);

                        switch (ErrNum)
                        {
                            case 547:
                                PersianMessageBox.Show("اشتراکی با این شماره وجود ندارد");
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
        /// حذف پرداخت
        /// </summary>
        /// <param name="PayNum">عوارضی که میخواهید حذف شود</param>
        /// <returns>نوع عملیات</returns>
        public static bool DeleteTaxDirectPaymentDoc( string PayNum)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteTaxDirectPaymentDoc", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Deletion is keyed on the payment number alone; every exception type is
                    // caught and logged without showing a message.
                    cmd.Parameters.Add(new SqlParameter("@PaymentNum", PayNum));

                    try
                    {
                        cn.Open();

                        // A payment number that matches nothing still returns true, as long as the
                        // procedure raises no error.
                        cmd.ExecuteNonQuery();
                        return true;
                    }

                    catch (Exception exp)
                    {
                        LogException.Write(exp.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// دریافت اسناد پرداخت
        /// </summary>
        /// <param name="PayNum">شماره سند</param>
        /// <returns>اسناد پرداخت</returns>
        public static List<TaxDirectPaymentDoc> GetTaxDirectPaymentDoc(string PayNum)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxDirectPaymentDoc", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // AddWithValue infers the SQL type from the string value.
                    cmd.Parameters.AddWithValue("@PaymentNum", PayNum);
                    cn.Open();

                    List<TaxDirectPaymentDoc> retlist = new List<TaxDirectPaymentDoc>();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // ParticipationNum and Amount go through Convert, so any numeric
                            // column type that fits int or long works. The other fields are cast
                            // directly, and a NULL in any of them throws InvalidCastException. The
                            // constructor's argument order differs from the order of the
                            // parameters used when saving.
                            TaxDirectPaymentDoc dpd = new TaxDirectPaymentDoc((string)dr["PaymentNum"], Convert.ToInt32(dr["ParticipationNum"]), (string)dr["TaxDefinitionCode"],
                                                                                 Convert.ToInt64(dr["Amount"]), (string)dr["PayDate"], (string)dr["PayerName"], (string)dr["ReceiverName"],
                                                                                (string)dr["Year"], (string)dr["Description"]);
                            retlist.Add(dpd);
                        }
                        cn.Close();
                    }
                    // An unknown payment number yields an empty list.
                    return retlist;
                }
            }
        }

        /// <summary>
        /// گرفتن آخرین ایدی ایجاد شده
        /// </summary>
        /// <returns>آخرین ایدی ایجاد شده</returns>
        public static string GetNextId()
        {
            // The result is loaded by Da.Fill, and each failure stage shows its own message
            // without stopping the method.
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlDataAdapter Da = new SqlDataAdapter();
            SqlCommand Sc = new SqlCommand("GetMaxPaymentNum", Cnn);
            Sc.CommandType = CommandType.StoredProcedure;
            try
            {
                Cnn.Open();
            }
            catch
            {
                PersianMessageBox.Show("ارتباط با بانک اطلاعاتی برقرار نیست");
            }
            try
            {
                Sc.ExecuteNonQuery();
            }
            catch
            {
                PersianMessageBox.Show("خطایی رخ داده است");
            }
            finally
            {
                Cnn.Close();
            }
            // The command is handed to the adapter after the connection was closed above; Fill
            // opens it again only for the duration of the fill.
            Da.SelectCommand = Sc;
            DataTable Dt = new DataTable();
            try
            {
                Da.Fill(Dt);
            }
            catch
            {
                PersianMessageBox.Show("داده ای وجود ندارد");
            }
            // The next number is the first cell plus one, so a maximum of 41 gives "42". An empty
            // table, a NULL or non-numeric cell, or an earlier failure falls into the catch and
            // yields "1".
            long mycode = 0;
            try
            {
                mycode = Convert.ToInt64(Dt.Rows[0][0].ToString());
                mycode++;
            }
            catch (Exception)
            {
                mycode = 1;
            }
            return mycode.ToString(); ;
        }

        /// <summary>
        /// دریافت عوارض یک اشتراکی برای رینگ در صدور سند پرداخت الکترونیکی
        /// </summary>
        /// <param name="year">سال عوارض</param>
        /// <param name="ParticipationNum">شماره اشتراک</param>
        /// <param name="check">صرفا عوارض ثبت شده : چک کردن برای اینکه وضعیت عوارض در حال وصول قرار گیرد</param>
        /// <returns></returns>
        public static DataView GetTaxPaymentDocTax(string year, int ParticipationNum, bool check)
        {
            DataView retVal = null;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxPaymentDocTax", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    // ParticipationNum is sent as an int and check as a bit, both inferred by
                    // AddWithValue from their .NET types.
                    cmd.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                    cmd.Parameters.AddWithValue("@Check", check);
                    // Because the connection is opened before Fill, the adapter leaves it open
                    // afterwards, which is why it is closed explicitly; disposal would close it as
                    // well.
                    cn.Open();

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    // Results land in a table named GetTaxPaymentDocTax, and the returned DataView
                    // wraps it with no filter or sort, so a result set with no rows gives an empty
                    // view.
                    da.Fill(ds, "GetTaxPaymentDocTax");
                    retVal = new DataView(ds.Tables["GetTaxPaymentDocTax"]);
                    // close connection
                    cn.Close();
                    return retVal;
                }
            }
        }


        /// <summary>
        /// Follows the same flow as the participation-number overload but is keyed on a national
        /// code string; it fills the same table name, so callers can read either result the same
        /// way.
        /// </summary>
        public static DataView GetTaxPaymentDocTaxByNationalCode(string year , string NationalCode , bool check){
            DataView retVal = null;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxPaymentDocTaxByNationalCode", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@NationalCode", NationalCode);
                    cmd.Parameters.AddWithValue("@Check", check);
                    cn.Open();

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    da.Fill(ds, "GetTaxPaymentDocTax");
                    retVal = new DataView(ds.Tables["GetTaxPaymentDocTax"]);
                    // close connection
                    cn.Close();
                    return retVal;
                }
            }
        }

        /// <summary>
        /// دریافت عوارض یک اشتراک خاص برای رینگ در صدور سند پرداخت الکترونیکی
        /// </summary>
        /// <param name="year">سال عوارض</param>
        /// <param name="ParticipationNum">شماره اشتراک</param>
        /// <param name="TaxDefinitionCode">کد تعریف عوارض</param>
        /// <param name="check">صرفا عوارض ثبت شده : چک کردن برای اینکه وضعیت عوارض در حال وصول قرار گیرد</param>
        /// <returns></returns>
        public static DataView GetTaxPaymentDocTax(string year, int ParticipationNum, string TaxDefinitionCode, bool check)
        {
            DataView retVal = null;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxPaymentDocTaxAndTaxDefinitionCode", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@Check", check);
                    cmd.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                    // The tax definition code uses an explicit SqlParameter while the others use
                    // AddWithValue; all are sent by name, so mixing the two styles does not affect
                    // matching.
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                    cn.Open();

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    da.Fill(ds, "GetTaxPaymentDocTax");
                    retVal = new DataView(ds.Tables["GetTaxPaymentDocTax"]);
                    // close connection
                    cn.Close();
                    return retVal;
                }
            }
        }


        /// <summary>
        /// This is the national-code variant narrowed to one tax definition code; it calls its own
        /// procedure, GetTaxPaymentDocTaxByNationalCode2, and fills the same table name as the
        /// other lookups.
        /// </summary>
        public static DataView GetTaxPaymentDocTaxByNationalCode(string year , string NationaCode , string TaxDefinitionCode, bool check)
        {
            DataView retVal = null;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxPaymentDocTaxByNationalCode2", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@Check", check);
                    cmd.Parameters.AddWithValue("@NationalCode", NationaCode);
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                    cn.Open();

                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    da.Fill(ds, "GetTaxPaymentDocTax");
                    retVal = new DataView(ds.Tables["GetTaxPaymentDocTax"]);
                    // close connection
                    cn.Close();
                    return retVal;
                }
            }
        }
    }
}
