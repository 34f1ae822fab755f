/*
 * Emits alert and redirect scripts. Most of them are registered as Page startup scripts, so the
 * page keeps running and the script runs once the form loads. ShowEnd instead writes the script
 * straight to the response and ends it. Messages, URLs and targets pass through
 * JavaScriptStringEncode before they are put inside double-quoted script strings.
 */
using System;
using System.Web;
using System.Web.UI;

namespace Common
{
    /// <summary>
    /// 向页面注册客户端提示脚本（ShowEnd之外不结束本页）
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// 弹出提示，停留在本页
        /// </summary>
        public static void Show(Page page, string msg, string key)
        {
            myScriptMes(page, "alert(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\");", key);
        }

        /// <summary>
        /// 弹出提示后转到url
        /// </summary>
        public static void Show(Page page, string msg, string url, string key)
        {
            myScriptMes(page, "alert(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\");location.href=\""
                + HttpUtility.JavaScriptStringEncode(url) + "\";", key);
        }

        /// <summary>
        /// 弹出提示后转到url，并结束本页：本页的事件处理不再执行（用于没有权限时）
        /// </summary>
        public static void ShowEnd(Page page, string msg, string url)
        {
            // The script is written ahead of the page's own markup, and because of Response.End
            // that markup is never produced.
            page.Response.Write("<script type=\"text/javascript\">alert(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\");location.href=\""
                + HttpUtility.JavaScriptStringEncode(url) + "\";</script>");
            page.Response.End();
        }

        /// <summary>
        /// 注册一段脚本
        /// </summary>
        public static void myScriptMes(Page page, string script, string key)
        {
            // For a given page type and key, only the first registration per request is kept, so
            // two messages need two different keys. Passing true makes ASP.NET add the script
            // tags.
            page.ClientScript.RegisterStartupScript(page.GetType(), key, script, true);
        }

        /// <summary>
        /// 让名为target的框架（或窗口）转到url；target为"top"或找不到该框架时转整个窗口
        /// </summary>
        public static void RefreshPage(Page page, string target, string url, string key)
        {
            string sTarget = HttpUtility.JavaScriptStringEncode(target);
            // For example, target "main" navigates window.top.frames["main"], falling back to
            // window.top when no frame has that name.
            myScriptMes(page, "var w = (\"" + sTarget + "\" == \"top\") ? window.top : (window.top.frames[\"" + sTarget + "\"] || window.top);"
                + "w.location.href=\"" + HttpUtility.JavaScriptStringEncode(url) + "\";", key);
        }
    }
}
