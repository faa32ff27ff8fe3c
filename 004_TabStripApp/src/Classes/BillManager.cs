/*
 * Reads and writes bill records through SQL Server stored procedures, and prices a consumption
 * amount by tiers. Each database method opens its own SqlConnection from
 * MyAppConfig.getConnectionString(), calls one procedure and turns the result into a count, a
 * bool, a Bill, a List<Bill>, a DataView or a DataSet. The class keeps no fields, so the methods
 * have no required call order. GetLastTaxBill is the only method that reads outside state, taking
 * its year from Form1.CurrentYear. Error handling differs by method: some log through LogException
 * and return 0, false, null or an empty result, some also show a Persian message box, and the rest
 * let exceptions reach the caller. GetFee and the two GetMaxContorCount methods work on the tier
 * list returned by AbBahaManager.GetAbBahaList instead of calling a procedure themselves.
 */
using Persia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using FarsiLibrary.Utils;
using System.Windows.Forms;

namespace TabStripApp.Classes
{
    /// <summary>
    /// A stateless holder of static methods. Every method except GetNextId and the three print
    /// methods wraps its connection in a using block. GetNextId and the print methods close their
    /// connection explicitly instead.
    /// </summary>
    class BillManager
    {//GetBillTotalCount_Year_Period_Block_PNum_UseType
        /// <summary>
        /// Counts bills for one year and period, filtered by block, the participation-number range
        /// PNum1 to PNum2, the use type, the zero-total flag and the tax definition code, using the
        /// procedure of the same name. The count is read from the BillsCount column of the first
        /// returned row. Every failure path, including a connection error, an empty result or a
        /// value that does not convert, is logged and returns 0. A caller therefore cannot tell a
        /// failed query from a period with no matching bills.
        /// </summary>
        public static int GetBillTotalCount_Year_Period_Block_PNum_UseType(String year, int period, String Block, int PNum1, int PNum2, String UseTypeId, bool chkZeroTotalAmount, string idTaxDefinitionCode)
        {
            int BillsCount = 0;
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBillTotalCount_Year_Period_Block_PNum_UseType", connection))
                    {
                        // With CommandType.StoredProcedure, the command text is taken as a
                        // procedure name and the parameters below are passed to that procedure by
                        // name.
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Year", year);
                        cmd.Parameters.AddWithValue("@Period", period);
                        cmd.Parameters.AddWithValue("@Block", Block);
                        cmd.Parameters.AddWithValue("@PNum1", PNum1);
                        cmd.Parameters.AddWithValue("@PNum2", PNum2);
                        cmd.Parameters.AddWithValue("@UseType", UseTypeId);
                        // The checkbox value is sent under the name @IsShowTotalAmount. What the
                        // flag includes or leaves out is decided inside the procedure.
                        cmd.Parameters.AddWithValue("@IsShowTotalAmount", chkZeroTotalAmount);
                        cmd.Parameters.AddWithValue("@TaxDefinitionCode", idTaxDefinitionCode);

                        connection.Open();
                        SqlDataAdapter da = new SqlDataAdapter();
                        da.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        // The table name passed to Fill is the key used on the next line to find
                        // the result. If the two strings differ, Tables returns null, reading Rows
                        // throws, and the method ends in the catch with 0.
                        da.Fill(ds, "GetBillTotalCount_Year_Period_Block_PNum_UseType");
                        // Only the first row is read. A count of 42 travels through ToString and
                        // Convert.ToInt32 and comes back as 42. A NULL count becomes an empty
                        // string, which Convert.ToInt32 rejects, so the result falls to the catch
                        // and 0.
                        BillsCount = Convert.ToInt32(ds.Tables["GetBillTotalCount_Year_Period_Block_PNum_UseType"].Rows[0]["BillsCount"].ToString());
                        connection.Close();
                        return BillsCount;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not its type or stack. Control then drops
                // to the final return with the initial 0.
                LogException.Write(ex.Message);
            }
            return BillsCount;
        }

        public static int GetBillTotalCount_Year_Period_Block_PNum(String year, int period, String Block, int PNum1, int PNum2, bool chkZeroTotalAmount, string idTaxDefinitionCode)
        {
            int BillsCount = 0;
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBillTotalCount_Year_Period_Block_PNum", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Year", year);
                        cmd.Parameters.AddWithValue("@Period", period);
                        cmd.Parameters.AddWithValue("@Block", Block);
                        cmd.Parameters.AddWithValue("@PNum1", PNum1);
                        cmd.Parameters.AddWithValue("@PNum2", PNum2);
                        cmd.Parameters.AddWithValue("@IsShowTotalAmount", chkZeroTotalAmount);
                        cmd.Parameters.AddWithValue("@TaxDefinitionCode", idTaxDefinitionCode);

