// Stand-in for SQL Server Express (instance SQLEXPRESS), used because no SQL Server can be had here: start-up, SQL Server Browser, database files, BACKUP/RESTORE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn;

static class Program
{
    public static int Port = 14330;
    public static string DataDir = "data";
    static string schemaFile;
    static readonly object fileLock = new object();

    static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i += 2)
            switch (i + 1 < args.Length ? args[i] : "")
            {
                case "--port": Port = int.Parse(args[i + 1]); break;
                case "--data": DataDir = args[i + 1]; break;
                case "--schema": schemaFile = Path.GetFullPath(args[i + 1]); break;
                default: Console.Error.WriteLine("usage: SqlServer.exe [--port 14330] [--data DIR] [--schema FILE]"); return 2;
            }
        DataDir = Path.GetFullPath(DataDir);
        Directory.CreateDirectory(DataDir);
        var where = new List<string>();
        foreach (var ip in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
        {
            try
            {
                var l = new TcpListener(ip, Port);
                l.Start();
                new Thread(() => Accept(l)) { IsBackground = true }.Start();
                where.Add(ip + ":" + Port + "/tcp");
            }
            catch (Exception e) when (!Equals(ip, IPAddress.Loopback)) { Console.Error.WriteLine("no " + ip + ": " + e.Message); }
            try
            {
                var u = new UdpClient(ip.AddressFamily); // Mono's UdpClient(endpoint) would share the port with other processes
                u.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                u.Client.Bind(new IPEndPoint(ip, 1434));
                new Thread(() => Browser(u)) { IsBackground = true }.Start();
                where.Add(ip + ":1434/udp");
            }
            catch (Exception e) { Console.Error.WriteLine("browser not on " + ip + ":1434/udp: " + e.Message); }
        }
        Console.WriteLine("SQL Server stand-in (SQLEXPRESS) listening on " + string.Join(", ", where) + "; data " + DataDir);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    static void Accept(TcpListener l)
    {
        while (true)
            try
            {
                var c = l.AcceptTcpClient();
                c.NoDelay = true;
                new Thread(() => { try { new Session(c).Run(); } catch (Exception e) { Console.Error.WriteLine(e.Message); } }) { IsBackground = true }.Start();
            }
            catch (Exception e) { Console.Error.WriteLine("accept: " + e.Message); Thread.Sleep(100); }
    }

    // SQL Server Resolution Protocol: CLNT_UCAST_INST (4) for our instance.
    static void Browser(UdpClient u)
    {
        while (true)
        {
            try
            {
                IPEndPoint from = null;
                byte[] req = u.Receive(ref from);
                if (req.Length == 0) continue;
                string inst = Encoding.ASCII.GetString(req, 1, req.Length - 1).TrimEnd('\0');
                // Only a CLNT_UCAST_INST request naming SQLEXPRESS gets a reply, and every other
                // request is dropped. SQL Server Browser also answers the enumeration requests (2
                // and 3) by listing every instance, so instance lists in client tools stay empty
                // here.
                if (req[0] != 4 || !inst.Equals("SQLEXPRESS", StringComparison.OrdinalIgnoreCase)) continue;
                byte[] text = Encoding.ASCII.GetBytes("ServerName;" + Environment.MachineName + ";InstanceName;SQLEXPRESS;IsClustered;No;Version;10.0.1600.22;tcp;" + Port + ";;");
                var resp = new byte[3 + text.Length];
                resp[0] = 5; resp[1] = (byte)text.Length; resp[2] = (byte)(text.Length >> 8);
                text.CopyTo(resp, 3);
                u.Send(resp, resp.Length, from);
            }
            catch (Exception e) { Console.Error.WriteLine("browser: " + e.Message); }
        }
    }

    // ---- database files ----

    public static bool IsSystemDb(string name) =>
        name == "" || Regex.IsMatch(name, "^(master|tempdb|model|msdb)$", RegexOptions.IgnoreCase);

    public static string DbPath(string name)
    {
        if (!Regex.IsMatch(name, @"^[\w\- ]+$")) throw new Exception("Invalid database name '" + name + "'.");
        return Path.Combine(DataDir, name.ToLowerInvariant() + ".db");
    }

    public static SqliteConnection OpenFile(string path)
    {
        var c = new SqliteConnection("Data Source=" + path + ";Default Timeout=15");
        c.Open();
        Exec(c, "PRAGMA busy_timeout=15000; PRAGMA foreign_keys=ON;");
        return c;
    }

    // Connection for a client session: in-memory for the system databases, else the file, created from the schema when new.
    public static SqliteConnection OpenDatabase(string name)
    {
        // Each session gets a fresh, empty in-memory SQLite database for the system databases, so
        // nothing created in master or tempdb is seen by another session or outlives it. The
        // system catalog that SQL Server keeps there does not exist here.
        if (IsSystemDb(name))
        {
            var m = new SqliteConnection("Data Source=:memory:");
            m.Open();
            return m;
        }
        string path = DbPath(name);
        lock (fileLock)
        {
            // A database that does not exist is created at first login, built from the schema file
            // when one is given. SQL Server instead refuses such a login with error 4060.
            bool isNew = !File.Exists(path);
            var c = OpenFile(path);
            if (!isNew || schemaFile == null) return c;
            int n = 0;
            try
            {
                Exec(c, "BEGIN");
                foreach (string batch in Regex.Split(File.ReadAllText(schemaFile), @"^[ \t]*GO[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    n++;
                    if (batch.Trim().Length > 0) Exec(c, batch);
                }
                Exec(c, "COMMIT");
                Console.Error.WriteLine("created database " + name + " (" + path + ") from " + schemaFile);
                return c;
            }
            catch (Exception e)
            {
                c.Dispose();
                foreach (string f in new[] { path, path + "-wal", path + "-shm" }) File.Delete(f);
                string msg = "Schema batch " + n + " of " + schemaFile + " failed: " + Session.Clean(e.Message);
                Console.Error.WriteLine(msg);
                throw new Exception(msg);
            }
        }
    }

    public static void Exec(SqliteConnection c, string sql, params object[] args)
    {
        using (var cmd = c.CreateCommand()) { cmd.CommandText = sql; Bind(cmd, args); cmd.ExecuteNonQuery(); }
    }

    static List<string> Column0(SqliteConnection c, string sql, params object[] args)
    {
        var l = new List<string>();
        using (var cmd = c.CreateCommand())
        {
            cmd.CommandText = sql;
            Bind(cmd, args);
            using (var r = cmd.ExecuteReader()) while (r.Read()) l.Add(Convert.ToString(r.GetValue(0)));
        }
        return l;
    }

    static void Bind(SqliteCommand cmd, object[] args)
    {
        for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, args[i]));
    }

    static string Id(string s) => "\"" + s.Replace("\"", "\"\"") + "\"";

    // ---- BACKUP DATABASE [x] TO DISK = @f / RESTORE DATABASE [x] FROM DISK = @f ----

    static readonly Regex backupRe = new Regex(
        @"(?:^|[;\s])(BACKUP|RESTORE)\s+DATABASE\s+\[([^\]]+)\]\s+(?:TO|FROM)\s+DISK\s*=\s*@(\w+)",
        RegexOptions.IgnoreCase | RegexOptions.Singleline);

    // Returns false if the statement is neither; else does it (throwing on failure).
    public static bool BackupRestore(string sql, Dictionary<string, object> pars)
    {
        var m = backupRe.Match(sql);
        if (!m.Success) return false;
        string db = m.Groups[2].Value;
        string file = pars != null && pars.TryGetValue(m.Groups[3].Value.ToLowerInvariant(), out object v) ? Convert.ToString(v) : null;
        if (string.IsNullOrEmpty(file)) throw new Exception("No backup file given.");
        // Here master, tempdb, model, msdb and the empty name are all refused. SQL Server can back
        // up master, model and msdb, and refuses only tempdb.
        if (IsSystemDb(db)) throw new Exception("BACKUP/RESTORE of system database '" + db + "' is not supported by this stand-in.");
        file = Path.GetFullPath(file.Replace('\\', '/'));
        string path = DbPath(db);
        lock (fileLock)
        {
            if (m.Groups[1].Value.ToUpperInvariant() == "BACKUP")
            {
                if (!File.Exists(path)) throw new Exception("Database '" + db + "' does not exist. BACKUP DATABASE is terminating abnormally.");
                // An existing backup file is replaced, and the result is a SQLite file rather than
                // a SQL Server backup set. With its default NOINIT, SQL Server's BACKUP appends a
                // new backup set to the file instead.
                if (File.Exists(file)) File.Delete(file);
                using (var c = OpenFile(path)) Exec(c, "VACUUM INTO @p0", file);
            }
            else
            {
                if (!File.Exists(file)) throw new Exception("Cannot open backup device '" + file + "'. Operating system error 2(The system cannot find the file specified.). RESTORE DATABASE is terminating abnormally.");
                if (!File.Exists(path)) { File.Copy(file, path); return true; }
                // Restoring onto an existing database keeps that database's schema. Every table is
                // emptied and refilled only from same-named tables and columns in the backup, and
                // tables missing from the backup stay empty. SQL Server's RESTORE replaces the
                // whole database, schema included.
                using (var c = OpenFile(path))
                {
                    Exec(c, "ATTACH DATABASE @p0 AS bak", file);
                    try
                    {
                        const string tables = ".sqlite_master WHERE type='table' AND (name NOT LIKE 'sqlite%' OR name='sqlite_sequence')";
                        var src = Column0(c, "SELECT name FROM bak" + tables);
                        Exec(c, "BEGIN IMMEDIATE; PRAGMA defer_foreign_keys=ON;");
                        try
                        {
                            foreach (string t in Column0(c, "SELECT name FROM main" + tables))
                            {
                                Exec(c, "DELETE FROM main." + Id(t));
                                if (!src.Contains(t)) continue;
                                var have = Column0(c, "SELECT name FROM pragma_table_info(@p0, 'bak')", t);
                                var cols = Column0(c, "SELECT name FROM pragma_table_info(@p0, 'main')", t).FindAll(have.Contains).ConvertAll(Id);
                                if (cols.Count == 0) continue;
                                string list = string.Join(",", cols);
                                Exec(c, "INSERT INTO main." + Id(t) + " (" + list + ") SELECT " + list + " FROM bak." + Id(t));
                            }
                            Exec(c, "COMMIT");
                        }
                        catch { Exec(c, "ROLLBACK"); throw; }
                    }
                    finally { Exec(c, "DETACH DATABASE bak"); }
                }
            }
        }
        return true;
    }
}
