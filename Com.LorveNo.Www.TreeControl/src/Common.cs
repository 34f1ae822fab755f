/*
 * Static helpers for the tree control: one fetches the BackGround object kept in a page's Items
 * dictionary for the current request, and the other checks that a string is a #RRGGBB colour.
 */
using System;
using System.Linq;
using System.Web;

namespace Com.LorveNo.Www.TreeControl
{
    class Common
    {
        /// <summary>
        /// 从当前页面的Items字典中取出以BackGround类型为键存放的对象,
        /// 作为存放MsgBox中值的位置(仅在页面生命周期存在)
        /// </summary>
        /// <param name="page">当前用来标识同一个Session下的防止客户只取到同一个资源的Page实例对象</param>
        /// <returns>存放的BackGround对象,不存在时为null</returns>
        internal static BackGround GetBackGround(System.Web.UI.Page page)
        {
            // A null page throws a plain Exception instead of returning null.
            if (page == null)
            {
                throw new Exception("请验证页面");
            }

            // The lookup is keyed by the Type object itself, and `as` gives null when the entry is
            // missing or holds another type.
            return page.Items[typeof(BackGround)] as BackGround;
        }

        /// <summary>
        /// 用来检查用户传进来的颜色字符串的合法性
        /// </summary>
        /// <param name="sColor">形如#RRGGBB的颜色字符串</param>
        /// <returns>合法时为true</returns>
        internal static bool CheckColorStr(string sColor)
        {
            string sAllowedString = "0123456789ABCDEFabcdef";

            // A null sColor throws here, and the short "#FFF" form fails this length check.
            if (sColor.Length != 7)
                return false;

            if (sColor[0].ToString() != "#")
                return false;

            // For example, "#1a2B3c" passes, while "#12G456" fails at index 3.
            for(int i=1; i< 7; i++)
            {
                if(!sAllowedString.Contains(sColor[i].ToString()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
