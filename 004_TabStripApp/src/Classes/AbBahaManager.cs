/*
 * Reads and rewrites the AbBaha rows of the database through stored procedures, opening a new
 * SqlConnection from MyAppConfig.getConnectionString for every call. GetAbBahaList returns every
 * row or, given a TaxDefinitionCode, the rows the procedure returns for that code, mapping each
 * reader row to an AbBaha. EditAbBaha is the only public way to write: it calls RemoveAllAbBaha
 * for the code, then AddAbBaha once per new item. The two read methods let database errors reach
 * the caller, while the write helpers log through LogException and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class AbBahaManager
    {

        /// <summary>
        /// Runs GetAbBahaList with no parameters; an empty result gives an empty list, not null.
        /// </summary>
        public static List<AbBaha> GetAbBahaList()
        {

            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetAbBahaList", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cnn.Open();

                        List<AbBaha> abbahalist = new List<AbBaha>();
                        using (SqlDataReader r = cmd.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                // Min and Max go through Convert.ToInt32 and Price through
                                // Convert.ToInt64, so any numeric column type that fits is
                                // accepted, while Code and Title are cast directly; a NULL in any
                                // of them makes the cast or conversion throw, and the exception
                                // reaches the caller.
                                AbBaha abbaha = new AbBaha
                                (
                                    Convert.ToInt32(r["Min"]),
                                    Convert.ToInt32(r["Max"]),
                                    Convert.ToInt64(r["Price"]),
                                    (string)r["Code"],
                                    (string)r["Title"]
                                );

                                abbahalist.Add(abbaha);
                            }
                        }
                        return abbahalist;
                    }
                }
            }
        }
        public static List<AbBaha> GetAbBahaList(string TaxDefinitionCode)
        {

            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetAbBahaList", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                        cnn.Open();

                        List<AbBaha> abbahalist = new List<AbBaha>();
                        using (SqlDataReader r = cmd.ExecuteReader())
                        {
                            while (r.Read())
                            {
                                AbBaha abbaha = new AbBaha
                                (
                                    Convert.ToInt32(r["Min"]),
                                    Convert.ToInt32(r["Max"]),
                                    Convert.ToInt64(r["Price"]),
                                    (string)r["Code"],
                                    (string)r["Title"]
                                );

                                abbahalist.Add(abbaha);
                            }
                        }
                        return abbahalist;
                    }
                }
            }
        }
        /// <summary>
        /// Sends Min, Max, Price and TaxDefinitionCode of one item; Title is not passed. Returns
        /// true once ExecuteNonQuery completes without an exception, whatever the row count.
        /// </summary>
        static bool AddAbBaha(AbBaha baha)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddAbBaha", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Min", baha.Min));
                    cmd.Parameters.Add(new SqlParameter("@Max", baha.Max));
                    cmd.Parameters.Add(new SqlParameter("@Price", baha.Price));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", baha.TaxDefinitionCode));
                    try
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Replaces the set for a code: the old rows are removed first, and if that fails nothing
        /// is added and false is returned. Each step opens its own connection with no shared
        /// transaction, so for a list of three where the second add fails, the first and third are
        /// still added and the result is false. An empty list returns true after the removal.
        /// </summary>
        public static bool EditAbBaha(List<AbBaha> newAbBaha, string TaxDefinitionCode)
        {
            bool isRemoved = false;
            bool result = false;
            isRemoved = RemoveAllAbBaha(TaxDefinitionCode);
            if (isRemoved)
            {
                result = true;
                for (int i = 0; i < newAbBaha.Count; i++)
                {
                    bool tempResult = AddAbBaha(newAbBaha[i]);
                    // AddAbBaha is called before the &=, so every item is attempted even after an
                    // earlier failure; result stays true only if all adds succeed.
                    result &= tempResult;
                }
            }
            return result;
        }
        static bool RemoveAllAbBaha(string TaxDefinitionCode)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveAllAbBaha", cnn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                    try
                    {
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }
    }
}
