// Stands in for Microsoft SQL Server (Express) for this project's own tests and runs: the few T-SQL
// forms the program's C# sends that MariaDB does not know (USE master, db..table,
// master..sysdatabases, ALTER DATABASE .. SET SINGLE_USER/MULTI_USER, RESTORE DATABASE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    enum OpKind { Sql, Use, Restore, Nop }

    class Op
    {
        public OpKind Kind;
        public string Sql;   // Sql: text for MariaDB
        public string Name;  // Use, Restore: database
        public string File;  // Restore: @parameter or 'literal'
    }

    static class TSql
    {
        const string Name = @"(\[[^\]]+\]|`[^`]+`|\w+)";
        static readonly Regex Special = new Regex(
            @"\bALTER\s+DATABASE\s+" + Name + @"\s+SET\s+(SINGLE_USER|MULTI_USER|RESTRICTED_USER)(\s+WITH\s+(ROLLBACK\s+IMMEDIATE|ROLLBACK\s+AFTER\s+\d+(\s+SECONDS)?|NO_WAIT))?" +
            @"|\bUSE\s+(?!INDEX\b|KEY\b)(?<use>" + Name + @")(?=\s*(;|$|\s))" +
            @"|\bRESTORE\s+DATABASE\s+(?<restore>" + Name + @")\s+FROM\s+DISK\s*=\s*(?<file>@\w+|'[^']*')[^;]*",
            RegexOptions.IgnoreCase);
        static readonly Regex SysDatabases = new Regex(@"\bmaster\s*\.\s*(dbo)?\s*\.\s*sysdatabases\b", RegexOptions.IgnoreCase);
        static readonly Regex TwoDots = new Regex(@"(?<![\w\]`.])" + Name + @"\.\." + Name, RegexOptions.IgnoreCase);

        /// <summary>Splits a batch into the statements the stand-in serves itself and the SQL between them.</summary>
        public static List<Op> Plan(string sql)
        {
            var ops = new List<Op>();
            string mask = Mask(sql);
            int last = 0;
            foreach (Match m in Special.Matches(mask))
            {
                AddSql(ops, sql, last, m.Index);
                last = m.Index + m.Length;
                string text = sql.Substring(m.Index, m.Length);
                string word = m.Value.TrimStart().Substring(0, 3).ToUpperInvariant();
                if (word == "ALT")
                    ops.Add(new Op { Kind = OpKind.Nop });
                else if (word == "USE")
                    ops.Add(new Op { Kind = OpKind.Use, Name = Unquote(m.Groups["use"].Value) });
                else
                    ops.Add(new Op { Kind = OpKind.Restore, Name = Unquote(m.Groups["restore"].Value), File = text.Substring(m.Groups["file"].Index - m.Index, m.Groups["file"].Length) });
            }
            AddSql(ops, sql, last, sql.Length);
            return ops;
        }

        static string Unquote(string name) => name.Trim('[', ']', '`');

        static void AddSql(List<Op> ops, string sql, int from, int to)
        {
            string part = sql.Substring(from, to - from);
            string mask = Mask(part);
            if (mask.Trim().Trim(';').Trim().Length == 0)
                return;
            // drop the separators left at either end by the statements taken out
            int start = 0, end = part.Length;
            while (start < end && (char.IsWhiteSpace(mask[start]) || mask[start] == ';')) start++;
            while (end > start && char.IsWhiteSpace(mask[end - 1])) end--;
            part = part.Substring(start, end - start);
            ops.Add(new Op { Kind = OpKind.Sql, Sql = Rewrite(part) });
        }

        /// <summary>master..sysdatabases -> the schemata; db..table -> db.table (outside quotes and comments).</summary>
        static string Rewrite(string sql)
        {
            foreach (var re in new[] { SysDatabases, TwoDots })
            {
                string mask = Mask(sql);
                var sb = new StringBuilder();
                int last = 0;
                foreach (Match m in re.Matches(mask))
                {
                    sb.Append(sql, last, m.Index - last);
                    if (re == SysDatabases)
                        sb.Append("(SELECT SCHEMA_NAME AS name FROM information_schema.SCHEMATA) AS sysdatabases");
                    else
                        sb.Append('`').Append(Unquote(sql.Substring(m.Groups[1].Index, m.Groups[1].Length))).Append("`.`")
                          .Append(Unquote(sql.Substring(m.Groups[2].Index, m.Groups[2].Length))).Append('`');
                    last = m.Index + m.Length;
                }
                sb.Append(sql, last, sql.Length - last);
                sql = sb.ToString();
            }
            return sql;
        }

        /// <summary>The text with the insides of string literals and comments blanked, same length.</summary>
        static string Mask(string s)
        {
            var m = s.ToCharArray();
            for (int i = 0; i < m.Length; i++)
            {
                char c = m[i];
                if (c == '\'' || c == '"')
                {
                    int j = i + 1;
                    while (j < m.Length)
                    {
                        if (m[j] == '\\') { m[j] = ' '; if (j + 1 < m.Length) m[j + 1] = ' '; j += 2; continue; }
                        if (m[j] == c) { if (j + 1 < m.Length && m[j + 1] == c) { m[j] = m[j + 1] = ' '; j += 2; continue; } break; }
                        m[j++] = ' ';
                    }
                    i = j;
                }
                else if (c == '-' && i + 1 < m.Length && m[i + 1] == '-' || c == '#')
                {
                    while (i < m.Length && m[i] != '\n') m[i++] = ' ';
                }
                else if (c == '/' && i + 1 < m.Length && m[i + 1] == '*')
                {
                    while (i < m.Length && !(m[i] == '*' && i + 1 < m.Length && m[i + 1] == '/')) m[i++] = ' ';
                    if (i < m.Length) { m[i] = ' '; if (i + 1 < m.Length) m[++i] = ' '; }
                }
            }
            return new string(m);
        }
    }

    /// <summary>
    /// RESTORE DATABASE: reads the file the database's BackUpDB procedure wrote and puts every table's rows
    /// back. The file has one line per record, fields separated by tabs:
    ///   V  StandInBackup  1  database           (first line)
    ///   C  table  column1  column2 ...          (each table, also when empty)
    ///   R  table  hex1  hex2 ...                (each row: HEX of the value as text, or of the bytes; N = NULL)
    /// Tables and procedures are the installed ones (the program's scripts make them); the rows of each
    /// table in the file replace the table's rows, column by column name, in one transaction.
    /// </summary>
    static class Restore
    {
        public static void Run(Session session, string database, string file)
        {
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                throw new IOException("Cannot open backup device '" + file + "'. Operating system error 2(The system cannot find the file specified.).");
            var lines = File.ReadAllLines(file, Encoding.UTF8);
            if (lines.Length == 0 || !lines[0].StartsWith("V\tStandInBackup\t"))
                throw new InvalidDataException("The media family on device '" + file + "' is incorrectly formed. SQL Server cannot process this media family.");
            var columns = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            var rows = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);
            foreach (var line in lines.Skip(1))
            {
                var f = line.Split('\t');
                if (f.Length < 2) continue;
                if (f[0] == "C") { columns[f[1]] = f.Skip(2).ToArray(); rows.TryAdd(f[1], new List<string[]>()); }
                else if (f[0] == "R") { if (!rows.TryGetValue(f[1], out var l)) rows[f[1]] = l = new List<string[]>(); l.Add(f.Skip(2).ToArray()); }
            }

            using var db = session.Connect(Program.AdminUser, Program.AdminPassword, database);
            using var tx = db.BeginTransaction();
            Exec(db, tx, "SET FOREIGN_KEY_CHECKS = 0");
            foreach (var (table, cols) in columns)
            {
                // the table's columns now, and whether each holds bytes rather than text
                var binary = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
                using (var q = new MySqlCommand("SELECT COLUMN_NAME, DATA_TYPE FROM information_schema.COLUMNS " +
                                                "WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @t AND EXTRA NOT LIKE '%GENERATED%'", db, tx))
                {
                    q.Parameters.AddWithValue("@t", table);
                    using var r = q.ExecuteReader();
                    while (r.Read())
                        binary[r.GetString(0)] = Regex.IsMatch(r.GetString(1), "blob|binary|^bit$", RegexOptions.IgnoreCase);
                }
                if (binary.Count == 0)
                    throw new InvalidDataException("Table '" + table + "' of the backup does not exist in database '" + database + "'.");
                var keep = Enumerable.Range(0, cols.Length).Where(i => binary.ContainsKey(cols[i])).ToArray();
                string quoted = "`" + table.Replace("`", "``") + "`";
                Exec(db, tx, "DELETE FROM " + quoted);
                string head = "INSERT INTO " + quoted + " (" + string.Join(", ", keep.Select(i => "`" + cols[i].Replace("`", "``") + "`")) + ") VALUES ";
                foreach (var chunk in rows[table].Chunk(200))
                {
                    var cmd = new MySqlCommand { Connection = db, Transaction = tx };
                    var values = new List<string>();
                    foreach (var row in chunk)
                    {
                        var names = new List<string>();
                        foreach (int i in keep)
                        {
                            string n = "@v" + cmd.Parameters.Count;
                            names.Add(n);
                            object v = DBNull.Value;
                            if (i < row.Length && row[i] != "N")
                            {
                                byte[] bytes = Convert.FromHexString(row[i]);
                                v = binary[cols[i]] ? bytes : Encoding.UTF8.GetString(bytes);
                            }
                            cmd.Parameters.AddWithValue(n, v);
                        }
                        values.Add("(" + string.Join(", ", names) + ")");
                    }
                    cmd.CommandText = head + string.Join(", ", values);
                    cmd.ExecuteNonQuery();
                }
            }
            Exec(db, tx, "SET FOREIGN_KEY_CHECKS = 1");
            tx.Commit();
        }

        static void Exec(MySqlConnection db, MySqlTransaction tx, string sql) => new MySqlCommand(sql, db, tx).ExecuteNonQuery();
    }
}
