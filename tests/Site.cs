using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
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

        /// <summary>Posts the current page back with its hidden fields, the given fields and the event target.</summary>
        public string PostBack(Dictionary<string, string> fields, string eventTarget = "", string eventArgument = "")
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                string name = Attr(m.Value, "name");
                if (name != null) form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? "");
            }
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = eventArgument;
            foreach (var f in fields) form[f.Key] = f.Value;
            var response = client.PostAsync(page, new FormUrlEncodedContent(form)).Result;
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

        static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
