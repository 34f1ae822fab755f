/*
 * Logs users in, trying teacher accounts first and then students. First load removes the User_ID
 * session and writes User_ID, T_PowerMes, User_Name and GroupName as empty cookies. A teacher
 * login sets the session values and cookies, stores the group name and the encrypted permission
 * set, logs the login and updates the login count. A student login only sets User_ID and opens
 * that student's score page. If neither login succeeds, the message returned by the teacher
 * attempt is shown.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
namespace VELDATIX
{
    public partial class UserLogin : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if(!IsPostBack)
            {
          Common.SetMes.RemoveSession("User_ID");
          Common.SetMes.CreatCookies("User_ID", -1, "", "");
          Common.SetMes.CreatCookies("T_PowerMes", -1, "", "");
          Common.SetMes.CreatCookies("User_Name", -1, "", "");
          Common.SetMes.CreatCookies("GroupName", -1, "", "");
            }

        }

        protected void ImageButton1_Click1(object sender, ImageClickEventArgs e)
        {
           Model.Teacher teacher=new Model.Teacher();
           teacher.UID=TxtUserName.Text;
            // The password is hashed with MD5 before the teacher lookup.
            teacher.PWD=Common.EncryptString.EncryptMD5(TxtUserPwd.Text);
            teacher.LastLoginIP=GetUserIP();
            teacher.LastLoginTime=System.DateTime.Now;
            BLL.TeacherBLL bll = new BLL.TeacherBLL();
            string vm = "";
            int iGroupID = 0;
            string strTeacherName = "";
            // The out values return the teacher name, a message that is shown if both logins fail,
            // and the group id.
            if (bll.TeacherLogin(teacher, out strTeacherName,out vm, out iGroupID))
            {
                Session["User_ID"] = TxtUserName.Text;
                Session["TeacherName"] = strTeacherName;
                Common.SetMes.CreatCookies("User_ID", 4, TxtUserName.Text, "");
                Common.SetMes.CreatCookies("User_Name", 10, strTeacherName, "");

                SqlDataReader sqlReader = bll.TeacherGroupGetByID(iGroupID);//根据角色ID，得到角色信息
                if (sqlReader.Read())
                {
                    Common.SetMes.CreatCookies("GroupName", 10, sqlReader["GroupName"].ToString(),"");
                    // The permission set is stored encrypted. The pages under Manage decrypt it
                    // with DeMyEnncrypt and look for codes such as "a_e". If no group row is
                    // found, this cookie stays empty and those checks deny access.
                    Common.SetMes.CreatCookies("T_PowerMes", 10, Common.EncryptString.MyEncrypt(sqlReader["T_PowerMes"].ToString(),true), "");
                }
                sqlReader.Close();
                

                //日志文件
                BLL.AdminLogsBLL adminLogsBLL = new BLL.AdminLogsBLL();
                adminLogsBLL.Add_AdminLogs(TxtUserName.Text, "登录成功！",GetUserIP());

                //更新登录次数和登录IP
                bll.UpdateUserLoginCount(TxtUserName.Text,GetUserIP());
                // Response.Redirect(string) ends the response, so nothing after it runs.
                Response.Redirect("Manage/UserCenter.aspx");
            }

            else
            {  //检测是否为学生登录
               BLL.StudentClassBLL bll1 = new BLL.StudentClassBLL();
              // The student check passes the password as typed, not hashed, and accepts only a
              // count of exactly 1. This path sets neither TeacherName nor T_PowerMes.
              if (bll1.GetStudentCount_Login(TxtUserName.Text, TxtUserPwd.Text) == 1)
               {
                   Session["User_ID"] = TxtUserName.Text;
                   Common.SetMes.CreatCookies("User_ID", 4, TxtUserName.Text, "");
                   BLL.AdminLogsBLL adminLogsBLLStudent = new BLL.AdminLogsBLL();
                   adminLogsBLLStudent.Add_AdminLogs(TxtUserName.Text, "登录成功(学生)！", GetUserIP());
                   Response.Redirect("Manage/Student_Fensu_All.aspx?StudentNUM=" + TxtUserName.Text); 
                }
              else
              {
                  // vm comes from the failed teacher attempt, even though the student check also
                  // failed.
                  Common.MessageBox.Show(this.Page,vm, "UserLogin.aspx", "Error1");
              }
            }
        }

        /// <summary>
        /// 获得用户IP地址
        /// </summary>
        /// <returns>返回用户登录地址</returns>
        public string GetUserIP()
        {
            string ip = string.Empty;

            ip = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
            if (ip == null || ip == string.Empty)
            {
                ip = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            }
            if (ip == null || ip == string.Empty)
            {
                ip = System.Web.HttpContext.Current.Request.UserHostAddress;
            }
            if (ip == null || ip == string.Empty)
            {
                return "0.0.0.0";
            }
            return ip;
        }
}
}
