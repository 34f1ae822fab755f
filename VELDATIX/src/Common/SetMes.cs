/*
 * Writes cookies whose values GetMes.GetCookies can decode, and clears session values.
 */
using System;
using System.Text;
using System.Web;

namespace Common
{
    /// <summary>
    /// 写入Cookie，清除Session
    /// </summary>
    public static class SetMes
    {
        /// <summary>
        /// 写Cookie：值经URL编码（UTF-8）；expires为小时数，-1为删除该Cookie；
        /// 路径为"/"，登录页写的Cookie在Manage/下也能读到。domain调用处都传""，未使用
        /// </summary>
        public static void CreatCookies(string name, int expires, string value, string domain)
        {
            HttpCookie cookie = new HttpCookie(name, HttpUtility.UrlEncode(value, Encoding.UTF8));
            cookie.Path = "/";
            // Examples of expires: 2 gives a cookie lasting until now plus two hours. -1 dates the
            // cookie to yesterday, so the browser deletes it. 0 or any other negative value sets
            // no Expires, making a session cookie that is dropped when the browser closes.
            if (expires == -1)
            {
                cookie.Expires = DateTime.Now.AddDays(-1);
            }
            else if (expires > 0)
            {
                cookie.Expires = DateTime.Now.AddHours(expires);
            }
            // Set replaces a cookie of the same name already added to this response instead of
            // adding a second one.
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        /// <summary>
        /// 移除一个Session
        /// </summary>
        public static void RemoveSession(string name)
        {
            HttpContext.Current.Session.Remove(name);
        }

        /// <summary>
        /// 移除全部Session（退出登录）
        /// </summary>
        public static void RemoveAllSession()
        {
            // RemoveAll only empties the values; the session itself stays alive with the same id.
            HttpContext.Current.Session.RemoveAll();
        }
    }
}