                        connection.Open();
                        SqlDataAdapter da = new SqlDataAdapter();
                        da.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        da.Fill(ds, "GetBillTotalCount_Year_Period_Block_PNum");
                        BillsCount = Convert.ToInt32(ds.Tables["GetBillTotalCount_Year_Period_Block_PNum"].Rows[0]["BillsCount"].ToString());
                        connection.Close();
                        return BillsCount;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }
            return BillsCount;
        }

        public static int GetBillTotalCount_Year_Period_Block_PNum_Group_UseType(String year, int period, String Block, int PNum1, int PNum2, int GroupId, String UseTypeId, bool chkZeroTotalAmount, string idTaxDefinitionCode)
        {
            int BillsCount = 0;
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBillTotalCount_Year_Period_Block_PNum_Group_UseType", connection))
                    {

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Year", year);
                        cmd.Parameters.AddWithValue("@Period", period);
                        cmd.Parameters.AddWithValue("@Block", Block);
                        cmd.Parameters.AddWithValue("@PNum1", PNum1);
                        cmd.Parameters.AddWithValue("@PNum2", PNum2);
                        cmd.Parameters.AddWithValue("@Group", GroupId);
                        cmd.Parameters.AddWithValue("@UseType", UseTypeId);
                        cmd.Parameters.AddWithValue("@IsShowTotalAmount", chkZeroTotalAmount);
                        cmd.Parameters.AddWithValue("@TaxDefinitionCode", idTaxDefinitionCode);


                        connection.Open();
                        SqlDataAdapter da = new SqlDataAdapter();
                        da.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        da.Fill(ds, "GetBillTotalCount_Year_Period_Block_PNum_Group_UseType");
                        BillsCount = Convert.ToInt32(ds.Tables["GetBillTotalCount_Year_Period_Block_PNum_Group_UseType"].Rows[0]["BillsCount"].ToString());
                        connection.Close();
                        return BillsCount;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }
            return BillsCount;
        }

        public static int GetBillTotalCount_Year_Period_Block_PNum_Group(String year, int period, String Block, int PNum1, int PNum2, int GroupId,bool chkZeroTotalAmount, string idTaxDefinitionCode)
        {
            int BillsCount = 0;
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBillTotalCount_Year_Period_Block_PNum_Group", connection))
                    {

                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@Year", year);
                        cmd.Parameters.AddWithValue("@Period", period);
                        cmd.Parameters.AddWithValue("@Block", Block);
                        cmd.Parameters.AddWithValue("@PNum1", PNum1);
                        cmd.Parameters.AddWithValue("@PNum2", PNum2);
                        cmd.Parameters.AddWithValue("@Group", GroupId);
                        cmd.Parameters.AddWithValue("@IsShowTotalAmount", chkZeroTotalAmount);
                        cmd.Parameters.AddWithValue("@TaxDefinitionCode", idTaxDefinitionCode);

                        connection.Open();
                        SqlDataAdapter da = new SqlDataAdapter();
                        da.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        da.Fill(ds, "GetBillTotalCount_Year_Period_Block_PNum_Group");
                        BillsCount = Convert.ToInt32(ds.Tables["GetBillTotalCount_Year_Period_Block_PNum_Group"].Rows[0]["BillsCount"].ToString());
                        connection.Close();
                        return BillsCount;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }
            return BillsCount;
        }

        /// <summary>
        /// Deletes the bills selected by period, year, block, participation range, use type and
        /// group in one call to DeleteBill_Period. It returns true when the procedure runs without
        /// a SqlException, whether or not any row was actually removed. Exceptions of other types
        /// are not caught and reach the caller.
        /// </summary>
        public static bool DeleteBill_Period(int Period, string Year, string blok, int PNum1, int PNum2, string UseTypeId, int group)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteBill_Period", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Period", Period));
                    cmd.Parameters.Add(new SqlParameter("@Year", Year));
                    cmd.Parameters.Add(new SqlParameter("@Block", blok));
                    cmd.Parameters.Add(new SqlParameter("@PNum1", PNum1));
                    cmd.Parameters.Add(new SqlParameter("@PNum2", PNum2));
                    cmd.Parameters.Add(new SqlParameter("@UseType", UseTypeId));
                    cmd.Parameters.Add(new SqlParameter("@Group", group));

                    try
                    {
                        // Open sits inside the try, so a connection failure raised as a
                        // SqlException also ends in false instead of propagating.
                        connection.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException exp)
                    {
                        LogException.Write(exp.Message);
                        // SQL Server reports error 547 when a statement conflicts with a
                        // constraint, such as a foreign key in another table that still refers to
                        // a bill. Only that error shows the Persian message to the user. Every
                        // other SqlException is only logged.
                        if (exp.Number == 547)
                            ECP.PersianMessageBox.Show(@"شما قادر به حذف نمی باشید.این قبض در جای دیگر مورد استفاده قرار گرفته است");
                        // False covers both the constraint conflict and any other SqlException, so
                        // the caller learns only that the delete did not complete.
                        return false;
                    }

                }
            }
        }

        /// <summary>
        /// Deletes one bill by its code, given here as a string, through the DeleteBill procedure.
        /// It uses the same SqlException handling as DeleteBill_Period: every SqlException is
        /// logged, error 547 also shows the Persian message, and the method returns false.
        /// </summary>
        public static bool DeleteBill(string BillCode)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteBill", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillCode", BillCode));


                    try
                    {
                        connection.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException exp)
                    {
                        LogException.Write(exp.Message);
                        if (exp.Number == 547)
                            ECP.PersianMessageBox.Show(@"شما قادر به حذف نمی باشید.این قبض در جای دیگر مورد استفاده قرار گرفته است");
                        return false;
                    }

                }

            }

        }

        
        /// <summary>
        /// Reports whether GetBill_Year_Period_AllUseType returns at least one row for the year,
        /// period and tax definition code. Nothing is caught here, so connection or procedure
        /// errors reach the caller instead of being turned into false.
        /// </summary>
        public static bool GetBill_Year_Period_AllUseType(String year, int period, string taxDefenitionCode)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBill_Year_Period_AllUseType", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@TaxDefinitionCode", taxDefenitionCode);
                    cmd.Parameters.AddWithValue("@Period", period);
                    connection.Open();

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the presence of a first row is tested and none of its columns are
                        // read. Any result shape with a row counts as true.
                        if (reader.Read())
                            return true;

                        return false;
                    }
                }
            }


        }

        public static bool GetBill_Year_Period(String year, int period, string taxDefenitionCode, string UseType)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBill_Year_Period", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Year", year);
                    cmd.Parameters.AddWithValue("@TaxDefinitionCode", taxDefenitionCode);
                    cmd.Parameters.AddWithValue("@Period", period);
                    cmd.Parameters.AddWithValue("@UseType", UseType);
                    connection.Open();

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            return true;

                        return false;
                    }
                }
            }


        }


        /// <summary>
        /// Builds the next bill code from three parts: the year text, the period padded to two
        /// digits, and a running number. The running number is one more than whatever follows
        /// character index 6 in the first cell that GetMaxBillCode returns. Each step catches its
        /// own errors and shows a Persian message where shown below. The method therefore returns a
        /// code even when the database cannot be reached, using the fallback traced below.
        /// </summary>
        public static string GetNextId(string Year, int Period)
        {
            string id = null;
            SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString());
            SqlDataAdapter sda = new SqlDataAdapter();
            SqlCommand cmd = new SqlCommand("GetMaxBillCode", connection);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@Year", Year);
            cmd.Parameters.AddWithValue("@Period", Period);
            try
            {
                // A failed open only shows a Persian message and does not stop the method. The
                // later steps then fail as well and end in the fallback code.
                connection.Open();
            }
            catch
            {
                ECP.PersianMessageBox.Show("ارتباط با بانک اطلاعاتی برقرار نیست");
            }
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch
            {
                ECP.PersianMessageBox.Show("خطایی رخ داده است");
            }
            finally
            {
                // The connection is closed here. The Fill below still works, because a data
                // adapter opens a closed connection itself and closes it again afterwards.
                connection.Close();
            }
            sda.SelectCommand = cmd;
            DataTable dbdataset = new DataTable();
            try
            {
                // If Fill fails, dbdataset stays empty, and the next step takes its fallback
                // branch.
                sda.Fill(dbdataset);

            }
            catch
            {
                ECP.PersianMessageBox.Show("داده ای وجود ندارد");
            }
            try
            {
                // Rows[0] throws when the result has no rows, which selects the fallback. A NULL
                // cell does not throw here; it becomes an empty string and is handled at the
                // Substring step.
                id = dbdataset.Rows[0][0].ToString();
            }
            catch (Exception)
            {
                // With a four-character year this fallback is seven characters long. Substring(6)
                // then reads only its last character, "1", so the running number becomes 2.
                id = Year + "011";
            }
            long IdNumber = 0;
            try
            {
                // Index 6 assumes a four-character year followed by two period digits. For a
                // stored maximum made of the year followed by 07123, Substring(6) gives 123 and
                // IdNumber becomes 124. A string shorter than seven characters, such as the empty
                // text from a NULL cell, makes Substring throw. The catch then leaves IdNumber at
                // 0 + 1 = 1.
                IdNumber = Convert.ToInt64(id.Substring(6));
                IdNumber += 1;
            }
            catch (Exception)
            {
                IdNumber += 1;
            }
            String Period2 = Convert.ToString(Period);
            // Pads a one-digit period with a leading zero, so 7 becomes 07 while 12 is left as 12.
            // This keeps the period two characters wide for the Substring(6) split the next call
            // relies on.
            if (Period2.Length < 2)
                Period2 = "0" + Period2;
            // The running number is appended without padding. Running number 124 yields the year,
            // then 07, then 124, while running number 2 yields the year, then 07, then 2. Codes
            // within one period can therefore have different lengths.
            id = Year + Period2 + IdNumber;
            
        
            return id;
        }

        /// <summary>
        /// Returns one more than the value GetMaxBillID reports. It returns 1000 when the procedure
        /// gives no row or a value that Convert.ToInt32 rejects. For example, a maximum of 1500
        /// gives 1501, and a NULL maximum gives 1000. Connection and execution errors are not
        /// caught here.
        /// </summary>
        public static int GetNextValidID()
        {
            int id = 1000;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetMaxBillID", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    connection.Open();
                    SqlDataReader reader = cmd.ExecuteReader();
                    if (reader.Read()== true)
                    {
                        try
                        {
                            // Convert.ToInt32 throws on DBNull, and the empty catch then leaves
                            // the 1000 default in place.
                            id = Convert.ToInt32(reader[0]) + 1;
                        }
                        catch (Exception)
                        { 
                        }
                    }
                    

                }
            }

            return id;
        }

        /// <summary>
        /// Inserts one bill by passing its properties to the AddBill procedure, one parameter per
        /// property. BillDate, IsPaid and PayDate, which the Bill readers below load back, are not
        /// passed here. The method returns true once the procedure runs without throwing.
        /// </summary>
        public static bool AddBill(Bill bill)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddBill", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillCode", bill.BillCode));
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", bill.ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@BillSerial", bill.BillSerial));
                    cmd.Parameters.Add(new SqlParameter("@Year", bill.Year));
                    cmd.Parameters.Add(new SqlParameter("@Period", bill.Period));
                    cmd.Parameters.Add(new SqlParameter("@TotalAmount", bill.TotalAmount));
                    cmd.Parameters.Add(new SqlParameter("@PreReadDate", bill.PreReadDate));
                    cmd.Parameters.Add(new SqlParameter("@NowReadDate", bill.NowReadDate));
                    cmd.Parameters.Add(new SqlParameter("@PreNum", bill.PreNum));
                    cmd.Parameters.Add(new SqlParameter("@NowNum", bill.NowNum));
                    cmd.Parameters.Add(new SqlParameter("@Abonman", bill.Abonman));
                    cmd.Parameters.Add(new SqlParameter("@Bedehkari", bill.Bedehkari));
                    cmd.Parameters.Add(new SqlParameter("@Bestankari", bill.Bestankari));
                    cmd.Parameters.Add(new SqlParameter("@Tax", bill.Tax));
                    cmd.Parameters.Add(new SqlParameter("@ExpirationDate", bill.ExpirationDate));
                    cmd.Parameters.Add(new SqlParameter("@Description", bill.Description));
                    cmd.Parameters.Add(new SqlParameter("@BarCode", bill.BarCode));
                    cmd.Parameters.Add(new SqlParameter("@FunctionAmount", bill.FunctionAmount));
                    cmd.Parameters.Add(new SqlParameter("@FeeAmount", bill.FeeAmount));
                    cmd.Parameters.Add(new SqlParameter("@Isworking", bill.IsWorking));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", bill.TaxDefinitionCode));
                    cmd.Parameters.Add(new SqlParameter("@DepositId", bill.DepositID));
                    


                    try
                    {
                        connection.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exp)
                    {
                        // Every exception, from a failed open to a constraint or conversion error,
                        // is logged with its source and message and becomes false. No message box
                        // is shown, so the caller must report the failure itself.
                        LogException.Write(exp.Source,exp.Message);
                        return false;
                    }

                }
            }
        }

        /// <summary>
        /// Reports whether BillIsExist returns a row for the participation number, year, period and
        /// tax definition code. False is returned both when no row exists and when any exception
        /// was caught and logged. A caller therefore cannot tell "no bill" from "could not check".
        /// </summary>
        public static bool IsExist(int ParticipationNum, string Year, int Period, string taxDefenitionCode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("BillIsExist", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                        cmd.Parameters.Add(new SqlParameter("@Year", Year));
                        cmd.Parameters.Add(new SqlParameter("@Period", Period));
                        cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefenitionCode));

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                // An error is logged and reported as false, the same answer as "no such bill".
                return false;
            }
            // Reached only when the procedure ran and returned no row.
            return false;

        }

        /// <summary>
        /// Runs the same GetBill procedure as GetBill but only tests for a first row, without
        /// building a Bill. It returns false both for an unknown code and for a logged error.
        /// </summary>
        public static bool IsExistBill(long BillCode)
        {
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBill", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@BillCode", BillCode));

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                return true;
                            }
                        }

                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Loads the bill with the given code from the GetBill procedure and builds a Bill from the
        /// first row. The result is null when no row comes back. It is also null when any exception
        /// occurs, including a failed cast or conversion of a column, because the outer catch
        /// covers the mapping too.
        /// </summary>
        public static Bill GetBill(long BillCode)
        {
            try
            {
                Bill bill = null;
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBill", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@BillCode", BillCode));

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                // DepositID may be NULL, or absent from the result, without
                                // failing the whole bill. The direct cast throws on DBNull and the
                                // indexer throws on a missing column, and either case yields an
                                // empty string.
                                string depositId;
                                try
                                {
                                    depositId = (string)(reader["DepositID"]);
                                }
                                catch
                                {
                                    depositId = "";
                                }

                                // The arguments are positional, so their order must follow the
                                // Bill constructor's parameter list. Text columns go through
                                // ToString, so a NULL there becomes an empty string. Numeric
                                // columns go through Convert, and Convert.ToInt64 or ToInt32
                                // throws on NULL, which makes the method return null.
                                // TaxDefinitionCode is cast directly to string, so a NULL there
                                // also ends in null. BarCode is the only column mapped to null on
                                // DBNull.
                                bill = new Bill(Convert.ToInt64(reader["BillCode"]), Convert.ToInt32(reader["ParticipationNum"]), (string)reader["TaxDefinitionCode"], reader["BillSerial"].ToString(), reader["Year"].ToString(), Convert.ToInt32(reader["Period"]), Convert.ToInt64(reader["TotalAmount"]),
                                    reader["PreReadDate"].ToString(), reader["NowReadDate"].ToString(), Convert.ToInt32(reader["PreNum"]), Convert.ToInt32(reader["NowNum"]),
                                    Convert.ToInt32(reader["Abonman"]), Convert.ToInt64(reader["Bedehkari"]), Convert.ToInt64(reader["Bestankari"]), Convert.ToInt32(reader["Tax"]), reader["BillDate"].ToString(),
                                    reader["ExpirationDate"].ToString(), Convert.ToBoolean(reader["IsPaid"]), reader["PayDate"].ToString(), reader["Description"].ToString(), reader["BarCode"] == DBNull.Value ? null : (byte[])reader["BarCode"],
                                   Convert.ToInt64(reader["FunctionAmount"]), Convert.ToInt64(reader["FeeAmount"]), Convert.ToInt32(reader["IsWorking"]), depositId);

                            }
                        }
                    }
                }

                // bill is still null here when the reader had no row.
                return bill;
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Fetches the bill that the GetLastBill procedure returns first for a participation
        /// number, year and tax definition code. Which bill counts as last is decided by the
        /// procedure, since only the first row is read. It uses the same column mapping and the
        /// same null-on-error rule as GetBill.
        /// </summary>
        public static Bill GetLastBill(int ParticipationNum, string year, string TaxDefinitionCode)
        {
            try
            {
                Bill bill = null;
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetLastBill", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                        cmd.Parameters.Add(new SqlParameter("@Year", year));
                        cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                string depositId;
                                try
                                {
                                    depositId = (string)(reader["DepositID"]);
                                }
                                catch
                                {
                                    depositId = "";
                                }
                                // Same column-to-constructor mapping as GetBill. Every reader in
                                // this class that builds a Bill repeats it, so a change to the
                                // Bill constructor has to be made in each of them.
                                bill = new Bill(Convert.ToInt64(reader["BillCode"]), Convert.ToInt32(reader["ParticipationNum"]), (string)reader["TaxDefinitionCode"], reader["BillSerial"].ToString(), reader["Year"].ToString(), Convert.ToInt32(reader["Period"]), Convert.ToInt64(reader["TotalAmount"]),
                                    reader["PreReadDate"].ToString(), reader["NowReadDate"].ToString(), Convert.ToInt32(reader["PreNum"]), Convert.ToInt32(reader["NowNum"]),
                                    Convert.ToInt32(reader["Abonman"]), Convert.ToInt64(reader["Bedehkari"]), Convert.ToInt64(reader["Bestankari"]), Convert.ToInt32(reader["Tax"]), reader["BillDate"].ToString(),
                                    reader["ExpirationDate"].ToString(), Convert.ToBoolean(reader["IsPaid"]), reader["PayDate"].ToString(), reader["Description"].ToString(), reader["BarCode"] == DBNull.Value ? null : (byte[])reader["BarCode"],
                                   Convert.ToInt64(reader["FunctionAmount"]), Convert.ToInt64(reader["FeeAmount"]), Convert.ToInt32(reader["IsWorking"]), depositId);
                            }
                        }
                    }
                }
                return bill;
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }

         /// <summary>
         /// بررسی گردس تکراری بودن شماره سریال قبض
         /// </summary>
         /// <param name="text">سریال قبض</param>
         /// <returns></returns>
        internal static bool CheckBillSerial(string text)
        {
            // Starts empty, and becomes the BillCode of the first row CheckBillSerial returns for
            // the serial. The result is true only when that code is non-empty.
            string billCode = "";
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("CheckBillSerial", connection))
                    {
                        cmd.Parameters.Add(new SqlParameter("@serial", text));
                        cmd.CommandType = CommandType.StoredProcedure;

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                // A NULL BillCode becomes an empty string here, so it counts as no
                                // match.
                                billCode = reader["BillCode"].ToString();
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // After an error billCode is still empty, so the method answers false. That is the
                // same answer as for a serial that is not in use.
                LogException.Write(ex.Message);
            }
            if (billCode != "")
                return true;
            else
                return false;
        }
        /// <summary>
        /// Overload without a year. It calls GetLastBillAll with only the participation number and
        /// tax definition code. It maps the first row as GetBill does and returns null on no row or
        /// on any error.
        /// </summary>
        public static Bill GetLastBill(int ParticipationNum, string TaxDefinitionCode)
        {
            try
            {
                Bill bill = null;
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetLastBillAll", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                        cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                string depositId;
                                try
                                {
                                    depositId = (string)(reader["DepositID"]);
                                }
                                catch
                                {
                                    depositId = "";
                                }
                                bill = new Bill(Convert.ToInt64(reader["BillCode"]), Convert.ToInt32(reader["ParticipationNum"]), (string)reader["TaxDefinitionCode"], reader["BillSerial"].ToString(), reader["Year"].ToString(), Convert.ToInt32(reader["Period"]), Convert.ToInt64(reader["TotalAmount"]),
                                    reader["PreReadDate"].ToString(), reader["NowReadDate"].ToString(), Convert.ToInt32(reader["PreNum"]), Convert.ToInt32(reader["NowNum"]),
                                    Convert.ToInt32(reader["Abonman"]), Convert.ToInt64(reader["Bedehkari"]), Convert.ToInt64(reader["Bestankari"]), Convert.ToInt32(reader["Tax"]), reader["BillDate"].ToString(),
                                    reader["ExpirationDate"].ToString(), Convert.ToBoolean(reader["IsPaid"]), reader["PayDate"].ToString(), reader["Description"].ToString(), reader["BarCode"] == DBNull.Value ? null : (byte[])reader["BarCode"],
                                   Convert.ToInt64(reader["FunctionAmount"]), Convert.ToInt64(reader["FeeAmount"]), Convert.ToInt32(reader["IsWorking"]), depositId);
                            }
                        }
                    }
                }
                return bill;
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Loads the rows of GetBillsESSFull for a year into a typed DataSet1 and wraps that table
        /// in a DataView. Fill puts the rows into DataSet1's table of that name if one exists and
        /// otherwise creates it. The view stays usable after the connection is disposed because the
        /// rows are held in memory. Nothing is caught, so errors reach the caller.
        /// </summary>
        public static DataView GetBillsESSFull(string year)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBillsESSFull", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetBillsESSFull");
                    dataview = new DataView(ds.Tables["GetBillsESSFull"]);

                }
            }
            return dataview;
        }
        /// <summary>
        /// Same loading path as GetBillsESSFull but with the GetBillsESS procedure and table name.
        /// Errors are not caught here either.
        /// </summary>
        public static DataView GetBillsESS(string year)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBillsESS", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetBillsESS");
                    dataview = new DataView(ds.Tables["GetBillsESS"]);

                }
            }
            return dataview;
        }

        /// <summary>
        /// Fills a typed BillDataSet with the print rows of one bill from GetBillESSForPrint, in
        /// the table of that name. On failure the error is logged and the dataset is still
        /// returned, possibly empty. A missing bill and a failed load therefore look alike to the
        /// caller. The connection is closed in the finally block on both paths.
        /// </summary>
        public static DataSet GetBillPrint(long BillCode)
        {
            SqlConnection Connection = new SqlConnection(MyAppConfig.getConnectionString());
            SqlDataAdapter sda = new SqlDataAdapter("GetBillESSForPrint", Connection);
            sda.SelectCommand.CommandType = CommandType.StoredProcedure;
            sda.SelectCommand.Parameters.Add(new SqlParameter("@BillCode", BillCode));
            BillDataSet dataSet11 = new BillDataSet();
            try
            {
                Connection.Open();
                sda.Fill(dataSet11, "GetBillESSForPrint");
            }
            catch (Exception e)
            {
                LogException.Write("BillManager.GetBillPrint", e.Message);
            }
            finally
            {
                Connection.Close();
            }
            return dataSet11;
        }

        /// <summary>
        /// Print rows for every bill of one period. Year is an int here, while most other methods
        /// take it as a string. Errors are logged and the possibly empty BillDataSet is returned.
        /// </summary>
        public static DataSet GetAllPeriodBillPrint(int Year,int Period)
        {
            SqlConnection Connection = new SqlConnection(MyAppConfig.getConnectionString());
            SqlDataAdapter sda = new SqlDataAdapter("GetAllPeriodBillsESS", Connection);
            sda.SelectCommand.CommandType = CommandType.StoredProcedure;
            sda.SelectCommand.Parameters.Add(new SqlParameter("@Year", Year));
            sda.SelectCommand.Parameters.Add(new SqlParameter("@Period", Period));
            BillDataSet dataSet11 = new BillDataSet();
            try
            {
                Connection.Open();
                sda.Fill(dataSet11, "GetAllPeriodBillsESS");
            }
            catch (Exception e)
            {
                LogException.Write("BillManager.GetAllPeriodBillPrint", e.Message);
            }
            finally
            {
                Connection.Close();
            }
            return dataSet11;
        }
        public static DataSet GetAllPeriodBillPrintByBlock(int Year, int Period,int Block)
        {
            SqlConnection Connection = new SqlConnection(MyAppConfig.getConnectionString());
            SqlDataAdapter sda = new SqlDataAdapter("GetAllPeriodBillsESSByBlock", Connection);
            sda.SelectCommand.CommandType = CommandType.StoredProcedure;
            sda.SelectCommand.Parameters.Add(new SqlParameter("@Year", Year));
            sda.SelectCommand.Parameters.Add(new SqlParameter("@Period", Period));
            sda.SelectCommand.Parameters.Add(new SqlParameter("@Block", Block));

            BillDataSet dataSet11 = new BillDataSet();
            try
            {
                Connection.Open();
                // Fills the table named GetAllPeriodBillsESS, not the block procedure's own name.
                // The result therefore appears under the same table name as in
                // GetAllPeriodBillPrint.
                sda.Fill(dataSet11, "GetAllPeriodBillsESS");
            }
            catch (Exception e)
            {
                LogException.Write("BillManager.GetAllPeriodBillPrintByBlock", e.Message);
            }
            finally
            {
                Connection.Close();
            }
            return dataSet11;

        }
        /// <summary>
        /// Builds a list with one Bill per row that GetUserBills returns for the given S_M value,
        /// using the same column mapping as GetBill. An empty result gives an empty list. Nothing
        /// is caught, so a failed conversion in any row throws and the rows read so far are lost.
        /// </summary>
        public static List<Bill> GetUserBills(string S_M)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetUserBills", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@S_M", S_M));
                    connection.Open();
                    List<Bill> bills = new List<Bill>();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Reads every row, not just the first, unlike the single-bill readers
                        // above.
                        while (reader.Read() == true)
                        {
                            string depositId;
                            try
                            {
                                depositId = (string)(reader["DepositID"]);
                            }
                            catch
                            {
                                depositId = "";
                            }
                            Bill newBill = new Bill(Convert.ToInt64(reader["BillCode"]), Convert.ToInt32(reader["ParticipationNum"]), (string)reader["TaxDefinitionCode"], reader["BillSerial"].ToString(), reader["Year"].ToString(), Convert.ToInt32(reader["Period"]), Convert.ToInt64(reader["TotalAmount"]),
                                reader["PreReadDate"].ToString(), reader["NowReadDate"].ToString(), Convert.ToInt32(reader["PreNum"]), Convert.ToInt32(reader["NowNum"]),
                                Convert.ToInt32(reader["Abonman"]), Convert.ToInt64(reader["Bedehkari"]), Convert.ToInt64(reader["Bestankari"]), Convert.ToInt32(reader["Tax"]), reader["BillDate"].ToString(),
                                reader["ExpirationDate"].ToString(), Convert.ToBoolean(reader["IsPaid"]), reader["PayDate"].ToString(), reader["Description"].ToString(), reader["BarCode"] == DBNull.Value ? null : (byte[])reader["BarCode"],
                               Convert.ToInt64(reader["FunctionAmount"]), Convert.ToInt64(reader["FeeAmount"]), Convert.ToInt32(reader["IsWorking"]), depositId);
                            bills.Add(newBill);
                        }
                    }
                    return bills;
                }

            }

        }


        /// <summary>
        /// Calls RemoveBill for one bill code. It returns true if the procedure runs, and false
        /// after logging the exception's source and message for any error. Unlike DeleteBill, it
        /// catches every exception type and never shows a message box.
        /// </summary>
        public static bool RemoveBill(string BillCode)
        {
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveBill", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillCode", BillCode));
                    try
                    {
                        connection.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exp)
                    {
                        LogException.Write(exp.Source, exp.Message);
                        return false;
                    }

                }
            }
        }


        /// <summary>
        /// Returns a DataView over the rows GetBlocksBedehi produces for the year, held in a typed
        /// DataSet1. Errors are not caught.
        /// </summary>
        public static DataView GetBlocksBedehi(string year)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBlocksBedehi", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetBlocksBedehi");
                    dataview = new DataView(ds.Tables["GetBlocksBedehi"]);
                }

            }
            return dataview;
        }


        /// <summary>
        /// Passes the year and the start and end dates to GetPrintPaymentDocsWithDate. The dates
        /// are sent as the strings given, with no parsing or checking here. The rows are returned
        /// as a DataView over a DataSet1 table. Errors reach the caller.
        /// </summary>
        public static DataView GetPaymentESSByBlock(string year, string StartDate, string EndDate)
        {

            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetPrintPaymentDocsWithDate", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StartDate", StartDate));
                    cmd.Parameters.Add(new SqlParameter("@EndDate", EndDate));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetPrintPaymentDocsWithDate");
                    dataview = new DataView(ds.Tables["GetPrintPaymentDocsWithDate"]);
                }
            }
            return dataview;
        }

        /// <summary>
        /// DataView of the GetAllPayments rows for one participation number and year. Nothing is
        /// caught.
        /// </summary>
        public static DataView GetAllPayments(int ParticipationNum, string year)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetAllPayments", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetAllPayments");
                    dataview = new DataView(ds.Tables["GetAllPayments"]);
                }

            }
            return dataview;
        }
        public static DataView GetUserBillsByYear(int ParticipationNum, string year, bool check)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetUserBillsByYear", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@Check", check));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetUserBillsByYear");
                    dataview = new DataView(ds.Tables["GetUserBillsByYear"]);
                }

            }
            return dataview;
        }

        public static List<Bill> GetUserBillsBYear(int ParticipationNum, string year)
        {
            try
            {
                List<Bill> bills = new List<Bill>();

                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetUserBillsByYear", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                        cmd.Parameters.Add(new SqlParameter("@Year", year));
                        cmd.Parameters.Add(new SqlParameter("@Check", false));
                        connection.Open();

                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read() == true)
                            {
                                string depositId;
                                try
                                {
                                    depositId = (string)(reader["DepositID"]);
                                }
                                catch
                                {
                                    depositId = "";
                                }
                                // TaxDefinitionCode is set to an empty string and BarCode to null
                                // for every bill, whatever the procedure returns. Bills from this
                                // method therefore never carry those two values.
                                Bill newBill = new Bill(Convert.ToInt64(reader["BillCode"]), Convert.ToInt32(reader["ParticipationNum"]), "", reader["BillSerial"].ToString(), reader["Year"].ToString(), Convert.ToInt32(reader["Period"]), Convert.ToInt64(reader["TotalAmount"]),
                                    reader["PreReadDate"].ToString(), reader["NowReadDate"].ToString(), Convert.ToInt32(reader["PreNum"]), Convert.ToInt32(reader["NowNum"]),
                                    Convert.ToInt32(reader["Abonman"]), Convert.ToInt64(reader["Bedehkari"]), Convert.ToInt64(reader["Bestankari"]), Convert.ToInt32(reader["Tax"]), reader["BillDate"].ToString(),
                                    reader["ExpirationDate"].ToString(), Convert.ToBoolean(reader["IsPaid"]), reader["PayDate"].ToString(), reader["Description"].ToString(), null,
                                   Convert.ToInt64(reader["FunctionAmount"]), Convert.ToInt64(reader["FeeAmount"]), Convert.ToInt32(reader["IsWorking"]), depositId);
                                bills.Add(newBill);
                            }
                        }
                    }
                }
                return bills;

            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }


        }



        public static DataView GetUserBillsByNatinalCode(string NationalCode, string year, bool check)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetUserBillsByNatinalCode", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@NationalCode", NationalCode));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@Check", check));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetUserBillsByYear");
                    dataview = new DataView(ds.Tables["GetUserBillsByYear"]);
                }

            }
            return dataview;
        }
        /// <summary>
        /// Overload that adds a tax definition code and calls
        /// GetUserBillsByYearAndTaxDefinitionCode instead. It keeps the table name
        /// GetUserBillsByYear for the result.
        /// </summary>
        public static DataView GetUserBillsByYear(int ParticipationNum, string year, string TaxDefinitionCode, bool check)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetUserBillsByYearAndTaxDefinitionCode", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@Check", check));

                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetUserBillsByYear");
                    dataview = new DataView(ds.Tables["GetUserBillsByYear"]);
                }

            }
            return dataview;
        }

        /// <summary>
        /// National-code counterpart of the previous method, using
        /// GetUserBillsByYearAndTaxDefinitionCodeNationalCode. The result also goes into a table
        /// named GetUserBillsByYear.
        /// </summary>
        public static DataView GetUserBillsByNatinalCode(string NatinalCode, string year, string TaxDefinitionCode, bool check)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetUserBillsByYearAndTaxDefinitionCodeNationalCode", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@NationalCode", NatinalCode));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@Check", check));

                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetUserBillsByYear");
                    dataview = new DataView(ds.Tables["GetUserBillsByYear"]);
                }

            }
            return dataview;
        }
        
         /// <summary>
         /// محاسبه میزان عوارض یک آبونمان
         /// </summary>
         /// <param name="ContorCount">مصرف مصربرق آب و...</param>
         /// <param name="TaxDefinitionCode">انتخاب نوع عوارض مثل آب،برق و..</param>
         /// <returns></returns>
        public static decimal GetFee(decimal ContorCount, string TaxDefinitionCode)
        {
            // Counts how many leading tiers have a Max below the amount. That count is the index
            // of the tier holding the amount, where the walk below starts. The scan stops at the
            // first tier whose Max is not below the amount, so the list is expected to be in
            // ascending order of Max.
            int TempCntr = 0;
            decimal fee = 0;
            List<AbBaha> AbBahaList = new List<AbBaha>();
            AbBahaList = AbBahaManager.GetAbBahaList(TaxDefinitionCode);
            // Amounts at or above int.MaxValue return -1 before any tier is read. Callers must
            // check for negative results before using the value as money.
            if (ContorCount >= int.MaxValue)
            {
                return -1;
            }
            else
            {
                // A null tier list skips all pricing and returns a fee of 0.
                if (AbBahaList != null)
                {
                    foreach (AbBaha ab in AbBahaList)
                    {
                        if (ContorCount > ab.Max)
                            TempCntr++;
                        else
                        {
                            break;
                        }
                    }
                    // Returns -2 when the amount is above every tier's Max. An empty list also
                    // returns -2, since 0 >= 0.
                    if (TempCntr >= AbBahaList.Count)
                    {
                        return -2;
                    }
                    // Worked example with tiers (Min 0, Max 10, price 2), (10, 20, 3) and (20, 30,
                    // 5) and an amount of 25. The scan gives TempCntr 2. The walk then charges
                    // (25-20)*5 = 25 and leaves 20, charges (20-10)*3 = 30 and leaves 10, and
                    // charges (10-0)*2 = 20, for a fee of 75. An amount of 35 would return -2
                    // instead.
                    decimal RemainCNT = ContorCount;
                    // Walks from the tier that holds the amount down to the first tier. Each tier
                    // charges only the part of the remainder above its Min, and the remainder is
                    // then cut down to that Min. For example, 15 with Min 10 charges 5 units and
                    // leaves 10. A remainder equal to the Min charges nothing there and is left
                    // whole to the tiers below.
                    for (int i = TempCntr; i >= 0; i--)
                    {
                        if (RemainCNT != 0)
                        {
                            if (RemainCNT != AbBahaList[i].Min)
                            {
                                fee += (RemainCNT - AbBahaList[i].Min) * (decimal)AbBahaList[i].Price;
                                RemainCNT -= (RemainCNT - AbBahaList[i].Min);
                                
                            }
                        }
                    }
                }
                return fee;
            }
            
        }



        /// <summary>
        /// Returns the Max of the tier that holds ContorCount, meaning the first tier in list order
        /// whose Max is not below it. A negative count returns -1, a count above every tier returns
        /// -2, an empty list returns -2, and a null list returns 0.
        /// </summary>
        public static int GetMaxContorCount(int ContorCount, string TaxDefinitionCode)
        {
            int TempCntr = 0;
            int result = 0;
            List<AbBaha> AbBahaList = new List<AbBaha>();
            AbBahaList = AbBahaManager.GetAbBahaList(TaxDefinitionCode);
            if (ContorCount < 0 || ContorCount > int.MaxValue)
            {
                return -1;
            }
            else
            {
                if (AbBahaList != null)
                {

                    foreach (AbBaha ab in AbBahaList)
                    {
                        // result is set before the comparison, so when the loop breaks it holds
                        // the Max of the tier that stopped it. With tiers of Max 10, 20 and 30, a
                        // count of 15 passes 10 and stops at 20, giving 20. A count of exactly 10
                        // stops at the first tier and gives 10.
                        result = ab.Max;
                        if (ContorCount > ab.Max)
                        {
                            TempCntr++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (TempCntr >= AbBahaList.Count)
                    {
                        return -2;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the Max of the last tier in list order whose Max is strictly below ContorCount,
        /// or 0 if there is none or the list is null. With Max values 10, 20 and 30, a count of 15
        /// gives 10, 35 gives 30, and 10 gives 0. It does not stop early and never returns a
        /// negative code.
        /// </summary>
        public static int GetMaxContorCount2(int ContorCount, string TaxDefinitionCode)
        {
            int result = 0;
            List<AbBaha> AbBahaList = new List<AbBaha>();
            AbBahaList = AbBahaManager.GetAbBahaList(TaxDefinitionCode);
            if (AbBahaList != null)
            {
                foreach (AbBaha ab in AbBahaList)
                {
                    if (ContorCount > ab.Max)
                    {
                        result = ab.Max;
                    }

                }

            }
            return result;
        }



        /// <summary>
        /// DataView of the GetMaxNowReadDate rows for a participation number, year and tax
        /// definition code. Errors are not caught.
        /// </summary>
        public static DataView GetMaxNowReadDate(int ParticipationNum, string year, string TaxDefinitionCode)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetMaxNowReadDate", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetMaxNowReadDate");
                    dataview = new DataView(ds.Tables["GetMaxNowReadDate"]);
                }
            }
            return dataview;
        }


        /// <summary>
        /// DataView of the GetMaxperNowReadDate rows for one year, with no other filter. Errors
        /// reach the caller.
        /// </summary>
        public static DataView GetMaxperNowReadDate(string year)
        {
            DataView dataview = null;
            using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetMaxperNowReadDate", connection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    connection.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetMaxperNowReadDate");
                    dataview = new DataView(ds.Tables["GetMaxperNowReadDate"]);
                }
            }
            return dataview;
        }

        /// <summary>
        /// Returns a DataView of the GetLastTaxBill rows for a participation number, passed here as
        /// a string. On any error it logs the message and returns null.
        /// </summary>
        public static DataView GetLastTaxBill(string ParticipationNum)
        {
            DataView dataview = null;
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetLastTaxBill", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                        
                        // The year is not a parameter of this method. It is taken from
                        // Form1.CurrentYear at call time, so the result follows whatever year the
                        // form currently holds.
                        cmd.Parameters.AddWithValue("@Year", Form1.CurrentYear.Year);
                        
                        connection.Open();
                        SqlDataAdapter da = new SqlDataAdapter();
                        da.SelectCommand = cmd;
                        DataSet ds = new DataSet();
                        da.Fill(ds, "GetLastTaxBill");
                        dataview = new DataView(ds.Tables["GetLastTaxBill"]);
                        connection.Close();
                        return dataview;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return dataview;
            }
        }

        /// <summary>
        /// Reads the serial column of the first row from GetMaxBillSerial. It returns 0 when there
        /// is no row or when anything fails and is logged.
        /// </summary>
        public static int GetMaxBillSerial()
        {
            int result = 0;
            try
            {
                using (SqlConnection connection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetMaxBillSerial", connection))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        connection.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read() == true)
                            {
                                // The value is parsed from its text. A NULL becomes an empty
                                // string, and int.Parse then throws a FormatException, which gives
                                // 0. A value outside the int range throws an OverflowException and
                                // also gives 0.
                                result = int.Parse(reader["serial"].ToString());
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }
            return result;
        }




    }

}
