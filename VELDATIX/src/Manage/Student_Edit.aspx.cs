/*
 * Adds a new student or edits an existing one, storing the student number, name and class. The
 * page is allowed when either "a_a" or "a_f" is in the permission string. On first load it fills
 * the class list, preselects the ClassNUM query value, and then loads the student when an "id"
 * query value is present. Btn_Edit_Click inserts when there is no id, rejecting student numbers
 * that already exist, and otherwise updates by id.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Model;
using BLL;
using Common;
namespace VELDATIX.Manage
{
    public partial class Student_Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Used by PageDataBind and Btn_Edit_Click. LoadClass creates its own local instance.
        /// </summary>
        StudentClassBLL bll = new StudentClassBLL();
        private int id;
        protected void Page_Load(object sender, EventArgs e)
        {
            //检测用户权限
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");//检查用户登录状态
            string strPower = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);//得到系统菜单权限集
            // Access is refused only when both codes are missing.
            if (strPower.IndexOf("a_a") < 0&&strPower.IndexOf("a_f") < 0)
            { MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx"); return; }
            
            if (!IsPostBack)
            {
                LoadClass();
                PageDataBind();
               

            }
        }
        /// <summary>
        /// 绑定页面数据
        /// </summary>
        public void PageDataBind()
        {
            SqlDataReader sqlReader;
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "id")))
            {
                id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "id"));
                sqlReader = bll.SelStudentbyID(id);
                // Only the number and name are read from this row. The selected class comes from
                // LoadClass, not from the student record.
                while (sqlReader.Read())
                {
                   StudentNUM.Value = sqlReader["StudentNUM"].ToString();
                   // On edit, the student number is locked and only the other fields can be
                   // changed in the form.
                   StudentNUM.Disabled = true;
                   StudentName.Value = sqlReader["StudentName"].ToString();

                }
                sqlReader.Close();
            }
        }

#region 添加学生
        protected void Btn_Edit_Click(object sender, EventArgs e)
        {
            string StudentNUMTemp = StudentNUM.Value.Trim();
            string StudentNameTemp = StudentName.Value.Trim();
            // Only emptiness is checked here. Unlike Class_Edit, the number does not have to be
            // numeric.
            if (StudentNUMTemp == "" || StudentNameTemp == "")
            {
                Response.Write("<script>alert('请输入学号和学生姓名！')</script>");

            }
            else
            {
                if (string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "id")))//添加学生
                {
                    // The duplicate check runs only when adding; edits are not checked.
                    if(bll.CheckStudentNUM(StudentNUMTemp)>0)
                    {
                        Response.Write("<script>alert('该学号已经存在，无法添加，请输入一个系统不存在的学号！')</script>");
                        return;
                    }
                    // The arguments go in the order class, name, number. A result above zero is
                    // taken as success.
                    if (bll.ADD_Student(ClassNUM.SelectedValue, StudentNameTemp, StudentNUMTemp)>0)
                    {
                        // OK reopens an empty form, and Cancel goes to ClassList.aspx.
                        MessageBox.myScriptMes(this.Page, "if(confirm(\"信息保存成功，是否继续添加？否则返回列表。\")) {location.href=\"Student_Edit.aspx\"} else  {location.href=\"ClassList.aspx\"} ", "Suess");
                    }
                }
                else//修改学生信息
                {
                    id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "id"));
                    // The arguments go in the order id, number, name, class.
                    if (bll.StudentEditID(id, StudentNUMTemp, StudentNameTemp, ClassNUM.SelectedValue))
                    {
                        MessageBox.Show(this.Page, "信息修改成功...", "ClassList.aspx", "Suess2");
                    }
                }
            }
        }
#endregion
#region 加载班级
        private void LoadClass()
        {
            BLL.StudentClassBLL bll = new BLL.StudentClassBLL();
          
            ClassNUM.DataSource = bll.ClassGetByNUM();
            ClassNUM.DataTextField = "ClassName";
            ClassNUM.DataValueField = "ClassNUM";
            ClassNUM.DataBind();
           // This preselects the class passed in the query string, for example when the page is
           // opened from a class's student list.
           ClassNUM.SelectedValue = Request.QueryString["ClassNUM"];
        }
#endregion 
}
}
