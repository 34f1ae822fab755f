/*
 * Lets the logged-in user change their own password; it needs a login but no permission code. The
 * stored PWD is compared with the MD5 of the old password, and only on a match is the MD5 of
 * txtCheckPass saved.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace VELDATIX.Manage
{
    public partial class UpdatePass : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测用户权限
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");//检查用户登录状态
          
        }

        protected void BtnSaveUserInfo_Click(object sender, EventArgs e)

        {
            BLL.TeacherBLL bll = new BLL.TeacherBLL();
            //原密码须正确
            System.Data.SqlClient.SqlDataReader dr = bll.TeacherGetByUID(Common.GetMes.GetSession("User_ID"));
            // If the user row is missing, Read returns false and the field is never read, so the
            // check fails.
            bool bOldPass = dr.Read() && dr["PWD"].ToString() == Common.EncryptString.EncryptMD5(txtOldPass.Text);
            dr.Close();
            // The update runs only when the old password matched. txtPassWord is not read here,
            // and both kinds of failure show the same message.
            if (bOldPass && bll.UpdateUserPass(Common.GetMes.GetSession("User_ID"), Common.EncryptString.EncryptMD5(txtCheckPass.Text)) > 0)
            {
                Common.MessageBox.Show(this.Page, "密码修改成功", "UpdatePass.aspx", "Suess");
            }
            else
            {
                Common.MessageBox.Show(this.Page, "密码修改失败,请确定您的原密码正确...", "UpdatePass.aspx", "File");
            }
        }
    }
}
