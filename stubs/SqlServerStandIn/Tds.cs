// Stands in for Microsoft SQL Server (Express) for this project's own tests and runs: the TDS wire
// format (packets, tokens, type encodings) as far as Mono's System.Data.SqlClient uses it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>One TDS message (all packets up to end-of-message) as read from the client.</summary>
    class TdsMessage
    {
        public byte Type;
        public byte Status; // status of the first packet: 0x08/0x10 ask for a connection reset
        public byte[] Data;
    }

    /// <summary>Reads a message's payload.</summary>
    class TdsReader
    {
        readonly byte[] b;
        public int Pos;
        public TdsReader(byte[] data, int pos = 0) { b = data; Pos = pos; }
        public bool More => Pos < b.Length;
        public byte Byte() => b[Pos++];
        public byte Peek => b[Pos];
        public ushort UShort() { ushort v = BitConverter.ToUInt16(b, Pos); Pos += 2; return v; }
        public int Int() { int v = BitConverter.ToInt32(b, Pos); Pos += 4; return v; }
        public uint UInt() { uint v = BitConverter.ToUInt32(b, Pos); Pos += 4; return v; }
        public long Long() { long v = BitConverter.ToInt64(b, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Array.Copy(b, Pos, r, 0, n); Pos += n; return r; }
        public string Unicode(int chars) { string s = Encoding.Unicode.GetString(b, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Unicode(Byte());

        /// <summary>A TYPE_INFO followed by its value (RPC parameters); returns a CLR value or DBNull.</summary>
        public ColInfo Declared; // the declared type of the last TypedValue, for RETURNVALUE tokens

        public object TypedValue()
        {
            byte type = Byte();
            // Every declared type starts with size 4000, precision 38 and scale 4, whatever the
            // client declared. Only the cases below overwrite some of these, so a RETURNVALUE can
            // echo a size or scale the client never sent.
            Declared = new ColInfo { Kind = KindOf(type), Size = 4000, Precision = 38, Scale = 4 };
            switch (type)
            {
                case 0x30: return Byte();                 // INT1
                case 0x32: return Byte() != 0;            // BIT
                case 0x34: return (short)UShort();        // INT2
                case 0x38: return Int();                  // INT4
                case 0x7F: return Long();                 // INT8
                case 0x3B: return (double)BitConverter.ToSingle(Bytes(4), 0); // FLT4
                case 0x3E: return BitConverter.ToDouble(Bytes(8), 0);         // FLT8
                case 0x3D: return DateTimeValue(8);       // DATETIME
                case 0x3A: return DateTimeValue(4);       // SMALLDATETIME
                case 0x3C: return Money(8);
                case 0x7A: return Money(4);
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                {
                    int max = Byte();
                    if (type == 0x26) Declared.Kind = max == 1 ? ColKind.TinyInt : max == 2 ? ColKind.SmallInt : max == 4 ? ColKind.Int : ColKind.BigInt;
                    if (type == 0x6D && max == 4) Declared.Kind = ColKind.Real;
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    switch (type)
                    {
                        case 0x26: return len == 1 ? (object)Byte() : len == 2 ? (short)UShort() : len == 4 ? (object)Int() : Long();
                        case 0x68: return Byte() != 0;
                        case 0x6D: return len == 4 ? BitConverter.ToSingle(Bytes(4), 0) : BitConverter.ToDouble(Bytes(8), 0);
                        case 0x6E: return Money(len);
                        case 0x6F: return DateTimeValue(len);
                        default: return new Guid(Bytes(16));
                    }
                }
                case 0x6A: case 0x6C: // DECIMALN, NUMERICN
                {
                    Byte();
                    Declared.Precision = Byte();
                    int scale = Declared.Scale = Byte();
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    bool positive = Byte() == 1;
                    var mag = new BigInteger(Bytes(len - 1), isUnsigned: true);
                    decimal d = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                    return positive ? d : -d;
                }
                case 0x28: // DATEN
                {
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    return new DateTime(1, 1, 1).AddDays(Int3());
                }
                case 0x29: case 0x2A: case 0x2B: // TIMEN, DATETIME2N, DATETIMEOFFSETN
                {
                    int scale = Byte();
                    int len = Byte();
                    if (len == 0) return DBNull.Value;
                    int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    byte[] t = new byte[8];
                    Array.Copy(Bytes(tlen), t, tlen);
                    long ticks = BitConverter.ToInt64(t, 0) * (long)Math.Pow(10, 7 - scale);
                    if (type == 0x29) return new TimeSpan(ticks);
                    var dt = new DateTime(1, 1, 1).AddDays(Int3()).AddTicks(ticks);
                    // The offset is added to the stored UTC time and then dropped. A
                    // DATETIMEOFFSET parameter therefore arrives as a plain DateTime in wall-clock
                    // time, where SQL Server keeps it as datetimeoffset with its offset.
                    if (type == 0x2B) { short offset = (short)UShort(); return dt.AddMinutes(offset); }
                    return dt;
                }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = UShort();
                    bool text = type != 0xA5 && type != 0xAD;
                    if (max == 0xFFFF) Declared.Kind = text ? ColKind.NVarCharMax : ColKind.VarBinaryMax;
                    else Declared.Size = text && (type == 0xE7 || type == 0xEF) ? max / 2 : max;
                    if (text) Bytes(5); // collation
                    byte[] data;
                    if (max == 0xFFFF)
                        data = Plp();
                    else
                    {
                        int len = UShort();
                        data = len == 0xFFFF ? null : Bytes(len);
                    }
                    if (data == null) return DBNull.Value;
                    if (!text) return data;
                    // The collation bytes are skipped above, and single-byte varchar data is
                    // always read as Latin1, as is TEXT below. SQL Server instead decodes such
                    // data with the code page of the collation that was sent.
                    return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Encoding.Latin1.GetString(data);
                }
                case 0x63: case 0x23: case 0x22: // NTEXT, TEXT, IMAGE
                {
                    Int();
                    if (type != 0x22) Bytes(5);
                    int len = Int();
                    if (len == -1) return DBNull.Value;
                    byte[] data = Bytes(len);
                    return type == 0x22 ? data : type == 0x63 ? Encoding.Unicode.GetString(data) : (object)Encoding.Latin1.GetString(data);
                }
                default:
                    // Parameter types outside these cases, such as xml or sql_variant, are refused
                    // here, while SQL Server accepts them as RPC parameters.
                    throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2") + " is not served");
            }
        }

        static ColKind KindOf(byte type)
        {
            switch (type)
            {
                case 0x30: return ColKind.TinyInt;
                case 0x32: case 0x68: return ColKind.Bit;
                case 0x34: return ColKind.SmallInt;
                case 0x38: return ColKind.Int;
                case 0x7F: return ColKind.BigInt;
                case 0x3B: return ColKind.Real;
                case 0x3E: case 0x6D: return ColKind.Float;
                case 0x3C: case 0x7A: case 0x6E: case 0x6A: case 0x6C: return ColKind.Decimal;
                case 0x24: return ColKind.Guid;
                case 0xA5: case 0xAD: return ColKind.VarBinary;
                case 0x22: return ColKind.VarBinaryMax;
                case 0x63: case 0x23: return ColKind.NVarCharMax;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: return ColKind.NVarChar;
                case 0x26: return ColKind.Int;
                default: return ColKind.DateTime;
            }
        }

        int Int3() { int v = b[Pos] | b[Pos + 1] << 8 | b[Pos + 2] << 16; Pos += 3; return v; }

        object Money(int len)
        {
            long v = len == 4 ? Int() : ((long)Int() << 32) | UInt();
            return v / 10000m;
        }

        object DateTimeValue(int len)
        {
            if (len == 4) { int d = UShort(), m = UShort(); return new DateTime(1900, 1, 1).AddDays(d).AddMinutes(m); }
            int days = Int();
            uint ticks300 = UInt();
            return new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks300 * 10 / 3.0));
        }

        byte[] Plp()
        {
            ulong total = (ulong)Long();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int chunk = Int();
                if (chunk == 0) break;
                ms.Write(b, Pos, chunk);
                Pos += chunk;
            }
            return ms.ToArray();
        }
    }

    /// <summary>The column (or return value) types the stand-in sends, with their TDS encodings.</summary>
    enum ColKind { Int, BigInt, SmallInt, TinyInt, Bit, Float, Real, Decimal, NVarChar, NVarCharMax, VarBinary, VarBinaryMax, DateTime, Guid }

    class ColInfo
    {
        public string Name;
        public ColKind Kind;
        public int Size;      // characters (nvarchar) or bytes (varbinary)
        public byte Precision, Scale;
    }

    /// <summary>Builds token streams and sends them in packets of the negotiated size.</summary>
    class TdsWriter
    {
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1 CI AS
        readonly Stream stream;
        public int PacketSize = 4096;
        readonly MemoryStream buf = new MemoryStream();

        public TdsWriter(Stream s) { stream = s; }

        public void Byte(byte v) => buf.WriteByte(v);
        public void UShort(int v) { buf.WriteByte((byte)v); buf.WriteByte((byte)(v >> 8)); }
        public void Int(int v) => buf.Write(BitConverter.GetBytes(v));
        public void Long(long v) => buf.Write(BitConverter.GetBytes(v));
        public void Bytes(byte[] v) => buf.Write(v);
        public void BVarChar(string s) { s ??= ""; Byte((byte)s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { s ??= ""; UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        public void Discard() => buf.SetLength(0);

        /// <summary>Sends everything written so far as one message of the given packet type.</summary>
        public void Flush(byte type = 0x04)
        {
            byte[] data = buf.ToArray();
            buf.SetLength(0);
            int max = PacketSize - 8, off = 0, id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                bool last = off + n >= data.Length;
                // The SPID field is a fixed value rather than the connection's own session id, and
                // the window byte stays zero. Status 1 is set only on the last packet, marking the
                // end of the message.
                var head = new byte[] { type, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x33, (byte)id++, 0 };
                stream.Write(head, 0, 8);
                stream.Write(data, off, n);
                off += n;
            } while (off < data.Length);
            stream.Flush();
        }

        // ---- tokens ----
        public void Done(byte token, int status, int curCmd, long rows)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(rows);
        }

        public void Error(int number, string message, byte cls = 16, byte state = 1, byte token = 0xAA)
        {
            var start = Mark(token);
            Int(number); Byte(state); Byte(cls); USVarChar(message); BVarChar("SQLEXPRESS"); BVarChar(""); Int(1);
            EndMark(start);
        }

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            var start = Mark(0xE3);
            Byte(type); BVarChar(newValue); BVarChar(oldValue);
            EndMark(start);
        }

        public void EnvChangeBytes(byte type, byte[] newValue, byte[] oldValue)
        {
            var start = Mark(0xE3);
            Byte(type); Byte((byte)newValue.Length); Bytes(newValue); Byte((byte)oldValue.Length); Bytes(oldValue);
            EndMark(start);
        }

        public long Mark(byte token) { Byte(token); long p = buf.Position; UShort(0); return p; }

        public void EndMark(long start)
        {
            long end = buf.Position;
            buf.Position = start;
            UShort((int)(end - start - 2));
            buf.Position = end;
        }

        public void ColMetadata(IList<ColInfo> cols)
        {
            Byte(0x81); UShort(cols.Count);
            foreach (var c in cols)
            {
                // Each column gets the same flags, whatever the column it comes from allows,
                // unlike SQL Server, which reports each column's own nullability.
                Int(0); UShort(0x09); // user type; flags: nullable, updatable-unknown
                TypeInfo(c);
                BVarChar(c.Name);
            }
        }

        public void TypeInfo(ColInfo c)
        {
            switch (c.Kind)
            {
                case ColKind.Int: Byte(0x26); Byte(4); break;
                case ColKind.BigInt: Byte(0x26); Byte(8); break;
                case ColKind.SmallInt: Byte(0x26); Byte(2); break;
                case ColKind.TinyInt: Byte(0x26); Byte(1); break;
                case ColKind.Bit: Byte(0x68); Byte(1); break;
                case ColKind.Float: Byte(0x6D); Byte(8); break;
                case ColKind.Real: Byte(0x6D); Byte(4); break;
                case ColKind.Decimal: Byte(0x6A); Byte(DecimalLength(c.Precision)); Byte(c.Precision); Byte(c.Scale); break;
                // Text columns always go out as nvarchar, even where SQL Server would describe a
                // varchar column, so clients only ever see Unicode strings.
                case ColKind.NVarChar: Byte(0xE7); UShort(c.Size * 2); Bytes(Collation); break;
                case ColKind.NVarCharMax: Byte(0xE7); UShort(0xFFFF); Bytes(Collation); break;
                case ColKind.VarBinary: Byte(0xA5); UShort(c.Size); break;
                case ColKind.VarBinaryMax: Byte(0xA5); UShort(0xFFFF); break;
                // Every kind mapped to DateTime, including date and time parameters, goes out as
                // an 8-byte datetime. Values therefore keep only steps of 1/300 second, and date,
                // time or datetime2 columns are never described as their own types.
                case ColKind.DateTime: Byte(0x6F); Byte(8); break;
                case ColKind.Guid: Byte(0x24); Byte(16); break;
            }
        }

        static byte DecimalLength(int precision) => (byte)(precision <= 9 ? 5 : precision <= 19 ? 9 : precision <= 28 ? 13 : 17);

        /// <summary>A value in the encoding of its column's TYPE_INFO; null or DBNull sends NULL.</summary>
        public void Value(ColInfo c, object v)
        {
            bool isNull = v == null || v is DBNull;
            switch (c.Kind)
            {
                case ColKind.Int: case ColKind.BigInt: case ColKind.SmallInt: case ColKind.TinyInt:
                {
                    int n = c.Kind == ColKind.Int ? 4 : c.Kind == ColKind.BigInt ? 8 : c.Kind == ColKind.SmallInt ? 2 : 1;
                    if (isNull) { Byte(0); break; }
                    Byte((byte)n);
                    long l = Convert.ToInt64(v);
                    Bytes(BitConverter.GetBytes(l).AsSpan(0, n).ToArray());
                    break;
                }
                case ColKind.Bit:
                    if (isNull) Byte(0); else { Byte(1); Byte((byte)(Convert.ToBoolean(v) ? 1 : 0)); }
                    break;
                case ColKind.Float:
                    if (isNull) Byte(0); else { Byte(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); }
                    break;
                case ColKind.Real:
                    if (isNull) Byte(0); else { Byte(4); Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); }
                    break;
                case ColKind.Decimal:
                {
                    if (isNull) { Byte(0); break; }
                    decimal d = Math.Round(Convert.ToDecimal(v), c.Scale, MidpointRounding.AwayFromZero);
                    int len = DecimalLength(c.Precision);
                    Byte((byte)len);
                    Byte((byte)(d < 0 ? 0 : 1));
                    var mag = BigInteger.Parse(Math.Abs(d).ToString("F" + c.Scale, System.Globalization.CultureInfo.InvariantCulture).Replace(".", ""));
                    byte[] m = mag.ToByteArray(isUnsigned: true);
                    var outb = new byte[len - 1];
                    // A magnitude longer than the precision's byte length is cut to its low bytes
                    // here without an error. SQL Server raises an arithmetic overflow for a value
                    // that does not fit the declared precision.
                    Array.Copy(m, outb, Math.Min(m.Length, outb.Length));
                    Bytes(outb);
                    break;
                }
                case ColKind.NVarChar:
                    if (isNull) UShort(0xFFFF);
                    else { byte[] s = Encoding.Unicode.GetBytes(Text(v)); UShort(s.Length); Bytes(s); }
                    break;
                case ColKind.VarBinary:
                    if (isNull) UShort(0xFFFF); else { var bytes = (byte[])v; UShort(bytes.Length); Bytes(bytes); }
                    break;
                case ColKind.NVarCharMax: case ColKind.VarBinaryMax:
                {
                    if (isNull) { Long(-1); break; }
                    byte[] data = c.Kind == ColKind.VarBinaryMax ? (byte[])v : Encoding.Unicode.GetBytes(Text(v));
                    Long(data.Length);
                    if (data.Length > 0) { Int(data.Length); Bytes(data); }
                    Int(0);
                    break;
                }
                case ColKind.DateTime:
                {
                    if (isNull) { Byte(0); break; }
                    DateTime dt = v is DateTimeOffset o ? o.DateTime : Convert.ToDateTime(v);
                    var basis = new DateTime(1900, 1, 1);
                    int days = (int)(dt.Date - basis).TotalDays;
                    long ticks300 = (long)Math.Round((dt - dt.Date).Ticks / (TimeSpan.TicksPerSecond / 300.0));
                    if (ticks300 >= 300L * 86400) { days++; ticks300 = 0; }
                    Byte(8); Int(days); Int((int)ticks300);
                    break;
                }
                case ColKind.Guid:
                    if (isNull) Byte(0);
                    else { Byte(16); Bytes((v is Guid g ? g : Guid.Parse(Text(v))).ToByteArray()); }
                    break;
            }
        }

        static string Text(object v)
        {
            switch (v)
            {
                case string s: return s;
                case byte[] b: return Encoding.UTF8.GetString(b);
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss");
                case IFormattable f: return f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                default: return v.ToString();
            }
        }
    }
}
