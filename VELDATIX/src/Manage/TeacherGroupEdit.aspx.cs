/*
 * Creates or edits a teacher group and its permission set, and requires the "a_e" code. A
 * permission set is stored as comma-joined codes such as "a_a,b_c". GetPosweMes builds it from the
 * twelve checkboxes, and SetPowerMes turns a stored set back into checked boxes. On first load, a
 * PID query value loads that group. On save, PID decides between TeacherGroupAdd and
 * TeacherGroupEditByID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Common;
using Model;

namespace VELDATIX.Manage
{
    public partial class TeacherGroupEdit : System.Web.UI.Page
    {
        /// <summary>
        /// This only calls the base implementation and adds no behaviour.
        /// </summary>
        protected override void OnPreLoad(EventArgs e)
        { base.OnPreLoad(e); 
        
        }
        BLL.TeacherBLL bll = new BLL.TeacherBLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测用户权限
           CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");//检查用户登录状态
           string strPower = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"),6);//得到系统菜单权限集
           if (strPower.IndexOf("a_e") < 0)
           { MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx"); return; }
           
           if (!IsPostBack)
           {
               LoadData();
           }

        }

        private void LoadData()
        {
            SqlDataReader sqlReader;
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "PID")))
            {
                sqlReader = bll.TeacherGroupGetByID(Convert.ToInt32(GetMes.GetRequestQuery(Request, "PID")));
                // Only the first row is used.
                if (sqlReader.HasRows)
                {
                    sqlReader.Read();
                    txtPowerName.Value = sqlReader["GroupName"].ToString().Trim();
                    txtRemark.Value = sqlReader["T_Remark"].ToString().Trim();
                    // SetPowerMes only ever sets boxes to checked; it never unchecks any.
                    SetPowerMes(sqlReader["T_PowerMes"].ToString());
                }
                sqlReader.Close(); sqlReader.Dispose();

            }
        }


#region 保存用户信息数据
        protected void BtnSaveUserInfo_Click(object sender, EventArgs e)
        {
           
            if (string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "PID")))
            {
                // A result above zero is treated as success. On failure no message is shown.
                if (bll.TeacherGroupAdd(txtPowerName.Value.Trim(), GetPosweMes(), txtRemark.Value.Trim()) > 0)
                {
                    MessageBox.myScriptMes(this.Page, "if(confirm(\"信息保存成功，是否继续添加？否则返回列表。\")) {location.href=\"TeacherGroupEdit.aspx\"} else  {location.href=\"TeacherGroupManage.aspx\"} ", "Suess");

                }
            }
            else
            {
                // Updates the group whose id is the PID query value.
                if (bll.TeacherGroupEditByID(Convert.ToInt32(GetMes.GetRequestQuery(Request, "PID")), txtPowerName.Value.Trim(), GetPosweMes(), txtRemark.Value.Trim()) > 0)
                {
                    MessageBox.Show(this.Page, "信息修改成功...", "TeacherGroupManage.aspx", "Suess2");
                }
            }
          
        }

#endregion

#region 获取权限信息集
        /// <summary>
        /// Codes are added in a fixed order, a_a to a_f and then b_a to b_f, each followed by a
        /// comma. For example, checking a_a and b_c gives "a_a,b_c," and then "a_a,b_c". With
        /// nothing checked, the result is an empty string.
        /// </summary>
        private string GetPosweMes()
        {
            string PowerMes = string.Empty;
            if (a_a.Checked) { PowerMes += "a_a,"; }
            if (a_b.Checked) { PowerMes += "a_b,"; }
            if (a_c.Checked) { PowerMes += "a_c,"; }
            if (a_d.Checked) { PowerMes += "a_d,"; }
            if (a_e.Checked) { PowerMes += "a_e,"; }
            if (a_f.Checked) { PowerMes += "a_f,"; }
            if (b_a.Checked) { PowerMes += "b_a,"; }
            if (b_b.Checked) { PowerMes += "b_b,"; }
            if (b_c.Checked) { PowerMes += "b_c,"; }
            if (b_d.Checked) { PowerMes += "b_d,"; }
            if (b_e.Checked) { PowerMes += "b_e,"; }
            if (b_f.Checked) { PowerMes += "b_f,"; }
           PowerMes = PowerMes.Length>0? PowerMes.Substring(0, PowerMes.Length - 1):PowerMes;
            
            return PowerMes;
        }
#endregion
#region 设置权限状态
        /// <param name="strPowerMes">权限集</param>
        private void SetPowerMes(string strPowerMes)
        {
            // An empty or whitespace-only set checks nothing. Each piece is trimmed, so "a_a, b_c"
            // also works. Unknown codes are ignored.
            if (!string.IsNullOrEmpty(strPowerMes.Trim()))
            {
                string[] strArray = strPowerMes.Split(',');
                for(int i=0;i<strArray.Length;i++)
                {
                    if (strArray[i].Trim() == "a_a") { a_a.Checked = true; }
                    if (strArray[i].Trim() == "a_b") { a_b.Checked = true; }
                    if (strArray[i].Trim() == "a_c") { a_c.Checked = true; }
                    if (strArray[i].Trim() == "a_d") { a_d.Checked = true; }
                    if (strArray[i].Trim() == "a_e") { a_e.Checked = true; }
                    if (strArray[i].Trim() == "a_f") { a_f.Checked = true; }
                     if (strArray[i].Trim() == "b_a") { b_a.Checked = true; }
                     if (strArray[i].Trim() == "b_b") { b_b.Checked = true; }
                     if (strArray[i].Trim() == "b_c") { b_c.Checked = true; }
                     if (strArray[i].Trim() == "b_d") { b_d.Checked = true; }
                     if (strArray[i].Trim() == "b_e") { b_e.Checked = true; }
                     if (strArray[i].Trim() == "b_f") { b_f.Checked = true; }
                }
            }
        }
#endregion
    }
}
