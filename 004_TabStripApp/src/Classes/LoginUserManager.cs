/*
 * Static login-user data access: each method opens its own SqlConnection from
 * MyAppConfig.getConnectionString, runs one stored procedure by name and disposes everything
 * before returning, so no state is kept between calls. AddLoginUser and ValidateLoginUser pass
 * passwords through Security.GetMD5 before they reach the database, so those two must hash the
 * same way for logins to match. Most methods catch exceptions, send ex.Message to the file log
 * through LogException.Write(message), and answer false or null instead of throwing. A false or
 * null result can therefore mean either a negative answer or a database error.
 */
using System;
using System.Data.SqlClient;

namespace TabStripApp.Classes
{
    class LoginUserManager
    {
        public static bool AddLoginUser(LoginUser user)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddLoginUser", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserName", user.UserName));
                    // Only the Security.GetMD5 form is sent; ValidateLoginUser hashes its input
                    // the same way before the procedure compares, so changing one side alone would
                    // stop logins from matching.
                    cmd.Parameters.Add(new SqlParameter("@Password", Security.GetMD5(user.Password)));
                    cmd.Parameters.Add(new SqlParameter("@FirstName", user.FirstName));
                    cmd.Parameters.Add(new SqlParameter("@LastName", user.LastName));
                    cmd.Parameters.Add(new SqlParameter("@Mobile", user.Mobile));
                    cmd.Parameters.Add(new SqlParameter("@Email", user.Email));
                    cmd.Parameters.Add(new SqlParameter("@Description", user.Description));
                    cmd.Parameters.Add(new SqlParameter("@AllowBills", user.AllowBills));
                    cmd.Parameters.Add(new SqlParameter("@AllowWaterPrice", user.AlloWaterPrice));
                    cmd.Parameters.Add(new SqlParameter("@AllowSetting", user.AllowSetting));
                    cmd.Parameters.Add(new SqlParameter("@AllowSubScriber", user.AllowSubscriber));
                    cmd.Parameters.Add(new SqlParameter("@AllowReporting", user.AllowReporting));
                    cmd.Parameters.Add(new SqlParameter("@AllowMessages", user.AllowMessages));
                    cmd.Parameters.Add(new SqlParameter("@AllowPayments", user.AllowPayments));
                    cmd.Parameters.Add(new SqlParameter("@AllowFirstInfo", user.AllowFirstInfo));
                    cmd.Parameters.Add(new SqlParameter("@AllowHesabEbtedayeDore", user.HesabEbtedayeDore));

                    try
                    {
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        // True only means no exception was raised; the number of affected rows is
                        // not checked.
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
        /// Answers whether the AllowHesabEbtedayeDore procedure returns any row for the user name;
        /// the row contents are never read. A logged exception also gives false, which callers
        /// cannot tell apart from a user without that row.
        /// </summary>
        public static bool AllowHesabEbtedayeDore(string username)
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    SqlCommand cmd = null;
                    cmd = new SqlCommand("AllowHesabEbtedayeDore", cn);

                    if (cmd != null)
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("UserName", username));
                        using (cmd)
                        {
                            cn.Open();
                            SqlDataReader reader = cmd.ExecuteReader();
                            // Only the presence of a row counts: one or more rows give true, zero
                            // rows give false.
                            return reader.HasRows;
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
                return false;
            }

            return false;
        }

        /// <summary>
        /// Checks credentials by sending the user name and the MD5 of the password; any returned
        /// row counts as a successful login. result starts false, so an exception after the
        /// connection is created is logged and reported as a failed login.
        /// </summary>
        public static bool ValidateLoginUser(string username, string password)
        {
            bool result = false;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("ValidateLoginUser", cn))
                {
                    try
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@UserName", username));
                        cmd.Parameters.Add(new SqlParameter("@Password", Security.GetMD5(password)));
                        cn.Open();

                        SqlDataReader myreader = cmd.ExecuteReader();
                        if (myreader.HasRows)
                        {
                            result = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                    }

                }
            }


            return result;
        }

        /// <summary>
        /// Sets the password through UpdateLoginPass; the value is sent unchanged, since this
        /// method does not call Security.GetMD5 the way AddLoginUser does. Returns true when the
        /// call completes without an exception.
        /// </summary>
        internal static bool UpdateLoginPass(string username, string password)
        {
            bool result = false;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateLoginPass", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserName", username));
                    cmd.Parameters.Add(new SqlParameter("@Password", password));
                    try
                    {
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);

                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Only the user name is sent, so the new password value is decided inside the
        /// RefreshLoginPass procedure; returns true when no exception occurs and false after
        /// logging one.
        /// </summary>
        public static bool RefreshLoginPass(string username)
        {
            bool result = false;
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RefreshLoginPass", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserName", username));
                    try
                    {
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        result = true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);

                    }

                }
            }
            return result;
        }
        /// <summary>
        /// Deletes by Guid through DeleteLoginUser; true means the call raised no exception, even
        /// if no row had that id.
        /// </summary>
        public static bool RemoveLoginUser(Guid userid)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteLoginUser", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", userid));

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

        public static bool EditLoginUser(Guid userid, String username, String password, String firstname, String lastname,
            String mobile, String email, String description,
            bool allowbills, bool allowwaterprice, bool allowsetting, bool allowsubscriber, bool allowreporting,
            bool allowmessage, bool allowpayments, bool allowfirstinfo, bool hesabEbtedaDore)
        {
            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("EditLoginUser", cn))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", userid));
                    cmd.Parameters.Add(new SqlParameter("@UserName", username));
                    cmd.Parameters.Add(new SqlParameter("@FirstName", firstname));
                    cmd.Parameters.Add(new SqlParameter("@LastName", lastname));
                    cmd.Parameters.Add(new SqlParameter("@Mobile", mobile));
                    cmd.Parameters.Add(new SqlParameter("@Email", email));
                    cmd.Parameters.Add(new SqlParameter("@Description", description));
                    cmd.Parameters.Add(new SqlParameter("@AllowBills", allowbills));
                    cmd.Parameters.Add(new SqlParameter("@AllowWaterPrice", allowwaterprice));
                    cmd.Parameters.Add(new SqlParameter("@AllowSetting", allowsetting));
                    cmd.Parameters.Add(new SqlParameter("@AllowSubScriber", allowsubscriber));
                    cmd.Parameters.Add(new SqlParameter("@AllowReporting", allowreporting));
                    cmd.Parameters.Add(new SqlParameter("@AllowMessages", allowmessage));
                    cmd.Parameters.Add(new SqlParameter("@AllowPayments", allowpayments));
                    cmd.Parameters.Add(new SqlParameter("@AllowFirstInfo", allowfirstinfo));
                    cmd.Parameters.Add(new SqlParameter("@AllowHesabEbtedayeDore", hesabEbtedaDore));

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
        /// Loads one user by id through GetLoginUser and returns null when no row comes back or
        /// when an exception is logged.
        /// </summary>
        public static LoginUser GetLoginUser(Guid userid)
        {
            LoginUser user = null;
            try
            {
                using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    SqlCommand cmd = null;
                    cmd = new SqlCommand("[GetLoginUser]", cn);

                    if (cmd != null)
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("UserId", userid));
                        using (cmd)
                        {
                            cn.Open();
                            SqlDataReader reader = cmd.ExecuteReader();
                            // If the procedure returns several rows, each one overwrites user and
                            // the last row wins.
                            while (reader.Read())
                            {
                                // String columns are trimmed of leading and trailing whitespace.
                                // Flag columns go through Convert.ToBoolean, which throws on
                                // DBNull; that exception is logged and user keeps its earlier
                                // value, null for a first row. Arguments are positional, so their
                                // order must stay in step with the LoginUser constructor.
                                user = new LoginUser(reader["UserName"].ToString().Trim(), reader["Password"].ToString().Trim(),
                                    reader["FirstName"].ToString().Trim(), reader["LastName"].ToString().Trim(), reader["Mobile"].ToString().Trim(),
                                    reader["Email"].ToString().Trim(), reader["Description"].ToString().Trim(),
                                    Convert.ToBoolean(reader["AllowBills"]), Convert.ToBoolean(reader["AllowWaterPrice"])
                                    , Convert.ToBoolean(reader["AllowSetting"]), Convert.ToBoolean(reader["AllowSubScriber"]),
                                    Convert.ToBoolean(reader["AllowReporting"]), Convert.ToBoolean(reader["AllowMessages"]),
                                    Convert.ToBoolean(reader["AllowPayments"]), Convert.ToBoolean(reader["AllowFirstInfo"]), Convert.ToBoolean(reader["AllowHesabEbtedayeDore"]));

                            }

                        }

                    }

                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }

            return user;
        }
        /// <summary>
        /// Works the same as the Guid overload but looks the user up by name through
        /// GetLoginUserWithUserName; IsDuplicateUserName depends on its null result.
        /// </summary>
        public static LoginUser GetLoginUser(string username)
        {
            LoginUser user = null;
            try
            {
                using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    SqlCommand cmd = null;
                    cmd = new SqlCommand("[GetLoginUserWithUserName]", cn);

                    if (cmd != null)
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@UserName", username));
                        using (cmd)
                        {
                            cn.Open();
                            SqlDataReader reader = cmd.ExecuteReader();
                            while (reader.Read())
                            {
                                user = new LoginUser(reader["UserName"].ToString().Trim(), reader["Password"].ToString().Trim(),
                                    reader["FirstName"].ToString().Trim(), reader["LastName"].ToString().Trim(), reader["Mobile"].ToString().Trim(),
                                    reader["Email"].ToString().Trim(), reader["Description"].ToString().Trim(),
                                    Convert.ToBoolean(reader["AllowBills"]), Convert.ToBoolean(reader["AllowWaterPrice"])
                                    , Convert.ToBoolean(reader["AllowSetting"]), Convert.ToBoolean(reader["AllowSubScriber"]),
                                    Convert.ToBoolean(reader["AllowReporting"]), Convert.ToBoolean(reader["AllowMessages"]),
                                    Convert.ToBoolean(reader["AllowPayments"]), Convert.ToBoolean(reader["AllowFirstInfo"]), Convert.ToBoolean(reader["AllowHesabEbtedayeDore"]));

                            }

                        }

                    }

                }
            }
            catch (Exception ex)
            {
                LogException.Write(ex.Message);
            }

            return user;
        }

        /// <summary>
        /// Fills a DataSet table named LoginUsers from the GetLoginUsers procedure and wraps it in
        /// a DataView. The result is null if an exception is logged.
        /// </summary>
        public static System.Data.DataView GetLoginUsers()
        {
            System.Data.DataView dtView = null;

            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetLoginUsers", cn))
                {
                    try
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();

                        // The adapter runs on the connection that is already open; Fill leaves an
                        // already-open connection open, and the surrounding using closes it.
                        SqlDataAdapter ad = new SqlDataAdapter(cmd);
                        System.Data.DataSet ds = new System.Data.DataSet();
                        ad.Fill(ds, "LoginUsers");
                        dtView = new System.Data.DataView(ds.Tables["LoginUsers"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                        return dtView;
                    }

                }
            }

            return dtView;


        }




        /// <summary>
        /// Identical to GetLoginUsers except that it calls GetLoginUsersESS. The table is still
        /// named LoginUsers, so both views expose the same table name.
        /// </summary>
        public static System.Data.DataView GetLoginUsersESS()
        {
            System.Data.DataView dtView = null;

            using (SqlConnection cn = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetLoginUsersESS", cn))
                {
                    try
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cn.Open();

                        SqlDataAdapter ad = new SqlDataAdapter(cmd);
                        System.Data.DataSet ds = new System.Data.DataSet();
                        ad.Fill(ds, "LoginUsers");
                        dtView = new System.Data.DataView(ds.Tables["LoginUsers"]);
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Message);
                        return dtView;
                    }

                }
            }

            return dtView;


        }

        /// <summary>
        /// True when GetLoginUser(UserName) finds a row. That method also returns null after a
        /// logged database error, so a failed lookup reports the name as not taken.
        /// </summary>
        public static bool IsDuplicateUserName(string UserName)
        {
            if (LoginUserManager.GetLoginUser(UserName) != null)
                return true;
            else
                return false;
        }
    }
}
