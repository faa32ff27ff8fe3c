// Stands in for Microsoft SQL Server (Express) for this project's own tests and runs: one client
// connection (TDS session) with its own MariaDB connection: login, SQL batches, RPC calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn
{
    class Session
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly TdsWriter w;
        MySqlConnection db;
        string user, password;   // MariaDB account of this session
        string loginName;        // name the client logged in with
        string initialDb;        // database named at login; "master" when none
        string currentDb;        // database the session is in; "master" = no MariaDB database
        int clientTdsVersion;
        string pendingDatabase;  // database asked for in a LOGIN7 that waits for the SSPI answer

        public Session(TcpClient c)
        {
            client = c;
            stream = c.GetStream();
            w = new TdsWriter(stream);
        }

        public void Run()
        {
            try
            {
                TdsMessage m;
                while ((m = Read()) != null)
                {
                    if (Program.Trace)
                        Console.WriteLine("<- type 0x" + m.Type.ToString("X2") + " status " + m.Status + " " + m.Data.Length + " bytes");
                    switch (m.Type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login7(m.Data)) return; break;
                        case 0x11: if (!SspiReply()) return; break;
                        case 0x01: case 0x03:
                            try
                            {
                                Reset(m);
                                if (m.Type == 0x01) Batch(m.Data); else Rpc(m.Data);
                            }
                            catch (Exception e) when (!(e is IOException || e is SocketException))
                            {
                                // what was written of this reply is dropped; the client gets the error
                                Console.WriteLine("request failed: " + e);
                                w.Discard();
                                w.Error(50000, "SQL Server stand-in: " + e.Message);
                                w.Done(0xFD, 0x02, 0, 0);
                                w.Flush();
                            }
                            break;
                        case 0x06: w.Done(0xFD, 0x20, 0, 0); w.Flush(); break;
                        default:
                            // Other message types, such as bulk load (0x07) or transaction manager
                            // requests (0x0E), get this error and are not carried out. SQL Server
                            // serves them.
                            w.Error(40000, "TDS message type 0x" + m.Type.ToString("X2") + " is not served by the stand-in");
                            w.Done(0xFD, 0x02, 0, 0);
                            w.Flush();
                            break;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                Console.WriteLine("session ended: " + e);
            }
            finally
            {
                db?.Dispose();
                client.Close();
            }
        }

        TdsMessage Read()
        {
            var head = new byte[8];
            var data = new MemoryStream();
            TdsMessage m = null;
            while (true)
            {
                if (!Fill(head, 8)) return null;
                int len = head[2] << 8 | head[3];
                var body = new byte[len - 8];
                if (!Fill(body, body.Length)) return null;
                if (m == null) m = new TdsMessage { Type = head[0], Status = head[1] };
                data.Write(body);
                if ((head[1] & 1) != 0) break;
            }
            m.Data = data.ToArray();
            return m;
        }

        bool Fill(byte[] b, int n)
        {
            int off = 0;
            while (off < n)
            {
                int r = stream.Read(b, off, n - off);
                if (r <= 0) return false;
                off += r;
            }
            return true;
        }

        // ---------------- login ----------------

        void PreLogin()
        {
            // VERSION, ENCRYPTION (not supported: nothing is encrypted), INSTOPT, THREADID, MARS
            byte[][] values =
            {
                new byte[] { 11, 0, 0x08, 0x34, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[] { 0, 0, 0, 0 },
                new byte[] { 0x00 },
            };
            int off = values.Length * 5 + 1;
            for (int i = 0; i < values.Length; i++)
            {
                w.Byte((byte)i); w.Byte((byte)(off >> 8)); w.Byte((byte)off); w.Byte(0); w.Byte((byte)values[i].Length);
                off += values[i].Length;
            }
            w.Byte(0xFF);
            foreach (var v in values) w.Bytes(v);
            w.Flush();
        }

        bool Login7(byte[] d)
        {
            var r = new TdsReader(d);
            clientTdsVersion = BitConverter.ToInt32(d, 4);
            int packetSize = BitConverter.ToInt32(d, 8);
            if (packetSize >= 512 && packetSize <= 32767) w.PacketSize = packetSize;
            bool integrated = (d[25] & 0x80) != 0;
            string Field(int at) { r.Pos = BitConverter.ToUInt16(d, at); return r.Unicode(BitConverter.ToUInt16(d, at + 2)); }
            loginName = Field(40);
            r.Pos = BitConverter.ToUInt16(d, 44);
            var pw = r.Bytes(BitConverter.ToUInt16(d, 46) * 2);
            for (int i = 0; i < pw.Length; i++)
            {
                int b = pw[i] ^ 0xA5;
                pw[i] = (byte)((b << 4 | b >> 4) & 0xFF);
            }
            string database = Field(68);
            if (!integrated)
                return CompleteLogin(loginName, Encoding.Unicode.GetString(pw), database);

            // Windows authentication: answer the NTLM negotiate (raw or inside SPNEGO) with a
            // challenge; whatever the client answers is accepted as the administrator.
            int sspiOff = BitConverter.ToUInt16(d, 78), sspiLen = BitConverter.ToUInt16(d, 80);
            if (sspiLen == 0xFFFF) sspiLen = BitConverter.ToInt32(d, 90);
            var token = new byte[sspiLen];
            Array.Copy(d, sspiOff, token, 0, sspiLen);
            if (Program.Trace) Console.WriteLine("SSPI token: " + Convert.ToHexString(token));
            int at = Ntlm.Find(token);
            if (at < 0)
            {
                LoginFailed(18452, "Login failed. The login is from an untrusted domain and cannot be used with Windows authentication.");
                return false;
            }
            byte[] challenge = Ntlm.Challenge(BitConverter.ToUInt32(token, at + 12));
            byte[] reply = at == 0 ? challenge : Ntlm.SpnegoResponse(challenge);
            w.Byte(0xED); w.UShort(reply.Length); w.Bytes(reply);
            w.Flush();
            pendingDatabase = database;
            return true;
        }

        bool SspiReply()
        {
            if (pendingDatabase == null) return false;
            string db = pendingDatabase;
            pendingDatabase = null;
            loginName = Environment.UserName;
            return CompleteLogin(Program.AdminUser, Program.AdminPassword, db);
        }

        static bool IsMaster(string name) => string.IsNullOrEmpty(name) || name.Equals("master", StringComparison.OrdinalIgnoreCase);

        public MySqlConnection Connect(string u, string p, string database)
        {
            var csb = new MySqlConnectionStringBuilder
            {
                Server = Program.MariaDbHost,
                Port = (uint)Program.MariaDbPort,
                UserID = u,
                Password = p,
                Database = IsMaster(database) ? "" : database,
                AllowUserVariables = true,
                Pooling = false,
                CharacterSet = "utf8mb4",
                DefaultCommandTimeout = 0,
                GuidFormat = MySqlGuidFormat.None,
                ConvertZeroDateTime = true,
                IgnoreCommandTransaction = true,
                AllowPublicKeyRetrieval = true,
                SslMode = MySqlSslMode.None,
            };
            var c = new MySqlConnection(csb.ConnectionString);
            c.Open();
            return c;
        }

        bool CompleteLogin(string u, string p, string database)
        {
            try
            {
                db = Connect(u, p, database);
            }
            catch (MySqlException e)
            {
                if (e.ErrorCode == MySqlErrorCode.UnknownDatabase || e.ErrorCode == MySqlErrorCode.DatabaseAccessDenied)
                    LoginFailed(4060, "Cannot open database \"" + database + "\" requested by the login. The login failed.");
                else
                    LoginFailed(18456, "Login failed for user '" + loginName + "'.");
                if (Program.Trace) Console.WriteLine("login failed: " + e.Message);
                return false;
            }
            user = u; password = p;
            initialDb = currentDb = IsMaster(database) ? "master" : database;
            w.EnvChange(1, currentDb, "master");
            w.EnvChangeBytes(7, TdsWriter.Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            var start = w.Mark(0xAD);
            int v = Math.Min((int)((uint)clientTdsVersion >> 24), 0x74);
            w.Byte(1);
            // The LOGINACK names TDS 7.4, 7.3B or 7.2, taking the highest that does not exceed the
            // top byte of the client's version. For example, a top byte of 0x73 gets 0x730B0003,
            // and a client below 7.2 still gets the 7.2 answer.
            w.Bytes(v >= 0x74 ? new byte[] { 0x74, 0, 0, 4 } : v >= 0x73 ? new byte[] { 0x73, 0x0B, 0, 3 } : new byte[] { 0x72, 0x09, 0, 2 });
            w.BVarChar("Microsoft SQL Server");
            w.Bytes(new byte[] { 11, 0, 0x08, 0x34 });
            w.EndMark(start);
            w.EnvChange(4, w.PacketSize.ToString(), "4096");
            w.Done(0xFD, 0, 0, 0);
            w.Flush();
            return true;
        }

        void LoginFailed(int number, string message)
        {
            w.Error(number, message, 14, 1);
            if (number == 4060)
                w.Error(18456, "Login failed for user '" + loginName + "'.", 14, 1);
            w.Done(0xFD, 0x02, 0, 0);
            w.Flush();
        }

        // ---------------- requests ----------------

        void Reset(TdsMessage m)
        {
            // Status bits 0x08 and 0x10 ask for a connection reset. Here a reset only returns the
            // session to its login database. SQL Server also drops the session's temporary tables,
            // open transactions and SET options.
            if ((m.Status & 0x18) == 0) return;
            if (!currentDb.Equals(initialDb, StringComparison.OrdinalIgnoreCase))
                ChangeDatabase(initialDb);
        }

        /// <summary>USE: "master" means no MariaDB database (a new connection without one).</summary>
        void ChangeDatabase(string name)
        {
            if (IsMaster(name))
            {
                var c = Connect(user, password, null);
                db.Dispose();
                db = c;
            }
            else
                new MySqlCommand("USE `" + name.Replace("`", "``") + "`", db).ExecuteNonQuery();
            if (!name.Equals(currentDb, StringComparison.OrdinalIgnoreCase))
                w.EnvChange(1, IsMaster(name) ? "master" : name, currentDb);
            currentDb = IsMaster(name) ? "master" : name;
        }

        static int SkipHeaders(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0;

        void Batch(byte[] d)
        {
            int h = SkipHeaders(d);
            string sql = Encoding.Unicode.GetString(d, h, d.Length - h);
            if (Program.Trace) Console.WriteLine("batch: " + sql);
            var x = Execute(sql, null, false);
            // A batch of several statements ends in one DONE carrying the summed row count, where
            // SQL Server sends a DONE for each statement. For example, an UPDATE of 3 rows then a
            // DELETE of 2 gives 5.
            w.Done(0xFD, (x.Error ? 0x02 : 0) | (x.Affected >= 0 ? 0x10 : 0), 0, Math.Max(x.Affected, 0));
            w.Flush();
        }

        class Param
        {
            public string Name;
            public bool Output;
            public object Value;
            public ColInfo Type;
            public int Ordinal;
        }

        void Rpc(byte[] d)
        {
            var r = new TdsReader(d, SkipHeaders(d));
            while (r.More)
            {
                int nameLen = r.UShort();
                string name;
                if (nameLen == 0xFFFF)
                {
                    int id = r.UShort();
                    name = id == 10 ? "sp_executesql" : "sp_procid_" + id;
                }
                else
                    name = r.Unicode(nameLen);
                r.UShort(); // option flags
                var ps = new List<Param>();
                try
                {
                    while (r.More && r.Peek != 0x80 && r.Peek != 0xFF && r.Peek != 0xFE)
                    {
                        var p = new Param { Name = r.BVarChar(), Ordinal = ps.Count };
                        p.Output = (r.Byte() & 1) != 0;
                        p.Value = r.TypedValue();
                        p.Type = r.Declared;
                        ps.Add(p);
                    }
                }
                catch (NotSupportedException e)
                {
                    w.Error(8016, e.Message);
                    w.Done(0xFE, 0x02, 0, 0);
                    w.Flush();
                    return;
                }
                bool more = r.More;
                if (more) r.Byte();
                if (Program.Trace)
                    Console.WriteLine("rpc " + name + "(" + string.Join(", ", ps.Select(p => p.Name + "=" + p.Value)) + ")");
                int status = more ? 0x01 : 0;
                if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                {
                    // The second parameter, the parameter declarations, is skipped unread. So
                    // declared types are not checked, and no OUTPUT value of sp_executesql is sent
                    // back, unlike SQL Server.
                    var named = ps.Skip(2).ToDictionary(p => p.Name, p => p.Value, StringComparer.OrdinalIgnoreCase);
                    var x = Execute(ps.Count > 0 ? ps[0].Value as string ?? "" : "", named, true);
                    if (!x.Error)
                    {
                        w.Done(0xFF, x.Affected >= 0 ? 0x11 : 0x01, 0, Math.Max(x.Affected, 0));
                        w.Byte(0x79); w.Int(0);
                    }
                    w.Done(0xFE, status | (x.Error ? 0x02 : 0), 0, 0);
                }
                else if (name.Equals("sp_reset_connection", StringComparison.OrdinalIgnoreCase))
                {
                    Reset(new TdsMessage { Status = 0x08 });
                    w.Done(0xFE, status, 0, 0);
                }
                else
                    CallProcedure(name, ps, status);
            }
            w.Flush();
        }

        /// <summary>CALL of the MariaDB procedure: @Name matches p_Name (or Name), case aside;
        /// parameters the client does not send are NULL; OUT p_ReturnValue is the return status.</summary>
        void CallProcedure(string name, List<Param> ps, int status)
        {
            string[] parts = name.Split('.').Select(s => s.Trim('[', ']', '"', '`')).ToArray();
            string proc = parts[parts.Length - 1];
            // A schema is taken only from a three-part name, and it then names the MariaDB
            // database. In a two-part name the first part is dropped. So [mydb].[dbo].[Proc] calls
            // `mydb`.`Proc`, while dbo.Proc calls `Proc` in the current database.
            string schema = parts.Length >= 3 && parts[0] != "" ? parts[0] : null;
            string target = (schema != null ? "`" + schema.Replace("`", "``") + "`." : "") + "`" + proc.Replace("`", "``") + "`";
            var cmd = new MySqlCommand { Connection = db };
            var args = new List<string>();
            var outs = new List<(string Var, string ProcParam, Param Client)>();
            var pre = new StringBuilder();
            try
            {
                var declared = new List<(string Name, string Mode)>();
                using (var q = new MySqlCommand(
                    "SELECT PARAMETER_NAME, PARAMETER_MODE FROM information_schema.PARAMETERS " +
                    "WHERE SPECIFIC_SCHEMA = IFNULL(@s, DATABASE()) AND SPECIFIC_NAME = @n AND ROUTINE_TYPE = 'PROCEDURE' " +
                    "AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", db))
                {
                    q.Parameters.AddWithValue("@s", (object)schema ?? DBNull.Value);
                    q.Parameters.AddWithValue("@n", proc);
                    using var rd = q.ExecuteReader();
                    while (rd.Read()) declared.Add((rd.GetString(0), rd.GetString(1)));
                }
                foreach (var (pname, mode) in declared)
                {
                    string bare = pname.StartsWith("p_", StringComparison.OrdinalIgnoreCase) ? pname.Substring(2) : pname;
                    var cp = ps.FirstOrDefault(p => p.Name.TrimStart('@').Equals(bare, StringComparison.OrdinalIgnoreCase))
                             ?? ps.FirstOrDefault(p => p.Name.TrimStart('@').Equals(pname, StringComparison.OrdinalIgnoreCase));
                    string arg = "@__a" + args.Count;
                    if (cp != null) cmd.Parameters.AddWithValue(arg, DbValue(cp.Value));
                    if (mode == "IN")
                        args.Add(cp != null ? arg : "NULL");
                    else
                    {
                        string v = "@__o" + args.Count;
                        pre.Append("SET " + v + " = " + (cp != null && mode == "INOUT" ? arg : "NULL") + "; ");
                        args.Add(v);
                        outs.Add((v, pname, cp));
                    }
                }
            }
            catch (MySqlException e)
            {
                // Errors carry MariaDB's error numbers and texts, not SQL Server's, here and
                // wherever a MySqlException becomes an ERROR token.
                w.Error(e.Number, e.Message);
                w.Done(0xFE, status | 0x02, 0, 0);
                return;
            }
            cmd.CommandText = pre + "CALL " + target + "(" + string.Join(", ", args) + ")";
            if (Program.Trace) Console.WriteLine("  " + cmd.CommandText);
            var x = Run(cmd, true);
            if (x.Error)
            {
                w.Done(0xFE, status | 0x02, 0, 0);
                return;
            }
            int returnStatus = 0;
            var values = new Dictionary<string, object>();
            if (outs.Count > 0)
            {
                using var q = new MySqlCommand("SELECT " + string.Join(", ", outs.Select(o => o.Var)), db);
                using var rd = q.ExecuteReader();
                rd.Read();
                for (int i = 0; i < outs.Count; i++) values[outs[i].Var] = rd.GetValue(i);
            }
            foreach (var o in outs)
                if (o.ProcParam.Equals("p_ReturnValue", StringComparison.OrdinalIgnoreCase) && values[o.Var] is not DBNull)
                    returnStatus = Convert.ToInt32(values[o.Var]);
            w.Done(0xFF, x.Affected >= 0 ? 0x11 : 0x01, 0, Math.Max(x.Affected, 0));
            w.Byte(0x79); w.Int(returnStatus);
            foreach (var p in ps.Where(p => p.Output))
            {
                var o = outs.FirstOrDefault(o => o.Client == p);
                object value = o.Var != null ? values[o.Var] : p.Value;
                w.Byte(0xAC); w.UShort(p.Ordinal); w.BVarChar(p.Name); w.Byte(0x01); w.Int(0); w.UShort(0x09);
                var type = p.Type;
                if (type.Kind == ColKind.NVarChar && value is string s && s.Length > 4000) type = new ColInfo { Kind = ColKind.NVarCharMax };
                w.TypeInfo(type);
                w.Value(type, value);
            }
            w.Done(0xFE, status, 0, 0);
        }

        static object DbValue(object v) => v is Guid g ? g.ToString() : v;

        // ---------------- statements ----------------

        public struct Outcome
        {
            public bool Error;
            public long Affected; // -1 when no statement affected rows
        }

        /// <summary>Runs a T-SQL batch: the forms the stand-in serves itself (USE, ALTER DATABASE ..
        /// SET .._USER, RESTORE DATABASE) in place, everything else (rewritten: db..t, master..sysdatabases) by MariaDB.</summary>
        Outcome Execute(string sql, Dictionary<string, object> parameters, bool inProc)
        {
            var total = new Outcome { Affected = -1 };
            foreach (var op in TSql.Plan(sql))
            {
                try
                {
                    switch (op.Kind)
                    {
                        case OpKind.Use:
                            ChangeDatabase(op.Name);
                            continue;
                        case OpKind.Restore:
                            object file = op.File.StartsWith("@") ? (parameters != null && parameters.TryGetValue(op.File, out var f) ? f : null)
                                                                  : op.File.Trim('\'').Replace("''", "'");
                            Restore.Run(this, op.Name, file as string);
                            // Only the final completion message is sent, as an INFO token (0xAB).
                            // No progress messages come before it.
                            w.Error(3014, "RESTORE DATABASE successfully processed the backup file.", 0, 1, 0xAB);
                            continue;
                        case OpKind.Nop:
                            continue;
                    }
                }
                catch (Exception e) when (e is MySqlException || e is IOException || e is InvalidDataException || e is UnauthorizedAccessException)
                {
                    w.Error(e is MySqlException me ? me.Number : 3201, e.Message);
                    total.Error = true;
                    return total;
                }
                var cmd = new MySqlCommand(op.Sql, db);
                if (parameters != null)
                    foreach (var kv in parameters)
                        cmd.Parameters.AddWithValue(kv.Key.StartsWith("@") ? kv.Key : "@" + kv.Key, DbValue(kv.Value));
                var x = Run(cmd, inProc);
                if (x.Affected >= 0) total.Affected = Math.Max(total.Affected, 0) + x.Affected;
                if (x.Error) { total.Error = true; return total; }
            }
            return total;
        }

        /// <summary>Streams every result set of the command; a MariaDB error becomes an ERROR token.</summary>
        Outcome Run(MySqlCommand cmd, bool inProc)
        {
            var o = new Outcome { Affected = -1 };
            byte done = (byte)(inProc ? 0xFF : 0xFD);
            try
            {
                using var r = cmd.ExecuteReader();
                do
                {
                    if (r.FieldCount == 0) continue;
                    var cols = r.GetColumnSchema().Select(c => Map(c, this)).ToList();
                    w.ColMetadata(cols);
                    long rows = 0;
                    var values = new object[cols.Count];
                    while (r.Read())
                    {
                        r.GetValues(values);
                        w.Byte(0xD1);
                        for (int i = 0; i < cols.Count; i++) w.Value(cols[i], values[i]);
                        rows++;
                    }
                    w.Done(done, 0x11, 0xC1, rows);
                } while (r.NextResult());
                o.Affected = r.RecordsAffected;
            }
            catch (MySqlException e)
            {
                w.Error(e.Number, e.Message);
                o.Error = true;
            }
            return o;
        }

        // MySqlConnector reports MariaDB's UUID columns as CHAR(36): the table's definition tells them apart.
        static readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> uuidColumns = new();

        bool IsUuid(System.Data.Common.DbColumn col)
        {
            if (string.IsNullOrEmpty(col.BaseTableName) || string.IsNullOrEmpty(col.BaseSchemaName)) return false;
            string key = col.BaseSchemaName + "." + col.BaseTableName + "." + col.BaseColumnName;
            // The answer is cached for the life of the process and shared by all sessions, so a
            // column changed to or from uuid later keeps its first answer. The lookup opens a
            // separate administrator connection.
            return uuidColumns.GetOrAdd(key.ToLowerInvariant(), _ =>
            {
                using var c = Connect(Program.AdminUser, Program.AdminPassword, null);
                using var q = new MySqlCommand("SELECT DATA_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @s AND TABLE_NAME = @t AND COLUMN_NAME = @c", c);
                q.Parameters.AddWithValue("@s", col.BaseSchemaName);
                q.Parameters.AddWithValue("@t", col.BaseTableName);
                q.Parameters.AddWithValue("@c", col.BaseColumnName);
                return string.Equals(q.ExecuteScalar() as string, "uuid", StringComparison.OrdinalIgnoreCase);
            });
        }

        /// <summary>MariaDB column -> SQL Server column type, so the client's casts hold.</summary>
        static ColInfo Map(System.Data.Common.DbColumn col, Session s)
        {
            var c = new ColInfo { Name = col.ColumnName, Size = col.ColumnSize ?? 4000 };
            switch ((MySqlDbType)((MySqlDbColumn)col).ProviderType)
            {
                case MySqlDbType.Bool: c.Kind = ColKind.Bit; break;
                case MySqlDbType.Bit: c.Kind = c.Size == 1 ? ColKind.Bit : ColKind.BigInt; break;
                case MySqlDbType.UByte: c.Kind = ColKind.TinyInt; break;
                case MySqlDbType.Byte: case MySqlDbType.Int16: c.Kind = ColKind.SmallInt; break;
                case MySqlDbType.UInt16: case MySqlDbType.Int24: case MySqlDbType.UInt24: case MySqlDbType.Int32: case MySqlDbType.Year:
                    c.Kind = ColKind.Int; break;
                case MySqlDbType.UInt32: c.Kind = ColKind.BigInt; break;
                case MySqlDbType.Int64:
                    // COUNT(..) written in the client's own SQL is an int in SQL Server
                    c.Kind = string.IsNullOrEmpty(col.BaseColumnName) && c.Name.StartsWith("count(", StringComparison.OrdinalIgnoreCase)
                        ? ColKind.Int : ColKind.BigInt;
                    break;
                // Unsigned BIGINT fits no SQL Server integer type, so it is sent as decimal(20,0).
                case MySqlDbType.UInt64: c.Kind = ColKind.Decimal; c.Precision = 20; c.Scale = 0; break;
                case MySqlDbType.Float: c.Kind = ColKind.Real; break;
                case MySqlDbType.Double: c.Kind = ColKind.Float; break;
                case MySqlDbType.Decimal: case MySqlDbType.NewDecimal:
                    c.Kind = ColKind.Decimal;
                    c.Precision = (byte)Math.Clamp(col.NumericPrecision ?? 38, 1, 38);
                    c.Scale = (byte)Math.Min(col.NumericScale ?? 0, c.Precision);
                    break;
                case MySqlDbType.DateTime: case MySqlDbType.Date: case MySqlDbType.Timestamp: case MySqlDbType.Newdate:
                    // DATE and TIMESTAMP columns are sent as datetime, so a date-only value
                    // arrives with a midnight time.
                    c.Kind = ColKind.DateTime; break;
                case MySqlDbType.Guid: c.Kind = ColKind.Guid; break;
                case MySqlDbType.Blob: case MySqlDbType.TinyBlob: case MySqlDbType.MediumBlob: case MySqlDbType.LongBlob:
                case MySqlDbType.Binary: case MySqlDbType.VarBinary: case MySqlDbType.Geometry:
                    c.Kind = c.Size > 0 && c.Size <= 8000 ? ColKind.VarBinary : ColKind.VarBinaryMax; break;
                case MySqlDbType.String when col.DataTypeName == "CHAR(36)" && s.IsUuid(col):
                    c.Kind = ColKind.Guid; break;
                default:
                    c.Kind = c.Size > 0 && c.Size <= 4000 ? ColKind.NVarChar : ColKind.NVarCharMax; break;
            }
            return c;
        }
    }
}
