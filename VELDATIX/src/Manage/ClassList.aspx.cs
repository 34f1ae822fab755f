/*
 * Lists classes one page at a time and lets a user delete a class together with its students and
 * subject-teacher links. Page_Load checks the login and then the decrypted T_PowerMes cookie.
 * Users holding "a_a" see every class and a link to class 0. Users holding only "a_f" see the
 * classes whose TeacherUID matches their User_ID cookie. PageDataBind is the one place that sets
 * the pager count and fills the Repeater, and both the delete command and page changes call it
 * again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Wuqi.Webdiyer;

using Common;
using BLL;

namespace VELDATIX.Manage
{
    public class ClassList : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;
        protected AspNetPager AspNetPager1;

        StudentClassBLL bll = new StudentClassBLL();
        /// <summary>
        /// Decrypted permission string that PageDataBind reads. Page_Load sets it on every request,
        /// postbacks included, before any binding runs.
        /// </summary>
        public string T_PowerMes = "";
        public  string htm1 = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            T_PowerMes = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            // Either code is enough to stay on the page; with neither, ShowEnd is called with
            // Body.aspx.
            if (T_PowerMes.IndexOf("a_a") < 0 && T_PowerMes.IndexOf("a_f") < 0)
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
               
                    PageDataBind();
                    if (T_PowerMes.IndexOf("a_a") >= 0)
                    {
                        htm1 = "<a href=Class_Student.aspx?ClassNUM=0>学生回收站(班级为0的学生)</a>";
                    }
                }
            }
        }
        public void PageDataBind()
        {
            if (T_PowerMes.IndexOf("a_a") < 0)
            {
                AspNetPager1.RecordCount = bll.GetDatacount(GetMes.GetCookies("User_ID"));
                // Single quotes in the cookie value are doubled before it goes into the filter, so
                // ab'c becomes ab''c; a missing cookie gives an empty UID.
                Repeater1.DataSource = bll.GetPageTable(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "TeacherUID='" + (GetMes.GetCookies("User_ID") ?? "").Replace("'", "''") + "'", "ClassNUM");	   
            }
            else
            {
                AspNetPager1.RecordCount = bll.GetDatacount();
                // The filter "ID>0" lets the all-classes case use the same GetPageTable call; both
                // branches order by ClassNUM.
                Repeater1.DataSource = bll.GetPageTable(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "ID>0", "ClassNUM");	
            }
            Repeater1.DataBind();
        }
        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                string ClassNUM = e.CommandArgument.ToString();
                // The class's students and subject-teacher rows are removed first, then the class
                // row itself, and the list is rebound so the deleted class no longer shows.
                bll.StudentDeleteByClassNUM(ClassNUM);
                bll.Subject_teacherDeleteByClassNUM(ClassNUM);
                bll.ClassDeleteByNUM(ClassNUM);
                PageDataBind();
            }
        }
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            PageDataBind();
        }
        public string StudentCount(string ClassNUM)
        {
            string str = bll.GetStudentCount(ClassNUM).ToString() + "人";
            return str;
        }
        public string TeacherUIDtoName(string TeacherUID)
        {
            TeacherBLL bll = new TeacherBLL();
            return bll.TeacherGetName(TeacherUID);
        }
    }
}
