/*
 * Reads and writes main category records through SQL Server stored procedures. Every call opens
 * its own connection from MyAppConfig.getConnectionString() and closes it through using blocks, so
 * the methods share no connection or state. Queries fill a disconnected DataSet and return a
 * DataView over its table, which stays usable after the connection closes. Writes report success
 * as a bool. Most failures are logged through LogException and returned as false or null, but the
 * two whole-table reads let database exceptions reach the caller. CountAllAcc_MainCategory gives
 * the highest existing numeric Id, for automatic numbering.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Linq;

namespace TabStripApp.Classes
{
    class Acc_MainCategoryManager
    {

         /// <summary>
         /// Returns every main category row as a DataView. There is no try block, so a failed
         /// connection or procedure call throws to the caller rather than returning null.
         /// </summary>
         public static DataView SelectAllAcc_MainCategory()
         {
             DataView dv = null;
             using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
             {
                 using (SqlCommand cmd = new SqlCommand("SelectallAcc_MainCategory", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The connection is opened before Fill, and the adapter leaves an already open
                // connection open. The enclosing using block closes it once the table is filled.
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "SelectAllAcc_MainCategory");
                // The DataView wraps the table that Fill created under this same name. The rows
                // outlive the connection because the DataSet holds its own copy of them.
                dv = new DataView(ds.Tables["SelectAllAcc_MainCategory"]);
               
             }
                
            }
             return dv;
        }
        

/// <summary>
/// شماره گذاری اتوماتیک
/// </summary>
/// <returns></returns>
         public static int CountAllAcc_MainCategory()
         {
             DataView dv = null; //for datagridview
             using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
             {
                 using (SqlCommand cmd = new SqlCommand("SelectAllAcc_MainCategory", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cn.Open();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds, "SelectAllAcc_MainCategory");
                dv = new DataView(ds.Tables["SelectAllAcc_MainCategory"]);
                
                // An empty result gives 0. Without this check, Max would be called on an empty
                // sequence and throw.
                if (dv.Count == 0) return 0;
                else
                {
                    // The result is the largest Id, not the row count. Each Id is read as a string
                    // and parsed as an int, so Ids "3", "10" and "7" give 10 rather than the
                    // string maximum "7". A null or non-numeric Id makes int.Parse throw, and with
                    // no catch here the exception reaches the caller.
                    return (from r in dv.Table.AsEnumerable()
                            select r.Field<string>("Id")).ToList().Select(c => int.Parse(c)).Max();
                }
            }
                 
            }
        }
        

/// <summary>
/// برگرداندن دسته بندی تفصیلی از روی شماره ردیف
/// </summary>
/// <param name="id"></param>
/// <returns></returns>
         internal static string GetAcc_MainCategoryName(string id)
         {
             // Returns the Name of the first row the procedure yields for the given Id. Null means
             // either that no row matched or that an exception was logged, and callers cannot tell
             // these apart.
             try
             {
                 using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                 {
                     using (SqlCommand cmd = new SqlCommand("SelectAcc_MainCategorys", cn))
                     {
                         cmd.CommandType = CommandType.StoredProcedure;
                         cmd.Parameters.Add(new SqlParameter("@Id", id));
                         cn.Open();

                         using (SqlDataReader dr = cmd.ExecuteReader())
                         {
                             while (dr.Read())
                             {
                                 // Returning inside the loop stops at the first row, so any
                                 // further rows are ignored.
                                 return dr["Name"].ToString();
                             }
                         }
                     }
                 }

                 return null;
             }
             catch (Exception ex)
             {
                 LogException.Write(ex.Message);
                 return null;
             }
         }
 /// <summary>
/// برگرداندن اطلاعات از روی ردیف
/// </summary>
/// <param name="id"></param>
/// <returns></returns> 
         internal static DataView SelectAcc_MainCategoryName(string id)
         {
             // Unlike GetAcc_MainCategoryName, this returns the whole result as a DataView, which
             // is simply empty when no row matches. Null comes back only after an exception has
             // been logged.
             try
             {
                 DataView dv = null;
                 using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                 {
                     using (SqlCommand cmd = new SqlCommand("SelectAcc_MainCategorys", cn))
                     {
                         cmd.CommandType = CommandType.StoredProcedure;
                         cmd.Parameters.Add(new SqlParameter("@Id", id));
                         cn.Open();
                         SqlDataAdapter da = new SqlDataAdapter(cmd);
                         DataSet ds = new DataSet();
                         da.Fill(ds, "SelectAcc_MainCategorys");
                         dv = new DataView(ds.Tables["SelectAcc_MainCategorys"]);
                         return dv;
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
         /// Sends the Id, Name and Nature of the given object. Only opening and executing are
         /// inside the try, so a database failure is logged and reported as false, while a null
         /// acc_maincat throws before the try.
         /// </summary>
         public static bool InsertAcc_MainCategorys(Acc_MainCategory acc_maincat)
         {
             using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
             {
                 using (SqlCommand cmd = new SqlCommand("InsertAcc_MainCategorys", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                  cmd.Parameters.Add(new SqlParameter("@Id", acc_maincat.Id));
                    cmd.Parameters.Add(new SqlParameter("@Name", acc_maincat.Name));
                    cmd.Parameters.Add(new SqlParameter("@Nature", acc_maincat.Nature));

                try
                {
                    cn.Open();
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
/// پاک کردن اطلاعات
/// </summary>
/// <param name="id"></param>
/// <returns></returns>
         internal static bool DeleteAcc_MainCategorys(string id)
         {
             using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
             {
                 using (SqlCommand cmd = new SqlCommand("DeleteAcc_MainCategorys", cn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@Id", id));
                
                // Only SqlException is caught here, so any other exception thrown while opening or
                // executing reaches the caller.
                try
                {
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    
                    return true;
                }

                catch (SqlException s)
                {
                    // 547 is the SQL Server error number for a constraint conflict, such as a row
                    // still referenced through a foreign key. Only in that case is the user told
                    // that the category is used elsewhere, for example in documents, and that
                    // those uses must be deleted first.
                    if (s.Number == 547)
                    {
                        ECP.PersianMessageBox.Show("این دسته بندی در قسمت های مختلف نرم افزار مانند اسناد استفاده شده است ابتدا تمام آنها را پاک کنید", "", ECP.PersianMessageBox.Buttons.OK, ECP.PersianMessageBox.Icon.INFORMATION, ECP.PersianMessageBox.DefaultButton.Button1, false);
                    }
                    // Every SqlException, whether 547 or not, is logged and turned into false.
                    LogException.Write(s.Message);
                    return false;
                    
                }
            }
             
             }
      
        }

/// <summary>
/// بروز رسانی اطلاعات
/// </summary>
/// <param name="id"></param>
/// <param name="name"></param>
/// <param name="nature"></param>
/// <returns></returns>
        internal static bool UpdateAcc_MainCategorys(string id, string name,  Acc_MainCategory.NatureCategory nature)
        {
            // Sends the Nature enum value together with Id and Name. Any failure while opening or
            // executing is logged and returned as false.
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_MainCategorys", cn))
            {
                  cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));
                    cmd.Parameters.Add(new SqlParameter("@Name", name));
                    cmd.Parameters.Add(new SqlParameter("@Nature", nature));
                 	
                try
                {
                    cn.Open();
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

        internal static bool UpdateAcc_MainCategorys(string id, string name)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateAcc_MainCategorys", cn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Id", id));
                    cmd.Parameters.Add(new SqlParameter("@Name", name));
                    
                    try
                    {
                        cn.Open();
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
