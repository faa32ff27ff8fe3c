/*
 * Runs the person import's two stored procedures. Each call opens its own connection from
 * MyAppConfig.getConnectionString(), and using blocks close it even when an exception is thrown.
 * GetPersonsCount has no try, so a failed connection or query reaches its caller as an exception.
 * AddUser catches everything inside its try and logs it, so its caller sees only return codes.
 */
using System;
using System.Data.SqlClient;
using TabStripApp;
using TabStripApp.Classes;

namespace Import_ExcelToTable
{
    /// <summary>
    /// Stores the household heads (persons) of the Excel import through stored procedures.
    /// </summary>
    static class UserManager
    {
        /// <summary>
        /// Number of persons already stored; the import checks it against the licence limit.
        /// </summary>
        public static int GetPersonsCount()
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetPersonsCount", cnn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cnn.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row's PersonsCount column is read.
                        if (reader.Read())
                            return Convert.ToInt32(reader["PersonsCount"]);
                    }
                    // A procedure that returns no row counts as zero persons.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the procedure's RETURN value: above 0 when stored, -2 when the national code is
        /// already registered. Any error gives -1, read by the import as invalid data.
        /// </summary>
        public static int AddUser(User user)
        {
            using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddUser", cnn))
                {
                    // The try starts before the parameters are read, so a null user or a failed
                    // property read also ends in the logged -1.
                    try
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@S_M", user.S_M));
                        cmd.Parameters.Add(new SqlParameter("@FirstName", user.FirstName));
                        cmd.Parameters.Add(new SqlParameter("@LastName", user.LastName));
                        cmd.Parameters.Add(new SqlParameter("@S_S", user.S_S));
                        cmd.Parameters.Add(new SqlParameter("@Phone", user.Phone));
                        cmd.Parameters.Add(new SqlParameter("@Mobile", user.Mobile));
                        cmd.Parameters.Add(new SqlParameter("@Address", user.Address));
                        cmd.Parameters.Add(new SqlParameter("@BirthDate", user.BirthDate));
                        // The bool becomes a bit parameter through ADO.NET's type inference.
                        cmd.Parameters.Add(new SqlParameter("@Gender", user.Gender));
                        cmd.Parameters.Add(new SqlParameter("@Jensiat", user.Jensiat));
                        cmd.Parameters.Add(new SqlParameter("@EAdress", user.EAdress));
                        cmd.Parameters.Add(new SqlParameter("@Dehestan", user.Dehestan));
                        cmd.Parameters.Add(new SqlParameter("@Ecklas", user.Ecklas));
                        cmd.Parameters.Add(new SqlParameter("@TaarikhTavalod", user.TaarikhTavalod));
                        cmd.Parameters.Add(new SqlParameter("@Description", user.Description));
                        // A property left null gives a parameter whose Value is null, which
                        // ADO.NET does not send, so the procedure must cope with that parameter
                        // being absent.
                        cmd.Parameters.Add(new SqlParameter("@IsHoghoghi", user.IsHoghoghi));
                        cmd.Parameters.Add(new SqlParameter("@OrganName", user.OrganName));
                        cmd.Parameters.Add(new SqlParameter("@CodeMelisazman", user.CodeMelisazman));
                        cmd.Parameters.Add(new SqlParameter("@ShenaseEghtesadi", user.ShenaseEghtesadi));

                        // A ReturnValue parameter receives the integer the procedure RETURNs; it
                        // is filled only after the command has run.
                        SqlParameter prmReturn = cmd.Parameters.Add("ReturnValue", System.Data.SqlDbType.Int);
                        prmReturn.Direction = System.Data.ParameterDirection.ReturnValue;

                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        // A procedure that RETURNs -2, for example, gives -2 here unchanged.
                        return Convert.ToInt32(prmReturn.Value);
                    }
                    catch (Exception ex)
                    {
                        // Only the exception's Source and Message are logged before -1 is
                        // returned.
                        LogException.Write(ex.Source, ex.Message);
                        return -1;
                    }
                }
            }
        }
    }
}
