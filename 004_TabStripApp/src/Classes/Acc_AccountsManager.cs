/*
 * Wraps the account stored procedures: each static method opens its own connection from
 * MyAppConfig.getConnectionString() and runs one named procedure. The using blocks dispose the
 * connection and command on every exit. Writes and deletes report success as a bool, reads return
 * a DataView filled through a SqlDataAdapter, and the counter lookups use -1 for failure. Most
 * methods catch the exception and pass only its message to LogException.Write.
 * SelectAllAcc_Accounts and SelectAllAcc_Accounts2 catch nothing, so their errors reach the
 * caller. No state is kept between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ECP;

namespace TabStripApp.Classes
{
    class Acc_AccountsManager
    {
        /// <summary>
        /// Inserts one account with its Id, bank id, name, number, description and default flag, so
        /// the caller must supply the Id. A failure while opening the connection or executing is
        /// logged and turned into false rather than thrown.
        /// </summary>
        public static bool AddAcc_Accounts(Acc_Accounts acc_accounts)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand command = new SqlCommand("InsertAcc_Accounts", conn))
            {

                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Id", acc_accounts.Id));
                command.Parameters.Add(new SqlParameter("@AccBankId", acc_accounts.BankId));
                command.Parameters.Add(new SqlParameter("@Name", acc_accounts.Name));
                command.Parameters.Add(new SqlParameter("@AccountNumber", acc_accounts.AccountNumber));
                command.Parameters.Add(new SqlParameter("@Description", acc_accounts.Description));
                command.Parameters.Add(new SqlParameter("@Default", acc_accounts.IsDefualt));
                try
                {
                    conn.Open();
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    LogException.Write(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads the rows for one account id into a table named after the procedure and returns a
        /// view over it. The DataSet outlives the disposed connection through the view. Any
        /// exception gives null, so callers must check for null as well as for zero rows.
        /// </summary>
        internal static DataView SelectAcc_Accounts(string id)
        {
            try
            {
                DataView view = null;
                using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
                using (SqlCommand cmd = new SqlCommand("SelectAcc_Accounts", conn))
                {

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Id", id);

                    conn.Open();
                    // When Fill gets an already open connection it leaves it open; the using block
                    // closes it.
                    SqlDataAdapter ad = new SqlDataAdapter(cmd);
                    DataSet myDataSet = new DataSet();
                    ad.Fill(myDataSet, "SelectAcc_Accounts");
                    view = new DataView(myDataSet.Tables["SelectAcc_Accounts"]);
                }
                return view;
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Updates an account by Id with five parameters. The default flag is not sent here; it is
        /// changed through UpdateAcc_AccountsDefault.
        /// </summary>
        public static bool UpdateAcc_Accounts(Acc_Accounts acc_accounts)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand command = new SqlCommand("UpdateAcc_Accounts", conn))
            {
                command.CommandType = CommandType.StoredProcedure;

                #region ProccedureParameters
                command.Parameters.Add(new SqlParameter("@Id", acc_accounts.Id));
                command.Parameters.Add(new SqlParameter("@AccBankId", acc_accounts.BankId));
                command.Parameters.Add(new SqlParameter("@Name", acc_accounts.Name));
                command.Parameters.Add(new SqlParameter("@AccountNumber", acc_accounts.AccountNumber));
                command.Parameters.Add(new SqlParameter("@Description", acc_accounts.Description));
                #endregion
                try
                {
                    conn.Open();
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    LogException.Write(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns (true, n) from the "count" column of the first row. No rows gives (false, -1),
        /// and so does any exception, including a value int.Parse cannot read.
        /// </summary>
        public static Tuple<bool, int> counterOfUsed_Accounts(string Id)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand command = new SqlCommand("CountAllInUseAcc_Accounts", conn))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Id", Id));
                try
                {
                    conn.Open();
                    var reader = command.ExecuteReader();
                    // The body returns on the first row, so at most one row is read.
                    while (reader.Read())
                    {
                        return new Tuple<bool, int>(true, int.Parse(reader["count"].ToString()));

                    }
                    return new Tuple<bool, int>(false, -1);
                }
                catch (Exception ex)
                {
                    LogException.Write(ex.Message);
                    return new Tuple<bool, int>(false, -1); ;
                }
            }
        }

        /// <summary>
        /// Deletes an account by Id. Only SqlException is caught. Every SqlException, whatever its
        /// cause, shows the fixed message through PersianMessageBox, is logged and gives false.
        /// Other exception types reach the caller.
        /// </summary>
        public static bool DeleteAcc_Accounts(string Id)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand command = new SqlCommand("DeleteAcc_Accounts", conn))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add(new SqlParameter("@Id", Id));
                try
                {
                    conn.Open();
                    command.ExecuteNonQuery();
                    return true;
                }
                catch (SqlException ex)
                {
                    PersianMessageBox.Show("این حساب در قسمت های مختلف نرم افزار استفاده شده است ،ابتدا سند،چک ، انتقالات و موجودی اولیه مربوط به این حساب را حذف کنید");
                    LogException.Write(ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the accounts for the working year taken from Form1.CurrentYear.Year. A
        /// non-numeric year makes int.Parse throw before the connection opens, and nothing here
        /// catches it.
        /// </summary>
        public static DataView SelectAllAcc_Accounts()
        {
            DataView view = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand cmd = new SqlCommand("SelectAllAcc_Accounts", conn))
            {

                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Year", int.Parse(Form1.CurrentYear.Year));

                conn.Open();
                SqlDataAdapter ad = new SqlDataAdapter(cmd);
                DataSet myDataSet = new DataSet();
                ad.Fill(myDataSet, "SelectAllAcc_Accounts");
                view = new DataView(myDataSet.Tables["SelectAllAcc_Accounts"]);
            }
            return view;
        }
        /// <summary>
        /// Like SelectAllAcc_Accounts, but the procedure takes no year parameter; errors also
        /// propagate.
        /// </summary>
        public static DataView SelectAllAcc_Accounts2()
        {
            DataView view = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand cmd = new SqlCommand("SelectAllAcc_Accounts2", conn))
            {

                cmd.CommandType = CommandType.StoredProcedure;

                conn.Open();
                SqlDataAdapter ad = new SqlDataAdapter(cmd);
                DataSet myDataSet = new DataSet();
                ad.Fill(myDataSet, "SelectAllAcc_Accounts2");
                view = new DataView(myDataSet.Tables["SelectAllAcc_Accounts2"]);
            }
            return view;
        }

        /// <summary>
        /// Returns the largest Id among the returned rows, not their number: each Id is read as a
        /// string and parsed, so Ids "3", "10" and "7" give 10. Zero rows give 0. A non-numeric Id,
        /// a non-string Id column or a database error is logged and gives -1.
        /// </summary>
        public static int CountAllAcc_Accounts()
        {
            DataView view = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand cmd = new SqlCommand("CountAllAcc_Accounts", conn))
            {
                try
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    conn.Open();
                    SqlDataAdapter ad = new SqlDataAdapter(cmd);
                    DataSet myDataSet = new DataSet();
                    ad.Fill(myDataSet, "CountAllAcc_Accounts");
                    view = new DataView(myDataSet.Tables["CountAllAcc_Accounts"]);
                    if (view.Count == 0)
                        return 0;
                    var last = view.Table.AsEnumerable().Select(r => r.Field<string>("Id")).ToList().Select(c => (int.Parse(c))).Max();
                    return last;

                }
                catch (Exception ex)
                {
                    LogException.Write(ex.Message);
                }
            }
            // Reached only after an exception was logged, since both successful paths return
            // inside the try.
            return -1;
        }

        /// <summary>
        /// Sets or clears the default flag of one account; this method sends only that account's Id
        /// and flag.
        /// </summary>
        public static bool UpdateAcc_AccountsDefault(string Id, bool isDefault)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand command = new SqlCommand("UpdateAcc_AccountsSetDefualt", conn))
            {
                command.CommandType = CommandType.StoredProcedure;

                #region ProccedureParameters
                command.Parameters.Add(new SqlParameter("@Id", Id));
                command.Parameters.Add(new SqlParameter("@Default", isDefault));
                #endregion
                try
                {
                    conn.Open();
                    command.ExecuteNonQuery();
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
}
