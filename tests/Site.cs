using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Tests
{
    /// <summary>
    /// A browser for the tests: the site started by test.sh (VELDATIX_URL), cookies kept, postbacks
    /// sent with the page's hidden fields.
    /// </summary>
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("VELDATIX_URL") ?? "http://127.0.0.1:8081/";
        public readonly CookieContainer Cookies = new CookieContainer();
        readonly HttpClient client;
        public string Html = "";
        string page = "";

        public Site()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(Url), Timeout = TimeSpan.FromMinutes(3) };
        }

        public string Get(string path)
        {
            page = path;
            return Html = client.GetStringAsync(path).Result;
        }

        /// <summary>Posts the current page back with its hidden fields, the given fields (a name may repeat, as a
        /// multi-select list sends it) and the event target.</summary>
        public string PostBack(IEnumerable<KeyValuePair<string, string>> fields, string eventTarget = "", string eventArgument = "")
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name");
                if (name != null) form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = eventArgument;
            var posted = form.Where(h => !fields.Any(f => f.Key == h.Key)).Concat(fields);
            var response = client.PostAsync(page, new FormUrlEncodedContent(posted)).Result;
            page = response.RequestMessage.RequestUri.PathAndQuery;
            return Html = response.Content.ReadAsStringAsync().Result;
        }

        public string Login(string uid, string pwd)
        {
            Get("UserLogin.aspx");
            return PostBack(new Dictionary<string, string> { { "TxtUserName", uid }, { "TxtUserPwd", pwd }, { "ImageButton1.x", "1" }, { "ImageButton1.y", "1" } });
        }

        public string Cookie(string name)
        {
            Cookie c = Cookies.GetCookies(new Uri(Url))[name];
            return c == null ? null : WebUtility.UrlDecode(c.Value);
        }

        /// <summary>An administrator logged in.</summary>
        public static Site Admin()
        {
            var site = new Site();
            site.Login("admin", "admin");
            return site;
        }

        /// <summary>A fresh suffix for test data, so the tests run in any order on one database.</summary>
        public static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>As Common.EncryptString.EncryptMD5 stores passwords: upper-case hex MD5 of the UTF-8 bytes.</summary>
        public static string Md5(string s) =>
            string.Concat(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("X2")));

        /// <summary>The first column of the first row of a query on the test database; @p0, @p1 … are args.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            using (var con = new SqlConnection(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString))
            using (var cmd = new SqlCommand(sql, con))
            {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
                con.Open();
                return cmd.ExecuteScalar();
            }
        }

        public static int Count(string sql, params object[] args) => Convert.ToInt32(Scalar(sql, args));

        public static Dictionary<string, string> Fields(params string[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
            return d;
        }

        /// <summary>The postback target of the command link labelled label in the table row that contains rowText.</summary>
        public static string Target(string html, string rowText, string label = "删除")
        {
            string row = Regex.Matches(html, "<tr>.*?</tr>", RegexOptions.Singleline).Cast<Match>().Select(m => m.Value).First(r => r.Contains(rowText));
            return Regex.Match(row, "__doPostBack\\(&#39;([^&]*)&#39;,&#39;&#39;\\)\"[^>]*>" + label + "<").Groups[1].Value;
        }

        static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
