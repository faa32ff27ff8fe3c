/*
 * Static stored-procedure wrappers for tax automation values keyed by a string participation
 * number and a tax definition code, plus a read-only TaxDefinitionVariable data class. Each method
 * opens its own SqlConnection from MyAppConfig.getConnectionString(), runs one procedure and
 * disposes everything through using blocks, so the calls share no state and need no order. Several
 * procedure names match those in AutomationValuesManager, but here the identifier query and the
 * removals also send @TaxDefinitionCode, scoping them to one tax definition. Writes return a bool
 * and log caught exceptions; the single-row and ESS readers log and return null, while the list
 * readers let exceptions propagate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace TabStripApp.Classes.Tax
{
    internal class TaxAutomationValuesManager
    {
        /// <summary>
        /// Fills a plain DataSet from GetTaxAutomationValuesESS and returns a DataView over the
        /// table named after the procedure. Any exception inside the try is logged and null comes
        /// back, because sdv is assigned only as the last step. The connection and command are
        /// built before the try, so an exception from getConnectionString or the SqlConnection
        /// constructor is not caught here.
        /// </summary>
        public static DataView GetTaxAutomationValuesESS()
        {
            DataView sdv = null;
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand myCommand = new SqlCommand("GetTaxAutomationValuesESS", MyConnection))
                {
                    try
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        MyConnection.Open();
                        // Create a DataAdapter & DataSet
                        SqlDataAdapter da = new SqlDataAdapter(myCommand);
                        DataSet MyDataSet = new DataSet();
                        // Fill DataSet
                        da.Fill(MyDataSet, "GetTaxAutomationValuesESS");
                        // Bind your DataView
                        sdv = new DataView(MyDataSet.Tables["GetTaxAutomationValuesESS"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                        return sdv;
                    }
                }
            }
            return sdv;
        }
        /// <summary>
        /// Inserts through AddTaxAutomationValue with the five TaxAutomationValue fields. Catching
        /// Exception means every failure, not only SQL errors, is logged and returned as false.
        /// True only means no exception occurred, since the affected-row count is discarded.
        /// </summary>
        public static bool AddTaxAutomationValue(TaxAutomationValue value)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("AddTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", value.ParticipationNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", value.TaxDefinitionCode));
                    Cmd.Parameters.Add(new SqlParameter("@PreNum", value.PreNum));
                    Cmd.Parameters.Add(new SqlParameter("@NowNum", value.NowNum));
                    Cmd.Parameters.Add(new SqlParameter("@name", value.Name));
                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Sends the same five fields to UpdateTaxAutomationValue. Only SqlException is caught, so
        /// other exception types reach the caller, and a row count of zero still returns true.
        /// </summary>
        public static bool UpdateTaxAutomationValue(TaxAutomationValue value)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("UpdateTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", value.ParticipationNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", value.TaxDefinitionCode));
                    Cmd.Parameters.Add(new SqlParameter("@PreNum", value.PreNum));
                    Cmd.Parameters.Add(new SqlParameter("@NowNum", value.NowNum));
                    Cmd.Parameters.Add(new SqlParameter("@Name", value.Name));

                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        LogException.Write(ex.Message);
                        return false;
                    }

                }
            }
        }
        /// <summary>
        /// Returns null both when no row matches and when any error occurs; an error is written to
        /// the log.
        /// </summary>
        public static TaxAutomationValue GetTaxAutomationValue(string participationNum, string taxDefinitionCode)
        {
            // The try also wraps the connection setup, so failures from getConnectionString, Open,
            // the read or the conversions all end in the logged-null path.
            try
            {
                using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand Cmd = new SqlCommand("GetTaxAutomationValue", MyConnection))
                    {
                        Cmd.CommandType = CommandType.StoredProcedure;
                        Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", participationNum));
                        Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                        MyConnection.Open();

                        TaxAutomationValue tavRes = null;
                        using (SqlDataReader myReader = Cmd.ExecuteReader())
                        {

                            if (myReader.Read())
                            {
                                // Text columns go through ToString, which turns a NULL (DBNull)
                                // into an empty string and a numeric ParticipationNum into its
                                // digits; for example, 42 becomes "42". PreNum and NowNum use
                                // Convert.ToInt32, so a NULL there throws and the catch returns
                                // null. Only the first row is read.
                                tavRes = new TaxAutomationValue(myReader["ParticipationNum"].ToString(), myReader["TaxDefinitionCode"].ToString(), myReader["Name"].ToString(), Convert.ToInt32(myReader["PreNum"]), Convert.ToInt32(myReader["NowNum"]));
                            }
                        }
                        return tavRes;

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
        /// Reads every row of GetTaxAutomationValues_ParticipationNum_TaxDefinitionCode into a
        /// list, in reader order, and no rows gives an empty list. Nothing is caught, so connection
        /// and conversion errors reach the caller.
        /// </summary>
        public static List<TaxAutomationValue> GetTaxAutomationValueList(string participationNum, string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetTaxAutomationValues_ParticipationNum_TaxDefinitionCode", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", participationNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    MyConnection.Open();
                    List<TaxAutomationValue> result = new List<TaxAutomationValue>();
                    using (SqlDataReader myReader = Cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            // Unlike GetTaxAutomationValue, the text columns here are cast with
                            // (string). A NULL or non-string ParticipationNum, TaxDefinitionCode
                            // or Name therefore throws InvalidCastException instead of becoming
                            // text.
                            TaxAutomationValue av = new TaxAutomationValue((string)myReader["ParticipationNum"], (string)myReader["TaxDefinitionCode"], (string)myReader["Name"], Convert.ToInt32(myReader["PreNum"]), Convert.ToInt32(myReader["NowNum"]));
                            result.Add(av);
                        }
                    }
                    return result;
                }
            }
        }
        /// <summary>
        /// Collects the Identifier column from GetTaxAutomationValues_Identifier for one tax
        /// definition code. A NULL Identifier makes the cast throw, and no exception here is
        /// caught.
        /// </summary>
        public static List<string> GetTaxAutomationValueIdentifierList(string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetTaxAutomationValues_Identifier", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    MyConnection.Open();
                    List<string> result = new List<string>();
                    using (SqlDataReader myReader = Cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            result.Add((string)myReader["Identifier"]);
                        }
                    }
                    return result;
                }
            }
        }
        /// <summary>
        /// Deletes through RemoveTaxAutomationValue using both the participation number and the tax
        /// definition code. True means the call finished without a SqlException, whether or not any
        /// row was removed.
        /// </summary>
        public static bool RemoveTaxAutomationValue(string participationNum, string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", participationNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
                        return true;

                    }
                    catch (SqlException ex)
                    {
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Removes through RemoveTaxAutomationValue_Identifier for one identifier within one tax
        /// definition code, returning false only after logging a SqlException.
        /// </summary>
        public static bool RemoveTaxAutomationValue_Identifier(string Identifier, string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveTaxAutomationValue_Identifier", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@Identifier", Identifier));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
                        return true;

                    }
                    catch (SqlException ex)
                    {
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Runs RemoveTaxAutomationValueAll scoped by the tax definition code, returning true on
        /// completion and false after a logged SqlException.
        /// </summary>
        public static bool RemoveTaxAutomationValueAll(string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveTaxAutomationValueAll", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
                        return true;

                    }
                    catch (SqlException ex)
                    {
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Read-only data holder: each value is set once by the constructor and exposed through a
    /// get-only property, and no setter or other method changes it.
    /// </summary>
    public class TaxDefinitionVariable
    {
        String _ID;
        String _TaxDefinitionCode;
        String _Title;
        /// <summary>
        /// MinValue and MaxValue are stored as given, and nothing orders or checks them, so a pair
        /// such as 10 and 5 is accepted.
        /// </summary>
        double _MinValue;
        double _MaxValue;
        String _Identifier;

        public string ID { get => _ID; }
        public string TaxDefinitionCode { get => _TaxDefinitionCode; }
        public string Title { get => _Title; }
        public double MinValue { get => _MinValue; }
        public double MaxValue { get => _MaxValue; }
        public string Identifier { get => _Identifier; }

        /// <summary>
        /// Copies each argument into its backing field without validation, so null strings are kept
        /// as null.
        /// </summary>
        public TaxDefinitionVariable(String ID, String TaxDefinitionCode, String Title, double MinValue, double MaxValue, String Identifier)
        {
            this._ID = ID;
            this._TaxDefinitionCode = TaxDefinitionCode;
            this._Title = Title;
            this._MinValue = MinValue;
            this._MaxValue = MaxValue;
            this._Identifier = Identifier;
        }
    }
}
