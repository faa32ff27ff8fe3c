/*
 * Reads a bank's id and name through the SelectAcc_Bank procedure and returns them as a read-only
 * Acc_Bank.
 */
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class Acc_Bank
    {
        string _id;
        string _name;

        public string Id
        {
            get { return _id; }
        }
        public string Name
        {
            get { return _name; }
        }
        public Acc_Bank(string id, string name)
        {
            _id = id; _name = name;
        }
    }
    class Acc_BanksManager
    {
        /// <summary>
        /// Returns the first row as an Acc_Bank, or null when no row comes back. Nothing is caught
        /// here, so connection and query errors reach the caller.
        /// </summary>
        public static Acc_Bank SelectAcc_Bank(string id)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand command = new SqlCommand("SelectAcc_Bank", conn))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Id",id));
                conn.Open();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        return new Acc_Bank(reader["Id"].ToString(), reader["Name"].ToString());
                    }
                    conn.Close();
                }
            }
            return null;
        }
    }
}
