// A stand-in for Microsoft SQL Server, for development and tests only (no SQL Server can run here).
// It speaks TDS 7.4 without TLS on 127.0.0.1, as Mono's System.Data.SqlClient talks to it, and keeps
// the data in a SQLite file, which it creates on first start from the project's T-SQL script.
// It answers PRELOGIN, LOGIN7, SQL batches and RPCs (sp_executesql, and the procedures Teacher_Login
// and XP_Page, which it carries out in its own code: Database.cs), one thread per connection.
// Only what the project needs is done; it is no general SQL Server.
//
// Usage: dotnet SqlServer.dll <port> <sqlite-data-file> <script.sql>
using System.Net;
using System.Net.Sockets;
using System.Text;

static class Program
{
    // Chinese_PRC_CI_AS: LCID 0x0804, case/kana/width insensitive, sort id 0 (code page 936).
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    public static Encoding Gbk;

    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.Error.WriteLine("usage: SqlServer <port> <sqlite-data-file> <script.sql>");
            return 2;
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        Gbk = Encoding.GetEncoding(936);
        Database.FileName = args[1];
        if (!File.Exists(args[1]))
            Database.Create(args[2]);
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0] + ", data in " + args[1]);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => Serve(client)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient client)
    {
        try
        {
            using (client)
            using (var db = new Database())
            {
                client.NoDelay = true;
                Stream s = client.GetStream();
                byte[] msg;
                while ((msg = ReadMessage(s, out byte type)) != null)
                {
                    var o = new Tds();
                    if (type == 0x12) o.PreLogin();
                    else if (type == 0x10) o.Login();
                    else if (type == 0x01) Batch(db, o, msg);
                    else if (type == 0x03) Rpc(db, o, msg);
                    else o.Done(0xFD, (ushort)(type == 0x06 ? 0x20 : 0), 0, 0); // attention and others
                    o.Send(s);
                }
            }
        }
        catch (Exception e) when (e is not IOException)
        {
            Console.Error.WriteLine("connection dropped: " + e);
        }
        catch (IOException) { }
    }

    // One request: the packets of a message up to the one with the end-of-message status bit.
    static byte[] ReadMessage(Stream s, out byte type)
    {
        var body = new MemoryStream();
        var head = new byte[8];
        type = 0;
        while (true)
        {
            if (!Fill(s, head)) return null;
            type = head[0];
            var part = new byte[(head[2] << 8 | head[3]) - 8];
            if (!Fill(s, part)) return null;
            body.Write(part);
            if ((head[1] & 0x01) != 0) return body.ToArray();
        }
    }

    static bool Fill(Stream s, byte[] b)
    {
        for (int n = 0, k; n < b.Length; n += k)
            if ((k = s.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    static void Batch(Database db, Tds o, byte[] msg)
    {
        int start = BitConverter.ToInt32(msg, 0); // ALL_HEADERS total length
        string sql = Encoding.Unicode.GetString(msg, start, msg.Length - start);
        var results = db.Execute(sql, new List<Param>(), out string error);
        o.Results(results, 0xFD);
        if (error != null) o.Error(error, 0xFD);
        o.EndBatch();
    }

    static void Rpc(Database db, Tds o, byte[] msg)
    {
        var r = new In { B = msg, P = BitConverter.ToInt32(msg, 0) };
        int nameLen = r.U16();
        // Of the numeric procedure ids only 10 is taken, as sp_executesql; any other id becomes
        // the name "?", whereas SQL Server also runs its other built-in procedures when they are
        // called by id.
        string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Str(nameLen);
        r.U16(); // option flags
        var ps = new List<Param>();
        while (r.P < msg.Length && msg[r.P] != 0xFF && msg[r.P] != 0x80)
            ps.Add(r.Param());

        List<Result> results;
        string error;
        if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            results = db.Execute((string)ps[0].Value, ps.Skip(ps.Count > 1 ? 2 : 1).ToList(), out error);
        else
            results = db.Call(proc.Split('.').Last().Trim('[', ']'), ps, out error);

        o.Results(results, 0xFF);
        if (error != null)
        {
            o.Error(error, 0xFF);
            o.Done(0xFE, 0x02, 0, 0);
            return;
        }
        o.ReturnStatus();
        for (int i = 0; i < ps.Count; i++)
            if (ps[i].Output) o.ReturnValue(i, ps[i]);
        o.Done(0xFE, 0, 0, 0);
    }
}

// A parameter of an RPC. Kind: 'i' int, 'f' float, 'd' datetime, 's' text.
sealed class Param
{
    public string Name;
    public char Kind;
    public object Value;
    public bool Output;
}

// Reads a request message.
sealed class In
{
    public byte[] B;
    public int P;
    public byte U8() => B[P++];
    public ushort U16() { P += 2; return BitConverter.ToUInt16(B, P - 2); }
    public byte[] Bytes(int n) { P += n; return B[(P - n)..P]; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    public Param Param()
    {
        var p = new Param { Name = Str(U8()) };
        p.Output = (U8() & 0x01) != 0;
        byte t = U8();
        if (t == 0x26 || t == 0x68 || t == 0x6D || t == 0x6F) // INTN, BITN, FLTN, DATETIMN
        {
            U8();
            byte[] b = Bytes(U8());
            p.Kind = t == 0x6D ? 'f' : t == 0x6F ? 'd' : 'i';
            if (b.Length == 0) return p;
            if (t == 0x6D)
                p.Value = b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            else if (t == 0x6F && b.Length == 8)
                p.Value = new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0))
                    .AddTicks(BitConverter.ToUInt32(b, 4) * 100000L / 3);
            else if (t == 0x6F)
                p.Value = new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2));
            else
                p.Value = b.Length == 1 ? b[0] : b.Length == 2 ? BitConverter.ToInt16(b) : b.Length == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
            return p;
        }
        if (t == 0xA7 || t == 0xAF || t == 0xE7 || t == 0xEF) // (N)VARCHAR, (N)CHAR
        {
            int max = U16();
            Bytes(5); // collation
            p.Kind = 's';
            byte[] b;
            if (max == 0xFFFF) // PLP: total length, then chunks up to a zero-length one
            {
                P += 8;
                if (BitConverter.ToUInt64(B, P - 8) == ulong.MaxValue) return p;
                var ms = new MemoryStream();
                for (int n; (n = BitConverter.ToInt32(Bytes(4))) != 0;) ms.Write(Bytes(n));
                b = ms.ToArray();
            }
            else
            {
                int n = U16();
                if (n == 0xFFFF) return p;
                b = Bytes(n);
            }
            p.Value = (t >= 0xE7 ? Encoding.Unicode : Program.Gbk).GetString(b);
            return p;
        }
        // Any other parameter type, such as decimal or varbinary, ends the connection with this
        // exception, where SQL Server would accept it.
        throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
    }
}

