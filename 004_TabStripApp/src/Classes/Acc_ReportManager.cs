/*
 * Runs two date-range report procedures and returns their rows as DataViews, each call opening and
 * disposing its own connection. The start and end dates arrive as strings in az and ta and are
 * passed through unchanged, so parsing and validation are left to the procedures. Both methods log
 * the exception message and return null on failure, whereas a range with no matches yields an
 * empty view.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Sql;
using ECP;


namespace TabStripApp.Classes
{
    class Acc_ReportManager
    {

        internal static DataView SelectAcc_ReportWithDate(string az, string ta)
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ReportWithDate", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        cmd.Parameters.AddWithValue("@StartDate", az);
                        cmd.Parameters.AddWithValue("@EndDate", ta);

                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ReportWithDate");
                        DV = new DataView(ds.Tables["SelectAcc_ReportWithDate"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return DV;
        }

        internal static DataView SelectAcc_ReportWithAccount_Detial(string accountId,string az, string ta)
        {
            DataView DV = null;
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("SelectAcc_ReportWithAccount_Detial", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    try
                    {
                        cmd.Parameters.AddWithValue("@AccountId", accountId);
                        cmd.Parameters.AddWithValue("@StartDate", az);
                        cmd.Parameters.AddWithValue("@EndDate", ta);

                        sqlCon.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, "SelectAcc_ReportWithAccount_Detial");
                        DV = new DataView(ds.Tables["SelectAcc_ReportWithAccount_Detial"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }
                }
            }
            return DV;
        }
    }
}
