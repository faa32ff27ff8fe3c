/*
 * Stores, reads and removes the database backup configuration through three stored procedures,
 * each called on its own connection. GetBackupSetting turns the procedure's rows into a
 * BackupDataBaseSetting. AddBackupSetting writes one back from its three properties, and
 * DeleteBackupSetting sends no parameters at all. The writers return false and the reader returns
 * its current result after logging an exception message.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.Sql;
using ECP;

namespace TabStripApp.Classes
{
    class BackupSettingManager
    {
        /// <summary>
        /// Sends the three properties of bs as parameters. A null bs throws before the try and
        /// reaches the caller.
        /// </summary>
        public static bool AddBackupSetting(BackupDataBaseSetting bs)
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddBackupSetting", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DefaultPath", bs.DefaultPath));
                    cmd.Parameters.Add(new SqlParameter("@BackupOnExit", bs.BackupOnExit));
                    cmd.Parameters.Add(new SqlParameter("@BackupPeriod", bs.BackupPeriod));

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

        public static BackupDataBaseSetting GetBackupSetting()
        {
            BackupDataBaseSetting result = null;
            try
            {
                using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetBackupSetting", sqlCon))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        sqlCon.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            // Every row overwrites result, so with several rows the last one wins,
                            // and with no rows the method returns null.
                            while (reader.Read())
                            {
                                // A DBNull DefaultPath fails the string cast, and a BackupPeriod
                                // outside the Int16 range, such as 40000, overflows in
                                // Convert.ToInt16. Either case throws into the catch below.
                                result = new BackupDataBaseSetting((string)reader["DefaultPath"], Convert.ToBoolean(reader["BackupOnExit"]), Convert.ToInt16(reader["BackupPeriod"]));
                            }
                        }
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                // Returns whatever was built before the failure: null if the first row failed, or
                // the previous row's settings if a later row did.
                return result;
            }
        }

        /// <summary>
        /// Runs DeleteBackupSetting with no parameters, so the procedure alone decides which rows
        /// are removed.
        /// </summary>
        public static bool DeleteBackupSetting()
        {
            using (SqlConnection sqlCon = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteBackupSetting", sqlCon))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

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
