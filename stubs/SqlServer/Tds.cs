// Stand-in for Microsoft SQL Server, used because none can be had here.
// The TDS 7.4 side: packets, the tokens of a reply, and the values of RPC parameters.
using System.Data.Common;
using System.Data.SqlTypes;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

static class Tds
{
    public const byte SqlBatch = 1, Rpc = 3, Attention = 6, Login7 = 0x10, PreLogin = 0x12;
    public const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttn = 0x20;
    public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;
    // SQL_Latin1_General_CP1_CI_AS
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public static readonly DateTime Day0 = new DateTime(1900, 1, 1);

    // One whole message (all its packets); null when the client has gone.
    public static byte[] ReadMessage(NetworkStream s, out byte type)
    {
        var body = new MemoryStream();
        var head = new byte[8];
        type = 0;
        while (true)
        {
            if (!ReadFull(s, head, 8)) return null;
            type = head[0];
            var part = new byte[(head[2] << 8 | head[3]) - 8];
            if (!ReadFull(s, part, part.Length)) return null;
            body.Write(part);
            if ((head[1] & 1) == 0) continue;
            if ((head[1] & 2) != 0) { body.SetLength(0); continue; } // the client dropped this message
            return body.ToArray();
        }
    }

    static bool ReadFull(NetworkStream s, byte[] b, int n)
    {
        for (int got = 0, k; got < n; got += k)
            if ((k = s.Read(b, got, n - got)) == 0) return false;
        return true;
    }

    public static void Send(NetworkStream s, byte[] msg, int packetSize, ushort spid)
    {
        int room = packetSize - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(room, msg.Length - off);
            var p = new byte[n + 8];
            p[0] = 4;
            p[1] = (byte)(off + n == msg.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            p[4] = (byte)(spid >> 8); p[5] = (byte)spid;
            p[6] = id++;
            Array.Copy(msg, off, p, 8, n);
            s.Write(p);
            off += n;
        } while (off < msg.Length);
    }
}

// Reads the client's messages.
class TdsReader(byte[] b, int pos = 0)
{
    public int Pos = pos;
    public bool More => Pos < b.Length;
    public byte Peek => b[Pos];
    public byte U8() => b[Pos++];
    public ushort U16() { Pos += 2; return BitConverter.ToUInt16(b, Pos - 2); }
    public int I32() { Pos += 4; return BitConverter.ToInt32(b, Pos - 4); }
    public long I64() { Pos += 8; return BitConverter.ToInt64(b, Pos - 8); }
    public byte[] Bytes(int n) { Pos += n; return b[(Pos - n)..Pos]; }
    public string Ucs2(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public void SkipAllHeaders() => Pos += BitConverter.ToInt32(b, Pos);

    long Int(int n) => n switch { 1 => U8(), 2 => (short)U16(), 4 => I32(), _ => I64() };

    // TYPE_INFO and value of an RPC parameter, as a value for MySqlConnector.
    public object Value()
    {
        byte t = U8();
        switch (t)
        {
            case 0x1F: return DBNull.Value;
            case 0x30: case 0x34: case 0x38: case 0x7F: return Int(t switch { 0x30 => 1, 0x34 => 2, 0x38 => 4, _ => 8 });
            case 0x32: return U8() != 0;
            case 0x3B: return (double)BitConverter.ToSingle(Bytes(4));
            case 0x3E: return BitConverter.ToDouble(Bytes(8));
            case 0x3D: return DateTime8();
            case 0x26: case 0x68: case 0x6D: case 0x6F: // INTN, BITN, FLTN, DATETIMN
            {
                U8();
                int n = U8();
                if (n == 0) return DBNull.Value;
                if (t == 0x26) return Int(n);
                if (t == 0x68) return U8() != 0;
                if (t == 0x6D) return n == 4 ? BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
                if (n == 8) return DateTime8();
                int days = U16(); return Tds.Day0.AddDays(days).AddMinutes(U16());
            }
            case 0x6A: case 0x6C: // DECIMALN, NUMERICN
            {
                U8(); byte prec = U8(), scale = U8();
                int n = U8();
                if (n == 0) return DBNull.Value;
                bool positive = U8() == 1;
                var data = new int[4];
                for (int i = 0; i < (n - 1) / 4; i++) data[i] = I32();
                return new SqlDecimal(prec, scale, positive, data).Value;
            }
            case 0x28: // DATEN
                return U8() == 0 ? DBNull.Value : DateOnly.FromDayNumber(Int24());
            case 0x2A: // DATETIME2N
            {
                byte scale = U8();
                int n = U8();
                if (n == 0) return DBNull.Value;
                long units = 0;
                for (int i = 0; i < n - 3; i++) units |= (long)U8() << (8 * i);
                for (int i = scale; i < 7; i++) units *= 10;
                return DateTime.MinValue.AddDays(Int24()).AddTicks(units);
            }
            case 0xA5: case 0xA7: case 0xAD: case 0xAF: case 0xE7: case 0xEF: // var/char/binary, n-
            {
                int max = U16();
                if (t != 0xA5 && t != 0xAD) Bytes(5);
                byte[] v;
                if (max == 0xFFFF) v = Plp();
                else { int n = U16(); v = n == 0xFFFF ? null : Bytes(n); }
                return Text(t, v);
            }
            case 0x23: case 0x63: // TEXT, NTEXT
            {
                I32(); Bytes(5);
                int n = I32();
                return Text(t, n == -1 ? null : Bytes(n));
            }
            default: throw new NotSupportedException($"parameter type 0x{t:X2} is not supported");
        }
    }

    static object Text(byte t, byte[] v) =>
        v == null ? DBNull.Value
        : t == 0xE7 || t == 0xEF || t == 0x63 ? Encoding.Unicode.GetString(v)
        : t == 0xA5 || t == 0xAD ? v
        : Encoding.Latin1.GetString(v);

    int Int24() => U8() | U8() << 8 | U8() << 16;

    DateTime DateTime8()
    {
        int days = I32();
        uint ticks = (uint)I32();
        return Tds.Day0.AddDays(days).AddTicks((long)Math.Round(ticks * (TimeSpan.TicksPerSecond / 300.0)));
    }

    byte[] Plp()
    {
        if (I64() == -1) return null;
        var m = new MemoryStream();
        for (int n; (n = I32()) != 0;) m.Write(Bytes(n));
        return m.ToArray();
    }
}

// Builds one reply (a stream of tokens).
class TdsWriter
{
    public readonly MemoryStream M = new();
    readonly BinaryWriter w;
    public TdsWriter() { w = new BinaryWriter(M, Encoding.Unicode); }

