/*
 * Reads and writes income accounting documents through SQL Server stored procedures, opening one
 * short-lived connection per call with the connection string from
 * MyAppConfig.getConnectionString(). Query methods fill a new DataSet and return a DataView over
 * the table named after the procedure. That view stays usable after the connection is disposed
 * because the rows are held in memory. Write methods copy each Acc_IncomDocument property into a
 * same-named procedure parameter and report success as a bool, or for the insert as a flag plus
 * the new Id. Some methods log failures through LogException.Write and return null, false or a
 * sentinel, while others let the exception reach the caller.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;

namespace TabStripApp.Classes
{
  class Acc_IncomDocumentManager
    {
      public static DataView SelectAllAcc_IncomDocument()
      {
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("SelectAllAcc_IncomDocument", conn))
              {
                  // With CommandType.StoredProcedure the command text is taken as the procedure
                  // name, and the parameters added next are bound by name.
                  cmd.CommandType = CommandType.StoredProcedure;
                  cmd.Parameters.Add(new SqlParameter("@Year",DBNull.Value));
                  conn.Open();
                  SqlDataAdapter sda = new SqlDataAdapter(cmd);
                  DataSet ds = new DataSet();
                  // Fill leaves the already-opened connection open; the using blocks close and
                  // dispose it once the view has been built.
                  sda.Fill(ds, "SelectAllAcc_IncomDocument");
                  // The view wraps the in-memory table, so callers can sort or filter it after the
                  // connection is gone.
                  dataview = new DataView(ds.Tables["SelectAllAcc_IncomDocument"]);
              }
          }
          return dataview;
      }
      /// <summary>
      /// Same query as the parameterless overload, but the year is sent as an int parameter;
      /// exceptions also propagate here.
      /// </summary>
      public static DataView SelectAllAcc_IncomDocument(int year)
      {
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("SelectAllAcc_IncomDocument", conn))
              {
                  cmd.CommandType = CommandType.StoredProcedure;
                  cmd.Parameters.Add(new SqlParameter("@Year", year));
                  conn.Open();
                  SqlDataAdapter sda = new SqlDataAdapter(cmd);
                  DataSet ds = new DataSet();
                  sda.Fill(ds, "SelectAllAcc_IncomDocument");
                  dataview = new DataView(ds.Tables["SelectAllAcc_IncomDocument"]);
              }
          }
          return dataview;
      }
      /// <summary>
      /// //////با شماره ردیف مشخص شده میتوان رکوردمورد نظر را پیدا کرد
      /// </summary>
      /// <param name="acc_IncomDocumentID"></param>
      /// <returns></returns>
      internal static DataView SelectAcc_IncomeDocument(string acc_IncomDocumentID)
      {
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                                             MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("SelectAcc_IncomeDocument", conn))
              {
                  cmd.CommandType = CommandType.StoredProcedure;
                  // AddWithValue infers a text parameter from the string argument. Errors are not
                  // caught, so a failed lookup surfaces as an exception rather than as a null
                  // view.
                  cmd.Parameters.AddWithValue("@Id", acc_IncomDocumentID);
                  conn.Open();
                  SqlDataAdapter sda = new SqlDataAdapter(cmd);
                  DataSet ds = new DataSet();
                  sda.Fill(ds, "SelectAcc_IncomeDocument");
                  dataview = new DataView(ds.Tables["SelectAcc_IncomeDocument"]);
              }
          }
          return dataview;
      }
      /// <summary>
      /// گرفتن تعداد نوع درامدهای سالیانه
      /// </summary>
      /// <returns></returns>
      public static int CountAllAcc_IncomDocument()
      {
          // The value returned is the largest Id among the returned rows, compared as integers:
          // Ids "3", "10" and "7" give 10, where a string comparison would give "7". dataview is
          // declared outside the try so the catch can tell how far the query got.
          DataView dataview = null;
          try
          {
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("CountAllAcc_IncomDocument", conn))
              {
                 
                  cmd.CommandType = CommandType.StoredProcedure;
                  conn.Open();
                  SqlDataAdapter sda = new SqlDataAdapter(cmd);
                  DataSet ds = new DataSet();
                  sda.Fill(ds, "CountAllAcc_IncomDocument");
                  dataview = new DataView(ds.Tables["CountAllAcc_IncomDocument"]);
                      // No rows yields 0 before any parsing is attempted.
                      if(dataview.Count==0)
                          return 0;
                      // Field<string> requires the Id column to arrive as a string. A non-string
                      // column, or an Id that int.Parse rejects, throws and lands in the catch.
                      int max = dataview.Table.AsEnumerable().Select(r => r.Field<string>("Id")).ToList<string>().Max<string>(c => int.Parse(c));
                      return max;
                  }
              }
          }catch(Exception )
          {
              // A failure before the view was built, for example the connection not opening,
              // yields 0, the same as an empty table. A failure after rows were loaded, such as an
              // unparsable Id, falls through to -1.
              if (dataview == null)
                  return 0;
              if (dataview.Count == 0)
                  return 0;
          }
          return -1;

          }
      /// <summary>
      /// Runs the same procedure as CountAllAcc_IncomDocument but returns the raw rows instead of
      /// reducing them to a maximum Id; exceptions propagate.
      /// </summary>
      public static DataView SelectAllAcc_IncomDocument2()
      {
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("CountAllAcc_IncomDocument", conn))
              {
                  cmd.CommandType = CommandType.StoredProcedure;
                  conn.Open();
                  SqlDataAdapter sda = new SqlDataAdapter(cmd);
                  DataSet ds = new DataSet();
                  sda.Fill(ds, "CountAllAcc_IncomDocument");
                  dataview = new DataView(ds.Tables["CountAllAcc_IncomDocument"]);
              }
          }
          return dataview;
      }
      /// <summary>
      /// Returns (true, new Id) when the procedure yields a row, reading the Id column of the first
      /// row only. It returns (false, "") when no row comes back or the call throws, and in the
      /// throwing case the message is logged first.
      /// </summary>
      public static Tuple<bool, string> InsertAcc_IncomeDocument(Acc_IncomDocument temp)
      {
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("InsertAcc_IncomeDocument", conn))
              {
                  cmd.CommandType = CommandType.StoredProcedure;
                  cmd.Parameters.Add(new SqlParameter("@Id", temp.Id));
                  cmd.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                  cmd.Parameters.Add(new SqlParameter("@AccMainCatId", temp.AccMainCatId));
                  cmd.Parameters.Add(new SqlParameter("@AccSubCatId", temp.AccSubCatId));
                  cmd.Parameters.Add(new SqlParameter("@AccountingCode", temp.AccountingCode));
                  cmd.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                  cmd.Parameters.Add(new SqlParameter("@Date", temp.Date));
                  cmd.Parameters.Add(new SqlParameter("@CurrentDate", temp.CurrentDate));
                  cmd.Parameters.Add(new SqlParameter("@Description", temp.Description));
                  // int.Parse runs before the try, so a Year that is not a whole number throws
                  // FormatException to the caller instead of being logged and turned into (false,
                  // "").
                  cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(temp.Year)));
                  try
                  {
                      conn.Open();
                      // ExecuteReader is used instead of ExecuteNonQuery so that the Id row the
                      // procedure selects can be read back.
                      SqlDataReader dr=cmd.ExecuteReader();
                      if (dr.Read())
                      {
                          // ToString turns whatever type the Id column has into the string handed
                          // back; a DBNull Id becomes an empty string while the flag still says
                          // true.
                          string newdocumentid = dr["Id"].ToString();
                          return new Tuple<bool,string>(true,newdocumentid);
                      }
                      return new Tuple<bool, string>(false, "");
                  }
                  catch (Exception ex)
                  {
                      LogException.Write(ex.Message);
                      return new Tuple<bool, string>(false, "");
                  }
              }
          }
      }
      /// <summary>
      /// Returns true whenever the procedure runs without an exception, whether or not any row
      /// matched the Id; it returns false only after logging a failure.
      /// </summary>
      internal static bool DeleteAcc_IncomeDocument(string id)
      {
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("DeleteAcc_IncomeDocument", conn))
              {
                  cmd.CommandType = CommandType.StoredProcedure;
                  cmd.Parameters.Add(new SqlParameter("@Id", id));
                  try
                  {
                      conn.Open();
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
      /// Sends the same ten parameters as the insert, keyed by temp.Id. A true result means only
      /// that no exception occurred, not that a row changed.
      /// </summary>
      internal static bool UpdateAcc_IncomeDocument(Acc_IncomDocument temp)
      {
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("UpdateAcc_IncomeDocument", conn))
              {
                  cmd.CommandType = CommandType.StoredProcedure;
                  cmd.Parameters.Add(new SqlParameter("@Id", temp.Id));
                  cmd.Parameters.Add(new SqlParameter("@Amount", temp.Amount));
                  cmd.Parameters.Add(new SqlParameter("@AccMainCatId", temp.AccMainCatId));
                  cmd.Parameters.Add(new SqlParameter("@AccSubCatId", temp.AccSubCatId));
                  cmd.Parameters.Add(new SqlParameter("@AccountingCode", temp.AccountingCode));
                  cmd.Parameters.Add(new SqlParameter("@AccAccountId", temp.AccAccountId));
                  cmd.Parameters.Add(new SqlParameter("@Date", temp.Date));
                  cmd.Parameters.Add(new SqlParameter("@CurrentDate", temp.CurrentDate));
                  cmd.Parameters.Add(new SqlParameter("@Description", temp.Description));
                  // As in the insert, an unparsable Year throws before the try and is not logged.
                  cmd.Parameters.Add(new SqlParameter("@Year", int.Parse(temp.Year)));
                  try
                  {
                      conn.Open();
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
      /// جستجو اسناد حسابداری براساس ازتاریخ - تا تاریخ
      /// </summary>
      /// <param name="az"></param>
      /// <param name="ta"></param>
      /// <returns></returns>
      internal static DataView searchDateFilter(string az, string ta,string year="")
      {
          // The start and end dates are passed to the procedure unparsed, exactly as received. Any
          // failure is logged and leaves dataview null, which is then what the caller gets back.
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("SelectAcc_IncomDocumentsWithDate", conn))
              {
                 
                  cmd.CommandType = CommandType.StoredProcedure;
                  try
                  {
                      cmd.Parameters.AddWithValue("@StartDate", az);
                      cmd.Parameters.AddWithValue("@EndDate", ta);
                      // The default empty string and the literal compared here both send a
                      // database null for @Year. Any other value must parse as an int; if it does
                      // not, the FormatException is caught and logged, and null is returned.
                      if (year == "" || year == "همه")
                          cmd.Parameters.AddWithValue("@Year", DBNull.Value);
                      else
                         cmd.Parameters.AddWithValue("@Year",int.Parse(year));
                      conn.Open();
                      SqlDataAdapter sda = new SqlDataAdapter(cmd);
                      DataSet ds = new DataSet();
                      sda.Fill(ds, "SelectAcc_IncomDocumentsWithDate");
                      dataview = new DataView(ds.Tables["SelectAcc_IncomDocumentsWithDate"]);
                  }
                  catch(Exception ex)
                  {
                      LogException.Write(ex.Message);
                  }
              }
          }
          return dataview;
      }
      /// <summary>
      /// جستجو کردن همه اسناد حسابداری
      /// </summary>
      /// <param name="az"></param>
      /// <param name="ta"></param>
      /// <returns></returns>
      internal static DataView searchDateFilterAllDoc(string az, string ta)
      {
          // Same date-range search against a different procedure, with no year parameter; returns
          // null after logging if anything fails.
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("SelectAcc_DocumentsWithDate", conn))
              {
                  
                  cmd.CommandType = CommandType.StoredProcedure;
                  try
                  {
                  cmd.Parameters.AddWithValue("@StartDate", az);
                  cmd.Parameters.AddWithValue("@EndDate", ta);
                  conn.Open();
                  SqlDataAdapter sda = new SqlDataAdapter(cmd);
                  DataSet ds = new DataSet();
                  sda.Fill(ds, "SelectAcc_DocumentsWithDate");
                  dataview = new DataView(ds.Tables["SelectAcc_DocumentsWithDate"]);
              }
              
              catch(Exception ex)
              {
                  LogException.Write(ex.Message);
              }
              }
          }
          return dataview;
      }
      /// <summary>
      /// جستجو داخل اسناد حسابداری براساسسرفصل این اسناد
      /// </summary>
      /// <param name="az"></param>
      /// <param name="ta"></param>
      /// <param name="mainCat"></param>
      /// <param name="subCat"></param>
      /// <returns></returns>
      internal static DataView SelectDocWithCategory(string az, string ta,string mainCat,string subCat)
      {
          // Filters by date range and category. Like the date searches, it returns null after
          // logging on failure.
          DataView dataview = null;
          using (SqlConnection conn = new SqlConnection(
                               MyAppConfig.getConnectionString()))
          {
              using (SqlCommand cmd = new SqlCommand("SelectAcc_IncomDocumentsWithCategory", conn))
              {
                  
                  cmd.CommandType = CommandType.StoredProcedure;
                  try
                  {
                      cmd.Parameters.AddWithValue("@StartDate", az);
                      cmd.Parameters.AddWithValue("@EndDate", ta);
                      cmd.Parameters.AddWithValue("@MainCat", mainCat);
                      // Only an empty subCat is turned into a database null; mainCat is always
                      // sent as given.
                      if (subCat != "")
                          cmd.Parameters.AddWithValue("@SubCat", subCat);
                      else
                          cmd.Parameters.AddWithValue("@SubCat", DBNull.Value);
                      conn.Open();
                      SqlDataAdapter sda = new SqlDataAdapter(cmd);
                      DataSet ds = new DataSet();
                      sda.Fill(ds, "SelectAcc_IncomDocumentsWithCategory");
                      dataview = new DataView(ds.Tables["SelectAcc_IncomDocumentsWithCategory"]);
                  }
                  
                  catch(Exception ex)
                  {
                      LogException.Write(ex.Message);
                  }
              }
          }
          return dataview;
      }
    }
}
