// The SQLite side of the SQL Server stand-in: runs T-SQL statements after translating the few forms the
// project uses, and carries out the procedures Teacher_Login and XP_Page as the script defines them.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

// What one statement gave: rows (Names set) or a row count.
sealed class Result
{
    public string[] Names;
    public char[] Kinds;
    public List<object[]> Rows = new List<object[]>();
    public int Count;
    public bool HasCount;
}

sealed class Database : IDisposable
{
    public static string FileName;
    const RegexOptions I = RegexOptions.IgnoreCase;
    readonly SqliteConnection cn;

    public Database()
    {
        cn = new SqliteConnection("Data Source=" + FileName);
        cn.Open();
        Run("PRAGMA busy_timeout=10000");
    }

    public void Dispose() => cn.Dispose();

    void Run(string sql)
    {
        using var cmd = cn.CreateCommand();
        cmd.CommandText = sql;
        cmd.ExecuteNonQuery();
    }

    // Builds the data file from the T-SQL script: batches split on GO; CREATE PROCEDURE batches are
    // skipped (Call below does what they do).
    public static void Create(string script)
    {
        string error = null;
        using (var db = new Database())
        {
            db.Run("PRAGMA journal_mode=WAL");
            foreach (string batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | I))
            {
                var sts = Split(batch);
                if (sts.Count > 0 && Regex.IsMatch(sts[0], @"^CREATE\s+PROC", I)) continue;
                db.Execute(batch, new List<Param>(), out error);
                if (error != null) break;
            }
        }
        if (error == null) return;
        SqliteConnection.ClearAllPools();
        foreach (string f in new[] { "", "-wal", "-shm" }) File.Delete(FileName + f);
        throw new Exception("script " + script + ": " + error);
    }

    // Runs each statement of a batch; stops at the first error, whose text goes to error.
    public List<Result> Execute(string sql, List<Param> ps, out string error)
    {
        var results = new List<Result>();
        error = null;
        try
        {
            foreach (string st in Split(sql))
            {
                // SET statements are dropped with no effect, whereas SQL Server applies them;
                // under SET NOCOUNT ON it would stop reporting the affected-row counts that Read
                // still fills in here.
                if (Regex.IsMatch(st, @"^SET\s", I)) continue; // SET IDENTITY_INSERT, SET NOCOUNT
                using var cmd = cn.CreateCommand();
                cmd.CommandText = Translate(st);
                foreach (Match m in Regex.Matches(cmd.CommandText, @"(?<!@)@\w+"))
                {
                    Param p = Find(ps, m.Value);
                    if (p != null && !cmd.Parameters.Contains(m.Value))
                        cmd.Parameters.AddWithValue(m.Value, p.Value is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff") : p.Value ?? DBNull.Value);
                }
                using var reader = cmd.ExecuteReader();
                results.Add(Read(reader, st));
            }
        }
        catch (Exception e) when (e is SqliteException || e is InvalidOperationException)
        {
            error = e.Message;
        }
        return results;
    }

    static Result Read(SqliteDataReader r, string st)
    {
        var res = new Result();
        if (r.FieldCount == 0)
        {
            res.Count = r.RecordsAffected;
            res.HasCount = Regex.IsMatch(st, @"^(INSERT|UPDATE|DELETE)\b", I);
            return res;
        }
        int n = r.FieldCount;
        res.Names = new string[n];
        var decl = new string[n];
        for (int i = 0; i < n; i++)
        {
            res.Names[i] = r.GetName(i);
            decl[i] = r.GetDataTypeName(i).ToUpperInvariant();
        }
        while (r.Read())
        {
            var row = new object[n];
            r.GetValues(row);
            res.Rows.Add(row);
        }
        res.Kinds = new char[n];
        for (int i = 0; i < n; i++)
        {
            res.Kinds[i] = Kind(decl[i], res.Rows.Select(row => row[i]));
            foreach (var row in res.Rows) row[i] = Convert(res.Kinds[i], row[i]);
        }
        return res;
    }

    // The TDS type of a column: from its declared type, or for computed values from the values
    // (int when all are integers in range, otherwise float).
    static char Kind(string decl, IEnumerable<object> values)
    {
        if (decl.Contains("CHAR") || decl.Contains("TEXT") || decl.Contains("CLOB")) return 's';
        if (decl.Contains("DATE")) return 'd';
        if (decl.Contains("FLOA") || decl.Contains("REAL") || decl.Contains("DOUB")) return 'f';
        if (values.All(v => v is DBNull || v is long l && l >= int.MinValue && l <= int.MaxValue)) return 'i';
        if (values.All(v => v is DBNull || v is long || v is double)) return 'f';
        return 's';
    }

    // A value as the kind's CLR type (int, double, DateTime, string), or DBNull.
    public static object Convert(char kind, object v)
    {
        if (v == null || v is DBNull) return DBNull.Value;
        var inv = CultureInfo.InvariantCulture;
        try
        {
            switch (kind)
            {
                case 'i': return System.Convert.ToInt32(v, inv);
                case 'f': return System.Convert.ToDouble(v, inv);
                // A date column holding text that does not parse reads back as NULL, whereas SQL
                // Server refuses such text when it is stored in a datetime column.
                case 'd': return v is DateTime ? v : DateTime.Parse(System.Convert.ToString(v, inv), inv);
                default: return System.Convert.ToString(v, inv);
            }
        }
        catch (FormatException) { return DBNull.Value; }
        catch (OverflowException) { return DBNull.Value; }
    }

    // Statements of a batch, split on ';' outside string literals, with comments left out.
    static List<string> Split(string sql)
    {
        var list = new List<string>();
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i], next = i + 1 < sql.Length ? sql[i + 1] : '\0';
            if (c == '\'')
            {
                int j = i + 1;
                while (j < sql.Length && !(sql[j] == '\'' && (j + 1 == sql.Length || sql[j + 1] != '\'')))
                    j += sql[j] == '\'' ? 2 : 1;
                j = Math.Min(j, sql.Length - 1);
                sb.Append(sql, i, j - i + 1);
                i = j;
            }
            else if (c == '-' && next == '-')
                while (i + 1 < sql.Length && sql[i + 1] != '\n') i++;
            else if (c == '/' && next == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? sql.Length : end + 1;
                sb.Append(' ');
            }
            else if (c == ';')
            {
                list.Add(sb.ToString().Trim());
                sb.Clear();
            }
            else sb.Append(c);
        }
        list.Add(sb.ToString().Trim());
        return list.FindAll(s => s.Length > 0);
    }

    // The T-SQL forms the project uses, outside string literals: @@IDENTITY, [names], and in CREATE
    // TABLE / ALTER TABLE: int IDENTITY(1,1) PRIMARY KEY, a trailing comma, ADD without COLUMN; text
    // columns compare case-insensitively, as SQL Server's default collation does.
    static string Translate(string st)
    {
        string[] parts = Regex.Split(st, "('(?:[^']|'')*')");
        bool ddl = Regex.IsMatch(st, @"^(CREATE|ALTER)\s+TABLE\b", I);
        for (int i = 0; i < parts.Length; i += 2)
        {
            // When no insert has happened on the connection, last_insert_rowid() gives 0, where
            // SQL Server's @@IDENTITY gives NULL.
            string p = Regex.Replace(parts[i], "@@IDENTITY", "last_insert_rowid()", I);
            p = Regex.Replace(p, @"\[([^\]]*)\]", "\"$1\"");
            if (ddl)
            {
                p = Regex.Replace(p, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s*PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", I);
                // SQLite's NOCASE folds only ASCII letters, and only varchar or nvarchar columns
                // with a numeric length get it. So non-ASCII letters, text columns and
                // nvarchar(max) compare case-sensitively here, unlike under SQL Server's default
                // case-insensitive collation.
                p = Regex.Replace(p, @"\b(n?varchar\s*\(\s*\d+\s*\))", "$1 COLLATE NOCASE", I);
                p = Regex.Replace(p, @"^(\s*ALTER\s+TABLE\s+\S+\s+ADD\s+)(?!COLUMN\b)", "$1COLUMN ", I);
                if (i == parts.Length - 1) p = Regex.Replace(p, @",\s*\)\s*$", ")");
            }
            parts[i] = p;
        }
        return string.Concat(parts);
    }

    // The script's stored procedures.
    public List<Result> Call(string proc, List<Param> ps, out string error)
    {
        error = null;
        if (proc.Equals("Teacher_Login", StringComparison.OrdinalIgnoreCase))
        {
            var found = Execute("select TeacherName, TeacherGroupID from Teacher where UID=@UserId and PWD=@UserPwd", ps, out error);
            if (error != null) return new List<Result>();
            bool ok = found[0].Rows.Count > 0;
            if (ok)
            {
                Execute("update Teacher set LastLoginTime=@LastLoginTime, LastLoginIP=@LastLoginIP where UID=@UserId", ps, out error);
                if (error != null) return new List<Result>();
            }
            Set(ps, "@isLogin", ok ? 1 : 0);
            Set(ps, "@Message", ok ? "登录成功" : "用户名或密码错误");
            Set(ps, "@TeacherName", ok && found[0].Rows[0][0] is string name ? name : "");
            Set(ps, "@TeacherGroupID", ok && found[0].Rows[0][1] is int g ? g : 0);
            return new List<Result>();
        }
        if (proc.Equals("XP_Page", StringComparison.OrdinalIgnoreCase))
        {
            string where = Get(ps, "@strwhere") as string ?? "";
            int size = System.Convert.ToInt32(Get(ps, "@pagesize"));
            int index = Math.Max(1, System.Convert.ToInt32(Get(ps, "@pageindex")));
            string sql = "SELECT * FROM " + Get(ps, "@tablename") + (where.Trim() == "" ? "" : " WHERE " + where)
                + " ORDER BY " + Get(ps, "@orderby") + ", " + Get(ps, "@primarkey")
                + " LIMIT " + size + " OFFSET " + (index - 1) * size;
            return Execute(sql, new List<Param>(), out error);
        }
        error = "Could not find stored procedure '" + proc + "'.";
        return new List<Result>();
    }

    static Param Find(List<Param> ps, string name) =>
        ps.Find(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

    static object Get(List<Param> ps, string name) => Find(ps, name)?.Value;

    static void Set(List<Param> ps, string name, object value)
    {
        Param p = Find(ps, name);
        if (p != null) p.Value = value;
    }
}
