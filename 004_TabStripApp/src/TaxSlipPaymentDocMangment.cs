/*
 * Wraps SQL Server stored procedures for tax slip payment records: insert, update, delete, lookup
 * by payment number, an existence check by slip number, next-number generation, and filtered
 * DataView queries. Every method is static, opens its own connection from
 * MyAppConfig.getConnectionString() and keeps no shared state, so callers may use them in any
 * order. Write methods report success as a bool and log SqlException messages through
 * Classes.LogException. The two integer probes read a procedure's RETURN value, and the read
 * methods hand back rows either as TaxSlipPaymentDoc objects or as a DataView over a filled table.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace TabStripApp
{
    class TaxSlipPaymentDocMangment
    {
        //insert
        public static bool AddTaxSlipPaymentDoc(TaxSlipPaymentDoc spd)
        {
            // The nested using blocks dispose the command and the connection even when the method
            // returns from inside the try block.
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand com = new SqlCommand("AddTaxSlipPaymentDoc", con))
                {
                    com.CommandType = CommandType.StoredProcedure;
                    // Each parameter name must match one declared by the AddTaxSlipPaymentDoc
                    // procedure, and its SQL type is inferred from the CLR type of the property
                    // value.
                    com.Parameters.Add(new SqlParameter("@PaymentNum", spd.PaymentNum));
                    com.Parameters.Add(new SqlParameter("@ParticipationNum", spd.ParticipationNum));
                    com.Parameters.Add(new SqlParameter("@Amount", spd.Amount));
                    com.Parameters.Add(new SqlParameter("@PayDate", spd.PayDate));
                    com.Parameters.Add(new SqlParameter("@PayerName", spd.PayerName));
                    com.Parameters.Add(new SqlParameter("@SlipNumber", spd.SlipNumber));
                    com.Parameters.Add(new SqlParameter("@AccountId", spd.AccountId));
                    com.Parameters.Add(new SqlParameter("@Year", spd.Year));
                    com.Parameters.Add(new SqlParameter("@Description", spd.Description));
                    com.Parameters.Add(new SqlParameter("@VarizIdentity", spd.VarizIdentity));
                    com.Parameters.Add(new SqlParameter("@TaxDefinitionCode", spd.TaxDefinitionCode));
                    // Only SqlException is caught, so any other exception thrown while opening or
                    // executing reaches the caller.
                    try
                    {
                        con.Open();
                        com.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        int errorcode = ex.Number;
                        Classes.LogException.Write(ex.Message);
                        // The two handled numbers only change what the user sees; 547 is SQL
                        // Server's constraint-conflict error, reported here as no subscription
                        // existing with the given number, and 6522 is reported as a date that must
                        // look like 1300/01/01.
                        switch (errorcode)
                        {
                            case 6522:
                                ECP.PersianMessageBox.Show("تاریخ را با فرمت صحیح وارد نمایید، مانند 1300/01/01",
                                 "", ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.Information,
                                 ECP.PersianMessageBox.DefaultButton.Button1, false, "");
                                break;
                            case 547:
                                ECP.PersianMessageBox.Show("اشتراکی با این شماره وجود ندارد", "",
                                ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.Information,
                                ECP.PersianMessageBox.DefaultButton.Button1, false, "");
                                break;
                            default:
                                break;
                        }
                        // Every SqlException ends here, whether or not a message box was shown, so
                        // the caller only sees false.
                        return false;
                    }

                }
            }
            
        }

        //get VarizIdentity
        public static int GetVarizIdentity(string VarizIdentity)
        {
            SqlConnection DBconnection = null;
            try
            {
                DBconnection = new SqlConnection(MyAppConfig.getConnectionString());
                SqlDataAdapter DBar = new SqlDataAdapter();
                SqlCommand DBcommand = new SqlCommand("GetVarizIdentity", DBconnection);
                DBcommand.CommandType = CommandType.StoredProcedure;
                // A ReturnValue parameter receives the integer from the procedure's RETURN
                // statement, and it is read back after execution through the name given here.
                SqlParameter param = new SqlParameter("ReturnValue", SqlDbType.Int);
                param.Direction = ParameterDirection.ReturnValue;
                DBcommand.Parameters.Add(new SqlParameter("@VarizIdentity", VarizIdentity));
                DBcommand.Parameters.Add(param);
                DBconnection.Open();
                // No rows are read; the only result used is the return value, which is filled in
                // once the command has run.
                DBcommand.ExecuteNonQuery();
                DBconnection.Close();
                // The value goes through ToString and Convert.ToInt32, so a non-numeric or missing
                // value throws and is handled by the catch below.
                return Convert.ToInt32(DBcommand.Parameters["ReturnValue"].Value.ToString());
            }
            catch (Exception ex)
            {
                // Any failure is logged and mapped to 0, so a caller cannot tell a failed call
                // from a procedure that returned 0.
                Classes.LogException.Write(ex.Message);
                return 0;
            }
            finally
            {
                // The null check covers a connection constructor that threw before assignment;
                // closing an already closed connection does nothing.
                DBconnection?.Close();
            }

        }
        //get FishNumber
        public static int GetFishNumber(string FishNumber)
        {
            SqlConnection DBconnection = null;
            try
            {
                // Same return-value pattern as GetVarizIdentity, calling the GetFishNumber
                // procedure with the slip number string and mapping any failure to 0.
                DBconnection = new SqlConnection(MyAppConfig.getConnectionString());
                SqlDataAdapter DBar = new SqlDataAdapter();
                SqlCommand DBcommand = new SqlCommand("GetFishNumber", DBconnection);
                DBcommand.CommandType = CommandType.StoredProcedure;
                SqlParameter param = new SqlParameter("ReturnValue", SqlDbType.Int);
                param.Direction = ParameterDirection.ReturnValue;
                DBcommand.Parameters.Add(new SqlParameter("@FishNumber", FishNumber));
                DBcommand.Parameters.Add(param);
                DBconnection.Open();
                DBcommand.ExecuteNonQuery();
                DBconnection.Close();
                return Convert.ToInt32(DBcommand.Parameters["ReturnValue"].Value.ToString());
            }
            catch (Exception ex)
            {
                Classes.LogException.Write(ex.Message);
                return 0;
            }
            finally
            {
                DBconnection?.Close();
            }

        }

        //update
        public static bool UpdateTaxSlipPaymentDoc(TaxSlipPaymentDoc spd)
        {
            // Sends the same eleven parameters as AddTaxSlipPaymentDoc, so the record object must
            // be fully populated, not only the changed fields.
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand com = new SqlCommand("UpdateTaxSlipPaymentDoc", con))
                {
                    com.CommandType = CommandType.StoredProcedure;
                    com.Parameters.Add(new SqlParameter("@PaymentNum", spd.PaymentNum));
                    com.Parameters.Add(new SqlParameter("@ParticipationNum", spd.ParticipationNum));
                    com.Parameters.Add(new SqlParameter("@Amount", spd.Amount));
                    com.Parameters.Add(new SqlParameter("@PayDate", spd.PayDate));
                    com.Parameters.Add(new SqlParameter("@PayerName", spd.PayerName));
                    com.Parameters.Add(new SqlParameter("@SlipNumber", spd.SlipNumber));
                    com.Parameters.Add(new SqlParameter("@AccountId", spd.AccountId));
                    com.Parameters.Add(new SqlParameter("@Year", spd.Year));
                    com.Parameters.Add(new SqlParameter("@Description", spd.Description));
                    com.Parameters.Add(new SqlParameter("@VarizIdentity", spd.VarizIdentity));
                    com.Parameters.Add(new SqlParameter("@TaxDefinitionCode", spd.TaxDefinitionCode));

                    // Unlike the insert, no SQL error number gets a message box; the error is
                    // logged and false is returned.
                    try
                    {
                        con.Open();
                        com.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        Classes.LogException.Write(ex.Message);
                        return false;
                    }

                }
            }
            
        }

        //delete
        public static bool DeleteTaxSlipPaymentDoc(string PayNum)
        {
            // Any exception type is caught here, not only SqlException.
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand com = new SqlCommand("DeleteTaxSlipPaymentDoc", con))
                {
                    com.CommandType = CommandType.StoredProcedure;
                    com.Parameters.Add(new SqlParameter("@PaymentNum", PayNum));
                    try
                    {
                        con.Open();
                        // The affected-row count is discarded, so true means the procedure ran,
                        // even when no row had that payment number.
                        com.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Classes.LogException.Write(ex.Message);
                        return false;
                    }
                }

            }
            
        }

        //get
        public static List<TaxSlipPaymentDoc> GetTaxSlipPaymentDoc(string PayNum)
        {
            // No exception handling: connection, procedure and conversion errors all reach the
            // caller.
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand com = new SqlCommand("GetTaxSlipPaymentDoc", con))
                {
                    com.CommandType = CommandType.StoredProcedure;
                    com.Parameters.AddWithValue("@PaymentNum", PayNum);
                    con.Open();
                    List<TaxSlipPaymentDoc> spdList = new List<TaxSlipPaymentDoc>();
                    using (SqlDataReader dataReader = com.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {

                            // The direct string casts and Convert calls throw on a NULL column,
                            // because DBNull converts to neither string nor number; note that
                            // TaxDefinitionCode is the third constructor argument, not the last as
                            // in the insert parameters.
                            TaxSlipPaymentDoc row = new TaxSlipPaymentDoc((string)dataReader["PaymentNum"], Convert.ToInt32(dataReader["ParticipationNum"]),
                                (string)dataReader["TaxDefinitionCode"], Convert.ToInt64(dataReader["Amount"]), (string)dataReader["PayDate"],
                                (string)dataReader["PayerName"], (string)dataReader["SlipNumber"], (string)dataReader["AccountId"], (string)dataReader["Year"],
                                (string)dataReader["Description"],
                                (string)dataReader["VarizIdentity"]
                                );

                            spdList.Add(row);
                        }
                        con.Close();
                    }
                    // An unknown payment number yields an empty list rather than null.
                    return spdList;
                }

            }
        }

        //get MaxId
        public static string GetNextId()
        {
            // Connection and command are not in using blocks; the connection is closed in the
            // finally block below and again by Fill, which opens and closes it itself.
            SqlConnection DBconnection = new SqlConnection(MyAppConfig.getConnectionString());
            SqlDataAdapter DBar = new SqlDataAdapter();
            SqlCommand DBcommand = new SqlCommand("GetMaxSlipPaymentNum", DBconnection);
            DBcommand.CommandType = CommandType.StoredProcedure;
            // A failed Open only shows a message and execution continues, so the following
            // ExecuteNonQuery then fails and shows its own message as well.
            try
            {
                DBconnection.Open();
            }
            catch
            {
                ECP.PersianMessageBox.Show("ارتباط با بانک اطلاعاتی برقرار نیست", "",
                                ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.Information,
                                ECP.PersianMessageBox.DefaultButton.Button1, false, "");
            }
            try
            {
                // This runs the procedure once without reading its result; Fill below runs it a
                // second time to get the value.
                DBcommand.ExecuteNonQuery();
            }
            catch
            {
                ECP.PersianMessageBox.Show("خطایی رخ داده است", "",
                    ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.Information,
                    ECP.PersianMessageBox.DefaultButton.Button1, false, "");

            }
            finally
            {
                DBconnection.Close();
            }
            DBar.SelectCommand = DBcommand;
            DataTable DBdt = new DataTable();
            try
            {
                // A failed Fill leaves DBdt empty, which the next block turns into 1.
                DBar.Fill(DBdt);
            }
            catch
            {
                ECP.PersianMessageBox.Show("داده ای وجود ندارد", "",
                    ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.Information,
                    ECP.PersianMessageBox.DefaultButton.Button1, false, "");

            }

            // The first cell of the first row is taken as the current maximum and one is added: a
            // cell of "41" returns "42"; no rows, a NULL cell (whose ToString is empty and fails
            // to convert) or non-numeric text all fall into the catch and return "1".
            long max = 0;
            try
            {
                max = Convert.ToInt64(DBdt.Rows[0][0].ToString());
                max++;
            }
            catch (Exception)
            {
                max = 1;
            }
            return max.ToString();
        }


        //TaxSlipPaymentDocTax
        public static DataView GetTaxSlipPaymentDocTax(string year, int ParticipationNum, bool check)
        {
            // No exception handling here; failures from Open or Fill reach the caller.
            DataView dataView = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxSlipPaymentDocTax", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                    // The bool goes through AddWithValue and is therefore sent as a SQL bit.
                    cmd.Parameters.AddWithValue("@Check", check);
                    conn.Open();
                    SqlDataAdapter data = new SqlDataAdapter();
                    data.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    // The filled table is named GetTaxSlipPaymentDocTax, and the lookup below must
                    // use that same name to find it in the DataSet.
                    data.Fill(ds, "GetTaxSlipPaymentDocTax");

                    // The returned view stays usable after the connection closes because the
                    // DataSet holds the rows in memory.
                    dataView = new DataView(ds.Tables["GetTaxSlipPaymentDocTax"]);
                    conn.Close();
                    return dataView;
                }
            }
            
        }

        //GetTaxSlipPaymentDocTax by National Code
        public static DataView GetTaxSlipPaymentDocTaxByNationalCode(string year, string NationalCode, bool check)
        {
            // Same shape as the ParticipationNum overload, but it filters by a national code
            // string and calls a different procedure.
            DataView dataView = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxSlipPaymentDocTaxByNationalCode", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@NationalCode", NationalCode);
                    cmd.Parameters.AddWithValue("@Check", check);
                    conn.Open();
                    SqlDataAdapter data = new SqlDataAdapter();
                    data.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    // The table keeps the name GetTaxSlipPaymentDocTax, so both views carry the
                    // same table name.
                    data.Fill(ds, "GetTaxSlipPaymentDocTax");

                    dataView = new DataView(ds.Tables["GetTaxSlipPaymentDocTax"]);
                    conn.Close();
                    return dataView;
                }
            }

        }


        //TaxSlipPaymentDocTax_TaxDefinitionCode
        public static DataView GetTaxSlipPaymentDocTax(string year, int ParticipationNum, string TaxDefinitionCode, bool check)
        {
            // AddWithValue matches stored procedure parameters by name, so the order in which they
            // are added here differs from the other overloads without effect.
            DataView dataView = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetTaxSlipPaymentDocTaxTaxDefinitionCode", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@Check", check);
                    cmd.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                    cmd.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                    conn.Open();
                    SqlDataAdapter data = new SqlDataAdapter();
                    data.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    data.Fill(ds, "GetTaxSlipPaymentDocTax");

                    dataView = new DataView(ds.Tables["GetTaxSlipPaymentDocTax"]);
                    conn.Close();
                    return dataView;
                }
            }
            
        }


        //TaxSlipPaymentDocTax_TaxDefinitionCode by National Code
        public static DataView GetTaxSlipPaymentDocTaxByNationalCode(string year, string NationalCode, string TaxDefinitionCode, bool check)
        {
            DataView dataView = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                // This calls the procedure with the 2 suffix, which takes NationalCode where the
                // previous overload sends ParticipationNum.
                using (SqlCommand cmd = new SqlCommand("GetTaxSlipPaymentDocTaxTaxDefinitionCode2", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@Check", check);
                    cmd.Parameters.AddWithValue("@NationalCode", NationalCode);
                    cmd.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                    conn.Open();
                    SqlDataAdapter data = new SqlDataAdapter();
                    data.SelectCommand = cmd;
                    DataSet ds = new DataSet();
                    data.Fill(ds, "GetTaxSlipPaymentDocTax");

                    dataView = new DataView(ds.Tables["GetTaxSlipPaymentDocTax"]);
                    conn.Close();
                    return dataView;
                }
            }

        }


        //exist
        public static bool GetTaxSlipPaymentDocExist(string SlipNumber)
        {
            // Existence is decided only by whether the procedure returns at least one row; the
            // row's columns are never read.
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand com = new SqlCommand("GetTaxSlipPaymentDocExist", con))
                {
                    com.CommandType = CommandType.StoredProcedure;
                    com.Parameters.AddWithValue("@SlipNumber", SlipNumber);
                    con.Open();

                    using (SqlDataReader dataReader = com.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {

                           
                            // Returns on the first row read, so the Close call after the loop only
                            // runs when there are no rows; the using blocks still dispose the
                            // reader and connection.
                            return true;
                        }
                        con.Close();
                    }
                    // Zero rows from the procedure, including for a slip number that matches
                    // nothing, gives false.
                    return false;
                }

            }
        }



    }
}
