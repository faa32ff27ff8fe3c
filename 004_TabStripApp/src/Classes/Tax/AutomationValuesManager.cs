/*
 * Static data-access helpers for automation values. Each method opens a fresh SqlConnection from
 * MyAppConfig.getConnectionString(), runs one stored procedure, and disposes the connection and
 * command through using blocks, so no connection object is shared and the calls need no particular
 * order. Writes and deletes report success as a bool and log caught exceptions through
 * LogException.Write, while the readers let exceptions reach the caller. The single-row and list
 * readers map each row into an AutomationValue, converting the three numeric columns with
 * Convert.ToInt32 and casting the two text columns. Two check methods read the procedure's RETURN
 * value and turn it into a bool.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp.Classes.Tax
{
    /// <summary>
    /// Has no fields, and every member is static and independent of the others.
    /// </summary>
    internal class AutomationValuesManager
    {
        /// <summary>
        /// Inserts one row through AddTaxAutomationValue, passing the five AutomationValue fields
        /// as named parameters. True only means the procedure ran without throwing, because the
        /// affected-row count from ExecuteNonQuery is discarded. The catch takes every Exception,
        /// so any failure while opening or executing is logged and returns false.
        /// </summary>
        public static bool AddAutomationValue(AutomationValue value)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("AddTaxAutomationValue", MyConnection))
                {
                    // CommandType.StoredProcedure makes the command text a procedure name and
                    // sends the parameters by their @ names.
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", value.ParticipationNum));
                    Cmd.Parameters.Add(new SqlParameter("@Name", value.Name));
                    Cmd.Parameters.Add(new SqlParameter("@PreNum", value.PreNum));
                    Cmd.Parameters.Add(new SqlParameter("@NowNum", value.NowNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", value.TaxDefinitionCode));
                    try
                    {
                        // Open sits inside the try, so a connection failure is logged and reported
                        // as false in the same way as a failed execution.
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
        /// Sends the same five parameters as AddAutomationValue, but to UpdateTaxAutomationValue.
        /// Only SqlException is caught, so other exception types from Open or ExecuteNonQuery
        /// propagate to the caller instead of turning into false.
        /// </summary>
        public static bool UpdateAutomationValue(AutomationValue value)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("UpdateTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", value.ParticipationNum));
                    Cmd.Parameters.Add(new SqlParameter("@Name", value.Name));
                    Cmd.Parameters.Add(new SqlParameter("@PreNum", value.PreNum));
                    Cmd.Parameters.Add(new SqlParameter("@NowNum", value.NowNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", value.TaxDefinitionCode));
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
        /// Loads the whole GetTaxAutomationValuesESS result into a BillDataSet table of the same
        /// name and returns a DataView over it. Fill copies the rows into memory, so the view stays
        /// usable after the using blocks close the connection. There is no try here, so any failure
        /// propagates and nothing is logged.
        /// </summary>
        public static DataView GetAutomationValuesESS()
        {
            DataView sdv = null;
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand myCommand = new SqlCommand("GetTaxAutomationValuesESS", MyConnection))
                {
                    myCommand.CommandType = CommandType.StoredProcedure;
                    // The connection is already open when Fill runs, so the adapter uses it as it
                    // is, and the surrounding using block closes it.
                    MyConnection.Open();
                    // Create a DataAdapter & DataSet
                    SqlDataAdapter da = new SqlDataAdapter(myCommand);
                    BillDataSet MyDataSet = new BillDataSet();
                    // Fill DataSet
                    da.Fill(MyDataSet, "GetTaxAutomationValuesESS");
                    // Bind your DataView
                    sdv = new DataView(MyDataSet.Tables["GetTaxAutomationValuesESS"]);
                }
            }
            return sdv;
        }
        /// <summary>
        /// Returns the first row from GetTaxAutomationValue for the given participation number and
        /// tax definition code, or null when no row comes back; any further rows are ignored.
        /// Nothing is caught, so connection and conversion errors reach the caller.
        /// </summary>
        public static AutomationValue GetAutomationValue(int participationNum, string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", participationNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    MyConnection.Open();

                    AutomationValue av = null;
                    using (SqlDataReader myReader = Cmd.ExecuteReader())
                    {

                        if (myReader.Read())
                        {
                            // The constructor takes the values in a different order from the
                            // procedure parameters: participation number, tax definition code,
                            // name, PreNum, then NowNum. A NULL in any column throws
                            // InvalidCastException, because both the string casts and
                            // Convert.ToInt32 reject DBNull.
                            av = new AutomationValue(Convert.ToInt32(myReader["ParticipationNum"]), (string)myReader["TaxDefinitionCode"], (string)myReader["Name"], Convert.ToInt32(myReader["PreNum"]), Convert.ToInt32(myReader["NowNum"]));
                        }
                    }
                    return av;

                }
            }
        }
        /// <summary>
        /// Runs the same GetTaxAutomationValue procedure as GetAutomationValue but keeps every
        /// returned row, in reader order. An empty result gives an empty list rather than null, and
        /// errors propagate uncaught.
        /// </summary>
        public static List<AutomationValue> GetAutomationValueList(int participationNum, string taxDefinitionCode)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", participationNum));
                    Cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", taxDefinitionCode));
                    MyConnection.Open();
                    List<AutomationValue> result = new List<AutomationValue>();
                    using (SqlDataReader myReader = Cmd.ExecuteReader())
                    {
                        while (myReader.Read())
                        {
                            AutomationValue av = new AutomationValue(Convert.ToInt32(myReader["ParticipationNum"]), (string)myReader["TaxDefinitionCode"], (string)myReader["Name"], Convert.ToInt32(myReader["PreNum"]), Convert.ToInt32(myReader["NowNum"]));
                            result.Add(av);
                        }
                    }
                    return result;
                }
            }
        }
        /// <summary>
        /// Calls GetTaxAutomationValues_Identifier with no parameters and collects the Identifier
        /// column of each row as a string. A NULL Identifier makes the cast throw
        /// InvalidCastException, which is not caught.
        /// </summary>
        public static List<string> GetAutomationValueIdentifierList()
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetTaxAutomationValues_Identifier", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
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
        /// Deletes through RemoveTaxAutomationValue, sending only the participation number, which
        /// is passed here as a string. True means the call completed, not that a row existed; a
        /// SqlException is logged and returns false.
        /// </summary>
        public static bool RemoveAutomationValue(string participationNum)
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveTaxAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ParticipationNum", participationNum));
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
        /// Runs RemoveTaxAutomationValue_Identifier with no parameters, so the procedure alone
        /// decides which rows it affects. It follows the same result rule as the other removals:
        /// true on completion, false after a logged SqlException.
        /// </summary>
        public static bool RemoveAutomationValue_Identifier()
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveTaxAutomationValue_Identifier", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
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
        /// Runs RemoveTaxAutomationValueAll with no parameters, returning true on completion and
        /// false after a logged SqlException.
        /// </summary>
        public static bool RemoveAutomationValueAll()
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveTaxAutomationValueAll", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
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
        /// Returns the procedure's RETURN value as a bool rather than reading any result set. False
        /// can mean either that the procedure returned zero or that a SqlException was logged, so
        /// callers cannot tell the two apart.
        /// </summary>
        public static bool GetMaxPreNumAndNowNumAutomationvalueInAbbaha()
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetMaxPreNumAndNowNumAutomationvalueInAbbaha", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    // A ReturnValue-direction parameter receives the procedure's RETURN status. It
                    // is filled in only once ExecuteNonQuery has finished, which is why it is read
                    // afterwards.
                    SqlParameter retval = new SqlParameter("ReturnValue", SqlDbType.Bit);
                    retval.Direction = ParameterDirection.ReturnValue;
                    Cmd.Parameters.Add(retval);

                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
                        // If the value arrives as a number, Convert.ToBoolean maps any nonzero
                        // value to true and zero to false; for example, a RETURN of 1 gives true.
                        return Convert.ToBoolean(retval.Value);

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
        /// Follows the same pattern as GetMaxPreNumAndNowNumAutomationvalueInAbbaha, calling
        /// CheckIncorrectAutomationValue and converting its RETURN value to a bool. A logged
        /// SqlException also yields false.
        /// </summary>
        public static bool CheckIncorrectAutomationValue()
        {
            using (SqlConnection MyConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("CheckIncorrectAutomationValue", MyConnection))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter retval = new SqlParameter("ReturnValue", SqlDbType.Bit);
                    retval.Direction = ParameterDirection.ReturnValue;
                    Cmd.Parameters.Add(retval);

                    try
                    {
                        MyConnection.Open();
                        Cmd.ExecuteNonQuery();
                        return Convert.ToBoolean(retval.Value);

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
}
