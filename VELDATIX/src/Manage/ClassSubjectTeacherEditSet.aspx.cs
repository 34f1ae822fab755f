/*
 * Reassigns a class's subject teacher from query-string values and then returns to the list page.
 * Page_Load first checks the User_ID login state and requires the decrypted T_PowerMes cookie to
 * contain "a_c". On a first request, PageDataBind reads sb_ID, ClassNUM and T_ID, and turns T_ID
 * into a user id through TeacherBLL. It hands those three values to
 * SubjectBLL.SubjectTeacherDelAddEdit and redirects to ClassSubjectTeacher.aspx.
 */
using BLL;
using Common;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VELDATIX.Manage
{
    public partial class ClassSubjectTeacherEditSet : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");

            string T_power = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            if (T_power.IndexOf("a_c") < 0)
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
                    PageDataBind();
                }
            }

        }
        public void PageDataBind()
        {
            SubjectBLL sBLL = new SubjectBLL();
            TeacherBLL tBLL = new TeacherBLL();          

            // Without sb_ID nothing is changed and the page renders only its empty form.
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "sb_ID")))
            {               
                int sb_ID = Convert.ToInt32(GetMes.GetRequestQuery(Request, "sb_ID"));
                string ClassNUM = GetMes.GetRequestQuery(Request, "ClassNUM");
                string Uid = tBLL.TeacherGetUID(Convert.ToInt32(GetMes.GetRequestQuery(Request, "T_ID")));
                sBLL.SubjectTeacherDelAddEdit(ClassNUM,sb_ID,Uid);
                Response.Redirect("ClassSubjectTeacher.aspx");
            }
        }
        
    }
}
