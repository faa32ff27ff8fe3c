/*
 * Reads the first configuration row and writes configuration data through the stored procedures
 * AddCfg, GetCfg, EditCfg and UpdateMaliat. Each call opens its own connection from
 * MyAppConfig.getConnectionString and disposes it before returning. The write methods report
 * success as a bool and log any exception through LogException.Write instead of throwing. GetCfg
 * lets exceptions reach the caller. The two tax flags that GetCfg returns are written only by
 * UpdateMaliat, and AddCfg and EditCfg never send them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TabStripApp;
using TabStripApp.Classes;

public class ConfigManager
{
    public static bool AddCfg(string city, string bakhsh, string village, string block, string desc, string AccountNumber, int abonman, byte[] Arm, string website, int contorkharab, int faghedecontor, int round, double tax)
    {
        using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
        {
            using (SqlCommand cmd = new SqlCommand("AddCfg", con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Stored-procedure parameters are matched by name, so it does not matter that
                // @Village is added before @Bakhsh.
                cmd.Parameters.Add(new SqlParameter("@City", city));
                cmd.Parameters.Add(new SqlParameter("@Village", village));
                cmd.Parameters.Add(new SqlParameter("@Bakhsh", bakhsh));
                cmd.Parameters.Add(new SqlParameter("@Block", block));
                cmd.Parameters.Add(new SqlParameter("@Desc", desc));
                cmd.Parameters.Add(new SqlParameter("@AccountNumber", AccountNumber));
                cmd.Parameters.Add(new SqlParameter("@Abonman", abonman));
                // A parameter whose value is a C# null is left out of the call, so a null image is
                // swapped for DBNull to send a real SQL NULL. The explicit VarBinary type keeps
                // the parameter typed when its value is DBNull.
                cmd.Parameters.Add(new SqlParameter("@Arm", SqlDbType.VarBinary) { Value = (object)Arm ?? DBNull.Value });
                cmd.Parameters.Add(new SqlParameter("@WebSite", (object)website ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@FaghedeContor", faghedecontor));
                cmd.Parameters.Add(new SqlParameter("@ContorKharab", contorkharab));
                cmd.Parameters.Add(new SqlParameter("@Round", round));
                // Tax is sent as a double, and GetCfg reads the column back through
                // Convert.ToDecimal.
                cmd.Parameters.Add(new SqlParameter("@Tax", tax));
                try
                {
                    con.Open();
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception err)
                {
                    // A failure while opening the connection or running the procedure is logged by
                    // source and message only and turned into false, so callers must check the
                    // return value.
                    LogException.Write(err.Source, err.Message);
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Returns a Config built from the first row the procedure yields, or null when it yields no
    /// rows; the loop returns inside its first pass, so later rows are never read. There is no
    /// try/catch here, so connection and cast failures propagate.
    /// </summary>
    public static Config GetCfg()
    {
        using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
        {
            using (SqlCommand cmd = new SqlCommand("GetCfg", con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                con.Open();
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Only Arm and WebSite are checked for DBNull, and a NULL in any other
                        // column makes its direct cast throw InvalidCastException. Tax goes
                        // through Convert.ToDecimal, so any convertible numeric column type is
                        // accepted.
                        Config config = new Config(
                            (string)reader["City"],
                            (string)reader["Bakhsh"],
                            (string)reader["Village"],
                            (string)reader["Block"],
                            (string)reader["Desc"],
                            (string)reader["AccountNumber"],
                            (int)reader["Abonman"],
                            reader["Arm"] == DBNull.Value ? null : (byte[])reader["Arm"],
                            reader["WebSite"] == DBNull.Value ? null : (string)reader["WebSite"],
                            (int)reader["ContorKharab"],
                            (int)reader["FaghedeContor"],
                            (int)reader["Round"],
                            (int)reader["Duration"],
                            Convert.ToDecimal(reader["Tax"]),
                            (bool)reader["MaliatBarAbonman"],
                            (bool)reader["MaliatBarParametrha"]);
                        return config;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Updates the configuration with the same fields as AddCfg plus duration. No row key is
    /// passed, so the choice of row is left to the EditCfg procedure.
    /// </summary>
    public static bool EditCfg(string city, string bakhsh, string village, string block, string desc, string AccountNumber, int abonman, byte[] arm, string website, int contorkharab, int faghedecontor, int round, int duration, double tax)
    {
        using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
        {
            using (SqlCommand cmd = new SqlCommand("EditCfg", con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@City", city));
                cmd.Parameters.Add(new SqlParameter("@Village", village));
                cmd.Parameters.Add(new SqlParameter("@Bakhsh", bakhsh));
                cmd.Parameters.Add(new SqlParameter("@Block", block));
                cmd.Parameters.Add(new SqlParameter("@Desc", desc));
                cmd.Parameters.Add(new SqlParameter("@AccountNumber", AccountNumber));
                cmd.Parameters.Add(new SqlParameter("@Abonman", abonman));
                cmd.Parameters.Add(new SqlParameter("@Arm", SqlDbType.VarBinary) { Value = (object)arm ?? DBNull.Value });
                cmd.Parameters.Add(new SqlParameter("@WebSite", (object)website ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@FaghedeContor", faghedecontor));
                cmd.Parameters.Add(new SqlParameter("@ContorKharab", contorkharab));
                cmd.Parameters.Add(new SqlParameter("@Round", round));
                cmd.Parameters.Add(new SqlParameter("@Duration", duration));
                cmd.Parameters.Add(new SqlParameter("@Tax", tax));
                try
                {
                    con.Open();
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception err)
                {
                    LogException.Write(err.Source, err.Message);
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Writes only the two flags that GetCfg reads back as MaliatBarAbonman and
    /// MaliatBarParametrha. It is internal, so only code in the same assembly can call it, and it
    /// returns false after logging any exception.
    /// </summary>
    internal static bool UpdateMaliat(bool maliatBarAbonman, bool maliatBarParametrha)
    {
        using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
        {
            using (SqlCommand cmd = new SqlCommand("UpdateMaliat", con))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@MaliatBarParametrha", maliatBarParametrha));
                cmd.Parameters.Add(new SqlParameter("@MaliatBarAbonman", maliatBarAbonman));
                try
                {
                    con.Open();
                    cmd.ExecuteNonQuery();
                    return true;
                }
                catch (Exception err)
                {
                    LogException.Write(err.Source, err.Message);
                    return false;
                }
            }
        }
    }
}
