/*
 * Stores, reads and removes contacts and their group links in SQL Server, each method running one
 * stored procedure with named parameters. Each call opens its own connection from
 * MyAppConfig.getConnectionString() and disposes it through using, so the methods share no state
 * and can be called in any order. The write methods catch exceptions, log them through
 * Classes.LogException.Write and report success as a bool. The lookups either catch and answer
 * false or null, or let exceptions reach the caller. Reads that return a Contact build it from one
 * fixed set of columns, and single-contact lookups keep the last row read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace TabStripApp
{
    /// <summary>
    /// The class has no fields. Procedure and parameter names must match the database exactly,
    /// since they are only checked when a call runs.
    /// </summary>
    public class ContactManager
    {
        /// <summary>
        /// Sends eleven Contact values to the AddContact procedure, including the ContactId the
        /// caller supplies, so the id must be set before the call. It returns true once
        /// ExecuteNonQuery finishes without throwing, and the affected row count is not checked. A
        /// failure to open or execute is logged under the " Add Contact " tag and becomes false.
        /// </summary>
        public static bool AddContact(Contact contact)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The parameters are built outside the try, so a null contact throws
                    // NullReferenceException to the caller instead of returning false. A property
                    // holding null gives a parameter with no value, which SQL Server reports as
                    // not supplied unless the procedure declares a default for it.
                    cmd.Parameters.Add(new SqlParameter("@Name", contact.Name));
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", contact.PhoneNumber));
                    cmd.Parameters.Add(new SqlParameter("@ContactId", contact.ContactId));
                    cmd.Parameters.Add(new SqlParameter("@Desc", contact.Desc));
                    cmd.Parameters.Add(new SqlParameter("@Email", contact.Email));
                    cmd.Parameters.Add(new SqlParameter("@BrithdayDate", contact.BrithdayDate));
                    cmd.Parameters.Add(new SqlParameter("@MarriedDate", contact.MarriedDate));
                    // The RegisterDate property goes out as @RegDate, and the readers below take
                    // it back from the RegDate column.
                    cmd.Parameters.Add(new SqlParameter("@RegDate", contact.RegisterDate));
                    cmd.Parameters.Add(new SqlParameter("@EndBimeh", contact.EndBimeh));
                    cmd.Parameters.Add(new SqlParameter("@Tel", contact.Tel));
                    cmd.Parameters.Add(new SqlParameter("@Pishvand", contact.Pishvand));

                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();

                        return true;
                    }
                    catch (Exception ex)
                    {
                        Classes.LogException.Write(ex.Source + " Add Contact " + ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true as soon as the CheckContact procedure yields a row for the phone number,
        /// and false when it yields none. Errors, including a failed connection, are logged and
        /// also give false, so false covers both no match and a failed lookup.
        /// </summary>
        public static bool CheckContact(string PhoneNumber)
        {
            try
            {
                using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("CheckContact", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@PhoneNumber", PhoneNumber));
                        con.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                                if (reader.HasRows)
                                {
                                    // Reaching this point means Read found a row. Leaving the
                                    // using blocks disposes the reader and the connection before
                                    // the value returns.
                                    return true;
                                }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Classes.LogException.Write(ex.Source + " Check Contact " + ex.Message);
                return false;
            }
            return false;
        }
        /// <summary>
        /// Looks up rows by the argument's phone number and returns the stored contact only when
        /// its name and its phone number, both trimmed, equal the argument's values; otherwise it
        /// returns null. Example: a stored name "ab " matches an argument "ab", but an argument "ab
        /// " does not match a stored "ab", because only the stored side is trimmed. The comparison
        /// is ordinal and case-sensitive.
        /// </summary>
        public static Contact GetExistContact(Contact contact)
        {
            try
            {
                Contact foundContact = null;
                Contact existing = null;
                using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("CheckContact", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // contact.PhoneNumber is read here, before the null check further down, so
                        // a null contact throws; the catch logs it and returns null.
                        cmd.Parameters.Add(new SqlParameter("@PhoneNumber", contact.PhoneNumber));
                        con.Open();
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string desc = "";
                                // A database NULL arrives as DBNull.Value, whose ToString() is an
                                // empty string, so desc is empty for it.
                                if (reader["Describ"] != null)
                                    desc = reader["Describ"].ToString();

                                // The casts need exact column types: ContactId a uniqueidentifier,
                                // Pishvand an int and the rest strings. A NULL in any of these
                                // columns makes its cast throw. The RegDate column fills the
                                // registration slot and Describ fills the description slot.
                                Contact cn = new Contact((Guid)reader["ContactId"], (string)reader["Name"], (string)reader["PhoneNumber"],
                                    (string)reader["Tel"], (string)reader["BrithdayDate"], (string)reader["MarriedDate"], (string)reader["RegDate"],
                                    (string)reader["EndBimeh"], (string)reader["Email"], desc, (int)reader["Pishvand"]);

                                // When several rows share the phone number, each one overwrites
                                // this, so the last row read is the one compared.
                                existing = cn;
                            }
                        }
                    }
                }
                // The argument's own Name and PhoneNumber are not trimmed. A null Name throws
                // here, and the catch turns that into null.
                if (contact != null && existing != null && contact.Name.Equals(existing.Name.Trim()) && contact.PhoneNumber.Equals(existing.PhoneNumber.Trim()))
                {
                    foundContact = existing;
                }

                return foundContact;
            }
            catch (Exception ex)
            {
                Classes.LogException.Write(ex.Source + " Check Contact " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the name stored for the phone number. It returns an empty string when no row
        /// comes back or when the last row's trimmed number differs from the argument. It has no
        /// try block, so connection, procedure and cast errors reach the caller.
        /// </summary>
        public static string GetContactName(string PhoneNumber)
        {
            string name = "";
            Contact foundContact = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("CheckContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", PhoneNumber));
                    con.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string desc = "";
                            if (reader["Describ"] != null)
                                desc = reader["Describ"].ToString();
                            Contact cn = new Contact((Guid)reader["ContactId"], (string)reader["Name"], (string)reader["PhoneNumber"],
                                (string)reader["Tel"], (string)reader["BrithdayDate"], (string)reader["MarriedDate"], (string)reader["RegDate"],
                                (string)reader["EndBimeh"], (string)reader["Email"], desc, (int)reader["Pishvand"]);
                            foundContact = cn;
                        }
                    }
                }
            }
            // Example: an argument "123" matches a stored "123 ", but "123 " as the argument does
            // not match a stored "123", because only the stored number is trimmed.
            if (foundContact != null && PhoneNumber.Equals(foundContact.PhoneNumber.Trim()))
                name = foundContact.Name;
            return name;
        }
        /// <summary>
        /// Fills an in-memory DataSet from the GetContacts procedure and returns a DataView over
        /// its "Contacts" table. The rows stay in the DataTable, so the view can still be used
        /// after the connection is disposed. Errors are not caught.
        /// </summary>
        public static DataView GetContacts()
        {
            DataView dv = null;

            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetContacts", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // With the connection already open, Fill leaves it open and the using block
                    // closes it. If the connection were closed, Fill would open and close it
                    // itself.
                    con.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "Contacts");
                    // This table name must match the name given to Fill just above.
                    dv = new DataView(ds.Tables["Contacts"]);
                }
                return dv;
            }

        }
        public static DataView GetContacts(Guid GId)
        {
            DataView dv = null;

            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetGroupUsers", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@GroupId", GId));

                    con.Open();
                    SqlDataAdapter sda = new SqlDataAdapter(cmd);
                    DataSet ds = new DataSet();
                    sda.Fill(ds, "GetGroupUsers");
                    dv = new DataView(ds.Tables["GetGroupUsers"]);
                }
                return dv;
            }

        }
        /// <summary>
        /// Returns the contact built from the last row GetContact yields for the id, or null when
        /// there is none. Nothing is caught, so connection errors and casts that fail on NULL
        /// columns reach the caller.
        /// </summary>
        public static Contact GetContact(Guid ContactId)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetContact", con))
                {
                    Contact foundContact = null;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContactId", ContactId));
                    con.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string desc = "";
                            if (reader["Describ"] != null)
                                desc = reader["Describ"].ToString();
                            Contact cn = new Contact((Guid)reader["ContactId"], (string)reader["Name"], (string)reader["PhoneNumber"],
                                (string)reader["Tel"], (string)reader["BrithdayDate"], (string)reader["MarriedDate"], (string)reader["RegDate"],
                                (string)reader["EndBimeh"], (string)reader["Email"], desc, (int)reader["Pishvand"]);
                            foundContact = cn;
                        }
                    }

                    return foundContact;
                }
            }
        }
        /// <summary>
        /// Runs the same GetContact procedure but only checks whether a row comes back. The loop
        /// returns on its first pass, so it never runs twice.
        /// </summary>
        public static bool GetContactExist(Guid ContactId)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContactId", ContactId));
                    con.Open();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
        }
        /// <summary>
        /// Works like AddContact but runs the EditContact procedure, passing the id to select the
        /// row. The whole Contact is sent, not only the fields that changed. True means only that
        /// nothing threw, so an id with no matching row still gives true unless the procedure
        /// raises an error.
        /// </summary>
        public static bool EditContact(Contact contact)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {

                using (SqlCommand cmd = new SqlCommand("EditContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContactID", contact.ContactId));
                    cmd.Parameters.Add(new SqlParameter("@Name", contact.Name));
                    cmd.Parameters.Add(new SqlParameter("@PhoneNumber", contact.PhoneNumber));
                    cmd.Parameters.Add(new SqlParameter("@Desc", contact.Desc));
                    cmd.Parameters.Add(new SqlParameter("@Email", contact.Email));
                    cmd.Parameters.Add(new SqlParameter("@BrithdayDate", contact.BrithdayDate));
                    cmd.Parameters.Add(new SqlParameter("@MarriedDate", contact.MarriedDate));
                    cmd.Parameters.Add(new SqlParameter("@RegDate", contact.RegisterDate));
                    cmd.Parameters.Add(new SqlParameter("@EndBimeh", contact.EndBimeh));
                    cmd.Parameters.Add(new SqlParameter("@Tel", contact.Tel));
                    cmd.Parameters.Add(new SqlParameter("@Pishvand", contact.Pishvand));

                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();

                        return true;
                    }
                    catch (Exception ex)
                    {
                        Classes.LogException.Write(ex.Source + " Edit Contact " + ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Runs RemoveContact for the id. It returns false only when opening or executing throws,
        /// so an id with no row still gives true unless the procedure raises an error.
        /// </summary>
        public static bool RemoveContact(Guid ContactID)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContactID", ContactID));
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Classes.LogException.Write(ex.Source + " Remove Contact " + ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Runs RemoveUserFromGroupContact with only the contact id, so this call names no group.
        /// Failures are logged under the " Remove Contact " tag, the same tag RemoveContact uses.
        /// </summary>
        public static bool RemoveContactFromGroupContact(Guid ContactID)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveUserFromGroupContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContactID", ContactID));
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Classes.LogException.Write(ex.Source + " Remove Contact " + ex.Message);
                        return false;
                    }
                }
            }
        }
        public static List<Contact> GetSearchContacts(int pageindex, int pagesize, string Name, string Number)
        {
            using (SqlConnection con = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetSearchContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@startRowIndex", pageindex));
                    cmd.Parameters.Add(new SqlParameter("@maximumRows", pagesize));
                    cmd.Parameters.Add(new SqlParameter("@Name", Name));
                    cmd.Parameters.Add(new SqlParameter("@Number", Number));

                    con.Open();
                    List<Contact> Contacts = new List<Contact>();
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string desc = "";
                            if (reader["Describ"] != null)
                                desc = reader["Describ"].ToString();
                            Contact cn = new Contact((Guid)reader["ContactId"], (string)reader["Name"], (string)reader["PhoneNumber"],
                                (string)reader["Tel"], (string)reader["BrithdayDate"], (string)reader["MarriedDate"], (string)reader["RegDate"],
                                (string)reader["EndBimeh"], (string)reader["Email"], desc, (int)reader["Pishvand"]);
                            // Contacts are added in the order the procedure returns them.
                            Contacts.Add(cn);
                        }
                    }

                    return Contacts;
                }
            }
        }
        /// <summary>
        /// Returns the count that SearchContactCount yields for the name, number and user id. The
        /// first column of the first row must be a non-NULL int. If no row comes back,
        /// ExecuteScalar gives null and the unboxing throws NullReferenceException; a DBNull or a
        /// bigint throws InvalidCastException.
        /// </summary>
        public static int SearchContactCount(string firstname,string mobile,Guid userid)
        {
            string connectionString = "";
            connectionString = TabStripApp.MyAppConfig.getConnectionString();
            using (SqlConnection conn = new System.Data.SqlClient.SqlConnection(connectionString))
            {
                System.Data.SqlClient.SqlCommand sqlCmd = new SqlCommand("SearchContactCount", conn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                sqlCmd.Parameters.Add(new SqlParameter("@Name", firstname));
                sqlCmd.Parameters.Add(new SqlParameter("@Number", mobile));
                sqlCmd.Parameters.Add(new SqlParameter("@UserId", userid));
                conn.Open();
                Int32 MyResult = (Int32)sqlCmd.ExecuteScalar();
                // The using block disposes the connection after this Close, and closing an already
                // closed connection does nothing.
                conn.Close();
                return MyResult;
            };
        }

        #region GroupContact
        /// <summary>
        /// Links one contact to one group through AddGroupContact and returns true when the call
        /// does not throw. GetGroupContactExist checks the same pair of ids, so it can be called
        /// first to see whether the link already exists. Failures are logged under " Add Contact ".
        /// </summary>
        public static bool AddGroupContacts(Guid contactId, Guid groupId)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddGroupContact", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ContactId", contactId));
                    cmd.Parameters.Add(new SqlParameter("@GroupId", groupId));
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();

                        return true;
                    }
                    catch (Exception ex)
                    {
                        Classes.LogException.Write(ex.Source + " Add Contact " + ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when GetGroupContactExist yields any row for the pair. AddWithValue infers
        /// uniqueidentifier from the Guid values, the same type the SqlParameter constructor infers
        /// in the other methods.
        /// </summary>
        public static bool GetGroupContactExist(Guid GroupId, Guid ContactId)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetGroupContactExist", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@GroupId", GroupId);
                    cmd.Parameters.AddWithValue("@ContactId", ContactId);
                    con.Open();

                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
        }
        #endregion
    }
}
