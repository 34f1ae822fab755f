/*
 * Provides a session-based login gate for pages and an integer check for request input.
 */
using System;
using System.Web;

namespace Common
{
    /// <summary>
    /// 登录状态和输入格式检查
    /// </summary>
    public static class CheckMes
    {
        /// <summary>
        /// 检查登录状态：Session中没有name时提示msg，整个窗口（页面在框架中）转到loginUrl，并结束本页
        /// </summary>
        public static void CheckState(string name, string loginUrl, string msg)
        {
            HttpContext context = HttpContext.Current;
            if (context.Session[name] == null)
            {
                context.Response.Write("<script type=\"text/javascript\">alert(\"" + HttpUtility.JavaScriptStringEncode(msg)
                    + "\");window.top.location.href=\"" + HttpUtility.JavaScriptStringEncode(loginUrl) + "\";</script>");
                // In ASP.NET, Response.End aborts the request thread, so code after CheckState
                // runs only when the session key is present.
                context.Response.End();
            }
        }

        /// <summary>
        /// 是否为整数（null或空串为false）
        /// </summary>
        public static bool IsInt(string s)
        {
            int i;
            // The parse uses the current culture and allows surrounding white space and a sign.
            // "12.0" or a value outside int range gives false.
            return int.TryParse(s, out i);
        }
    }
}
