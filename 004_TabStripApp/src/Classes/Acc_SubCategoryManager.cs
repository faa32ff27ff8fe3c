/*
 * Reads and writes accounting subcategories through stored procedures, opening a fresh connection
 * for every call. Subcategories belong to a main category: listing and inserting take a
 * main-category id, and one update overload can move a subcategory to another main category. Error
 * handling differs between methods. SelectAllAcc_SubCategory, SelectAllAcc_SubCategorsJust and
 * CountAllAcc_SubCategory have no catch and let exceptions reach the caller, the single-row reads
 * return null after logging, and the writers return false after logging. DeleteAcc_SubCategorys
 * also shows a message box for one specific SQL error number.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Sql;
using ECP;

namespace TabStripApp.Classes
{
    class Acc_SubCategoryManager
    {
         
        /// <summary>
        /// Lists the subcategories of one main category. With no try/catch, a connection or
        /// procedure failure throws to the caller instead of returning null.
        /// </summary>
        public static DataView SelectAllAcc_SubCategory(string maincategoryid)
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAllAcc_SubCategors", sqlCon))
                {

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@MainCategoryId", maincategoryid);
                    sqlCon.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "SelectAllAcc_SubCategors");
                    DV = new DataView(ds.Tables["SelectAllAcc_SubCategors"]);



                }
            }
            return DV;
        }

        /// <summary>
        /// Fetches one subcategory by Id. The try encloses the using blocks, so the connection is
        /// already disposed when the catch logs and returns null. No match gives an empty view, not
        /// null.
        /// </summary>
        internal static DataView SelectAcc_SubCategors(string id)
        {
            try
            {
                DataView DV = null;
                using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("SelectAcc_SubCategors", sqlCon))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Id", id));

                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_SubCategors");
                        DV = new DataView(ds.Tables["SelectAcc_SubCategors"]);
                        return DV;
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
    /// Lists subcategories through SelectAllAcc_SubCategorsJust without any parameter. Like
    /// SelectAllAcc_SubCategory, it lets exceptions propagate.
    /// </summary>
    public static DataView SelectAllAcc_SubCategorsJust()
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAllAcc_SubCategorsJust", sqlCon))
                {

                    cmd.CommandType = CommandType.StoredProcedure;

                    sqlCon.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds, "SelectAllAcc_SubCategorsJust");
                    DV = new DataView(ds.Tables["SelectAllAcc_SubCategorsJust"]);



                }
            }
            return DV;
        }
        /// <summary>
        /// Returns the highest numeric suffix among the Ids rather than a count, or 0 when there
        /// are no rows. Each Id is cut after its last '/', so "3/12" gives 12. An Id without '/' is
        /// parsed whole, because LastIndexOf returns -1 and the substring then starts at 0.
        /// </summary>
        internal static int CountAllAcc_SubCategory()
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectCountAcc_SubCategors", sqlCon))
                {

                    cmd.CommandType = CommandType.StoredProcedure;
                    sqlCon.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    // The table name differs from the procedure name, but Fill and the lookup
                    // below use the same string, so the table is still found.
                    da.Fill(ds, "SelectAllAcc_SubCategors");
                    DV = new DataView(ds.Tables["SelectAllAcc_SubCategors"]);
                    if (DV.Count == 0)
                        return 0;
                    else
                    {
                        // A suffix that is not an integer, or a null Id, makes this line throw.
                        // There is no catch here, so the exception reaches the caller.
                        int max = DV.Table.AsEnumerable().Select(r => r.Field<string>("Id")).ToList().Max(c => int.Parse(c.Substring(c.LastIndexOf('/') +1)));

                        return max;
                    }

                }
            }
        }

        /// <summary>
        /// Returns the Name of the first row from SelectAcc_SubCategors, or null when no row
        /// matches or an exception is logged. A database NULL in Name comes back as an empty
        /// string, because DBNull.ToString() returns one.
        /// </summary>
        internal static string GetAcc_SubCategoryName(string id)
        {
            try
            {
                using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("SelectAcc_SubCategors", sqlCon))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Id", id));

                        sqlCon.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // The loop returns on its first pass, so only the first row is read
                            // even if several rows come back.
                            while (reader.Read())
                            {
                                return reader["Name"].ToString();
                            }
                        }
                        return null;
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
        /// Inserts a subcategory under subcat.MainCategoryId. The Id is supplied by the caller, and
        /// any exception while opening or executing is logged and returned as false.
        /// </summary>
        internal static bool InsertAcc_SubCategorys(Acc_SubCategory subcat)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("InsertAcc_SubCategors", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", subcat.Id));
                    cmd.Parameters.Add(new SqlParameter("@AccMainCategoryId", subcat.MainCategoryId));
                    cmd.Parameters.Add(new SqlParameter("@Name", subcat.Name));


                    try
                    {
                        sqlCon.Open();
                        cmd.ExecuteNonQuery();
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

        internal static bool DeleteAcc_SubCategorys(string id)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteAcc_SubCategors", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));



                    // Only SqlException is caught here; other exceptions from Open or
                    // ExecuteNonQuery reach the caller.
                    try
                    {
                        sqlCon.Open();
                        cmd.ExecuteNonQuery();
                        return true;


                    }
                    catch (SqlException ex)
                    {
                        // For error number 547 the user also sees a Persian-language message box
                        // before the error is logged and false is returned. Other SQL errors are
                        // only logged.
                        if (ex.Number == 547)
                        {
                            PersianMessageBox.Show("این دسته بندی در قسمت های مختلف نرم افزار مانند اسناد استفاده شده است ابتدا تمام آنها را پاک کنید");
                        }
                        LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

        internal static bool UpdateAcc_SubCategors(string id, string name)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_SubCategors", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));
                    cmd.Parameters.Add(new SqlParameter("@Name", name));


                    try
                    {
                        sqlCon.Open();
                        cmd.ExecuteNonQuery();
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
        /// Renames the subcategory and assigns it to main category maincatid in the same call.
        /// </summary>
        internal static bool UpdateAcc_SubCategors(string id, string name,string maincatid)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_SubCategors", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));
                    cmd.Parameters.Add(new SqlParameter("@Name", name));
                    cmd.Parameters.Add(new SqlParameter("@AccMainCategoryId", maincatid));


                    try
                    {
                        sqlCon.Open();
                        cmd.ExecuteNonQuery();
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
}
