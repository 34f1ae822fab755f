/*
 * Lists subjects in the RpPowerUser repeater and deletes one when a row raises the Del command.
 * Access needs a login and the a_b marker in the decrypted permission cookie. The list binds only
 * on first load, and a successful delete passes SubjectInfo.aspx as the target so the list is
 * shown again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
using System.Data.SqlClient;
using BLL;
using Model;


namespace VELDATIX.Manage
{
    public partial class SubjectInfo : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            ///检查用户权限
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            string headmly = Common.EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);/////解密
            if (headmly.IndexOf("a_b")<0)
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
                return;
            }
            else
            {
                if (!IsPostBack)
                {
                    LoadData();
                }
            }
        }
        private void LoadData()
        {


            SubjectBLL bll=new SubjectBLL ();
            // The parameterless SubjectGetByID result is bound directly as the repeater's data
            // source.
            RpPowerUser.DataSource = bll.SubjectGetByID();
            RpPowerUser.DataBind();
        }



        //删除
        protected void RpPowerUser_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            SubjectBLL bll = new SubjectBLL();
            StudentClassBLL bll2 = new StudentClassBLL();
            //删除用户信息
            if (e.CommandName == "Del")
            {
                // An empty argument is ignored; a non-numeric one makes Convert.ToInt32 throw.
                if (!string.IsNullOrEmpty(e.CommandArgument.ToString()))
                {
                    int id = Convert.ToInt32(e.CommandArgument.ToString());
                    // The subject's teacher links are removed only after the subject delete
                    // reports a positive count, so a failed delete leaves both in place.
                    if (bll.SubjectDelByID(id) > 0)
                    {
                        bll2.Subject_teacherDeleteBySubjectID (id);
                        MessageBox.Show(this.Page, "学科信息成功删除..", "SubjectInfo.aspx", "suess");
                    }
                    else
                    {
                        MessageBox.Show(this.Page, "学科信息删除失败，请重试或联系技术人员..", "error");
                    }
                }
            }          
        }
    }
}
