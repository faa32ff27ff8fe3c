/*
 * Static helpers for an SMS client: counting how many parts a message body needs, checking
 * recipient numbers, and reading and writing messages, sms records, themes and icons through
 * stored procedures. Every database method opens its own SqlConnection from
 * MyAppConfig.getConnectionString() and disposes it before returning, so no connection or state is
 * shared between calls. Most write methods turn an exception into a logged message and a false or
 * null result, while the read methods mostly let exceptions reach the caller. Both part counters
 * rely on Encoding to choose a part size, and the grid helpers export or renumber WinForms
 * DataGridView content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using ECP;
using System.Diagnostics;
using System.IO;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Has no instance members; every member is static and called through the class name.
    /// </summary>
    class SmsManager
    {
        /// <summary>
        /// Counts SMS parts using fixed part sizes, without reading the stored sender number as
        /// CalculateMessageCount does. Carriage returns are removed before measuring, so a "\r\n"
        /// line break counts as one character.
        /// </summary>
        public static int CalculateMessageCountFor5000(string MessageBody)
        {
            int SpaceSize = 70;
            int Encodintg = SmsManager.Encoding(MessageBody);
            int MessageLenght = MessageBody.Replace("\r", "").Length;
            if (Encodintg == 2)//پيام فارسی است
            {
                // A body over one part's limit is split with a smaller per-part size; for example
                // 140 Persian characters use 66, giving 140/66 + 1 = 3 parts, and 140 % 66 = 8
                // keeps it at 3.
                if (MessageLenght > 70)
                {
                    SpaceSize = 66;
                }
                else
                {
                    SpaceSize = 70;
                }
            }
            else if (Encodintg == 5)// پيام انگليسی است
            {
                // 160 Latin characters still fit one part; 161 switch to 150 per part, giving
                // 161/150 + 1 = 2.
                if (MessageLenght > 160)
                    SpaceSize = 150;
                else
                    SpaceSize = 160;
            }
            else//  پيام قابل خواندن نيست
            {
                if (MessageLenght > 35)
                    SpaceSize = 32;
                else
                    SpaceSize = 33;
            }

            // Integer division plus one covers a partial last part; the next check takes one off
            // when the length is an exact multiple, so 70 Persian characters give 70/70 + 1 = 2,
            // then 1.
            int MessageCount = MessageLenght / SpaceSize + 1;

            int Remain = MessageLenght;

            if (Remain % SpaceSize == 0)
                MessageCount--;

            // An empty body gives 0/SpaceSize + 1 = 1, and 0 % SpaceSize == 0 drops that to 0, so
            // it is reset to one part.
            if (Remain == 0)
                MessageCount = 1;

            return MessageCount;
        }

        /// <summary>
        /// Builds tab-separated text with a header line of column header texts and one line per
        /// grid row, each field followed by a tab. Newlines inside a cell become "-" so a value
        /// cannot split its row across lines. The text always goes to c:\export.xls; ExcelPath only
        /// names the program launched afterwards, and an empty ExcelPath just writes the file.
        /// </summary>
        public static void ExportToExcel(DataGridView dg, string ExcelPath)
        {
            StringBuilder sb = new StringBuilder();
            string Delimiter = "\t";
            for (int i = 0; i < dg.ColumnCount; i++)
            {
                sb.Append(dg.Columns[i].HeaderText + Delimiter);
            }
            sb.Append(Environment.NewLine);
            // Rows.Count includes the new-row placeholder when the grid allows adding rows; its
            // null cells are written as empty fields.
            for (int i = 0; i < dg.Rows.Count; i++)
            {
                for (int j = 0; j < dg.ColumnCount; j++)
                {
                    sb.Append(
                        (dg.Rows[i].Cells[j].Value != null
                            ? dg.Rows[i].Cells[j].Value.ToString().Replace("\n", "-").Replace("\r", "-")
                            : string.Empty) + Delimiter);
                }
                sb.Append(Environment.NewLine);
            }
            try
            {
                // A write or launch error is shown to the user in an error box.
                File.WriteAllText("c:\\export.xls", sb.ToString());

                if (!string.IsNullOrEmpty(ExcelPath))
                {
                    // ExcelPath is started as a program with the export file's path as its
                    // command-line argument.
                    Process.Start(ExcelPath, "c:\\export.xls");
                }
            }
            catch (Exception ex)
            {
                PersianMessageBox.Show(ex.Message, "Excel Export", PersianMessageBox.Buttons.OK, PersianMessageBox.Icon.Error);
            }
        }

        /// <summary>
        /// Inserts one sms record through the AddSms procedure and reports success as a bool;
        /// failures while opening or executing are logged and give false rather than an exception.
        /// </summary>
        public static bool AddSms(Sms Sms)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("AddSms", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@From", Sms.To));
                    Cmd.Parameters.Add(new SqlParameter("@Date", Sms.Date));
                    Cmd.Parameters.Add(new SqlParameter("@Message", Sms.Message));
                    Cmd.Parameters.Add(new SqlParameter("@Count", Sms.Count));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Fills a DataSet from the GetSmss procedure and returns a DataView over its "Smss" table.
        /// The adapter copies the rows into memory, so the view stays usable after the connection
        /// is disposed. Errors are not caught here and reach the caller.
        /// </summary>
        public static DataView GetSmss()
        {
            DataView dv = null;
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetSmss", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Conn.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(Cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "Smss");
                    dv = new DataView(ds.Tables["Smss"]);
                }
            }
            return dv;
        }

        /// <summary>
        /// Reads the same GetSmss result row by row into Sms objects. The direct casts need
        /// non-null From, Date, Message and Count columns; a NULL in any of them throws
        /// InvalidCastException out of the method.
        /// </summary>
        public static List<Sms> GetSms()
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetSmss", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Conn.Open();
                    List<Sms> list = new List<Sms>();
                    using (SqlDataReader Dr = Cmd.ExecuteReader())
                    {
                        while (Dr.Read())
                        {
                            Sms Sms = new Sms(Convert.ToInt32(Dr["SmsID"]),(string)Dr["From"], (DateTime)Dr["Date"], (string)Dr["Message"], (int)Dr["Count"]);
                            list.Add(Sms);
                        }
                    }
                    return list;
                }
            }
        }

        public static List<Message> GetMessage(int type)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetMessages", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.AddWithValue("@Type", type);
                    Conn.Open();
                    List<Message> list = new List<Message>();
                    using (SqlDataReader Dr = Cmd.ExecuteReader())
                    {
                        while (Dr.Read())
                        {
                            Message Message = new Message(Dr["ID"].ToString(), (string)Dr["Message"], (DateTime)Dr["SendDate"], Convert.ToInt32(Dr["SendSmsCount"]), (string)Dr["ReciptionsNumbers"], (string)Dr["Encoding"], Convert.ToInt32(Dr["TotalOfSms"]), (string)Dr["MessageStatus"], Convert.ToInt32(Dr["GroupSmsCount"]), Dr["StepSend"] == DBNull.Value ? 0 : Convert.ToInt32(Dr["StepSend"]), Dr["GroupStatus"] == DBNull.Value ? 0 : Convert.ToInt32(Dr["GroupStatus"]), Dr["GroupMID"] == DBNull.Value ? null : (string)Dr["GroupMID"], Convert.ToInt32(Dr["GroupID"]), Dr["DoreID"] == DBNull.Value ? null : (string)Dr["DoreID"]);
                            list.Add(Message);
                        }
                    }
                    return list;
                }
            }

        }

        /// <summary>
        /// Looks up a message by ID through the GetMessage procedure, mapping columns the same way
        /// as the list overload; no row gives null.
        /// </summary>
        public static Message GetMessage(string MessageID, int type)
        {
            Message Message = null;
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetMessage", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.AddWithValue("@MessageId", MessageID);
                    Conn.Open();
                    using (SqlDataReader Dr = Cmd.ExecuteReader())
                    {
                        // Each row overwrites Message, so when several rows come back the last one
                        // read is returned.
                        while (Dr.Read())
                        {
                            Message = new Message(Dr["ID"].ToString(), (string)Dr["Message"], (DateTime)Dr["SendDate"], Convert.ToInt32(Dr["SendSmsCount"]), (string)Dr["ReciptionsNumbers"], (string)Dr["Encoding"], Convert.ToInt32(Dr["TotalOfSms"]), (string)Dr["MessageStatus"], Convert.ToInt32(Dr["GroupSmsCount"]), Dr["StepSend"] == DBNull.Value ? 0 : Convert.ToInt32(Dr["StepSend"]), Dr["GroupStatus"] == DBNull.Value ? 0 : Convert.ToInt32(Dr["GroupStatus"]), Dr["GroupMID"] == DBNull.Value ? null : (string)Dr["GroupMID"], Convert.ToInt32(Dr["GroupID"]), Dr["DoreID"] == DBNull.Value ? null : (string)Dr["DoreID"]);
                        }
                    }
                    return Message;
                }
            }

        }

        /// <summary>
        /// Sets the status text of the message with the given ID; returns false after logging if
        /// the connection or procedure fails.
        /// </summary>
        public static bool UpdateMessage(Guid ID, string MssageStatus)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("UpdateMessage", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ID", ID));
                    Cmd.Parameters.Add(new SqlParameter("@MessageStatus", MssageStatus));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Deletes through the RemoveSms procedure by message ID, with the same
        /// log-and-return-false handling as the other writes.
        /// </summary>
        public static bool RemoveSms(Guid MessageID)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("RemoveSms", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@MessageID", MessageID));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Returns GroupID from the first row of GetMessageGroupID, or -1 when there is no row or
        /// reading it fails. Opening the connection and executing the reader sit outside the try,
        /// so those errors still reach the caller.
        /// </summary>
        public static int GetMessageGroupID()
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetMessageGroupID", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Conn.Open();
                    using (SqlDataReader Dr = Cmd.ExecuteReader())
                    {
                        try
                        {
                            if (Dr.Read())
                            {
                                return Convert.ToInt32(Dr["GroupID"]);
                            }
                            return -1;
                        }
                        catch (Exception ex)
                        {
                            LogException.Write(ex.Message);
                            return -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores a message with its recipients joined into one comma-terminated string and a
        /// matching status string holding one "0," per recipient, then returns the new row's ID as
        /// text. Any failure, including in sorting, connecting or a null recipient array, yields
        /// null; only errors while reading the result row are logged.
        /// </summary>
        public static string SaveMessage(string MessageBody, DateTime SendDate, int SendSmsCount, string[] ReciptionNumbers, string Encoding, int TotalOfSms, int GroupID, int GroupSmsCount, int type)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                StringBuilder sb1 = new StringBuilder();
                // For type 0 the numbers pass through SortManager.SortNumbers and each result is
                // written with a "0" in front; for any other type the strings are stored as given,
                // in the given order.
                if (type == 0)
                {
                    long[] nums = new long[ReciptionNumbers.Length];
                    nums = SortManager.SortNumbers(ReciptionNumbers);
                    for (int i = 0; i < nums.Length; i++)
                    {
                        sb.Append("0" + nums[i].ToString() + ",");
                        // The status list has one entry per recipient, so two recipients give
                        // "0,0," alongside their two numbers.
                        sb1.Append("0" + ",");
                    }
                }
                else
                {
                    for (int i = 0; i < ReciptionNumbers.Length; i++)
                    {
                        sb.Append(ReciptionNumbers[i] + ",");
                        sb1.Append("0" + ",");
                    }
                }

                using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand Cmd = new SqlCommand("SaveMessage", Conn))
                    {
                        Cmd.CommandType = CommandType.StoredProcedure;
                        Cmd.Parameters.AddWithValue("@Message", MessageBody);
                        Cmd.Parameters.AddWithValue("@SendDate", SendDate);
                        Cmd.Parameters.AddWithValue("@SendSmsCount", SendSmsCount);
                        Cmd.Parameters.AddWithValue("@ReciptionNumbers", sb.ToString());
                        Cmd.Parameters.AddWithValue("@Encoding", Encoding);
                        Cmd.Parameters.AddWithValue("@TotalOfSms", TotalOfSms);
                        Cmd.Parameters.AddWithValue("@MessageStatus", sb1.ToString());
                        Cmd.Parameters.AddWithValue("@GroupID", GroupID);
                        Cmd.Parameters.AddWithValue("@GroupSmsCount", GroupSmsCount);
                        Cmd.Parameters.AddWithValue("@Type", type);
                        Conn.Open();
                        using (SqlDataReader Dr = Cmd.ExecuteReader())
                        {
                            try
                            {
                                if (Dr.Read())
                                {

                                    // The new ID is read from the first result row; no row gives
                                    // null.
                                    return (Dr["ID"].ToString());
                                }
                                return null;
                            }
                            catch (Exception ex)
                            {
                                LogException.Write(ex.Message);
                                return null;
                            }
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Records GroupMID and the step for the send row identified by TableID. A TableID that is
        /// not a valid Guid string throws inside the outer try and yields false without a log
        /// entry, while database errors are logged before false is returned.
        /// </summary>
        public static bool UpdateSendMessage(string TableID, string GroupMID, int Step)
        {
            try
            {
                using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand Cmd = new SqlCommand("UpdateSendMessage", Conn))
                    {
                        Guid ID = new Guid(TableID);
                        Cmd.CommandType = CommandType.StoredProcedure;
                        Cmd.Parameters.Add(new SqlParameter("@ID", ID));
                        Cmd.Parameters.Add(new SqlParameter("@GroupMID", GroupMID));
                        Cmd.Parameters.Add(new SqlParameter("@Step", Step));
                        try
                        {
                            Conn.Open();
                            Cmd.ExecuteNonQuery();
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
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Here the Guid is parsed outside any try, so a malformed or null UserGroupID throws to
        /// the caller instead of returning false; database errors are logged and give false.
        /// </summary>
        public static bool UpdateGroupMID(string UserGroupID, string GroupMID)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("UpdateGroupMID", Conn))
                {
                    Guid ID = new Guid(UserGroupID);
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ID", ID));
                    Cmd.Parameters.Add(new SqlParameter("@GroupMID", GroupMID));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Writes the status text and group status for a send row; as in UpdateGroupMID, a
        /// malformed ID throws to the caller while database errors are logged and give false.
        /// </summary>
        public static bool UpdateStatusSendMessage(string ID, string MessageStatus, int GroupStatus)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("UpdateStatusSendMessage", Conn))
                {
                    Guid SendMessageID = new Guid(ID);
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ID", SendMessageID));
                    Cmd.Parameters.Add(new SqlParameter("@MessageStatus", MessageStatus));
                    Cmd.Parameters.Add(new SqlParameter("@GroupStatus", GroupStatus));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Sets DoreID on the send row. The outer try makes a malformed ID return false without
        /// logging, the same as UpdateSendMessage.
        /// </summary>
        public static bool UpdateDoreSendMessageMotenazer(string ID, string DoreID)
        {
            try
            {
                using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand Cmd = new SqlCommand("UpdateDoreSendMessageMotenazer", Conn))
                    {
                        Guid sendMessageID = new Guid(ID);
                        Cmd.CommandType = CommandType.StoredProcedure;
                        Cmd.Parameters.Add(new SqlParameter("@ID", sendMessageID));
                        Cmd.Parameters.Add(new SqlParameter("@DoreID", DoreID));
                        try
                        {
                            Conn.Open();
                            Cmd.ExecuteNonQuery();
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
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the running numbers 1, 2, 3 … as text into the first cell of each row in current
        /// row order; the rows themselves are not reordered. An empty grid is left untouched, and
        /// errors such as a grid with no columns are logged and ignored.
        /// </summary>
        public static void SortGrid(DataGridView gridview)
        {
            try
            {
                if (gridview.Rows.Count != 0)
                {
                    int i = 1;
                    foreach (DataGridViewRow row in gridview.Rows)
                    {
                        row.Cells[0].Value = i.ToString();
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }
        }

        /// <summary>
        /// Returns 2 when the body holds any character with code above 1500 and below 1800, and 5
        /// otherwise, whether or not Latin letters were found: "salam" gives 5, and text containing
        /// one such character gives 2. An empty body returns 5.
        /// </summary>
        public static int Encoding(string MessageBody)
        {
            bool Lat = false;
            bool Per = false;
            string s = MessageBody;
            int i;
            char ch;
            for (i = 0; i < s.Length; i++)
            {
                ch = s[i];
                // Matches A–Z and a–z: the bounds exclude '@', '[', '`' and '{' on either side.
                if ((ch > '@' && ch < '[') || (ch > '`' && ch < '{'))
                {
                    Lat = true;
                    break;
                }
            }
            foreach (char item in MessageBody)
            {
                if (item > 1500 && item < 1800)
                {
                    Per = true;
                    break;
                }
            }
            if (Lat && Per)
                return 2;
            else if (!Lat && Per)
                return 2;
            else if (Lat && !Per)
                return 5;
            else
                return 5;
        }

        /// <summary>
        /// Counts parts like CalculateMessageCountFor5000, but the multi-part size depends on the
        /// prefix of the stored sender number from InfoManager.GetInfo, and carriage returns count
        /// toward the length. GetInfo is called on every invocation, even for a body that fits one
        /// part.
        /// </summary>
        public static int CalculateMessageCount(string MessageBody)
        {
            Info inf = InfoManager.GetInfo();
            int SpaceSize = 70;
            int Encodintg = SmsManager.Encoding(MessageBody);
            if (Encodintg == 2)//پيام فارسی است
            {
                // For example 71 Persian characters with a sender starting "5000" take 71/66 + 1 =
                // 2 parts, and 71 % 66 = 5 keeps it at 2.
                if (MessageBody.Length > 70)
                {
                    // Substring(0, 6) throws when the sender number is shorter than six
                    // characters. A number matching neither prefix gets the usual multi-part size.
                    if (inf.Number.Substring(0, 6) == "983000")
                        SpaceSize = 67;
                    else if (inf.Number.Substring(0, 4) == "5000")
                        SpaceSize = 66;
                    else
                        SpaceSize = 67;
                }
                else
                {
                    SpaceSize = 70;
                }
            }
            else if (Encodintg == 5)// پيام انگليسی است
            {
                if (MessageBody.Length > 160)
                {
                    // A sender number matching neither prefix gets the usual multi-part size, so
                    // 161 Latin chars count as 161/153 + 1 = 2 parts.
                    if (inf.Number.Substring(0, 6) == "983000")
                        SpaceSize = 153;
                    else if (inf.Number.Substring(0, 4) == "5000")
                        SpaceSize = 150;
                    else
                        SpaceSize = 153;
                }
                else
                    SpaceSize = 160;
            }
            else//  پيام قابل خواندن نيست
            {
                if (MessageBody.Length > 35)
                    SpaceSize = 33;
                else
                    SpaceSize = 35;
            }

            // For example 320 Latin characters at 153 per part give 320/153 + 1 = 3, and 320 % 153
            // = 14 keeps it at 3; a 160-character body at 160 per part gives 2, then 1.
            int MessageCount = MessageBody.Length / SpaceSize + 1;

            int Remain = MessageBody.Length;

            if (Remain % SpaceSize == 0)
                MessageCount--;

            // Without this an empty body would end at 0 parts.
            if (Remain == 0)
                MessageCount = 1;

            return MessageCount;
        }

        /// <summary>
        /// Accepts "09" + 9 digits (length 11), "9" + 9 digits (length 10, and rewritten in place
        /// with a leading "0"), or a line starting "10", "20" or "30" with length 5 to 14. Digits
        /// are not checked, and a string shorter than two characters is not valid.
        /// </summary>
        public static bool IsValidPhoneNumber(ref string PhoneNumber)
        {
            // A null PhoneNumber throws NullReferenceException on this check rather than returning
            // false.
            if (PhoneNumber.Length < 2)
                return false;
            string One = PhoneNumber.Substring(0, 2);
            if (One.Equals("09"))
            {
                if (PhoneNumber.Length == 11)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (One.Substring(0, 1).Equals("9"))
            {
                if (PhoneNumber.Length == 10)
                {
                    // The caller's variable receives the 11-character form, e.g. "9123456789"
                    // becomes "09123456789".
                    PhoneNumber = "0" + PhoneNumber;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (One.Equals("10") || One.Equals("20") || One.Equals("30"))
            {
                // Numbers with these prefixes pass at 5 to 14 characters, so "1000" (4) and any
                // 15-character one fail.
                if (PhoneNumber.Length < 15 && PhoneNumber.Length > 4)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Applies the same prefix and length checks as the ref overload but never changes the
        /// input, so "9123456789" is accepted as it stands.
        /// </summary>
        public static bool IsValidPhoneNumber(string PhoneNumber)
        {
            if (PhoneNumber.Length < 2)
                return false;
            string One = PhoneNumber.Substring(0, 2);
            if (One.Equals("09"))
            {
                if (PhoneNumber.Length == 11)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (One.Substring(0, 1).Equals("9"))
            {
                if (PhoneNumber.Length == 10)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (One.Equals("10") || One.Equals("20") || One.Equals("30"))
            {
                if (PhoneNumber.Length < 15 && PhoneNumber.Length > 4)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Stores the chosen theme name through the UpadteTheme procedure; errors while opening or
        /// executing are logged and give false.
        /// </summary>
        public static bool UpdateTheme(string ThemeName)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("UpadteTheme", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ThemeName", ThemeName));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Adds a theme name through the AddTheme procedure with the same log-and-return-false
        /// handling.
        /// </summary>
        public static bool AddTheme(string ThemeName)
        {
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("AddTheme", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ThemeName", ThemeName));
                    try
                    {
                        Conn.Open();
                        Cmd.ExecuteNonQuery();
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
        /// Returns ThemeName from the last row GetTheme yields, or null when there are no rows; a
        /// NULL ThemeName throws on the cast.
        /// </summary>
        public static string  GetTheme()
        {
            String ThemeName=null;
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetTheme", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Conn.Open();
                    using (SqlDataReader Dr = Cmd.ExecuteReader())
                    {
                        while (Dr.Read())
                        {
                            ThemeName=(string)Dr["ThemeName"];
                        }
                    }
                    return ThemeName;
                }
            }
          
        }

        /// <summary>
        /// Returns the first column of the last row from GetImageIcon as bytes. With no row, or
        /// after a logged error, the caller gets the initial one-element array rather than null.
        /// </summary>
        public static byte[] GetImageIcon(int ID)
        {
            byte[] icon = new byte[1];
            using (SqlConnection Conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand Cmd = new SqlCommand("GetImageIcon", Conn))
                {
                    Cmd.CommandType = CommandType.StoredProcedure;
                    Cmd.Parameters.Add(new SqlParameter("@ID", ID));
                    try
                    {
                        Conn.Open();
                        using (SqlDataReader sdr = Cmd.ExecuteReader())
                        {
                            while (sdr.Read())
                            {
                                icon = (byte[])sdr[0];
                            }
                        }
                        return icon;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                        return icon;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a DataTable as an Excel document through ExcelWriter, with a header row of column
        /// captions followed by one row per data row, then optionally opens the file. On any error
        /// the user picks Abort, Retry or Ignore; Retry repeats the whole export from the start,
        /// and any other answer ends the method with no further attempt.
        /// </summary>
        public static void ExcelExport(DataTable data, string fileName, bool openAfter)
        {
            DialogResult error = DialogResult.Retry;

            // The loop runs until an attempt succeeds, which sets error to Cancel, or the user
            // answers anything but Retry.
            while (error == DialogResult.Retry)
            {
                try
                {
                    using (ExcelWriter ex = new ExcelWriter(fileName))
                    {
                        ex.WriteStartDocument();

                        ex.WriteStartWorksheet("Sheet1");
                        ex.WriteStartRow();
                        foreach (DataColumn col in data.Columns)
                            ex.WriteExcelUnstyledCell(col.Caption);
                        ex.WriteEndRow();

                        foreach (DataRow row in data.Rows)
                        {
                            ex.WriteStartRow();
                            // ItemArray follows column order, so each cell lines up under its
                            // caption.
                            foreach (object o in row.ItemArray)
                            {
                                if (Convert.IsDBNull(o))
                                {
                                    ex.WriteExcelUnstyledCell(string.Empty);
                                    continue; //null => تهي
                                }
                                // Non-null values go to WriteExcelAutoStyledCell as the object
                                // itself rather than its text.
                                ex.WriteExcelAutoStyledCell(o);
                            }
                            ex.WriteEndRow();
                        }
                        ex.WriteEndWorksheet();
                        ex.WriteEndDocument();
                        ex.Close();

                        // An error from Process.Start also reaches the retry prompt, and Retry
                        // then rewrites the file before trying to open it again.
                        if (openAfter)
                        {
                            // Process.Start with only a file name opens it with the program the
                            // system associates with its extension.
                            Process.Start(fileName);
                        }
                        error = DialogResult.Cancel;
                    }
                }
                catch (Exception errorMessage)
                {
                    error = PersianMessageBox.Show(errorMessage.Message, "Excel Export", PersianMessageBox.Buttons.AbortRetryIgnore, PersianMessageBox.Icon.Error, PersianMessageBox.DefaultButton.Button1, false, "");
                }
            }
        }
    }
}
