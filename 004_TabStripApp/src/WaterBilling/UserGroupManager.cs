/*
 * Stores and reads user groups and their contact membership in SQL Server, one stored procedure
 * per method, each opening its own connection from MyAppConfig.getConnectionString() and disposing
 * it through nested using blocks. The write methods (add, edit, remove, remove-contact) catch any
 * exception, log only its message through LogException.Write and report failure as false, while
 * the read methods let exceptions reach the caller. Every group row is mapped with the same column
 * order: GroupId, Name, ContactCount, GroupIdentifier. ReMercheGroupContactCount reuses
 * EditUserGroup rather than its own procedure.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace WaterBilling
{
    public class UserGroupManager
    {
        /// <summary>
        /// Inserts the group exactly as given; the caller supplies GroupId, since nothing here
        /// generates one. Returns true once the procedure runs without throwing, which does not
        /// prove a row was inserted.
        /// </summary>
        public static Boolean AddUserGroup(UserGroup Group)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("AddUserGroup", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.Add(new SqlParameter("@GroupId", Group.GroupId));
                    comm.Parameters.Add(new SqlParameter("@Name", Group.Name));
                    comm.Parameters.Add(new SqlParameter("@ContactCount", Group.ContactCount));
                    comm.Parameters.Add(new SqlParameter("@GroupIdentifier", Group.GroupIdentifier));

                    // Open sits inside the try, so an unreachable server or bad connection string
                    // also ends as a logged false rather than an exception.
                    try
                    {
                        conn.Open();
                        comm.ExecuteNonQuery();
                        // Returning from inside the using blocks still disposes the command and
                        // connection.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        TabStripApp.Classes.LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns every group whose GroupIdentifier matches, so several groups can share one
        /// identifier; no match gives an empty list, never null.
        /// </summary>
        public static List<UserGroup> GetUserGroup(int GroupIdentifier)
        {
            List<UserGroup> Groups = new List<UserGroup>();
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("GetUserGroup", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.AddWithValue("@GroupIdentifier", GroupIdentifier);
                    // Unlike the write methods, Open and the reads are not in a try, so connection
                    // or SQL errors propagate to the caller.
                    conn.Open();
                    using (SqlDataReader reader = comm.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The direct casts require non-NULL columns of matching types; a
                            // DBNull or a bigint count throws InvalidCastException here.
                            UserGroup Group = new UserGroup((Guid)reader["GroupId"], (string)reader["Name"], (int)reader["ContactCount"], (int)reader["GroupIdentifier"]);
                            Groups.Add(Group);
                        }
                    }
                    return Groups;
                }
            }
        }

        /// <summary>
        /// Looks up one group by its Guid key, returning null when no row comes back.
        /// </summary>
        public static UserGroup GetUserGroup(Guid GroupId)
        {
            UserGroup Group = null;
           
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("GetUserGroupWithId", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.AddWithValue("@GroupId", GroupId);
                    conn.Open();
                    using (SqlDataReader reader = comm.ExecuteReader())
                    {
                        // The loop body returns on the first row, so it acts as an if; any further
                        // rows from the procedure are ignored.
                        while (reader.Read())
                        {
                            Group = new UserGroup((Guid)reader["GroupId"], (string)reader["Name"], (int)reader["ContactCount"], (int)reader["GroupIdentifier"]);
                            return Group;
                        }
                    }
                }
            }
            return Group;
        }
        /// <summary>
        /// True when the name procedure yields at least one row, false on none; whether the name
        /// match is exact or case-insensitive is decided by the procedure and column collation.
        /// </summary>
        public static Boolean GetUserGroupExist(String Name)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("GetUserGroupWithName", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.AddWithValue("@Name", Name);
                    conn.Open();
                    using (SqlDataReader reader = comm.ExecuteReader())
                    {
                        // Returning on the first Read stops reading, and disposing the reader and
                        // connection discards the rest of the result.
                        while (reader.Read())
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Sends all four fields, so every column the procedure updates is overwritten with the
        /// values on the passed object; a stale object overwrites newer stored values.
        /// </summary>
        public static Boolean EditUserGroup(UserGroup UserGroup)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("EditUserGroup", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.Add(new SqlParameter("@GroupId", UserGroup.GroupId));
                    comm.Parameters.Add(new SqlParameter("@Name", UserGroup.Name));
                    comm.Parameters.Add(new SqlParameter("@ContactCount", UserGroup.ContactCount));
                    comm.Parameters.Add(new SqlParameter("@GroupIdentifier", UserGroup.GroupIdentifier));
                    try
                    {
                        conn.Open();
                        comm.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        TabStripApp.Classes.LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Deletes by Guid only; true means the call did not throw, also when no row had that id.
        /// </summary>
        public static Boolean RemoveUserGroup(Guid UserGroupID)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("RemoveUserGroup", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.Add(new SqlParameter("@GroupID", UserGroupID));

                    try
                    {
                        conn.Open();
                        comm.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        TabStripApp.Classes.LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Loads every group with no filter; an empty table gives an empty list.
        /// </summary>
        public static List<UserGroup> GetUserGroups()
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("GetUserGroups", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    conn.Open();
                    List<UserGroup> Groups = new List<UserGroup>();
                    using (SqlDataReader reader = comm.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            UserGroup Group = new UserGroup((Guid)reader["GroupId"], (string)reader["Name"], (int)reader["ContactCount"], (int)reader["GroupIdentifier"]);
                            Groups.Add(Group);
                        }
                    }
                    return Groups;
                }
            }
        }
        /// <summary>
        /// Writes the given count back as the group's stored ContactCount by resending all four
        /// fields through EditUserGroup, so the name and identifier passed in replace whatever is
        /// stored. Returns EditUserGroup's result, or false when building the call throws.
        /// </summary>
        public static Boolean ReMercheGroupContactCount(Guid GroupId, String Name, int groupIdent, int count)
        {
            try
            {
                // The UserGroup constructor takes ContactCount third and GroupIdentifier fourth,
                // so count and groupIdent are swapped relative to this method's parameter order;
                // keep that mapping if either signature changes.
                return UserGroupManager.EditUserGroup(new UserGroup(GroupId, Name, count, groupIdent));
            }
            catch (Exception ex)
            {
                TabStripApp.Classes.LogException.Write(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Removes a single contact from a group, keyed by both Guids; it does not touch the stored
        /// ContactCount on the group row itself.
        /// </summary>
        public static Boolean RemoveUserFromGroup(Guid UserGroupID, Guid ContactId)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand comm = new SqlCommand("RemoveUserFromGroup", conn))
                {
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.Parameters.Add(new SqlParameter("@GroupId", UserGroupID));
                    comm.Parameters.Add(new SqlParameter("@ContactId", ContactId));
                    try
                    {
                        conn.Open();
                        comm.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        TabStripApp.Classes.LogException.Write(ex.Message);
                        return false;
                    }
                }
            }
        }
        /// <summary>
        /// Both using statements share one scope, so the connection and command are disposed
        /// together when the list is returned or an exception escapes.
        /// </summary>
        public static List<Contact> GetContactsGroup(Guid GroupId)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
                using (SqlCommand command = new SqlCommand("GetContactsGroup", conn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@GroupId", GroupId));
                    conn.Open();
                    List<Contact> Contacts = new List<Contact>();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Maps eleven columns in the Contact constructor's order; the
                            // date-like columns are cast to string, so they must come back as text
                            // and non-NULL, and Pishvand must be an int column.
                            Contact oneContact = new Contact((Guid)reader["ContactId"], (string)reader["Name"], (string)reader["PhoneNumber"], (string)reader["Tel"], (string)reader["BrithdayDate"], (string)reader["MarriedDate"], (string)reader["RegDate"], (string)reader["EndBimeh"], (string)reader["Email"], (string)reader["Describ"], (int)reader["Pishvand"]);
                            Contacts.Add(oneContact);
                        }
                    }
                    return Contacts;
                }
        }
        /// <summary>
        /// Returns the Count column from the count procedure, or 0 when the procedure yields no
        /// rows.
        /// </summary>
        public static int GetUserGroupContactCount(Guid GroupId)
        {
            using (SqlConnection conn = new SqlConnection(TabStripApp.MyAppConfig.getConnectionString()))
            {
                using (SqlCommand command = new SqlCommand("GetUserGroupContactCount", conn))
                {
                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.Add(new SqlParameter("@GroupId", GroupId));
                    conn.Open();
                    int reCount = 0;
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        // Each row overwrites reCount, so with several rows the last one wins;
                        // Convert.ToInt32 accepts any numeric column type, unlike the direct (int)
                        // casts elsewhere, e.g. a bigint 7 becomes 7.
                        while (reader.Read())
                            reCount = Convert.ToInt32(reader["Count"]);
                    }
                    return reCount;
                }
            }
        }
    }
}
