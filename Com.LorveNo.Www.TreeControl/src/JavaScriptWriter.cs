/*
 * Builds client script one line at a time in a StringBuilder, appending each line as given.
 * ToString returns the text, wrapped in a script element when the constructor asked for script
 * tags.
 */
using System;
using System.Text;

namespace Com.LorveNo.Www.TreeControl
{
    /// <summary>
    /// 逐行拼接客户端脚本
    /// </summary>
    public class JavaScriptWriter
    {
        //脚本内容
        private StringBuilder sbScript = new StringBuilder();
        //是否加上script标签
        private bool bAddScriptTags;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="addScriptTags">输出时是否用script标签包住</param>
        public JavaScriptWriter(bool addScriptTags)
        {
            bAddScriptTags = addScriptTags;
        }

        /// <summary>
        /// 加入一行脚本
        /// </summary>
        /// <param name="sLine">脚本</param>
        public void AddLine(string sLine)
        {
            sbScript.AppendLine(sLine);
        }

        /// <summary>
        /// 输出脚本
        /// </summary>
        /// <returns>脚本文本</returns>
        public override string ToString()
        {
            if (bAddScriptTags)
            {
                // AppendLine ends every line with a newline, so the closing tag starts on its own
                // line. ToString does not clear the buffer, so it can be called again and lines
                // added afterwards.
                return "<script type=\"text/javascript\">\r\n" + sbScript.ToString() + "</script>\r\n";
            }
            return sbScript.ToString();
        }
    }
}
