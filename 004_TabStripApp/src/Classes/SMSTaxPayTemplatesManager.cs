/*
 * Stores SMS templates in the database through stored procedures, one connection per call, and
 * returns them as TemplateMessage objects with a string ID and Message. Every method catches
 * exceptions itself and reports failure as null, false or an empty string instead of throwing; no
 * failure is logged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class SMSTaxPayTemplatesManager
    {
        /// <summary>
        /// Trims the message before sending; a null message throws in Trim and yields null, like
        /// any other failure.
        /// </summary>
        public static string AddTemplate(String Message)
        {
            string inserted_id = "";
            try
            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("AddSMSTaxPayTemplate", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@Message", Message.Trim()));
                        cnn.Open();
                        SqlDataReader r = cmd.ExecuteReader();
                        while (r.Read())
                        {
                            // The id comes from the RecordId column the procedure returns; each
                            // row overwrites it, so the last one wins, and an empty string is
                            // returned if no row comes back.
                            inserted_id = r["RecordId"].ToString();
                        }
                        return inserted_id;
                    }
                }
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an empty list when there are no templates and null on any failure, so callers
        /// must tell the two apart.
        /// </summary>
        public static List<TemplateMessage> GetAllTemplates()
        {
            try
            {
                List<TemplateMessage> templates = new List<TemplateMessage>();
                DataView tbl = null;
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetAllSMSTaxPayTemplates", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cnn.Open();
                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataSet ds = new DataSet();
                        da.Fill(ds, @"SMSTaxPayTemplates");
                        tbl = new DataView(ds.Tables[@"SMSTaxPayTemplates"]);

                        SqlDataReader r = cmd.ExecuteReader();
                        while (r.Read())
                        {

                            // ID and Message go through ToString, so a NULL column gives an empty
                            // string instead of throwing.
                            templates.Add(new TemplateMessage
                            {
                                ID = r["ID"].ToString(),
                                Message = r["Message"].ToString()
                            }) ;
                        }
                        return templates;

                    }
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true once the procedure runs without an exception, including when no template
        /// had that id.
        /// </summary>
        public static bool DeleteTemplate(String id)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("DeleteSMSTaxPayTemplate", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@ID", id));
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// The new message is trimmed as in AddTemplate; a null newMessage fails in Trim and
        /// returns false.
        /// </summary>
        public static bool EditTemplate(String id, String newMessage)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("EditSMSTaxPayTemplate", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@NewMessage", newMessage.Trim()));
                        cmd.Parameters.Add(new SqlParameter("@ID", id));
                        cnn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the Message of the last row read, an empty string when no row matches, and also
        /// an empty string on any failure, so callers cannot tell a missing template from an error.
        /// </summary>
        public static string GetSpecificTemplate(string id)
        {
            try
            {
                string result = "";
                using (SqlConnection cnn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetSmsTaxPayTemplate", cnn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@id", id));

                        // The inner catch covers Open and reading, the outer one covers building
                        // the connection and command, and both return the same empty string.
                        try
                        {
                            cnn.Open();
                            SqlDataReader r = cmd.ExecuteReader();
                            while (r.Read())
                            {
                                result = r["Message"].ToString();
                            }
                            return result;
                        }
                        catch (Exception e)
                        {
                            return "";
                        }

                    }
                }
            }
            catch
            {
                return "";
            }
        }

    }

    /// <summary>
    /// Holds one template as read from the database; ID is kept as text, matching how the reader
    /// produces it and how the delete, edit and lookup methods take it.
    /// </summary>
    public class TemplateMessage
    {
        public string ID { get; set; }
        public string Message { get; set; }

    }

  
}
