/*
 * Runs stored procedures by name, for counting and for handling the login password. The four
 * counter methods differ only in how many name/value string parameters they add, and each returns
 * the first column of the first row as an int. The login methods check, read or update a password;
 * the caller passes the procedure name, except for GetLoginPass, which uses a fixed one. Each call
 * opens and closes its own connection.
 */
using System;
using TabStripApp.Classes;
using System.Windows.Forms;
using System.Data.SqlClient;
using ECP;
using System.Data;

namespace TabStripApp
{
    class SP_Caller
    {
        /// <summary>
        /// Returns 0 when the procedure yields no rows. The (int) cast requires the first column to
        /// be a non-null int, so a bigint or NULL value throws InvalidCastException.
        /// </summary>
        public static int SP_Counter_0_Param(string SP_Name)
        {
            int i = 0;
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlCommand cmd = new SqlCommand(SP_Name, Cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            
            Cnn.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                i = (int)dr[0];
            }
            dr.Close();
            Cnn.Close();
            return i;

        }

        /// <summary>
        /// Param_value is sent as a string, so the server converts it to the parameter's declared
        /// type; the result rules are the same as in SP_Counter_0_Param.
        /// </summary>
        public static int SP_Counter_1_Param(string SP_Name, string SP_Param, string Param_value)
        {
            int i = 0;
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlCommand cmd = new SqlCommand(SP_Name, Cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter(SP_Param, Param_value));
            Cnn.Open();
            SqlDataReader dr = cmd.ExecuteReader();

            if (dr.Read())
            {
                i = (int)dr[0];
            }
            dr.Close();
            Cnn.Close();
            return i;

        }
       
        /// <summary>
        /// Same as SP_Counter_1_Param with two name/value pairs, which are added in argument order.
        /// </summary>
        public static int SP_Counter_2_Param(string SP_Name, string SP_Param1, string Param1_value, string SP_Param2, string Param2_value)
        {
            int i = 0;
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlCommand cmd = new SqlCommand(SP_Name, Cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter(SP_Param1, Param1_value));
            cmd.Parameters.Add(new SqlParameter(SP_Param2, Param2_value));
            Cnn.Open();
            SqlDataReader dr = cmd.ExecuteReader();

            if (dr.Read())
            {
                i = (int)dr[0];
            }
            dr.Close();
            Cnn.Close();
            return i;

        }
      
        /// <summary>
        /// Takes three name/value pairs and otherwise follows the same reading and result rules as
        /// the other counters.
        /// </summary>
        public static int SP_Counter_3_Param(string SP_Name, string SP_Param1, string Param1_value, string SP_Param2, string Param2_value, string SP_Param3, string Param3_value)
        {
            int i = 0;
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlCommand cmd = new SqlCommand(SP_Name, Cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter(SP_Param1, Param1_value));
            cmd.Parameters.Add(new SqlParameter(SP_Param2, Param2_value));
            cmd.Parameters.Add(new SqlParameter(SP_Param3, Param3_value));
            Cnn.Open();
            SqlDataReader dr = cmd.ExecuteReader();

            if (dr.Read())
            {
                i = (int)dr[0];
            }
            dr.Close();
            Cnn.Close();
            return i;

        }
        public static bool UpdateLogin(string Sp_Name, string NewPass)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand(Sp_Name, cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;    
                    cmd.Parameters.Add(new SqlParameter("@Pass", NewPass));
                    try
                    {
                        cn.Open();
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
        /// بررسی رمز لاگین
        /// </summary>
        /// <param name="Sp_Name"></param>
        /// <returns></returns>
        public static bool CheckLoginPass(string Sp_Name, string OldPass)
        {
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlCommand cmd = new SqlCommand(Sp_Name, Cnn);
            cmd.CommandType = CommandType.StoredProcedure;
       
            cmd.Parameters.Add(new SqlParameter("@Pass", OldPass));
            Cnn.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                dr.Close();
                Cnn.Close();
                return true;
            }
            else
            {
                dr.Close();
                Cnn.Close();
                return false;
            }

        }

        /// <summary>
        /// دریافت رمز لاگین
        /// </summary>
        /// <returns></returns>
        public static string GetLoginPass()
        {
            SqlConnection Cnn = new SqlConnection(MyAppConfig.getConnectionString());
            SqlCommand cmd = new SqlCommand("Get_LoginPass", Cnn);
            cmd.CommandType = CommandType.StoredProcedure;
           
            Cnn.Open();
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {
                // The password is read from the second column (index 1) of the first row; a NULL
                // there makes the cast throw, and no row gives an empty string.
                string pass = (string)dr[1];
                dr.Close();
                Cnn.Close();
                return pass;
            }
            else
            {
                dr.Close();
                Cnn.Close();
                return "";
            }

        }

    }
}
