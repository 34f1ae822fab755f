/*
 * Lists the teacher groups in RpPowerUser and handles their delete command, and requires the "a_e"
 * code. The list is bound only on first load. A successful delete reloads this page through
 * MessageBox.Show, which binds the list again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace VELDATIX.Manage
{
    public partial class TeacherGroupManage : System.Web.UI.Page
    {
        /// <summary>
        /// This only calls the base implementation and adds no behaviour.
        /// </summary>
        protected override void OnPreLoad(EventArgs e)
        { base.OnPreLoad(e); 
        
        }
        protected void Page_Load(object sender, EventArgs e)
        { //检测用户权限
           Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");//检查用户登录状态
           string strPower = Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6);//得到系统菜单权限集
           if (strPower.IndexOf("a_e") < 0)
           { Common.MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx"); return; }
           
           if (!IsPostBack)
           {
               LoadData();
           }
        }

        private void LoadData()
        {
            BLL.TeacherBLL admin = new BLL.TeacherBLL();
            RpPowerUser.DataSource = admin.TeacherGroupGetByID();
            RpPowerUser.DataBind();
        }

        /// <summary>
        /// Only the "Del" command is handled. An empty argument is ignored; otherwise the argument
        /// must be integer text holding the group id.
        /// </summary>
        protected void RpPowerUser_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            BLL.TeacherBLL bll = new BLL.TeacherBLL();
            if (e.CommandName == "Del")//删除
            {
                if (!string.IsNullOrEmpty(e.CommandArgument.ToString()))
                {
                    // A result above zero counts as deleted. Any other result shows the error
                    // message and stays on the page.
                    if (bll.TeacherGroupDelByID(Convert.ToInt32(e.CommandArgument.ToString())) > 0)
                    {
                        Common.MessageBox.Show(this.Page, "角色信息成功删除..", "TeacherGroupManage.aspx", "suess");
                    }
                    else
                    {
                        Common.MessageBox.Show(this.Page, "角色信息删除失败，请重试或联系技术人员..", "error");
                    }
                }

            }
        }
    }
}
