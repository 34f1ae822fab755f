/*
 * Provides read helpers over the current HttpContext. A missing query value gives "", while a
 * missing cookie or session value gives null.
 */
using System;
using System.Text;
using System.Web;

namespace Common
{
    /// <summary>
    /// 读取请求参数、Cookie和Session
    /// </summary>
    public static class GetMes
    {
        /// <summary>
        /// 取QueryString中的值，没有时返回""
        /// </summary>
        public static string GetRequestQuery(HttpRequest request, string key)
        {
            // A key present with an empty value also gives "", so missing and empty cannot be told
            // apart. A key repeated in the query gives its values joined with commas.
            return request.QueryString[key] ?? "";
        }

        /// <summary>
        /// 取Cookie值（URL解码），没有时返回null
        /// </summary>
        public static string GetCookies(string name)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[name];
            if (cookie == null)
            {
                return null;
            }
            // The UTF-8 URL decoding matches the encoding in SetMes.CreatCookies, so non-ASCII
            // text round-trips. A literal "+" in a cookie decodes to a space.
            return HttpUtility.UrlDecode(cookie.Value, Encoding.UTF8);
        }

        /// <summary>
        /// 取Session值，没有时返回null
        /// </summary>
        public static string GetSession(string name)
        {
            object value = HttpContext.Current.Session[name];
            // Session objects that are not strings are returned through ToString; for example, an
            // int 5 gives "5".
            return value == null ? null : value.ToString();
        }
    }
}
