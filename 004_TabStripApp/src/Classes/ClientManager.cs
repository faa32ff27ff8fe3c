/*
 * Stores and loads client records through stored procedures. Most client fields are encrypted with
 * Security.EncryptString on the way in and decrypted with Security.DecryptString on the way out.
 * Each database method opens its own connection and disposes it before returning. Errors raised
 * while opening or executing are logged through LogException and reported as false, null or a
 * partial list rather than thrown. The three readers build a Client only when the decrypted CIdH
 * column equals the plain CId column, so a row whose two copies disagree is skipped. A separate
 * method draws a random nine-digit activation code.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

namespace TabStripApp.Classes
{
  internal   class ClientManager
    {
        /// <summary>
        /// برای اظافه کردن یک کاربر
        /// </summary>
        /// <param name="Exp"></param>  تاریخ انقضاء
        /// <param name="ExpC"></param> درصورت خالی بودن تاریخ انقضاء این شماره برای وضع موجود انتخاب شده است
        /// <param name="name"></param> نام کاربر
        /// <param name="mj"></param> به ازاء هر یک ماه چند درصد زیاد میشود
        /// <returns>
        /// 
        /// </returns>
        public static bool AddClient(int Id, string CId, DateTime Exp, int ExpC, string name,int mj)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddClient", conn))
                {

                    // The expiry is sent as year/month/day text with no zero padding, so a
                    // single-digit month or day gives a single digit, and the time of day is
                    // dropped. The readers pass the decrypted Exp text to Client without parsing
                    // it.
                    string exp = Exp.Year + "/" + Exp.Month + "/" + Exp.Day;
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id",Id));
                    cmd.Parameters.Add(new SqlParameter("@CId", CId));
                    // HId starts as the encrypted text NotSet until UpdateClientHId replaces it.
                    // CIdH holds an encrypted copy of CId beside the plain one; the readers
                    // compare the two to decide whether a row is returned.
                    cmd.Parameters.Add(new SqlParameter("@HId", Security.EncryptString("NotSet") ));
                    cmd.Parameters.Add(new SqlParameter("@CIdH", Security.EncryptString(CId) ));
                    cmd.Parameters.Add(new SqlParameter("@Exp", Security.EncryptString(exp) ));
                    // ExpC and mj are turned into strings before encryption, and the readers
                    // convert them back with Convert.ToInt32, so they must come back as plain
                    // integers.
                    cmd.Parameters.Add(new SqlParameter("@ExpC", Security.EncryptString(System.Convert.ToString(ExpC)) ));
                    cmd.Parameters.Add(new SqlParameter("@Name", name));
                    cmd.Parameters.Add(new SqlParameter("@MJ", Security.EncryptString(System.Convert.ToString(mj)) ));

                    // Encryption and parameter building happen before this try, so an exception
                    // there reaches the caller. Only failures in opening or executing are logged
                    // and turned into false.
                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.ToString());
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// برای اصلاح کردن مولفه رمزگزاری شده  شماره سخت افزاری
        /// </summary>
        /// <param name="Id"></param>
        /// <param name="HId"> این رشته باید قبل از کد گزاری عدد 11 باشد</param>
        /// <returns></returns>
        public static bool UpdateClientHId(int Id, string HId)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateClientHId", conn))
                {

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", Id));
                    // The caller passes plain text, and it is encrypted before being sent.
                    cmd.Parameters.Add(new SqlParameter("@HId", Security.EncryptString(HId)));


                    // The affected-row count from ExecuteNonQuery is ignored, so true means only
                    // that the call ran without error, not that a client with this Id existed.
                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.ToString());
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Returns each client row that passes the CIdH check, in the order the procedure yields
        /// them. If an error occurs partway through, the clients read so far are kept and returned,
        /// so a short list can mean a failure that was only logged.
        /// </summary>
        public static List<Client> GetClientList()
        {
            List<Client> clientList = new List<Client>();
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                SqlCommand cmd = null;

                cmd = new SqlCommand("[GetClients]", conn);

                if (cmd != null)
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    using (cmd)
                    {
                        try
                        {
                            conn.Open();
                            SqlDataReader dr = cmd.ExecuteReader();

                            while (dr.Read())
                            {
                                // Only HId is guarded before decryption. A null column gives an
                                // empty string through ToString, and an empty HId is left as an
                                // empty string instead of being decrypted.
                                string hid = "";
                                if (!string.IsNullOrEmpty(dr["HId"].ToString()))
                                    hid = Security.DecryptString(dr["HId"].ToString());
                                string cid = dr["CId"].ToString();
                                string Exp = Security.DecryptString(dr["Exp"].ToString());
                                // If a decrypted ExpC or MJ is not an integer, Convert.ToInt32
                                // throws. That ends the loop, and the method returns what has been
                                // collected so far. Whitespace around the stored MJ text is
                                // trimmed before decryption.
                                int ExpC = System.Convert.ToInt32(Security.DecryptString(dr["ExpC"].ToString()));
                                int mj = System.Convert.ToInt32(Security.DecryptString(dr["MJ"].ToString().Trim()));

                                // string.Equals is ordinal and case-sensitive. A row whose
                                // decrypted copy differs from the plain CId is dropped without any
                                // log entry.
                                if (Security.DecryptString( dr["CIdH"].ToString() ) .Equals(cid))
                                { 
                                    Client cl = new Client(System.Convert.ToInt32(dr["Id"]), dr["CId"].ToString(), hid, Exp, ExpC, dr["Name"].ToString(), mj);
                                    clientList.Add(cl);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            LogException.Write(exception.ToString());
                        }
                    }
                }

            }
            return clientList;
        }
        /// <summary>
        ///  برای بدست آوردن یک کاربر
        /// </summary>
        /// <param name="Id"></param>
        /// <returns>کاربر</returns>
        public static Client GetClient(int Id)
        {
            // Stays null when no row comes back, when no row passes the CIdH check, or when an
            // error has been logged.
            Client client=null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                SqlCommand cmd = null;

                cmd = new SqlCommand("[GetClient]", conn);

                if (cmd != null)
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", Id));

                    

                    using (cmd)
                    {
                        try
                        {
                            conn.Open();
                            SqlDataReader dr = cmd.ExecuteReader();

                            // Every row is read, and a later passing row overwrites an earlier
                            // one, so if the procedure returns several rows the last matching one
                            // wins.
                            while (dr.Read())
                            {
                                string hid = "";
                                if (!string.IsNullOrEmpty(dr["HId"].ToString()))
                                    hid = Security.DecryptString(dr["HId"].ToString());
                                string cid = dr["CId"].ToString();
                                string Exp = Security.DecryptString(dr["Exp"].ToString());
                                int ExpC = System.Convert.ToInt32(Security.DecryptString(dr["ExpC"].ToString()));
                                int mj = System.Convert.ToInt32(Security.DecryptString(dr["MJ"].ToString().Trim()));

                                if (Security.DecryptString(dr["CIdH"].ToString()).Equals(cid))
                                {                                   
                                        client = new Client(System.Convert.ToInt32(dr["Id"]), dr["CId"].ToString(), hid, Exp, ExpC, dr["Name"].ToString(), mj);                                   
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            LogException.Write(exception.ToString());
                        }
                    }
                }

            }
            return client;
        }
        /// <summary>
        /// برای برگرداندن جستجو با سازنده و کد فعالسازی
        /// </summary>
        /// <param name="CId"></param>سازنده
        /// <returns> یک کاربر</returns>
        public static Client GetClientWithCId(string CId)
        {
            // Uses the same decoding and check as GetClient, but keyed on the plain CId text
            // instead of Id. Returns null when nothing matches or when an error occurs.
            Client client=null;
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                SqlCommand cmd = null;

                cmd = new SqlCommand("GetClientWithCId", conn);

                if (cmd != null)
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CId", CId));

                    using (cmd)
                    {
                        try
                        {
                            conn.Open();
                            SqlDataReader dr = cmd.ExecuteReader();

                            while (dr.Read())
                            {
                                string hid = "";
                                if (!string.IsNullOrEmpty(dr["HId"].ToString()))
                                    hid = Security.DecryptString(dr["HId"].ToString());
                                string cid = dr["CId"].ToString();
                                string Exp = Security.DecryptString(dr["Exp"].ToString());
                                int ExpC = System.Convert.ToInt32(Security.DecryptString(dr["ExpC"].ToString()));
                                int mj = System.Convert.ToInt32(Security.DecryptString(dr["MJ"].ToString().Trim()));

                                if (Security.DecryptString(dr["CIdH"].ToString()).Equals(cid))
                                {                                   
                                        client = new Client(System.Convert.ToInt32(dr["Id"]), dr["CId"].ToString(), hid, Exp, ExpC, dr["Name"].ToString(), mj);                                  
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            LogException.Write(exception.ToString());
                        }
                    }
                }

            }
            return client;
        }
        /// <summary>
        /// برای حذف کردن یک کاربر
        /// </summary>
        /// <param name="Id"></param>
        /// <returns> موفقیت آیز بودن عملیات</returns>
        public static bool RemoveClient(int Id)
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveClient", conn))
                {

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@Id", Id));

                    try
                    {
                        conn.Open();
                        // As in the update, true reflects only that the procedure ran without
                        // error.
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.ToString());
                        return false;
                    }
                }
            }
        }
         /// <summary>
         /// This overload takes no argument and runs the separate RemoveClients procedure,
         /// returning true on success or false after logging.
         /// </summary>
         public static bool RemoveClient()
        {
            using (SqlConnection conn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveClients", conn))
                {

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                  

                    try
                    {
                        conn.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception exception)
                    {
                        LogException.Write(exception.ToString());
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// این متد یک عدد تصادفی باین بازه به خروجی میدهد
        /// </summary>
        /// <returns> کد فعالسازی</returns>
        public static int GetNewActivationCode()
        {
            using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                rnd.GetBytes(buffer);
                uint value = BitConverter.ToUInt32(buffer, 0);
                // Four random bytes give an unsigned value. value % 899999999 falls between 0 and
                // 899999998, so the result lies between 100000000 and 999999998 and always has
                // nine digits. For example, value 1000000000 leaves remainder 100000001, which
                // gives 200000001. The cast cannot overflow because the sum stays below
                // int.MaxValue.
                int tel = 100000000 + (int)(value % 899999999u);
                return tel;
            }
        }

    }
}
