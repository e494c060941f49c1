// Stand-in for SQL Server Express (instance SQLEXPRESS), used because no SQL Server can be had here: one client connection speaking TDS 7.4, statements run on SQLite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn;

class Session
{
    static int spidCounter = 50;
    static long tranCounter;
    static readonly byte[] collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
    static readonly DateTime epoch1900 = new DateTime(1900, 1, 1);
    static readonly Encoding ansi = GetAnsi();
    static Encoding GetAnsi() { try { return Encoding.GetEncoding(1252); } catch { return Encoding.GetEncoding(28591); } }
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

    readonly TcpClient client;
    readonly Stream net;
    readonly MemoryStream o = new MemoryStream();
    readonly BinaryWriter w;
    readonly int spid = Interlocked.Increment(ref spidCounter);
    int packetSize = 4096;
    byte status;
    SqliteConnection db;
    long tranId; // 0 = no transaction open

    public Session(TcpClient c) { client = c; net = c.GetStream(); w = new BinaryWriter(o, Encoding.Unicode); }

    public void Run()
    {
        try
        {
            byte type;
            byte[] m = Read(out type);
            if (m != null && type == 0x12) { PreLogin(); Send(); m = Read(out type); }
            if (m == null || type != 0x10) return;
            try { Login(m); }
            catch (Exception e) { o.SetLength(0); Error(Clean(e.Message), 4060, 11); Done(0xFD, 2, 0, 0); Send(); return; }
            Send();
            while ((m = Read(out type)) != null)
            {
                if ((status & 0x18) != 0) Reset((status & 0x08) != 0);
                int start = (int)o.Length;
                try
                {
                    switch (type)
                    {
                        case 0x01: var r = new Reader(m); r.SkipAllHeaders(); Execute(Encoding.Unicode.GetString(m, r.P, m.Length - r.P), null, false); break;
                        case 0x03: Rpc(m); break;
                        case 0x0E: TransactionRequest(m); break;
                        case 0x06: Done(0xFD, 0x20, 0, 0); break;
                        default: throw new Exception("TDS packet type " + type + " is not supported by this stand-in.");
                    }
                }
                catch (Exception e)
                {
                    o.SetLength(start);
                    Error(Clean(e.Message));
                    Done(0xFD, 2, 0, 0);
                }
                Send();
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine("session " + spid + ": " + e); }
        finally { client.Close(); db?.Dispose(); }
    }

    public static string Clean(string msg) => Regex.Replace(msg.Trim(), @"\s*\r?\n\s*", ": ");

    // ---- packets ----

    // One message (packets up to the one with EOM); null when the client has gone.
    byte[] Read(out byte type)
    {
        type = 0;
        var msg = new MemoryStream();
        for (bool first = true; ; first = false)
        {
            byte[] h = ReadExact(8), body = h == null ? null : ReadExact((h[2] << 8 | h[3]) - 8);
            if (body == null) return null;
            if (first) { type = h[0]; status = h[1]; }
            msg.Write(body, 0, body.Length);
            if ((h[1] & 1) != 0) return msg.ToArray();
        }
    }

    byte[] ReadExact(int n)
    {
        var b = new byte[Math.Max(n, 0)];
        for (int got = 0, k; got < n; got += k)
            if ((k = net.Read(b, got, n - got)) <= 0) return null;
        return b;
    }

    void Send()
    {
        byte[] data = o.ToArray();
        o.SetLength(0);
        int max = packetSize - 8, at = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - at);
            bool last = at + n >= data.Length;
            net.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), (byte)(spid >> 8), (byte)spid, id++, 0 }, 0, 8);
            net.Write(data, at, n);
            at += n;
        } while (at < data.Length);
        net.Flush();
    }

    // ---- token writers ----

    void BVarChar(string s) { if (s.Length > 255) s = s.Substring(0, 255); w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    void USVarChar(string s) { if (s.Length > 4000) s = s.Substring(0, 4000); w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
    int Begin(byte token) { w.Write(token); w.Write((ushort)0); return (int)o.Position - 2; }
    void End(int at) { long e = o.Position; o.Position = at; w.Write((ushort)(e - at - 2)); o.Position = e; }
    void Done(byte token, int st, int cmd, long count) { w.Write(token); w.Write((ushort)st); w.Write((ushort)cmd); w.Write(count); }

    void EnvChange(byte type, string nv, string ov) { int p = Begin(0xE3); w.Write(type); BVarChar(nv); BVarChar(ov); End(p); }
    void EnvChange(byte type, byte[] nv, byte[] ov)
    {
        int p = Begin(0xE3); w.Write(type);
        w.Write((byte)nv.Length); w.Write(nv); w.Write((byte)ov.Length); w.Write(ov);
        End(p);
    }

    void Error(string msg, int number = 50000, byte cls = 16)
    {
        int p = Begin(0xAA);
        w.Write(number); w.Write((byte)1); w.Write(cls);
        USVarChar(msg); BVarChar("SQLEXPRESS"); BVarChar(""); w.Write(1);
        End(p);
    }

    // ---- login ----

    void PreLogin()
    {
        // options VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS; offsets and lengths big-endian
        byte[][] data = { new byte[] { 10, 0, 0x06, 0x40, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
        int off = data.Length * 5 + 1;
        for (int i = 0; i < data.Length; i++)
        {
            w.Write(new byte[] { (byte)i, (byte)(off >> 8), (byte)off, 0, (byte)data[i].Length });
            off += data[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var d in data) w.Write(d);
    }

    void Login(byte[] m)
    {
        int size = BitConverter.ToInt32(m, 8);
        int dbOff = BitConverter.ToUInt16(m, 68), dbLen = BitConverter.ToUInt16(m, 70);
        string requested = Encoding.Unicode.GetString(m, dbOff, dbLen * 2).Trim();
        // Only the database name is read from LOGIN7. User name and password are never checked, so
        // every login succeeds, unlike SQL Server.
        db = Program.OpenDatabase(requested);
        EnvChange(1, Program.IsSystemDb(requested) ? "master" : requested, "master");
        EnvChange(2, "us_english", "");
        // The collation reported is case-insensitive, but SQLite compares text with its
        // case-sensitive BINARY collation unless a column declares otherwise. A query such as
        // WHERE name = 'abc' therefore misses 'ABC', which SQL Server would match.
        EnvChange(7, collation, new byte[0]);
        int p = Begin(0xAD);
        w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 });
        BVarChar("Microsoft SQL Server");
        w.Write(new byte[] { 10, 0, 0x06, 0x40 });
        End(p);
        if (size >= 512 && size <= 32767) packetSize = size;
        EnvChange(4, packetSize.ToString(), packetSize.ToString());
        Done(0xFD, 0, 0, 0);
    }

    // Pooled connection reused: roll back what the previous user left open (unless told to keep the transaction).
    void Reset(bool rollback)
    {
        // A connection reset here only rolls back an open transaction and acknowledges the reset.
        // SQL Server's reset also drops temporary objects and restores SET options and other
        // session state, none of which happens here.
        if (rollback && tranId != 0) try { Program.Exec(db, "ROLLBACK"); } catch { } finally { tranId = 0; }
        EnvChange(18, new byte[0], new byte[0]);
    }

    // ---- requests ----

    class Reader
    {
        public readonly byte[] B; public int P;
        public Reader(byte[] b) { B = b; }
        public bool More => P < B.Length;
        public byte U8() => B[P++];
        public ushort U16() { P += 2; return BitConverter.ToUInt16(B, P - 2); }
        public int I32() { P += 4; return BitConverter.ToInt32(B, P - 4); }
        public long I64() { P += 8; return BitConverter.ToInt64(B, P - 8); }
        public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(B, P, r, 0, n); P += n; return r; }
        public string Chars(int n) { P += 2 * n; return Encoding.Unicode.GetString(B, P - 2 * n, 2 * n); }
        public void SkipAllHeaders() { int total = BitConverter.ToInt32(B, P); if (total >= 4 && total <= B.Length - P) P += total; }
    }

    void Rpc(byte[] m)
    {
        var r = new Reader(m);
        r.SkipAllHeaders();
        while (r.More)
        {
            ushort nameLen = r.U16();
            string proc = nameLen == 0xFFFF ? "#" + r.U16() : r.Chars(nameLen);
            r.U16(); // option flags
            var values = new List<KeyValuePair<string, object>>();
            while (r.More && r.B[r.P] != 0xFF && r.B[r.P] != 0x80)
            {
                string name = r.Chars(r.U8());
                r.U8(); // status flags (output parameters are not returned)
                values.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
            }
            if (r.More) r.P++; // batch separator
            // Only sp_executesql, given by name or as procedure id 10, is run. SQL Server also
            // runs sp_prepare, sp_execute, sp_prepexec and stored procedures, which all end in an
            // error here.
            if (proc != "#10" && !Regex.IsMatch(proc, @"^(\[?sys\]?\.)?\[?sp_executesql\]?$", RegexOptions.IgnoreCase))
                throw new Exception("Stored procedure '" + proc + "' is not supported by this stand-in (only sp_executesql).");
            if (values.Count == 0 || !(values[0].Value is string)) throw new Exception("sp_executesql needs a statement.");
            var pars = new Dictionary<string, object>();
            for (int i = 2; i < values.Count; i++)
                if (values[i].Key.Length > 1) pars[values[i].Key.TrimStart('@').ToLowerInvariant()] = values[i].Value;
            Execute((string)values[0].Value, pars, true);
        }
    }

    // One parameter: TYPE_INFO then the value; DBNull for NULL.
    static object ReadValue(Reader r)
    {
        byte t = r.U8();
        int len;
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F:
                r.U8(); len = r.U8();
                if (len == 0) return DBNull.Value;
                switch (t)
                {
                    case 0x26: return len == 1 ? r.U8() : len == 2 ? (short)r.U16() : len == 4 ? r.I32() : r.I64();
                    case 0x68: return r.U8() != 0;
                    case 0x6D: return len == 4 ? BitConverter.ToSingle(r.Bytes(4), 0) : BitConverter.ToDouble(r.Bytes(8), 0);
                    default: return len == 4 ? epoch1900.AddDays(r.U16()).AddMinutes(r.U16()) : DateTime8(r);
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
            {
                int max = r.U16();
                if (t != 0xA5 && t != 0xAD) r.Bytes(5);
                byte[] b;
                if (max == 0xFFFF) b = ReadPlp(r);
                else { len = r.U16(); b = len == 0xFFFF ? null : r.Bytes(len); }
                if (b == null) return DBNull.Value;
                return t == 0xE7 || t == 0xEF ? Encoding.Unicode.GetString(b) : t == 0xA7 || t == 0xAF ? (object)ansi.GetString(b) : b;
            }
            default: throw new Exception("Parameter type 0x" + t.ToString("X2") + " is not supported by this stand-in.");
        }
    }

    static DateTime DateTime8(Reader r)
    {
        int days = r.I32(); long t300 = (uint)r.I32();
        return epoch1900.AddDays(days).AddMilliseconds(Math.Round(t300 * 10 / 3.0));
    }

    static byte[] ReadPlp(Reader r)
    {
        if ((ulong)r.I64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n; (n = r.I32()) != 0;) ms.Write(r.Bytes(n), 0, n);
        return ms.ToArray();
    }

    void TransactionRequest(byte[] m)
    {
        var r = new Reader(m);
        r.SkipAllHeaders();
        int req = r.U16();
        byte[] none = new byte[0];
        switch (req)
        {
            case 5: // begin
                if (tranId != 0) throw new Exception("A transaction is already open on this connection.");
                // BEGIN IMMEDIATE takes SQLite's write lock on the whole file at once, so a writer
                // on another connection waits up to the 15-second busy timeout and then fails. SQL
                // Server locks only what the transaction touches. The isolation level in the
                // request is never read.
                Program.Exec(db, "BEGIN IMMEDIATE");
                tranId = Interlocked.Increment(ref tranCounter);
                EnvChange(8, BitConverter.GetBytes(tranId), none);
                break;
            case 7: // commit
                Program.Exec(db, "COMMIT");
                EnvChange(9, none, BitConverter.GetBytes(tranId));
                tranId = 0;
                break;
            case 8: // rollback
                try { Program.Exec(db, "ROLLBACK"); } catch (SqliteException) { } // SQLite may have ended it already
                EnvChange(10, none, BitConverter.GetBytes(tranId));
                tranId = 0;
                break;
            default: throw new Exception("Transaction request " + req + " is not supported by this stand-in.");
        }
        Done(0xFD, 0, 0, 0);
    }

    // ---- executing a batch or sp_executesql statement ----

    enum Kind { Int, Big, Bit, Flt, Date, Str, Bin }

    void Execute(string sql, Dictionary<string, object> pars, bool rpc)
    {
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        bool failed = false;
        try
        {
            if (!Program.BackupRestore(sql, pars))
            {
                long before = TotalChanges();
                bool results = false;
                using (var cmd = db.CreateCommand())
                {
                    // The statement text reaches SQLite unchanged, with no T-SQL translation.
                    // Syntax SQLite lacks, such as SELECT TOP or GETDATE(), fails here although
                    // SQL Server accepts it.
                    cmd.CommandText = sql;
                    if (pars != null)
                        foreach (var p in pars) cmd.Parameters.Add(new SqliteParameter("@" + p.Key, ToSqlite(p.Value)));
                    if (cmd.CommandText.Trim().Length > 0)
                        using (var rd = cmd.ExecuteReader())
                            do if (rd.FieldCount > 0) { WriteResult(rd, done); results = true; } while (rd.NextResult());
                }
                long changed = TotalChanges() - before;
                if (changed > 0 || !results) Done(done, 0x11, 0xC3, changed);
            }
            else Done(done, 0x11, 0, 0);
        }
        catch (Exception e)
        {
            // Every failure is reported with SQLite's message as error 50000, class 16. Clients
            // that branch on SQL Server error numbers, such as 2627 for a duplicate key or 1205
            // for a deadlock, never see those numbers.
            Error(Clean(e.Message));
            Done(done, 3, 0, 0);
            failed = true;
        }
        if (rpc)
        {
            w.Write((byte)0x79); w.Write(failed ? -6 : 0); // RETURNSTATUS
            Done(0xFE, failed ? 2 : 0, 0, 0);
        }
        else
        {
            o.Position = o.Length - 12; // the last DONE ends the batch: clear its MORE flag
            int st = o.ReadByte() | o.ReadByte() << 8;
            o.Position = o.Length - 12; w.Write((ushort)(st & ~1)); o.Position = o.Length;
        }
    }

    long TotalChanges()
    {
        using (var c = db.CreateCommand()) { c.CommandText = "SELECT total_changes()"; return Convert.ToInt64(c.ExecuteScalar()); }
    }

    static object ToSqlite(object v)
    {
        switch (v)
        {
            case DateTime d: return d.ToString(DateFormat, CultureInfo.InvariantCulture);
            case bool b: return b ? 1L : 0L;
            case float f: return (double)f;
            case byte u: return (long)u;
            case short s: return (long)s;
            case int i: return (long)i;
            default: return v;
        }
    }

    static readonly Regex dateText = new Regex(@"^\d{4}-\d\d-\d\d( \d\d:\d\d(:\d\d(\.\d{1,7})?)?)?$");

    static Kind KindOf(string decl)
    {
        string d = Regex.Replace(decl.ToLowerInvariant(), @"\(.*", "").Trim();
        switch (d)
        {
            case "int": case "integer": case "smallint": case "tinyint": case "mediumint": return Kind.Int;
            case "bigint": return Kind.Big;
            case "bit": case "boolean": return Kind.Bit;
            // decimal, numeric, money and smallmoney columns are sent as 8-byte float, so values
            // with more than about 15 significant digits lose precision. SQL Server sends them as
            // exact decimal or money values.
            case "float": case "real": case "double": case "double precision": case "decimal": case "numeric": case "money": case "smallmoney": return Kind.Flt;
            case "datetime": case "date": case "smalldatetime": case "datetime2": case "datetimeoffset": return Kind.Date;
            case "blob": case "varbinary": case "binary": case "image": return Kind.Bin;
            default: return Kind.Str;
        }
    }

    void WriteResult(SqliteDataReader rd, byte done)
    {
        int n = rd.FieldCount;
        var rows = new List<object[]>();
        while (rd.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
            {
                object v;
                try { v = rd.GetValue(i); }
                catch { try { v = rd.GetString(i); } catch { v = null; } } // e.g. a datetime column holding other text
                row[i] = v is DBNull ? null : v;
            }
            rows.Add(row);
        }
        var kinds = new Kind[n];
        var plp = new bool[n];
        int start = (int)o.Length;
        try { WriteColumns(rd, rows, n, kinds, plp); }
        catch { o.SetLength(start); throw; }
        Done(done, 0x11, 0xC1, rows.Count);
    }

    void WriteColumns(SqliteDataReader rd, List<object[]> rows, int n, Kind[] kinds, bool[] plp)
    {
        w.Write((byte)0x81); w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            string decl = rd.GetDataTypeName(i) ?? "";
            kinds[i] = decl.Trim().Length > 0 ? KindOf(decl) : Infer(rows, i);
            for (int j = 0; j < rows.Count; j++)
                rows[j][i] = ToKind(rows[j][i], kinds[i]);
            if (kinds[i] == Kind.Str || kinds[i] == Kind.Bin)
                plp[i] = rows.Exists(x => x[i] != null && (x[i] is string s ? s.Length > 4000 : ((byte[])x[i]).Length > 8000));
            w.Write(0); w.Write((ushort)1); // user type, flags: nullable
            switch (kinds[i])
            {
                case Kind.Int: w.Write((byte)0x26); w.Write((byte)4); break;
                case Kind.Big: w.Write((byte)0x26); w.Write((byte)8); break;
                case Kind.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case Kind.Flt: w.Write((byte)0x6D); w.Write((byte)8); break;
                case Kind.Date: w.Write((byte)0x6F); w.Write((byte)8); break;
                case Kind.Str: w.Write((byte)0xE7); w.Write((ushort)(plp[i] ? 0xFFFF : 8000)); w.Write(collation); break;
                case Kind.Bin: w.Write((byte)0xA5); w.Write((ushort)(plp[i] ? 0xFFFF : 8000)); break;
            }
            BVarChar(rd.GetName(i) ?? "");
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++) WriteValue(row[i], kinds[i], plp[i]);
        }
    }

    // Column without a declared type (an expression): decide from its values.
    static Kind Infer(List<object[]> rows, int i)
    {
        var vals = rows.ConvertAll(r => r[i]).FindAll(v => v != null);
        if (vals.Count == 0) return Kind.Str;
        object v0 = vals[0];
        if (v0 is long || v0 is int) return vals.TrueForAll(v => (v is long || v is int) && System.Convert.ToInt64(v) == (int)System.Convert.ToInt64(v)) ? Kind.Int : vals.TrueForAll(v => v is long || v is int) ? Kind.Big : Kind.Str;
        if (v0 is double || v0 is float || v0 is decimal) return vals.TrueForAll(v => v is double || v is float || v is decimal || v is long) ? Kind.Flt : Kind.Str;
        if (v0 is bool) return Kind.Bit;
        if (v0 is DateTime) return Kind.Date;
        if (v0 is byte[]) return vals.TrueForAll(v => v is byte[]) ? Kind.Bin : Kind.Str;
        return vals.TrueForAll(v => v is string s && dateText.IsMatch(s)) ? Kind.Date : Kind.Str;
    }

    static object ToKind(object v, Kind k)
    {
        if (v == null) return null;
        var inv = CultureInfo.InvariantCulture;
        try
        {
            switch (k)
            {
                case Kind.Int: return unchecked((int)System.Convert.ToInt64(v, inv));
                case Kind.Big: return System.Convert.ToInt64(v, inv);
                case Kind.Bit: return v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : System.Convert.ToBoolean(v, inv);
                case Kind.Flt: return System.Convert.ToDouble(v, inv);
                case Kind.Date: return v is DateTime ? v : DateTime.Parse(System.Convert.ToString(v, inv), inv);
                case Kind.Bin: return v as byte[] ?? Encoding.UTF8.GetBytes(System.Convert.ToString(v, inv));
                default:
                    return v is DateTime d ? d.ToString(DateFormat, inv) : v is byte[] b ? BitConverter.ToString(b).Replace("-", "")
                        : v is double x ? x.ToString("R", inv) : System.Convert.ToString(v, inv);
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { return null; }
    }

    void WriteValue(object v, Kind k, bool plp)
    {
        if (k == Kind.Str || k == Kind.Bin)
        {
            byte[] b = v == null ? null : k == Kind.Str ? Encoding.Unicode.GetBytes((string)v) : (byte[])v;
            if (plp)
            {
                if (b == null) { w.Write(ulong.MaxValue); return; }
                w.Write((long)b.Length);
                if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                w.Write(0);
            }
            else if (b == null) w.Write((ushort)0xFFFF);
            else { w.Write((ushort)b.Length); w.Write(b); }
            return;
        }
        if (v == null) { w.Write((byte)0); return; }
        switch (k)
        {
            case Kind.Int: w.Write((byte)4); w.Write((int)v); break;
            case Kind.Big: w.Write((byte)8); w.Write((long)v); break;
            case Kind.Bit: w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); break;
            case Kind.Flt: w.Write((byte)8); w.Write((double)v); break;
            case Kind.Date:
                var d = (DateTime)v;
                // Every date kind is sent as datetime, so values before 1753 are raised to
                // 1753-01-01 and times are rounded to 1/300 second. SQL Server sends date and
                // datetime2 columns in their own types, with their full range and precision.
                if (d < new DateTime(1753, 1, 1)) d = new DateTime(1753, 1, 1);
                long t300 = (long)Math.Round(d.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0));
                w.Write((byte)8); w.Write((int)(d.Date - epoch1900).TotalDays); w.Write((uint)Math.Min(t300, 300L * 86400 - 1));
                break;
        }
    }
}
