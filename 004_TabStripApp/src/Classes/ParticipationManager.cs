/*
 * Wraps SQL Server stored procedures for participation records behind static methods. Each method
 * builds its own connection from MyAppConfig.getConnectionString() and disposes it before
 * returning, so calls share no connection or state. Reads take one of three shapes: a data reader
 * mapped into strings, ints or Participation objects; a SqlDataAdapter filling a DataSet1 table
 * that is returned as a DataView; or a plain DataTable. Writes run ExecuteNonQuery and report
 * success as a bool, logging failures through LogException.Write. The range, block and group
 * deletes also show a message box for one SQL error number. Failure is signalled differently from
 * method to method: null, false, 0, -1 or a two-element status array.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data;

namespace TabStripApp.Classes
{
    /// <summary>
    /// Holds only static methods and no fields, so callers never create an instance and each call
    /// is independent of earlier ones.
    /// </summary>
    class ParticipationManager
    {
        /// <summary>
        /// Returns the ParticipationNum column of every row that GetParticipationActiveCount yields
        /// for the given group, block and use type, in reader order, and an empty list when there
        /// are none. AddWithValue infers the SQL type from the .NET value, so group goes as an int
        /// while block and UseTypeId go as nvarchar text.
        /// </summary>
        public static List<string> GetParticipationNumbers(int group,string block, string UseTypeId)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationActiveCount", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Group", group);
                    cmd.Parameters.AddWithValue("@Block", block);
                    
                    cmd.Parameters.AddWithValue("@UseType", UseTypeId);
                    // ExecuteReader needs an open connection, so Open must come before the reader
                    // is created.
                    con.Open();
                    List<String> particiNUmList = new List<string>();

                    using (SqlDataReader datareader = cmd.ExecuteReader())
                    {
                        while (datareader.Read())
                        {
                            // A NULL ParticipationNum becomes a null list entry rather than an
                            // empty string. For example, rows 101, NULL, 103 give ["101", null,
                            // "103"].
                            string particiNUm = datareader["ParticipationNum"] == DBNull.Value ? null :datareader["ParticipationNum"].ToString();

                            particiNUmList.Add(particiNUm);
                        }
                        // If Read throws, this line is skipped, but the enclosing using blocks
                        // still dispose the reader and the connection.
                        con.Close();
                    }

                    return particiNUmList;
                }
            }
        }
		/// <summary>
		/// Same read as GetParticipationNumbers, but it goes through GetParticipationActiveCountAll
		/// and filters only by use type.
		/// </summary>
		public static List<string> GetParticipationNumbersAll( string UseTypeId)
		{
			using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
			{
				using (SqlCommand cmd = new SqlCommand("GetParticipationActiveCountAll", con))
				{
					cmd.CommandType = CommandType.StoredProcedure;
					
					cmd.Parameters.AddWithValue("@UseType", UseTypeId);
					con.Open();
					List<String> particiNUmList = new List<string>();

					using (SqlDataReader datareader = cmd.ExecuteReader())
					{
						while (datareader.Read())
						{
							// Unlike GetParticipationNumbers, a NULL here goes through
							// DBNull.ToString() and becomes an empty string, not null, so callers
							// of the two methods see missing numbers differently.
							string particiNUm = datareader["ParticipationNum"].ToString();

							particiNUmList.Add(particiNUm);
						}
						con.Close();
					}

					return particiNUmList;
				}
			}
		}

        /// <summary>
        /// Returns the TotalCount column of the first row from GetParticipationTotalCount, or 0
        /// when the procedure returns no row.
        /// </summary>
        public static int GetParticipationTotalCount(string UseType)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationTotalCount", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UseType", UseType);
                   
                    con.Open();
                    using (SqlDataReader datareader = cmd.ExecuteReader())
                    {
                        while (datareader.Read())
                        {
                            // Returns from inside the loop on the first row, so any later rows are
                            // ignored, and the using blocks close the reader and connection on
                            // this path. A NULL TotalCount makes Convert.ToInt32 throw, and that
                            // exception reaches the caller.
                            return Convert.ToInt32(datareader["TotalCount"]);
                        }
                        con.Close();
                    }
                    // Reached only when the reader produced no rows.
                    return 0; 
                }
            }
	    }

        /// <summary>
        /// Returns a two-element status array. On success, index 0 is "0" and index 1 holds the
        /// first column of the first result row as text. On failure, index 0 is "-1" and index 1
        /// holds the full exception text.
        /// </summary>
        public static string[] GetDeptAmountByNationalCode(string NationalCode, string Year)
        {
            // Both slots start as null and are set only after the cell has been read, so on any
            // failure the catch fills them.
            string[] Response = new string[2];
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetDeptAmountByNationalCode", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@NationalCode", NationalCode);
                    cmd.Parameters.AddWithValue("@Year", Year);
                    try
                    {
                        con.Open();
                        // The procedure runs once here without its results being read, and runs
                        // again when Fill executes the same command below; only the second run's
                        // first result set reaches the table.
                        cmd.ExecuteNonQuery();
                        // Fill opens a closed connection itself and closes it again afterwards, so
                        // closing here hands connection handling to the adapter for its run.
                        con.Close();
                        SqlDataAdapter sda = new SqlDataAdapter();
                        sda.SelectCommand = cmd;
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        // If the procedure returns no row, Rows[0] throws IndexOutOfRangeException
                        // and the catch reports "-1". A NULL cell gives an empty string with
                        // status "0".
                        Response[1] = dt.Rows[0][0].ToString();
                        Response[0] = "0";
                        
                    }
                    catch (Exception ex)
                    {
                        // Any exception lands here, from opening the connection to reading the
                        // cell. Index 1 then carries ex.ToString(), which includes the exception
                        // type, message and stack trace.
                        Response[0] = "-1";
                        Response[1] = ex.ToString();
                    }

                    return Response;
                }
            }
        }   

        /// <summary>
        /// Uses the same two-element status array as GetDeptAmountByNationalCode, filtered by
        /// participation number, year and tax definition code. On failure, index 1 is an empty
        /// string instead of the exception text.
        /// </summary>
        public static string[] GetDeptAmount(string particiNum, string Year ,string TdCode)
        {
            string[] Response = new string[2];
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetDeptAmount", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ParticipationNum", particiNum);
                    cmd.Parameters.AddWithValue("@Year", Year);
                    cmd.Parameters.AddWithValue("@TaxDefinitionCode", TdCode);

                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        con.Close();
                        SqlDataAdapter sda = new SqlDataAdapter();
                        sda.SelectCommand = cmd;
                        DataTable dt = new DataTable();
                        sda.Fill(dt);
                        // Worked example: a result row whose first column is 1500000 yields {"0",
                        // "1500000"}, and no row yields {"-1", ""}.
                        Response[1] = dt.Rows[0][0].ToString();
                        Response[0] = "0";
                        
                    }
                    catch (Exception)
                    {
                        Response[0] = "-1";
                        Response[1] = "";
                    }

                    return Response;
                }
            }
        }  

        /// <summary>
        /// Returns one more than the value GetMaxParticipationNum yields plus a further 99, or 100
        /// when there is no row or the value cannot be converted.
        /// </summary>
        public static int GetNextValidID()
        {
            int val = 1;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetMaxParticipationNum", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    con.Open();

                    SqlDataReader datareader = cmd.ExecuteReader();
                    if (datareader.Read())
                    {
                        try
                        {
                            // A NULL maximum, for example from an empty table, makes
                            // Convert.ToInt32 throw. The empty catch swallows that and leaves val
                            // at 1.
                            val = Convert.ToInt32(datareader[0]) + 1;
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }
            // Worked example: a maximum of 250 gives val 251 and a result of 350, while no row or
            // a NULL maximum leaves val at 1 and gives 100.
            return val+99;
        }

        /// <summary>
        /// Returns true when GetParticipation yields no row for the number, and false when at least
        /// one row comes back.
        /// </summary>
        public static bool IsValidParticipationNum(int ParticipationNum)
        {
            bool res = true;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipation", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This parameter name has no @ prefix, unlike the other calls to the same
                    // procedure in this class.
                    cmd.Parameters.Add(new SqlParameter("ParticipationNum", ParticipationNum));
                    con.Open();
                    SqlDataReader datareader = cmd.ExecuteReader();
                    // HasRows is read without calling Read; it only reports whether the result set
                    // holds any row at all.
                    if (datareader.HasRows)
                    {
                        res = false;
                    }
                }
            }
            return res;
        }

        public static bool AddParticipation(Participation parti)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("AddParticipation", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // new SqlParameter(name, value) infers each parameter's SQL type from the
                    // property's .NET type, so changing a property's type on Participation changes
                    // what is sent.
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", parti.ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@DocumentNum", parti.DocumentNum));
                    cmd.Parameters.Add(new SqlParameter("@S_M", parti.S_M));
                    cmd.Parameters.Add(new SqlParameter("@FamilyCount", parti.FamilyCount));
                    cmd.Parameters.Add(new SqlParameter("@UnitCount", parti.UnitCount));
                    cmd.Parameters.Add(new SqlParameter("@City", parti.City));
                    cmd.Parameters.Add(new SqlParameter("@Section", parti.Section));
                    cmd.Parameters.Add(new SqlParameter("@Village", parti.Village));
                    cmd.Parameters.Add(new SqlParameter("@Block", parti.Block));
                    cmd.Parameters.Add(new SqlParameter("@PostalCode", parti.PostalCode));
                    cmd.Parameters.Add(new SqlParameter("@Pelak", parti.Pelak));
                    cmd.Parameters.Add(new SqlParameter("@Address", parti.Address));
                    cmd.Parameters.Add(new SqlParameter("@CSerial", parti.CSerial));
                    cmd.Parameters.Add(new SqlParameter("@CInstallDate", parti.CInstallDate));
                    cmd.Parameters.Add(new SqlParameter("@GhotrEnsheab", parti.GhotrEnsheab));
                    cmd.Parameters.Add(new SqlParameter("@UseType", parti.UseType));
                    cmd.Parameters.Add(new SqlParameter("@Group", parti.Group));
                    cmd.Parameters.Add(new SqlParameter("@Description", parti.Description));
                    cmd.Parameters.Add(new SqlParameter("@IsWorking", parti.IsWorking));
                    cmd.Parameters.Add(new SqlParameter("@Credit", parti.Credit));
                    cmd.Parameters.Add(new SqlParameter("@ContorCountLength", parti.ContorCountLength));
                    
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        // A true result only means the procedure ran without an exception. The
                        // affected-row count from ExecuteNonQuery is not checked, so an insert
                        // that changes no row still reports success.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Every exception is logged by source and message and turned into false,
                        // so callers learn only success or failure.
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns every row GetParticipation yields for a number given as a string, mapped to
        /// Participation objects in reader order, or an empty list when nothing matches.
        /// </summary>
        public static List<Participation> GetParticipation(string ParticipationNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipation", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                    
                    con.Open();
                    List<Participation> List_Parti = new List<Participation>();
                    using (SqlDataReader datareader = cmd.ExecuteReader())
                    {
                        while (datareader.Read())
                        {
                            // Maps columns by name into the Participation constructor's positional
                            // arguments, and any NULL in an integer column makes Convert.ToInt32
                            // throw without being caught here. When CInstallDate is exactly the
                            // row of dots, it is replaced by a fixed Persian display string; any
                            // other value passes through unchanged. The (string) cast requires
                            // that column to hold text. IsActive goes through Convert.ToBoolean,
                            // which accepts a bit or a numeric value.
                            Participation parti = new Participation(Convert.ToInt32(datareader["ParticipationNum"]), 
                                Convert.ToInt64(datareader["DocumentNum"]), datareader["S_M"].ToString(), 
                                Convert.ToInt32(datareader["FamilyCount"]), Convert.ToInt32(datareader["UnitCount"]), datareader["City"].ToString(), datareader["Section"].ToString(), datareader["Village"].ToString(),
                                datareader["Block"].ToString(), datareader["PostalCode"].ToString(),
                                datareader["Pelak"].ToString(), datareader["Address"].ToString(), datareader["CSerial"].ToString(), 
                                (string)datareader["CInstallDate"] == "....................."?"[هیج مقداری انتخاب نشده]":(string)datareader["CInstallDate"] , datareader["GhotrEnsheab"].ToString(),
                                Convert.ToInt32(datareader["UseType"]), Convert.ToInt32(datareader["Group"]) 
                                , datareader["Description"].ToString(), Convert.ToInt32(datareader["IsWorking"]), Convert.ToInt32(datareader["ContorCountLength"]),
                                 Convert.ToBoolean(datareader["IsActive"]));

                            List_Parti.Add(parti);

                        }
                        con.Close();
                    }
                    return List_Parti;
                }
            }
        }

        /// <summary>
        /// Single-row variant keyed by an int: only the first row is mapped, and null is returned
        /// when no row exists. Null is also returned on any exception, so a connection failure and
        /// a missing record look the same to the caller.
        /// </summary>
        public static Participation GetParticipation(int ParticipationNum)
        {
            try
            {
                Participation parti = null;
                using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand("GetParticipation", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));

                        con.Open();
                        using(SqlDataReader datareader = cmd.ExecuteReader())
                        {
                            // An if rather than a while, so further rows for the same number are
                            // ignored.
                            if (datareader.Read())
                            {
                                parti = new Participation(Convert.ToInt32(datareader["ParticipationNum"]),
                                Convert.ToInt64(datareader["DocumentNum"]), datareader["S_M"].ToString(),
                                Convert.ToInt32(datareader["FamilyCount"]), Convert.ToInt32(datareader["UnitCount"]), datareader["City"].ToString(), datareader["Section"].ToString(), datareader["Village"].ToString(), datareader["Block"].ToString(), datareader["PostalCode"].ToString(),
                                datareader["Pelak"].ToString(), datareader["Address"].ToString(), datareader["CSerial"].ToString(), (string)datareader["CInstallDate"] == "....................." ? "[هیج مقداری انتخاب نشده]" : (string)datareader["CInstallDate"], datareader["GhotrEnsheab"].ToString(),
                                Convert.ToInt32(datareader["UseType"]), Convert.ToInt32(datareader["Group"]), datareader["Description"].ToString(), Convert.ToInt32(datareader["IsWorking"]), Convert.ToInt32(datareader["ContorCountLength"]),
                                Convert.ToBoolean(datareader["IsActive"]));
                            }
                        }
                    }
                }
                return parti;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the working flag of one participation through UpdateParticipationIsWork, and
        /// returns false after logging on any exception.
        /// </summary>
        internal static bool UpdateParticipationIsWork(int num, int w)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("UpdateParticipationIsWork", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", num));
                    cmd.Parameters.Add(new SqlParameter("@isWorking",w));
                    
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the GetParticipationsESS result into a DataSet1 table, filtered by
        /// ActiveParticipation (default 0), and returns a DataView over it. All rows are loaded
        /// before the connection is disposed, so the view stays usable afterwards.
        /// </summary>
        public static DataView GetParticipationsESS(int ActiveParticipation=0)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationsESS", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Because the connection is already open, Fill leaves it open and the using
                    // block closes it. Adding the parameter after Open is harmless because the
                    // command only runs inside Fill.
                    con.Open();
                    cmd.Parameters.Add(new SqlParameter("@ActiveParticipation",ActiveParticipation));
                    // The adapter takes cmd as its SelectCommand, so the parameters set on cmd are
                    // the ones Fill sends.
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    // Fill loads rows into the table named GetParticipationsESS, creating it if
                    // DataSet1 lacks it. The next line looks the table up by the same name, so
                    // both strings must stay identical.
                    da.Fill(ds, "GetParticipationsESS");

                    dv = new DataView(ds.Tables["GetParticipationsESS"]);

                }
            }
            
            return dv;
        }

        /// <summary>
        /// Returns all participations whose S_M matches, mapped the same way as
        /// GetParticipation(string), or an empty list when there are none.
        /// </summary>
        public static List<Participation> GetParticipationForPerson(string S_M)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationForPerson", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@S_M", S_M));

                    con.Open();
                    List<Participation> List_Parti = new List<Participation>();
                    using (SqlDataReader datareader = cmd.ExecuteReader())
                    {
                        while (datareader.Read())
                        {
                            Participation parti = new Participation(Convert.ToInt32(datareader["ParticipationNum"]),
                                Convert.ToInt64(datareader["DocumentNum"]), datareader["S_M"].ToString(),
                                Convert.ToInt32(datareader["FamilyCount"]), Convert.ToInt32(datareader["UnitCount"]), datareader["City"].ToString(), datareader["Section"].ToString(), datareader["Village"].ToString(), datareader["Block"].ToString(), datareader["PostalCode"].ToString(),
                                datareader["Pelak"].ToString(), datareader["Address"].ToString(), datareader["CSerial"].ToString(), (string)datareader["CInstallDate"] == "....................." ? "[هیج مقداری انتخاب نشده]" : (string)datareader["CInstallDate"], datareader["GhotrEnsheab"].ToString(),
                                Convert.ToInt32(datareader["UseType"]), Convert.ToInt32(datareader["Group"]), datareader["Description"].ToString(), Convert.ToInt32(datareader["IsWorking"]), Convert.ToInt32(datareader["ContorCountLength"]),
                                Convert.ToBoolean(datareader["IsActive"]));

                            List_Parti.Add(parti);

                        }
                    }
                    // No explicit Close is called here; the using blocks close the reader and the
                    // connection.
                    return List_Parti;
                }
            }
        }

        public static bool EditParticipation(Participation parti, int OldPartiNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("EditParticipation", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@OldParticipationNum", OldPartiNum));
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", parti.ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@DocumentNum", parti.DocumentNum));
                    cmd.Parameters.Add(new SqlParameter("@S_M", parti.S_M));
                    cmd.Parameters.Add(new SqlParameter("@FamilyCount", parti.FamilyCount));
                    cmd.Parameters.Add(new SqlParameter("@UnitCount", parti.UnitCount));
                    cmd.Parameters.Add(new SqlParameter("@City", parti.City));
                    cmd.Parameters.Add(new SqlParameter("@Section", parti.Section));
                    cmd.Parameters.Add(new SqlParameter("@Village", parti.Village));
                    cmd.Parameters.Add(new SqlParameter("@Block", parti.Block));
                    cmd.Parameters.Add(new SqlParameter("@PostalCode", parti.PostalCode));
                    cmd.Parameters.Add(new SqlParameter("@Pelak", parti.Pelak));
                    cmd.Parameters.Add(new SqlParameter("@Address", parti.Address));
                    cmd.Parameters.Add(new SqlParameter("@CSerial", parti.CSerial));
                    cmd.Parameters.Add(new SqlParameter("@CInstallDate", parti.CInstallDate));
                    cmd.Parameters.Add(new SqlParameter("@GhotrEnsheab", parti.GhotrEnsheab));
                    cmd.Parameters.Add(new SqlParameter("@UseType", parti.UseType));
                    cmd.Parameters.Add(new SqlParameter("@Group", parti.Group));
                    cmd.Parameters.Add(new SqlParameter("@Description", parti.Description));
                    cmd.Parameters.Add(new SqlParameter("@IsWorking", parti.IsWorking));
                    cmd.Parameters.Add(new SqlParameter("@Credit", parti.Credit));
                    cmd.Parameters.Add(new SqlParameter("@ContorCountLength", parti.ContorCountLength));
                    cmd.Parameters.Add(new SqlParameter("@IsActive", parti.ActiceParticipation));
                   
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        // As with AddParticipation, true only means that no exception occurred,
                        // whatever the number of rows changed.
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one participation through RemoveParticipation. Any exception is logged and
        /// returns false, with no message shown to the user, unlike the range, block and group
        /// deletes.
        /// </summary>
        public static bool RemoveParticipation(int ParticipationNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("RemoveParticipation", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                   
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as GetParticipationsESS but filtered by an int block. It also fills a table
        /// named GetParticipationsESS, so both methods return views over a table with that name.
        /// </summary>
        public static DataView GetParticipationsESSByBlock(int block)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationsESSByBlock", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Block", block));
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetParticipationsESS");

                    dv = new DataView(ds.Tables["GetParticipationsESS"]);

                }
            }

            return dv;
        }

        /// <summary>
        /// Loads GetParticipationsESSByBedehkari rows for a minimum and a year into a DataView,
        /// using the same open, fill and wrap steps as GetParticipationsESS.
        /// </summary>
        public static DataView GetParticipationsESSByBedehkari(int min,string year)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationsESSByBedehkari", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Min", min));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetParticipationsESSByBedehkari");

                    dv = new DataView(ds.Tables["GetParticipationsESSByBedehkari"]);

                }
            }

            return dv;
        }
        
        /// <summary>
        /// Combines the block filter with the minimum and year filters in a single procedure call,
        /// and fills its own table name.
        /// </summary>
        public static DataView GetParticipationsESSByBlockBedehkar(int block, int min, string year)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationsESSByBlockBedehkar", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Block", block));
                    cmd.Parameters.Add(new SqlParameter("@Min", min));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetParticipationsESSByBlockBedehkar");

                    dv = new DataView(ds.Tables["GetParticipationsESSByBlockBedehkar"]);

                }
            }

            return dv;
        }


        /// <summary>
        /// Returns the GetAverageConsume rows for one year as a DataView, with the year sent as a
        /// string.
        /// </summary>
        public static DataView GetAverageConsume(string year)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetAverageConsume", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetAverageConsume");

                    dv = new DataView(ds.Tables["GetAverageConsume"]);

                }
            }

            return dv;
        }

        public static DataView GetParticipationsESSByIsWork(int Activ,int Iswork)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationsESSByIsWork", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ActiveParticipation", Activ));
                    cmd.Parameters.Add(new SqlParameter("@Isworking", Iswork));
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetParticipationsESSByIsWork");

                    dv = new DataView(ds.Tables["GetParticipationsESSByIsWork"]);

                }
            }

            return dv;
        }

        internal static DataView GetHighConsumptionUsers(string year,string tdCode , int dore , int count)
        {
          
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetHighConsumption", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", tdCode));
                    cmd.Parameters.Add(new SqlParameter("@Period", dore));
                    cmd.Parameters.Add(new SqlParameter("@Count", count));
                    
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetHighConsumption");
                    dv = new DataView(ds.Tables["GetHighConsumption"]);

                }
            }

            return dv;
        }

        /// <summary>
        /// Mirror of GetHighConsumptionUsers that calls GetLowConsumption with the same four
        /// parameters, and names its table after that procedure.
        /// </summary>
        internal static DataView GetLowConsumptionUsers(string year, string tdCode, int dore, int count)
        {

            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetLowConsumption", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@TaxDefinitionCode", tdCode));
                    cmd.Parameters.Add(new SqlParameter("@Period", dore));
                    cmd.Parameters.Add(new SqlParameter("@Count", count));

                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetLowConsumption");
                    dv = new DataView(ds.Tables["GetLowConsumption"]);

                }
            }

            return dv;

        }

        /// <summary>
        /// Fills GetParticipationsBedehkar for a year and a participation number passed as a
        /// string, and returns the rows as a DataView.
        /// </summary>
        public static DataView GetParticipationsBedehkar(string year, string parti)
        {
            DataView dv = null;
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationsBedehkar", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", parti));
                    con.Open();
                    SqlDataAdapter da = new SqlDataAdapter(cmd);

                    DataSet1 ds = new DataSet1();
                    da.Fill(ds, "GetParticipationsBedehkar");

                    dv = new DataView(ds.Tables["GetParticipationsBedehkar"]);

                }
            }

            return dv;
        }

        /// <summary>
        /// Sends a credit amount for one participation to AddCredit. The double argument makes the
        /// parameter a SQL float.
        /// </summary>
        public static bool AddCredit(int ParticipationNum , double Credit)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using(SqlCommand cmd = new SqlCommand("AddCredit", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    cmd.Parameters.Add(new SqlParameter("@Credit", Credit));

                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        // Close runs only on success; on failure the using block closes the
                        // connection instead.
                        con.Close();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The text appended to ex.Source lets this log entry be told apart from
                        // the other write failures in this class.
                        LogException.Write(ex.Source + " Update User ADD Credit", ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first GetBedehkari row as an int, or 0 when there is no
        /// row or the value cannot be converted, such as a NULL.
        /// </summary>
        public static int GetBedehkari(int ParticipationNum)
        {
            int val = 0;
            
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetBedehkari", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    con.Open();

                    SqlDataReader datareader = cmd.ExecuteReader();
                    if (datareader.Read())
                    {
                        try
                        {
                            // Convert.ToInt32 rounds a decimal or float to the nearest integer,
                            // with halves going to the even number, so 1250.5 becomes 1250. A
                            // value beyond int range throws and is swallowed, leaving 0.
                            val = Convert.ToInt32(datareader[0]);
                        }
                        catch (Exception)
                        {
                        }

                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Writes IsWorking for one participation through EditContorState, and returns false after
        /// logging on any exception. It sends the same pair of values as UpdateParticipationIsWork,
        /// but to a different procedure.
        /// </summary>
        public static bool EditContorState(int partiNum,int IsWorking)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("EditContorState", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", partiNum));
                    cmd.Parameters.Add(new SqlParameter("@IsWorking", IsWorking));
                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        LogException.Write(ex.Source, ex.Message);
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first GetContorState row as an int, or -1 when no row
        /// comes back. A NULL or unconvertible value throws to the caller instead.
        /// </summary>
        public static int GetContorState(int ParticipationNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetContorState", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    con.Open();

                    SqlDataReader datareader = cmd.ExecuteReader();
                    if (datareader.Read())
                    {
                        // Returning from inside the using blocks still disposes the command and
                        // the connection.
                        return Convert.ToInt32(datareader[0]);
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Same shape as GetContorState but calls GetContorCountLength, with -1 meaning that no row
        /// was returned.
        /// </summary>
        public static int GetContorCountLength(int ParticipationNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetContorCountLength", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                    con.Open();

                    SqlDataReader datareader = cmd.ExecuteReader();
                    if (datareader.Read())
                    {
                        return Convert.ToInt32(datareader[0]);
                    }
                }
            }
            return -1;
        }

        public static DataTable GetParticipationIntervals(string usetype , int start , int end , int sorttype)
        {
            try
            {
                DataTable dtbl = new DataTable();
                using (SqlConnection sqlConnection1 = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand sqlCommand = new SqlCommand("GetParticipation_Intervals", sqlConnection1))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.Parameters.AddWithValue("@startRowIndex", start);
                        sqlCommand.Parameters.AddWithValue("@UseType", usetype);
                        sqlCommand.Parameters.AddWithValue("@maximumRows", end);
                        sqlCommand.Parameters.AddWithValue("@SortType", sorttype);

                        SqlDataAdapter sda = new SqlDataAdapter();
                        sqlConnection1.Open();
                        // The procedure runs here and again inside Fill, and only Fill's run fills
                        // the table. Closing before Fill lets the adapter open and close the
                        // connection itself.
                        sqlCommand.ExecuteNonQuery();
                        sqlConnection1.Close();
                        sda.SelectCommand = sqlCommand;
                        dtbl.Clear();
                        sda.Fill(dtbl);
                    }
                }
                return dtbl;
            }
            catch
            {
                return null;
            }

        }

        public static DataTable GetParticipationIntervals(string usetype, int start, int end, int sorttype , string TaxDefinitionCode)
        {
            try
            {
                DataTable dtbl = new DataTable();
                using (SqlConnection sqlConnection1 = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand sqlCommand = new SqlCommand("GetParticipation_Intervals", sqlConnection1))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.Parameters.AddWithValue("@startRowIndex", start);
                        sqlCommand.Parameters.AddWithValue("@UseType", usetype);
                        sqlCommand.Parameters.AddWithValue("@maximumRows", end);
                        sqlCommand.Parameters.AddWithValue("@SortType", sorttype);
                        sqlCommand.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                        SqlDataAdapter sda = new SqlDataAdapter();
                        sqlConnection1.Open();
                        sqlCommand.ExecuteNonQuery();
                        sqlConnection1.Close();
                        sda.SelectCommand = sqlCommand;
                        dtbl.Clear();
                        sda.Fill(dtbl);
                    }
                }
                return dtbl;
            }
            catch
            {
                return null;
            }

        }
        /// <summary>
        /// Returns the GetDuplicateDocumentNumber rows for an S_M, a document number and a previous
        /// S_M, or null on any exception. An empty table and null are therefore different outcomes
        /// for the caller.
        /// </summary>
        public static DataTable GetDuplicateDocumentNumber(string s_m, string docnum,string olds_m)
        {
            try
            {
                DataTable dtbl = new DataTable();
                using (SqlConnection sqlConnection1 = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand sqlCommand = new SqlCommand("GetDuplicateDocumentNumber", sqlConnection1))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        sqlCommand.Parameters.AddWithValue("@S_M", s_m);
                        sqlCommand.Parameters.AddWithValue("@DocNum", docnum);
                        sqlCommand.Parameters.AddWithValue("@OldS_M", olds_m);

                        SqlDataAdapter sda = new SqlDataAdapter();
                        sqlConnection1.Open();
                        sqlCommand.ExecuteNonQuery();
                        sqlConnection1.Close();
                        sda.SelectCommand = sqlCommand;
                        dtbl.Clear();
                        sda.Fill(dtbl);
                    }
                }
                return dtbl;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Returns the GetCountBlock result as a DataTable without sending any parameters, or null
        /// on any failure.
        /// </summary>
        public static DataTable GetCountBlock()
        {
            try
            {
                DataTable dtbl = new DataTable();
                using (SqlConnection sqlConnection1 = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand sqlCommand = new SqlCommand("GetCountBlock", sqlConnection1))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;
                        
                        SqlDataAdapter sda = new SqlDataAdapter();
                        sqlConnection1.Open();
                        sqlCommand.ExecuteNonQuery();
                        sqlConnection1.Close();
                        sda.SelectCommand = sqlCommand;
                        dtbl.Clear();
                        sda.Fill(dtbl);
                    }
                }
                return dtbl;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Same as GetCountBlock, but calls GetCountGroup.
        /// </summary>
        public static DataTable GetCountGroup()
        {
            try
            {
                DataTable dtbl = new DataTable();
                using (SqlConnection sqlConnection1 = new SqlConnection(MyAppConfig.getConnectionString()))
                {
                    using (SqlCommand sqlCommand = new SqlCommand("GetCountGroup", sqlConnection1))
                    {
                        sqlCommand.CommandType = CommandType.StoredProcedure;

                        SqlDataAdapter sda = new SqlDataAdapter();
                        sqlConnection1.Open();
                        sqlCommand.ExecuteNonQuery();
                        sqlConnection1.Close();
                        sda.SelectCommand = sqlCommand;
                        dtbl.Clear();
                        sda.Fill(dtbl);
                    }
                }
                return dtbl;
            }
            catch
            {
                return null;
            }

        }

        /// <summary>
        /// Returns true as soon as GetParticipationExist yields any row for the S_M and use type,
        /// and false when it yields none; the row's contents are never read.
        /// </summary>
        public static bool GetParticipationExist(string sm, int usetypeId)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("GetParticipationExist", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@S_M", sm);
                    cmd.Parameters.AddWithValue("@UseTypeId", usetypeId);
                    con.Open();

                    using (SqlDataReader datareader = cmd.ExecuteReader())
                    {
                        while (datareader.Read())
                        { 
                           return true;
                        }
                        con.Close();
                    }
                    return false;
                }
            }
        }


        /// <summary>
        /// Deletes through DeleteParticipationPNum, passing both numbers as given; whether the
        /// bounds are inclusive is decided by the procedure. Only SqlException is caught, so
        /// exceptions of any other type reach the caller.
        /// </summary>
        public static bool DeleteParticipationPNum(int StartPartiNum , int EndPartiNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteParticipationPNum", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StartPartiNum", StartPartiNum));
                    cmd.Parameters.Add(new SqlParameter("@EndPartiNum", EndPartiNum));

                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        // Logged with the message only; no source is recorded, unlike in the other
                        // write methods.
                        LogException.Write( ex.Message);
                        // SQL error number 547 additionally shows a Persian message box before
                        // false is returned, while any other SQL error is only logged.
                        if(ex.Number == 547)
                            ECP.PersianMessageBox.Show("شما قادر به حذف نمی باشید.این اشتراک در جای دیگر مورد استفاده قرار گرفته است");
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes by block through DeleteParticipationBlock, with the same 547 handling and the
        /// same SqlException-only catch as DeleteParticipationPNum.
        /// </summary>
        public static bool DeleteParticipationBlock(string Block)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteParticipationBlock", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Block", Block));
                    

                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        LogException.Write( ex.Message);
                        if (ex.Number == 547)
                            ECP.PersianMessageBox.Show("شما قادر به حذف نمی باشید.این اشتراک در جای دیگر مورد استفاده قرار گرفته است");
                        return false;
                    }
                }
            }
        }

        public static bool DeleteParticipationGroup(int group)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            {
                using (SqlCommand cmd = new SqlCommand("DeleteParticipationGroup", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Group", group));


                    try
                    {
                        con.Open();
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                    catch (SqlException ex)
                    {
                        LogException.Write(ex.Message);
                        if (ex.Number == 547)
                            ECP.PersianMessageBox.Show("شما قادر به حذف نمی باشید.این اشتراک در جای دیگر مورد استفاده قرار گرفته است");
                        return false;
                    }
                }
            }
        }
    }
}
