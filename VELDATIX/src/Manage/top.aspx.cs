/*
 * Builds a version notice and handles logout. Page_Load reads the stored version row, fetches the
 * configured VersionURL, and starts CheckURL on its own thread. CheckURL asks the same URL again,
 * adding this server's name, and writes the answer into the version store through the shared
 * VersionBLL. The notice shown therefore comes from the row stored before the current check, and
 * an update appears on a later load.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Threading;
using Wuqi.Webdiyer;

using Common;
using BLL;

namespace VELDATIX.Manage
{
    public class top : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected LinkButton LBQuit;

        /// <summary>
        /// Shared by Page_Load and the CheckURL thread.
        /// </summary>
        VersionBLL bll = new VersionBLL();
        public string info = "";
        /// <summary>
        /// Copied from the request in Page_Load, so CheckURL on its own thread needs only this
        /// string.
        /// </summary>
        string SERVER_NAME = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");

            SqlDataReader V_Dr = bll.GetVersion();
            string Version_Name = "";
            string New_Version_Name = "";
            string NewVerURL = "";
            string Show = "";
            if (V_Dr.Read())
            {
                Version_Name = V_Dr["Version_Name"].ToString();
                New_Version_Name = V_Dr["New_Version_Name"].ToString();
                NewVerURL = V_Dr["NewVerURL"].ToString();
                Show = V_Dr["Show"].ToString();
            }
            V_Dr.Close();
            if (Version_Name != New_Version_Name)
            {
                // Versions are compared as text, so any difference, not only a newer number, shows
                // the link to NewVerURL.
                info = "发现新版本：<a target='_blank' href=" + NewVerURL + " >" + New_Version_Name + "</a>";
            }
            else
            {
                info = "当前为最新版本：" + Version_Name;
            } 
            info += Show;

            XmlDocument xmldoc = new XmlDocument();
            string path = System.Configuration.ConfigurationManager.AppSettings["VersionURL"];
            XmlReaderSettings settings = new XmlReaderSettings();
            // DtdProcessing.Ignore makes the reader skip any DOCTYPE instead of processing it.
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader reader = XmlReader.Create(path, settings))
            {
                xmldoc.Load(reader);
            }
            SERVER_NAME = Request.ServerVariables["SERVER_NAME"];
            Thread thread = new Thread(new ThreadStart(CheckURL));
            thread.Start();
        }


        //发送服务器名到版本服务器，并保存返回的版本信息
        private void CheckURL()
        {
            // Any failure is caught and dropped, such as a network or XML error, a missing "user"
            // node (a null XmlNode in foreach), or a non-element child. The version store is then
            // left as it was, or partly updated.
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // The time parameter makes each request URL different, so a cache along the way
                // doesn't return an older answer.
                string path = System.Configuration.ConfigurationManager.AppSettings["VersionURL"] + "?SERVER_NAME=" + SERVER_NAME + "&time=" + DateTime.Now.ToString();
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create(path, settings))
                {
                    xmldoc.Load(reader);
                }
                XmlNode xnode = xmldoc.SelectSingleNode("user");
                // Each child of the root "user" element becomes one SetVersion call with its three
                // attributes, so if there are several children the last one wins.
                foreach (XmlElement xe in xnode)
                {
                    bll.SetVersion(xe.GetAttribute("New_Version_Name"), xe.GetAttribute("NewVerURL"), xe.GetAttribute("Show"));
                }
            }
            catch (Exception)
            {
            }
        }
    

        /// <summary>
        /// Clears the session and overwrites the four login cookies with empty values, then calls
        /// MessageBox.RefreshPage with "top" and ../UserLogin.aspx.
        /// </summary>
        protected void LBQuit_Click(object sender, EventArgs e)
        {
            SetMes.RemoveAllSession();
            SetMes.CreatCookies("User_ID", -1,"","");
            SetMes.CreatCookies("User_Name",-1,"","");
            SetMes.CreatCookies("GroupName", -1, "", "");
            SetMes.CreatCookies("T_PowerMes", -1, "", "");
            MessageBox.RefreshPage(this.Page, "top", "../UserLogin.aspx", "throw");
        }
        /// <summary>
        /// Downloads the URL and decodes the whole body as GB2312 text.
        /// </summary>
        public static string getPageContent(string strUrl)
        {
            System.Net.WebRequest req = WebRequest.Create(strUrl);
            WebResponse stmR = req.GetResponse();
            Stream reader = stmR.GetResponseStream();
            StreamReader sr = new StreamReader(reader, Encoding.GetEncoding("GB2312"));
            string strHtml = sr.ReadToEnd();
            return strHtml;
        }
    }
}
