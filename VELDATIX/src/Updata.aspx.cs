/*
 * Runs a fixed series of UpdataBLL steps on every load of this page, and finally records the
 * version string. Each step has its own try block that catches only SqlException. A database error
 * in one step therefore does not stop the later steps, while any other exception type still
 * propagates.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VELDATIX
{
    public partial class Updata : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {BLL.UpdataBLL bll = new BLL.UpdataBLL();
            // The paths here are relative to the site root, unlike the "../UserLogin.aspx" paths
            // used by pages under Manage.
            Common.CheckMes.CheckState("User_ID", "UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            if (Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6).IndexOf("a_e") < 0)
            {
                Common.MessageBox.ShowEnd(this.Page, "你没有权限...", "UserLogin.aspx");
            }
            try
            {
                bll.Add_Subject_teacher_KeShi();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_Student_MyState();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_Student_Attribute();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_version();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_AdminLogs();
            }
            catch (System.Data.SqlClient.SqlException ee) { }
            try
            {
                bll.Add_S_TLoginCount();
            }
            catch (System.Data.SqlClient.SqlException ee) { }

            try
            {
                // This runs last, after all the earlier steps have been attempted.
                bll.UpdataVersion("示例软件成绩管理系统V1.05");
            }
            catch (System.Data.SqlClient.SqlException ee) { }
        }
    }
}
