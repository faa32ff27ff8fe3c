/*
 * Checks, adds, edits, lists and removes custom fields, each defined by a name and an integer
 * amount, through one stored procedure per operation on a fresh connection. The two check methods
 * read the procedure's return value into a Bit parameter and hand it back as a bool. The write
 * methods return true when the call runs and false after logging any open or execute error. The
 * list method returns a DataView over a DataSet1 table and, unlike the others, lets errors reach
 * the caller.
 */
using System;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
  internal   class CustomeFieldManager
    {
        /// <summary>
        /// Returns the bool form of the procedure's return value for this name. Failures also yield
        /// false, so a false result does not tell an absent name apart from an error.
        /// </summary>
        public static bool GetCustomeFieldName(string fieldname)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetCustomeFieldName", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FieldName", fieldname));
                    
                    //پراکسی پارامتر
                    SqlParameter prmReturn = cmd.Parameters.Add("ReturnValue", System.Data.SqlDbType.Bit);
                    // As a ReturnValue parameter it is filled with the procedure's RETURN value
                    // after execution, which is why its Value is read only after ExecuteNonQuery
                    // completes.
                    prmReturn.Direction = System.Data.ParameterDirection.ReturnValue;

                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();

                        // An exception from this conversion is caught like any other and yields
                        // false.
                        return Convert.ToBoolean(prmReturn.Value);
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.Source, exception.Message);
                        return false;
                    }
                }
            }
        }
        public static bool GetCustomeFieldName(int id,string fieldname)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetCustomeFieldNameWithId", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FieldName", fieldname));
                    cmd.Parameters.Add(new SqlParameter("@Id", id));

                    //پراکسی پارامتر
                    SqlParameter prmReturn = cmd.Parameters.Add("ReturnValue", System.Data.SqlDbType.Bit);
                    prmReturn.Direction = System.Data.ParameterDirection.ReturnValue;

                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();

                        return Convert.ToBoolean(prmReturn.Value);
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.Source, exception.Message);
                        return false;
                    }
                }
            }
        }
        public static bool AddCustomeField(string name,int count)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddCustomeField", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FieldName", name));
                    cmd.Parameters.Add(new SqlParameter("@FieldAmount", count));

                   

                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.Source, exception.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Sends the same two parameters as AddCustomeField to EditCustomeField; no Id is passed.
        /// </summary>
        public static bool EditCustomeField(string name, int count)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("EditCustomeField", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FieldName", name));
                    cmd.Parameters.Add(new SqlParameter("@FieldAmount", count));



                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.Source, exception.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Errors from opening or filling are not caught here and reach the caller. The table
        /// inside DataSet1 is named after the procedure and read back under that name. An empty
        /// result gives an empty view, not null.
        /// </summary>
        public static System.Data.DataView GetCustomeField()
        {
            System.Data.DataView MyDView = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetCustomeField", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    conn.Open();
                    SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                    DataSet1 MyDataSet = new DataSet1();
                    SDA.Fill(MyDataSet, "GetCustomeField");
                    MyDView = new System.Data.DataView(MyDataSet.Tables["GetCustomeField"]);
                }
            }
            return MyDView;
        }
        /// <summary>
        /// Errors here are logged with the full exception text, while the add, edit and check
        /// methods log only the source and message.
        /// </summary>
        public static bool RemoveCustomeField(int Id)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveCustomeField", conn))
                {

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", Id));

                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.ToString());
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// The parameterless overload calls RemoveCustomeFields instead, with no arguments, and
        /// returns true or a logged false in the same way.
        /// </summary>
        public static bool RemoveCustomeField()
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveCustomeFields", conn))
                {

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;



                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.ToString());
                        return false;
                    }
                }
            }
        }
    }
}