    void BVarChar(string s) { if (s.Length > 255) s = s[..255]; w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void USVarChar(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    public void PreLoginReply()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, MARS (off), terminator; then their data
        byte[] opts = { 0, 1, 2, 4 };
        byte[][] data = { new byte[] { 13, 0, 0x10, 0x00, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[] { 0 } };
        int off = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            w.Write(opts[i]);
            w.Write((byte)(off >> 8)); w.Write((byte)off);
            w.Write((byte)0); w.Write((byte)data[i].Length);
            off += data[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var d in data) w.Write(d);
    }

    public void EnvChange(byte type, string now, string before)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + 2 * (now.Length + before.Length)));
        w.Write(type); BVarChar(now); BVarChar(before);
    }

    public void CollationChange()
    {
        w.Write((byte)0xE3); w.Write((ushort)8);
        w.Write((byte)7); w.Write((byte)5); w.Write(Tds.Collation); w.Write((byte)0);
    }

    public void LoginAck(uint tdsVersion)
    {
        const string name = "Microsoft SQL Server";
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + 1 + 2 * name.Length + 4));
        w.Write((byte)1);
        w.Write((byte)(tdsVersion >> 24)); w.Write((byte)(tdsVersion >> 16)); w.Write((byte)(tdsVersion >> 8)); w.Write((byte)tdsVersion);
        BVarChar(name);
        w.Write(new byte[] { 13, 0, 0x10, 0x00 });
    }

    public void Done(byte token, ushort status, ushort curCmd, long rows)
    {
        w.Write(token); w.Write(status); w.Write(curCmd); w.Write(rows);
    }

    public void ReturnStatus(int value) { w.Write((byte)0x79); w.Write(value); }

    public void Error(int number, string message, string proc)
    {
        const string server = "SqlServerStandIn";
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 2 * proc.Length + 4));
        w.Write(number); w.Write((byte)1); w.Write((byte)16);
        USVarChar(message); BVarChar(server); BVarChar(proc);
        w.Write(1);
    }

    // How a column goes out, chosen from what MySqlConnector reports.
    public enum Kind { Bit, TinyInt, SmallInt, Int, BigInt, Decimal, Real, Float, Date, DateTime, NVarChar, VarBinary }

    public static Kind KindOf(DbColumn c)
    {
        var t = c.DataType;
        var mt = (c as MySqlDbColumn)?.ProviderType;
        if (t == typeof(bool) || mt == MySqlDbType.Bit && c.ColumnSize == 1) return Kind.Bit;
        if (t == typeof(byte)) return Kind.TinyInt;
        if (t == typeof(sbyte) || t == typeof(short)) return Kind.SmallInt;
        if (t == typeof(ushort) || t == typeof(int)) return Kind.Int;
        if (t == typeof(uint) || t == typeof(long) || t == typeof(ulong)) return Kind.BigInt;
        if (t == typeof(decimal)) return Kind.Decimal;
        if (t == typeof(float)) return Kind.Real;
        if (t == typeof(double)) return Kind.Float;
        if (t == typeof(DateTime) || t == typeof(DateOnly)) return mt == MySqlDbType.Date || mt == MySqlDbType.Newdate ? Kind.Date : Kind.DateTime;
        if (t == typeof(byte[])) return Kind.VarBinary;
        return Kind.NVarChar;
    }

    static byte Prec(DbColumn c) => (byte)Math.Clamp(c.NumericPrecision ?? 38, 1, 38);
    static byte Scale(DbColumn c) => (byte)Math.Clamp(c.NumericScale ?? 0, 0, Prec(c));

    public void ColMetadata(IReadOnlyList<DbColumn> cols, Kind[] kinds)
    {
        w.Write((byte)0x81); w.Write((ushort)cols.Count);
        for (int i = 0; i < cols.Count; i++)
        {
            w.Write(0); // user type
            w.Write((ushort)1); // nullable: SqlClient reads values of the nullable (length-prefixed) types only then
            switch (kinds[i])
            {
                case Kind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case Kind.TinyInt: w.Write((byte)0x26); w.Write((byte)1); break;
                case Kind.SmallInt: w.Write((byte)0x26); w.Write((byte)2); break;
                case Kind.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                case Kind.BigInt: w.Write((byte)0x26); w.Write((byte)8); break;
                case Kind.Decimal: w.Write((byte)0x6A); w.Write((byte)17); w.Write(Prec(cols[i])); w.Write(Scale(cols[i])); break;
                case Kind.Real: w.Write((byte)0x6D); w.Write((byte)4); break;
                case Kind.Float: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Kind.Date: w.Write((byte)0x28); break;
                case Kind.DateTime: w.Write((byte)0x6F); w.Write((byte)8); break;
                case Kind.VarBinary: w.Write((byte)0xA5); w.Write((ushort)0xFFFF); break;
                default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Tds.Collation); break;
            }
            BVarChar(cols[i].ColumnName);
        }
    }

    public void Row(MySqlDataReader r, IReadOnlyList<DbColumn> cols, Kind[] kinds)
    {
        w.Write((byte)0xD1);
        for (int i = 0; i < kinds.Length; i++)
        {
            var k = kinds[i];
            if (r.IsDBNull(i))
            {
                if (k == Kind.NVarChar || k == Kind.VarBinary) w.Write(-1L); else w.Write((byte)0);
                continue;
            }
            switch (k)
            {
                case Kind.Bit: w.Write((byte)1); w.Write((byte)(Convert.ToBoolean(r.GetValue(i)) ? 1 : 0)); break;
                case Kind.TinyInt: w.Write((byte)1); w.Write(Convert.ToByte(r.GetValue(i))); break;
                case Kind.SmallInt: w.Write((byte)2); w.Write(Convert.ToInt16(r.GetValue(i))); break;
                case Kind.Int: w.Write((byte)4); w.Write(Convert.ToInt32(r.GetValue(i))); break;
                case Kind.BigInt: w.Write((byte)8); w.Write(r.GetValue(i) is ulong u ? unchecked((long)u) : Convert.ToInt64(r.GetValue(i))); break;
                case Kind.Decimal:
                {
                    var d = SqlDecimal.ConvertToPrecScale(new SqlDecimal(r.GetDecimal(i)), Prec(cols[i]), Scale(cols[i]));
                    w.Write((byte)17); w.Write((byte)(d.IsPositive ? 1 : 0));
                    foreach (int x in d.Data) w.Write(x);
                    break;
                }
                case Kind.Real: w.Write((byte)4); w.Write(r.GetFloat(i)); break;
                case Kind.Float: w.Write((byte)8); w.Write(r.GetDouble(i)); break;
                case Kind.Date: { int days = r.GetDateTime(i).Date.Subtract(DateTime.MinValue).Days; w.Write((byte)3); w.Write((byte)days); w.Write((byte)(days >> 8)); w.Write((byte)(days >> 16)); break; }
                case Kind.DateTime:
                {
                    var v = r.GetDateTime(i);
                    w.Write((byte)8); w.Write((v.Date - Tds.Day0).Days);
                    w.Write((uint)Math.Round(v.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0)));
                    break;
                }
                case Kind.VarBinary: Plp((byte[])r.GetValue(i)); break;
                default: Plp(Encoding.Unicode.GetBytes(Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))); break;
            }
        }
    }

    void Plp(byte[] v)
    {
        w.Write((long)v.Length);
        if (v.Length > 0) { w.Write(v.Length); w.Write(v); }
        w.Write(0);
    }
}
