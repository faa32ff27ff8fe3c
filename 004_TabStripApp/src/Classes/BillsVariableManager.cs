/*
 * Moves bill variable rows between the program and the database through two stored procedures,
 * each run on its own connection that is opened and disposed within the call. Writing sends the
 * thirteen values of a BillsVariable and reports success as a bool, logging any failure. Reading
 * returns the rows for one bill code as a DataView over a typed DataSet1 table.
 */
using System;
using System.Data.SqlClient;

namespace TabStripApp.Classes

{
   internal class BillsVariableManager
    {
        /// <summary>
        ///     جهت اضافه کردن   رکورد در جدول متغیر های قبض 
        /// </summary>
        /// <param name="bill"></param>
        /// <returns></returns>
        public static bool  AddVariableField(BillsVariable bill)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddBillsVariable", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Each getter becomes a parameter named after it, so the procedure's parameter
                    // names must match these strings. A null bill throws NullReferenceException
                    // here, before the try, and that exception reaches the caller.
                    cmd.Parameters.Add(new SqlParameter("@BillCode", bill.BillCode));
                    cmd.Parameters.Add(new SqlParameter("@P1", bill.P1));
                    cmd.Parameters.Add(new SqlParameter("@V1", bill.V1));
                    cmd.Parameters.Add(new SqlParameter("@P2", bill.P2));
                    cmd.Parameters.Add(new SqlParameter("@V2", bill.V2));
                    cmd.Parameters.Add(new SqlParameter("@P3", bill.P3));
                    cmd.Parameters.Add(new SqlParameter("@V3", bill.V3));
                    cmd.Parameters.Add(new SqlParameter("@P4", bill.P4));
                    cmd.Parameters.Add(new SqlParameter("@V4", bill.V4));
                    cmd.Parameters.Add(new SqlParameter("@P5", bill.P5));
                    cmd.Parameters.Add(new SqlParameter("@V5", bill.V5));
                    cmd.Parameters.Add(new SqlParameter("@P6", bill.P6));
                    cmd.Parameters.Add(new SqlParameter("@V6", bill.V6));

                    // Any error while opening or executing is logged with its source and message
                    // and becomes false, so callers cannot tell one failure from another.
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
    ///  برگرداندن مقادیر آن قبض 
    /// </summary>
    /// <param name="billscode"></param>
    /// <returns></returns>
        public static System.Data.DataView GetBillsVariableWithBillsCode(long billscode)
        {
            System.Data.DataView MyDView = null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBillsVariableWithBillsCode", conn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillsCode", billscode));

                    // Unlike the add method there is no catch, so connection and query errors
                    // propagate. The connection is opened first; the adapter leaves it open and
                    // the using block closes it.
                    conn.Open();
                    SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                    DataSet1 MyDataSet = new DataSet1();
                    SDA.Fill(MyDataSet, "GetBillsVariableWithBillsCode");
                    // The table is read back under the same name given to Fill. If the procedure
                    // returns no rows, the view is empty rather than null.
                    MyDView = new System.Data.DataView(MyDataSet.Tables["GetBillsVariableWithBillsCode"]);
                }
            }
            return MyDView;
        }
    }
}
