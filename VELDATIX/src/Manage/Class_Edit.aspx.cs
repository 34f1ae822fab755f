/*
 * Adds a new class or edits an existing one, storing its class number, class name and assigned
 * teacher. Page_Load requires a login and the "a_a" code in the decrypted T_PowerMes cookie. On
 * first load it fills the teacher list and then, when an "id" query value is present, loads that
 * class into the form. The same "id" value decides in Btn_Edit_Click whether the form data is
 * inserted or updated.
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
    public partial class Class_Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by PageDataBind and Btn_Edit_Click. LoadTeacher declares its own local bll, which
        /// hides this field.
        /// </summary>
        StudentClassBLL bll = new StudentClassBLL();
        private int id;

        protected void Page_Load(object sender, EventArgs e)
        {
            //检测用户权限
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");//检查用户登录状态
            string strPower = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);//得到系统菜单权限集
            // This is a substring test, so the page is allowed whenever "a_a" appears anywhere in
            // the permission string.
            if (strPower.IndexOf("a_a") < 0)
            { MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx"); return; }
            
            if (!IsPostBack)
            {
                // The teachers must be bound first. PageDataBind then sets
                // TeacherUID.SelectedValue against the loaded items, and a value that is not in a
                // bound list throws ArgumentOutOfRangeException.
                LoadTeacher();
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
                sqlReader = bll.SelbyID(id);
                // If no row matches, the fields stay empty. If several rows match, the values from
                // the last row win.
                while (sqlReader.Read())
                {
                    ClassNUM.Value = sqlReader["ClassNUM"].ToString();
                    // On edit, the class number is shown but locked, so only the name and teacher
                    // can be changed in the form.
                    ClassNUM.Disabled = true;
                    ClassName.Value = sqlReader["ClassName"].ToString();
                    TeacherUID.SelectedValue = sqlReader["TeacherUID"].ToString();

                }
                sqlReader.Close();
            }
        }

#region 添加班级
        protected void Btn_Edit_Click(object sender, EventArgs e)
        {
            string classNUM = ClassNUM.Value.Trim();
            string className = ClassName.Value.Trim();
            string teacherUID = TeacherUID.SelectedValue.ToString();
            // Because of ||, IsInt is checked first. For example, "12a" or an empty number is
            // rejected with one message, and so is a missing name.
            if ((Common.CheckMes.IsInt(classNUM) ==false)|| classNUM == "" || className == "")
            {
                Response.Write("<script>alert('请输入班级编号和班级名称，班级编号格式要求是数字！')</script>");

            }
            else
            {
                if (string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "id")))//添加班级
                {
                    // A result above zero counts as "number already used". This duplicate check
                    // runs only on the add path; the edit path does not check.
                    if(bll.CheckClassNUM(classNUM)>0)
                    {
                        Response.Write("<script>alert('该班级编号已经存在，无法添加，请输入一个系统不存在的班级编号！')</script>");
                        return;
                    }
                    if (bll.ClassAdd(classNUM, className, teacherUID))
                    {
                        // OK reloads an empty Class_Edit.aspx for another entry, and Cancel goes
                        // to ClassList.aspx.
                        MessageBox.myScriptMes(this.Page, "if(confirm(\"信息保存成功，是否继续添加？否则返回列表。\")) {location.href=\"Class_Edit.aspx\"} else  {location.href=\"ClassList.aspx\"} ", "Suess");

                    }
                }
                else//修改班级信息
                {
                    id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "id"));
                    // The class number is passed again, even though the input was locked when the
                    // form loaded.
                    if (bll.EditID(id, classNUM, className, teacherUID))
                    {
                        MessageBox.Show(this.Page, "信息修改成功...", "ClassList.aspx", "Suess2");
                    }
                }
            }
        }
#endregion
#region 加载任课教师
        /// <summary>
        /// The list shows TeacherName, and UID is the value that Btn_Edit_Click saves as
        /// teacherUID.
        /// </summary>
        private void LoadTeacher()
        {
            BLL.TeacherBLL bll = new BLL.TeacherBLL();
            TeacherUID.DataSource = bll.TeacherHdadGetByUID();
            TeacherUID.DataTextField = "TeacherName";
            TeacherUID.DataValueField = "UID";
            TeacherUID.DataBind();
        }
#endregion 
}
}
