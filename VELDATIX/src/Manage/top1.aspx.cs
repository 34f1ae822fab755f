/*
 * Shows "用户：" plus the session TeacherName, or transfers to the login page when it is missing.
 * Student logins in UserLogin set no TeacherName, so they are transferred here too.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace VELDATIX.Manage
{
    public partial class top1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        { 
            if(Session["TeacherName"]==null)
            {   
                Server.Transfer("../UserLogin.aspx");

            }
            else
            { Label1.Text="用户："+Session["TeacherName"].ToString();}
            
            
        }
    }
}