// Builds a reply (a tabular result message, packet type 4).
sealed class Tds
{
    readonly MemoryStream ms = new MemoryStream();
    readonly BinaryWriter w;
    int lastDone = -1;

    public Tds() { w = new BinaryWriter(ms); }

    void BStr(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

    // A token with a 2-byte length before its body.
    void Token(byte token, Action body)
    {
        w.Write(token);
        long at = ms.Position;
        w.Write((ushort)0);
        body();
        long end = ms.Position;
        ms.Position = at;
        w.Write((ushort)(end - at - 2));
        ms.Position = end;
    }

    public void PreLogin()
    {
        // VERSION (6 bytes), ENCRYPTION = 2 (not supported), INSTOPT, THREADID (empty), MARS = 0.
        byte[] opts = { 0, 1, 2, 3, 4 };
        byte[] lens = { 6, 1, 1, 0, 1 };
        int data = opts.Length * 5 + 1;
        for (int i = 0; i < opts.Length; i++)
        {
            w.Write(opts[i]);
            w.Write((byte)(data >> 8)); w.Write((byte)data);
            w.Write((byte)0); w.Write(lens[i]);
            data += lens[i];
        }
        w.Write((byte)0xFF);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 });
        w.Write(new byte[] { 2, 0, 0 });
    }

    public void Login()
    {
        // Login sends only a collation change, a LOGINACK and a DONE, and accepts any user and
        // password; SQL Server also reports database, language and packet-size changes and checks
        // the credentials.
        Token(0xE3, () => { w.Write((byte)7); w.Write((byte)5); w.Write(Program.Collation); w.Write((byte)0); });
        Token(0xAD, () =>
        {
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0, 0, 4 });
            BStr("SQL Server stand-in");
            w.Write(new byte[] { 15, 0, 0, 0 });
        });
        Done(0xFD, 0, 0, 0);
    }

    // DONE (0xFD), DONEINPROC (0xFF) or DONEPROC (0xFE).
    public void Done(byte token, ushort status, ushort cmd, long count)
    {
        w.Write(token);
        lastDone = (int)ms.Position;
        w.Write(status); w.Write(cmd); w.Write(count);
    }

    // The last DONE of a batch carries no "more" bit.
    public void EndBatch()
    {
        if (lastDone < 0) { Done(0xFD, 0, 0, 0); return; }
        ms.GetBuffer()[lastDone] &= 0xFE;
    }

    public void Results(List<Result> results, byte done)
    {
        foreach (var r in results)
        {
            if (r.Names == null)
            {
                Done(done, (ushort)(0x01 | (r.HasCount ? 0x10 : 0)), 0, r.Count);
                continue;
            }
            w.Write((byte)0x81);
            w.Write((ushort)r.Names.Length);
            for (int i = 0; i < r.Names.Length; i++)
            {
                w.Write(0u);         // user type
                w.Write((ushort)1);  // nullable
                TypeInfo(r.Kinds[i]);
                BStr(r.Names[i]);
            }
            foreach (var row in r.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) Value(r.Kinds[i], row[i]);
            }
            Done(done, 0x11, 0xC1, r.Rows.Count);
        }
    }

    public void Error(string message, byte done)
    {
        Token(0xAA, () =>
        {
            w.Write(50000);
            w.Write((byte)1);   // state
            w.Write((byte)16);  // class
            w.Write((ushort)message.Length); w.Write(Encoding.Unicode.GetBytes(message));
            BStr("127.0.0.1");
            BStr("");
            w.Write(1);         // line
        });
        Done(done, 0x03, 0, 0);
    }

    /// <summary>
    /// The return status is always 0, unlike SQL Server, which sends the value the procedure
    /// returned.
    /// </summary>
    public void ReturnStatus() { w.Write((byte)0x79); w.Write(0); }

    public void ReturnValue(int ordinal, Param p)
    {
        w.Write((byte)0xAC);
        w.Write((ushort)ordinal);
        BStr(p.Name);
        w.Write((byte)1); // output parameter
        w.Write(0u);
        w.Write((ushort)1);
        TypeInfo(p.Kind);
        Value(p.Kind, Database.Convert(p.Kind, p.Value));
    }

    void TypeInfo(char kind)
    {
        switch (kind)
        {
            // Integers always travel as a 4-byte int, whatever the column type; SQL Server sends
            // bigint, smallint, tinyint and bit with their own types.
            case 'i': w.Write((byte)0x26); w.Write((byte)4); break;
            case 'f': w.Write((byte)0x6D); w.Write((byte)8); break;
            case 'd': w.Write((byte)0x6F); w.Write((byte)8); break;
            default: w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Program.Collation); break;
        }
    }

    // v is DBNull or of the kind's type (see Database.Convert).
    void Value(char kind, object v)
    {
        bool isNull = v is DBNull;
        switch (kind)
        {
            case 'i': w.Write((byte)(isNull ? 0 : 4)); if (!isNull) w.Write((int)v); break;
            case 'f': w.Write((byte)(isNull ? 0 : 8)); if (!isNull) w.Write((double)v); break;
            case 'd':
                w.Write((byte)(isNull ? 0 : 8));
                if (isNull) break;
                var d = (DateTime)v;
                w.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                w.Write((uint)Math.Min(d.TimeOfDay.Ticks * 3 / 100000, 300 * 86400 - 1));
                break;
            default:
                if (isNull) { w.Write((ushort)0xFFFF); break; }
                var s = (string)v;
                // Text is declared as nvarchar(4000) and longer strings are cut to 4000
                // characters; SQL Server would send an nvarchar(max) value whole.
                byte[] b = Encoding.Unicode.GetBytes(s.Length > 4000 ? s.Substring(0, 4000) : s);
                w.Write((ushort)b.Length); w.Write(b);
                break;
        }
    }

    // Packets of at most 4096 bytes; the last one has the end-of-message bit.
    public void Send(Stream s)
    {
        byte[] all = ms.ToArray();
        int at = 0;
        byte id = 1;
        do
        {
            // Packets stay at 4096 bytes whatever packet size the client asked for at login.
            int n = Math.Min(4088, all.Length - at);
            bool last = at + n == all.Length;
            s.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0x34, id++, 0 });
            s.Write(all, at, n);
            at += n;
        } while (at < all.Length);
        s.Flush();
    }
}
