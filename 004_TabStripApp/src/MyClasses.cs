/*
 * Wraps SQL Server stored procedures that add, update, delete and read tax initial-doc rows, and
 * that add end docs. Each call opens its own connection from MyAppConfig.getConnectionString() and
 * disposes it before returning, so no state is kept between calls. Write methods return a bool for
 * success and pass the caught exception's message to LogException.Write. For a few SQL Server
 * error numbers they also show a Persian message box. Read methods turn every result row into a
 * TaxInitialDoc from the same five columns. TaxSlipPaymentDoc is a read-only holder for one
 * payment slip, filled once through its constructor.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using TabStripApp.Classes;

namespace TabStripApp
{
    /// <summary>
    /// Holds only static methods, and each one builds its own connection and command. A caller
    /// needs no setup and no particular call order.
    /// </summary>
    class TaxInitialDocManagment
    {
        /// <summary>
        /// Sends the five TaxInitialDoc values to the insert procedure. Returns true when no
        /// SqlException is raised. On a SqlException it logs the message, may show a message box
        /// and returns false. Other exception types are not caught and reach the caller.
        /// </summary>
        public static bool AddTaxInitialDoc(TaxInitialDoc tid)
        {
            // The stacked using blocks dispose the command and connection on every exit, including
            // the return statements inside try and catch.
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("AddTaxInitialDoc", con))
            {
                // StoredProcedure makes the command text a procedure name. Parameters are then
                // bound by name, so the order of the Add calls below does not matter.
                com.CommandType = CommandType.StoredProcedure;
                com.Parameters.Add(new SqlParameter("@Year", tid.Year));
                com.Parameters.Add(new SqlParameter("@ParticipationNum", tid.ParticipationNum));
                com.Parameters.Add(new SqlParameter("@Bedehkar", tid.Bedehkar));
                com.Parameters.Add(new SqlParameter("@Bestankar", tid.Bestankar));
                com.Parameters.Add(new SqlParameter("@TaxDefinitionCod", tid.TaxDefinitionCode));
                try
                {
                    con.Open();
                    // The affected-row count is discarded. True therefore means only that the
                    // server raised no error, not that a row was counted as written.
                    com.ExecuteNonQuery();
                    return true;
                }
                catch (SqlException ex)
                {
                    int messageNumber = ex.Number;
                    LogException.Write(ex.Message);
                    // These are standard SQL Server numbers: 515 is a NULL sent to a non-null
                    // column, 547 is a foreign-key or check constraint conflict, and 2627 is a
                    // unique or primary key violation. Any other number is only logged, and the
                    // user sees nothing.
                    switch (messageNumber)
                    {
                        case 515: ECP.PersianMessageBox.Show("نوع قبض را انتخاب کنید"); break;
                        case 547:
                            ECP.PersianMessageBox.Show("اشتراکی بااین شماره وجود ندارد");
                            break;
                        case 2627: ECP.PersianMessageBox.Show("برای این اشتراک مقادیر ثبت شده است"); break;
                    }
                    return false;
                }
            }
        }
        /// <summary>
        /// Same five values and the same success rule as the add path. Failures are only logged and
        /// no message is ever shown, so the caller must report a false result itself.
        /// </summary>
        public static bool UpdateTaxInitialDoc(TaxInitialDoc tid)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("UpdateTaxInitialDoc", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.Add(new SqlParameter("@Year", tid.Year));
                com.Parameters.Add(new SqlParameter("@ParticipationNum", tid.ParticipationNum));
                com.Parameters.Add(new SqlParameter("@Bedehkar", tid.Bedehkar));
                com.Parameters.Add(new SqlParameter("@Bestankar", tid.Bestankar));
                com.Parameters.Add(new SqlParameter("@TaxDefinitionCode", tid.TaxDefinitionCode));
                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
                    return true;
                }
                catch (SqlException ex)
                {
                    byte b = ex.Class;
                    LogException.Write(ex.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Passes the three identifying values to the delete procedure. Because the row count is
        /// ignored, a call that matches no row still returns true.
        /// </summary>
        public static bool DeleteTaxInitialDoc(string Year, int ParticipationNum, string TaxDefinitionCode)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("DeleteTaxInitialDoc", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.Add(new SqlParameter("@Year", Year));
                com.Parameters.Add(new SqlParameter("@ParticipationNum", ParticipationNum));
                com.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
                    return true;
                }
                catch (SqlException ex)
                {
                    LogException.Write(ex.Message);
                    // Error 547 here means the row is still referenced by a constraint elsewhere,
                    // so the user is told it cannot be deleted. Every other SQL error is only
                    // logged.
                    if (ex.Number == 547) ECP.PersianMessageBox.Show("شما قادر به حذف نمی باشید.این اشتراک در جای دیگر مورد استفاده قرار گرفته است");
                    return false;
                }
            }
        }
        /// <summary>
        /// Sends only the year and tax definition code, with no participation number. Which rows go
        /// is decided entirely by the procedure. Error handling matches the single-row delete.
        /// </summary>
        public static bool DeleteTaxInitialDocs(string Year, string TaxDefinitionCode)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("DeleteTaxInitialDocs", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                com.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                com.Parameters.Add(new SqlParameter("@Year", Year));

                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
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
        /// <summary>
        /// Reads every row the procedure returns. An empty result gives an empty list, never null.
        /// Nothing is caught here, so failures in Open, ExecuteReader or a column conversion reach
        /// the caller.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc()
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                // The connection must be open before ExecuteReader. A connection failure here
                // throws straight to the caller.
                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                using (SqlDataReader dr = com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Columns are passed in the order Year, ParticipationNum,
                        // TaxDefinitionCode, Bedehkar, Bestankar. A DBNull in any column throws
                        // InvalidCastException, because both the string cast and Convert reject
                        // DBNull. A Bedehkar of 1500 becomes 1500L.
                        TaxInitialDoc line = new TaxInitialDoc(
                        (string)dr["Year"],
                        Convert.ToInt32(dr["ParticipationNum"]),
                        (string)dr["TaxDefinitionCode"],
                        Convert.ToInt64(dr["Bedehkar"]),
                        Convert.ToInt64(dr["Bestankar"])
                        );
                        list.Add(line);
                    }
                    // Closes the connection once the last row is read. The enclosing using still
                    // closes it if a row conversion throws first.
                    con.Close();
                }
                return list;
            }
        }
        /// <summary>
        /// Looks up rows by year, participation number and tax definition code. Only the reading
        /// part is inside the try, so an Open failure still throws to the caller. A failure while
        /// reading is logged with its full ToString() and swallowed.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc_PrimaryKey(string Year, int ParticipationNum, string TaxDefinitionCode)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc_PrimaryKey", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                // AddWithValue infers the SQL type from the CLR value: the strings go as nvarchar
                // and the int as int.
                com.Parameters.AddWithValue("@Year", Year);
                com.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                com.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                try
                {
                    using (SqlDataReader dr = com.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            TaxInitialDoc line = new TaxInitialDoc(
                            (string)dr["Year"],
                            Convert.ToInt32(dr["ParticipationNum"]),
                            (string)dr["TaxDefinitionCode"],
                            Convert.ToInt64(dr["Bedehkar"]),
                            Convert.ToInt64(dr["Bestankar"])
                            );
                            list.Add(line);
                        }
                        con.Close();
                    }
                }
                catch (Exception ex)
                {
                    // The list is returned as it stood when the exception hit. It keeps the rows
                    // read before the failing one and may be empty, so a caller cannot tell a
                    // failure from a missing row.
                    LogException.Write(ex.ToString());
                }
                return list;
            }
        }
        /// <summary>
        /// Overload with a bool third argument. The string-argument overload further down calls a
        /// different procedure, so passing a bool versus a string picks which query runs.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc_ParticipationNum(string Year, int ParticipationNum, bool check)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc_ParticipationNum", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.AddWithValue("@Year", Year);
                // The flag goes to the procedure as a parameter. Its effect on which rows come
                // back is decided there, not in this code.
                com.Parameters.AddWithValue("@Check", check);
                com.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);

                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                using (SqlDataReader dr = com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        TaxInitialDoc line = new TaxInitialDoc(
                        (string)dr["Year"],
                        Convert.ToInt32(dr["ParticipationNum"]),
                        (string)dr["TaxDefinitionCode"],
                        Convert.ToInt64(dr["Bedehkar"]),
                        Convert.ToInt64(dr["Bestankar"])
                        );
                        list.Add(line);
                    }
                    con.Close();
                }
                return list;
            }
        }
        /// <summary>
        /// Filters by national code instead of participation number. Each returned row still
        /// carries its own ParticipationNum, so the caller can see which numbers matched.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc_NationalCode(string Year, string NationalCode, bool check)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc_NationalCode", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.AddWithValue("@Year", Year);
                com.Parameters.AddWithValue("@Check", check);
                com.Parameters.AddWithValue("@NationalCode", NationalCode);

                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                using (SqlDataReader dr = com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        TaxInitialDoc line = new TaxInitialDoc(
                        (string)dr["Year"],
                        Convert.ToInt32(dr["ParticipationNum"]),
                        (string)dr["TaxDefinitionCode"],
                        Convert.ToInt64(dr["Bedehkar"]),
                        Convert.ToInt64(dr["Bestankar"])
                        );
                        list.Add(line);
                    }
                    con.Close();
                }
                return list;
            }
        }
        /// <summary>
        /// Selected when the third argument is a string tax definition code. It sends no check flag
        /// and calls a separately named procedure from the bool overload.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc_ParticipationNum(string Year, int ParticipationNum, string TaxDefinitionCode)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc_ParticipationNumTaxDefinitionCode", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.AddWithValue("@Year", Year);
                com.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                com.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                using (SqlDataReader dr = com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        TaxInitialDoc line = new TaxInitialDoc(
                        (string)dr["Year"],
                        Convert.ToInt32(dr["ParticipationNum"]),
                        (string)dr["TaxDefinitionCode"],
                        Convert.ToInt64(dr["Bedehkar"]),
                        Convert.ToInt64(dr["Bestankar"])
                        );
                        list.Add(line);
                    }
                    con.Close();
                }
                return list;
            }
        }
        /// <summary>
        /// Narrows the participation-number lookup to one tax definition code and also passes the
        /// check flag. It has the same mapping and the same uncaught-exception behaviour as the
        /// other readers.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc_ParticipationNumForOneTax(string Year, int ParticipationNum, string TaxDefinitionCode, bool check)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc_ParticipationNumForOneTax", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.AddWithValue("@Year", Year);
                com.Parameters.AddWithValue("@Check", check);
                com.Parameters.AddWithValue("@ParticipationNum", ParticipationNum);
                com.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                using (SqlDataReader dr = com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        TaxInitialDoc line = new TaxInitialDoc(
                        (string)dr["Year"],
                        Convert.ToInt32(dr["ParticipationNum"]),
                        (string)dr["TaxDefinitionCode"],
                        Convert.ToInt64(dr["Bedehkar"]),
                        Convert.ToInt64(dr["Bestankar"])
                        );
                        list.Add(line);
                    }
                    con.Close();
                }
                return list;
            }
        }
        /// <summary>
        /// National-code counterpart of the single-tax lookup. It takes the same year, code and
        /// check flag and returns rows in the same shape.
        /// </summary>
        public static List<TaxInitialDoc> GetTaxInitialDoc_NationalCodeForOneTax(string Year, string NationalCode, string TaxDefinitionCode, bool check)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetTaxInitialDoc_NationalCodeForOneTax", con))
            {
                com.CommandType = CommandType.StoredProcedure;

                com.Parameters.AddWithValue("@Year", Year);
                com.Parameters.AddWithValue("@Check", check);
                com.Parameters.AddWithValue("@NationalCode", NationalCode);
                com.Parameters.AddWithValue("@TaxDefinitionCode", TaxDefinitionCode);

                con.Open();
                List<TaxInitialDoc> list = new List<TaxInitialDoc>();
                using (SqlDataReader dr = com.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        TaxInitialDoc line = new TaxInitialDoc(
                        (string)dr["Year"],
                        Convert.ToInt32(dr["ParticipationNum"]),
                        (string)dr["TaxDefinitionCode"],
                        Convert.ToInt64(dr["Bedehkar"]),
                        Convert.ToInt64(dr["Bestankar"])
                        );
                        list.Add(line);
                    }
                    con.Close();
                }
                return list;
            }
        }
        /// <summary>
        /// Inserts one end doc from separate values rather than a TaxInitialDoc. It catches every
        /// Exception, not only SqlException, logs the message and returns false. No message box is
        /// shown for any error.
        /// </summary>
        public static bool AddTaxEndDoc(string Year, string TaxDefinitionCode, long Bedeh, long Besta, int ParticiNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("AddTaxEndDocs", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                // ParticiNum is the last method argument but is bound here by name. Positional
                // callers must follow the signature order: Year, code, Bedeh, Besta, ParticiNum.
                com.Parameters.Add(new SqlParameter("@Year", Year));
                com.Parameters.Add(new SqlParameter("@ParticipationNum", ParticiNum));
                com.Parameters.Add(new SqlParameter("@Bedehkar", Bedeh));
                com.Parameters.Add(new SqlParameter("@Bestankar", Besta));
                com.Parameters.Add(new SqlParameter("@TaxDefinitionCode", TaxDefinitionCode));
                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
                    return true;
                }
                catch (Exception ex)
                {
                    LogException.Write(ex.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Hands a start year, end year and participation number to one procedure that does all the
        /// work on the server. ExecuteNonQuery discards any result set, so the caller gets only the
        /// success flag.
        /// </summary>
        public static bool GetDeptAmountAndAddTaxEndDocs(string StartYear, string EndYear, int ParticiNum)
        {
            using (SqlConnection con = new SqlConnection(MyAppConfig.getConnectionString()))
            using (SqlCommand com = new SqlCommand("GetDeptAmountAndAddTaxEndDocs", con))
            {
                com.CommandType = CommandType.StoredProcedure;
                com.Parameters.Add(new SqlParameter("@StartYear", StartYear));
                com.Parameters.Add(new SqlParameter("@EndYear", EndYear));
                com.Parameters.Add(new SqlParameter("@ParticipationNum", ParticiNum));

                // Any exception, including a failed Open, is logged and turned into false. The
                // caller cannot tell a connection problem from a procedure error.
                try
                {
                    con.Open();
                    com.ExecuteNonQuery();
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
    /// Immutable record of one payment slip. Getters expose the fields and nothing validates them,
    /// so nulls and empty strings are stored exactly as passed.
    /// </summary>
    class TaxSlipPaymentDoc
    {
        /// <summary>
        /// These fields are written only in the constructor, so an instance never changes after it
        /// is built.
        /// </summary>
        private string _PaymentNum;
        private string _TaxDefinitionCode;
        private int _ParticipationNum;
        private long _Amount;
        private string _PayDate;
        private string _PayerName;
        private string _SlipNumber;
        private string _AccountId;
        private string _Year;
        private string _Description;
        private string _VarizIdentity;

        public string PaymentNum { get { return _PaymentNum; } }
        public string TaxDefinitionCode { get { return _TaxDefinitionCode; } }
        public int ParticipationNum { get { return _ParticipationNum; } }
        public long Amount { get { return _Amount; } }
        public string PayDate { get { return _PayDate; } }
        public string PayerName { get { return _PayerName; } }
        public string SlipNumber { get { return _SlipNumber; } }
        public string AccountId { get { return _AccountId; } }
        public string Year { get { return _Year; } }
        public string Description { get { return _Description; } }
        public string VarizIdentity { get { return _VarizIdentity; } }

        /// <summary>
        /// The parameter order differs from the field order: ParticipationNum comes second and
        /// taxDefinitionCode third. The last seven string parameters sit next to each other, so
        /// swapping two of them, such as PayDate and PayerName, compiles but silently stores the
        /// values in the wrong fields.
        /// </summary>
        public TaxSlipPaymentDoc(string PaymentNum, int ParticipationNum, string taxDefinitionCode, long Amount, string PayDate, string PayerName, string SlipNumber, string AccountId, string Year, string Description, string VarizIdentity)
        {
            _PaymentNum = PaymentNum;
            _ParticipationNum = ParticipationNum;
            _Amount = Amount;
            _PayDate = PayDate;
            _PayerName = PayerName;
            _SlipNumber = SlipNumber;
            _AccountId = AccountId;
            _Year = Year;
            _Description = Description;
            _VarizIdentity = VarizIdentity;
            // Assigned last, but every one of the eleven fields is set before the constructor
            // returns.
            _TaxDefinitionCode = taxDefinitionCode;
        }
    }
}
