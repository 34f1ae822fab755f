/*
 * Adds a new subject or renames an existing one, depending on whether the PID query parameter is
 * present. After the login check and the a_b permission check, the first load fills the name box
 * from the subject with that PID. The save button rejects an empty name and calls SubjectAdd or
 * SubjectEditByID. A message appears only when the call returns a positive count.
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
    public partial class SubjectEdit : System.Web.UI.Page
    {
        //创建对象
        SubjectBLL bll = new SubjectBLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            ///检查用户权限
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // The decrypted permission text must contain a_b, the same marker the subject list
            // page requires.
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
            SqlDataReader dr;
            //显示信息
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "PID")))//进行修改信息
            {
                dr = bll.SubjectGetByID(Convert.ToInt32(GetMes.GetRequestQuery(Request, "PID")));
                // An unknown PID leaves the box empty, but saving still takes the edit branch
                // because PID is present.
                if (dr.HasRows)
                {
                    dr.Read();
                    SubjectName.Value = dr["SubjectName"].ToString().Trim();
                }
                dr.Close();
                dr.Dispose();
            }
        }

        //提交
        protected void BtnSaveUserInfo_Click(object sender, EventArgs e)
        {
            string sName = SubjectName.Value.Trim();
            // Whitespace-only names are trimmed to empty and rejected before any database call.
            if (sName == "")
            {
                Response.Write("<script>alert('学科名称不能为空！')</script>");
                return;
            }
            if (string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "PID")))
            {
                // Only a positive return shows the continue-or-return prompt; any other result
                // writes nothing.
                if (bll.SubjectAdd(SubjectName.Value.Trim()) > 0)
                {
                    MessageBox.myScriptMes(this.Page,@"if(confirm(""信息保存成功，是否继续添加？否则返回列表。"")) {location.href=""SubjectEdit.aspx""} else  {location.href=""ClassSubjectTeacher.aspx""} " , "Suess");
                }
            }
            else
            {
                // PID must parse as an integer here too, or Convert.ToInt32 throws.
                if (bll.SubjectEditByID(Convert.ToInt32(GetMes.GetRequestQuery(Request, "PID")), SubjectName.Value.Trim()) > 0)
                {
                    MessageBox.Show(this.Page, "信息修改成功...", "ClassSubjectTeacher.aspx", "Suess2");
                }
            }
        }
    }
}
