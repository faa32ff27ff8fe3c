/*
 * Runs the person stored procedures, with each method opening its own connection, executing one
 * procedure and closing it again. Insert and update copy the nine Acc_Persons fields into
 * parameters of the same names, and reads return a DataView over a table named after the
 * procedure. Error handling differs by method: the writers log and return false, SelectAcc_Person
 * logs and returns null, DeleteAcc_Person also warns the user when the person is still referenced,
 * and the two list methods let exceptions reach the caller.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Holds no state; every member is static.
    /// </summary>
    class Acc_PersonsManager
    {
        /// <summary>
        /// Returns true once the insert executes, and logs any failure while opening or executing
        /// and reports it as false. acc_person must not be null, as its properties are read outside
        /// the try.
        /// </summary>
        public static bool InsertAcc_Person(Acc_Persons acc_person)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("InsertAcc_Person", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", acc_person.Id));
                    sqlCommand.Parameters.Add(new SqlParameter("@Name", acc_person.Name));
                    sqlCommand.Parameters.Add(new SqlParameter("@Family", acc_person.Family));
                    sqlCommand.Parameters.Add(new SqlParameter("@OrganizationName", acc_person.OrganizationName));
                    sqlCommand.Parameters.Add(new SqlParameter("@S_M", acc_person.S_M));
                    sqlCommand.Parameters.Add(new SqlParameter("@Mobile", acc_person.Mobile));
                    sqlCommand.Parameters.Add(new SqlParameter("@Phone", acc_person.Phone));
                    sqlCommand.Parameters.Add(new SqlParameter("@Address", acc_person.Address));
                    sqlCommand.Parameters.Add(new SqlParameter("@Description", acc_person.Description));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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
        /// The try wraps the whole body, so even a failure while building the connection is logged
        /// and turned into null.
        /// </summary>
        internal static DataView SelectAcc_Person(string id)
        {
            try
            {
                DataView dw = null;
                using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand sqlCommand = new SqlCommand("SelectAcc_Person", sqlConnection))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.Parameters.AddWithValue("@Id", id);
                        sqlConnection.Open();
                        SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                        DataSet ds = new DataSet();
                        sda.Fill(ds, "SelectAcc_Person");
                        dw = new DataView(ds.Tables["SelectAcc_Person"]);
                    }
                }
                // Returned after the using blocks have disposed the connection; the filled DataSet
                // stays usable without it.
                return dw;
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Overwrites all nine fields of the person with acc_person.Id, with the same true/false
        /// contract as InsertAcc_Person.
        /// </summary>
        public static bool UpdateAcc_Person(Acc_Persons acc_person)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("UpdateAcc_Person", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", acc_person.Id));
                    sqlCommand.Parameters.Add(new SqlParameter("@Name", acc_person.Name));
                    sqlCommand.Parameters.Add(new SqlParameter("@Family", acc_person.Family));
                    sqlCommand.Parameters.Add(new SqlParameter("@OrganizationName", acc_person.OrganizationName));
                    sqlCommand.Parameters.Add(new SqlParameter("@S_M", acc_person.S_M));
                    sqlCommand.Parameters.Add(new SqlParameter("@Mobile", acc_person.Mobile));
                    sqlCommand.Parameters.Add(new SqlParameter("@Phone", acc_person.Phone));
                    sqlCommand.Parameters.Add(new SqlParameter("@Address", acc_person.Address));
                    sqlCommand.Parameters.Add(new SqlParameter("@Description", acc_person.Description));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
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
        /// Catches only SqlException, so any other exception passes straight to the caller.
        /// </summary>
        public static bool DeleteAcc_Person(string Id)
        {
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("DeleteAcc_Person", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.Parameters.Add(new SqlParameter("@Id", Id));
                    try
                    {
                        sqlConnection.Open();
                        sqlCommand.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        // 547 is SQL Server's constraint-conflict error, raised here when cheque
                        // rows still reference the person. The box tells the user to delete those
                        // cheques first, and the error is then logged like any other.
                        if (ex.Number == 547)
                        {
                            ECP.PersianMessageBox.Show("چک هایی به نام این شخص در نرم افزار ثبت شده است ، ابتدا آنها را حذف کنید", "", ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.Error);
                        }
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Has no try/catch, so a connection or query failure throws to the caller instead of
        /// returning null.
        /// </summary>
        public static DataView SelectAllAcc_Persons()
        {
            DataView dw = null;
            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("SelectAllAcc_Persons", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;

                    sqlConnection.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "SelectAllAcc_Persons");
                    dw = new DataView(ds.Tables["SelectAllAcc_Persons"]);
                }
            }
            return dw;
        }

        /// <summary>
        /// Works like CountAllAcc_PaymentCheque: 0 for no rows, otherwise the largest Id parsed as
        /// int, so "9" and "10" give 10. With no catch, a database error or non-numeric Id throws
        /// to the caller instead of giving -1.
        /// </summary>
        public static int CountAllAcc_Persons()
        {
            DataView dw = null;

            using (SqlConnection sqlConnection = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand sqlCommand = new SqlCommand("CountAllAcc_Persons", sqlConnection))
                {
                    sqlCommand.CommandType = CommandType.StoredProcedure;

                    sqlConnection.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(sqlCommand);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "CountAllAcc_Persons");
                    dw = new DataView(ds.Tables["CountAllAcc_Persons"]);
                    // Checked first because Max throws on an empty sequence.
                    if (dw.Count == 0)
                        return 0;
                    else
                    {
                        return (from r in dw.Table.AsEnumerable()
                                select r.Field<string>("Id")).ToList().Max(c => int.Parse(c));
                    }
                }
            }
        }
    }
}
