/*
 * Adds or edits a teacher account for users whose decrypted T_PowerMes cookie contains "a_a". An
 * id query parameter selects edit mode. In that mode, on the first request LoadData fills the form
 * from that teacher's record, and on save BtnSaveUserInfo_Click calls TeacherEditByID instead of
 * TeacherAdd. The group list is bound before LoadData and the subject list after it.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BLL;
using Model;
using System.Data.SqlClient;

namespace VELDATIX.Manage
{
    public class TeacherEdit : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputText txtPerson;
        protected HtmlInputText TeacherName;
        protected TextBox txtPassWord;
        protected TextBox txtCheckPass;
        protected DropDownList DDLPower;
        protected DropDownList SubjectID;
        protected DropDownList DDLState;
        protected Button BtnSaveUserMes;

        private TeacherBLL bll = new TeacherBLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // The cookie is decrypted with the argument 6 and checked only for the substring
            // "a_a"; without it, the user is sent to Body.aspx.
            string LoginRight = Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6);
            if (LoginRight.IndexOf("a_a") < 0)
            {
                Common.MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
                    // LoadPower must run before LoadData, so that DDLPower already holds the group
                    // items when LoadData selects one.
                    LoadPower();
                    LoadData();
                    LoadSubject();
                }
            }

        }
        //编辑状态加载
        private void LoadData()
        {
            if (!string.IsNullOrEmpty(Common.GetMes.GetRequestQuery(Request, "id")))
            {
                int uId = Convert.ToInt32(Common.GetMes.GetRequestQuery(Request, "id"));
                SqlDataReader dr = bll.TeacherGetByID(uId);
                if (dr.HasRows)
                {
                    dr.Read();
                    TeacherName.Value = dr["TeacherName"].ToString();
                    txtPerson.Value = dr["UID"].ToString();
                    txtPerson.Disabled = true;
                    DDLPower.SelectedValue = dr["TeacherGroupID"].ToString();
                    SubjectBLL bll_subject=new SubjectBLL ();
                    // The stored subject is selected only when CheckSubjectID accepts it.
                    // SubjectID has no items yet at this point, so the list control keeps the
                    // value and applies it when LoadSubject binds the list afterwards.
                    if (bll_subject.CheckSubjectID(Convert.ToInt32(dr["SubjectID"].ToString())))
                    {
                    SubjectID.SelectedValue = dr["SubjectID"].ToString();    
                    }
                    DDLState.SelectedValue = dr["UserState"].ToString();
                    // Both password boxes show a six-asterisk placeholder; on save, that exact
                    // text means the password was not retyped.
                    txtPassWord.Attributes.Add("value", "******");
                    txtCheckPass.Attributes.Add("value", "******");
                }
                dr.Close();
                dr.Dispose();
            }
        }
        //维护用户信息
        protected void BtnSaveUserInfo_Click(object sender, EventArgs e)
        {
            Model.Teacher model = new Model.Teacher ();
            model.UID = txtPerson.Value.Trim ();
            model.TeacherName = TeacherName.Value.Trim();
            // A placeholder password leaves PWD empty; any other entry is stored as its EncryptMD5
            // hash.
            model.PWD = txtPassWord.Text.Trim() == "******" ? "" : Common.EncryptString.EncryptMD5(txtPassWord.Text.Trim());
            // Each dropdown value that is not an integer falls back to 0 instead of failing.
            if (Common.CheckMes.IsInt(DDLPower.SelectedValue))
            {
                model.TeacherGroupID = Convert.ToInt32(DDLPower.SelectedValue);
            }
            else
            {
                model.TeacherGroupID = 0;
            }
            if (Common.CheckMes.IsInt(SubjectID.SelectedValue))
            {
                model.SubjectID = Convert.ToInt32(SubjectID.SelectedValue);
            }
            else
            {
                model.SubjectID = 0;
            }
            if (Common.CheckMes.IsInt(DDLState.SelectedValue))
            {
                model.UserState = Convert.ToInt32(DDLState.SelectedValue);
            }
            else
            {
                model.UserState = 0;
            }

            //插入或者修改数据操作
            if (model.UID == "" || model.TeacherName == "")
            {
                Response.Write("<script>alert('请输入教师登录名称和教师真实姓名！')</script>");
            }
            else
            {
                // No id in the query string means a new teacher, and the UID must not already
                // exist according to CheckTeacherUID.
                if (string.IsNullOrEmpty(Common.GetMes.GetRequestQuery(Request, "id")))//如果不是编辑数据
                {

                    if (bll.CheckTeacherUID(model.UID) > 0)//检查UID是否存在
                    {

                        Response.Write("<script>alert('该教师登录名称已经存在，无法添加，请输入一个系统不存在的教师登录名称！')</script>");
                    }
                    else
                    {
                        bll.TeacherAdd(model);
                        // The confirm dialog either reloads a blank TeacherEdit.aspx for another
                        // entry or returns to TeacherInfo.aspx.
                        Common.MessageBox.myScriptMes(this.Page,
                             "if(confirm(\"信息保存成功，是否继续添加？否则返回信息列表。\")) {location.href=\"TeacherEdit.aspx\"} else  {location.href=\"TeacherInfo.aspx\"} ", "Suess");
                    }
                }
                else //编辑数据操作
                {
                    bll.TeacherEditByID(model);
                    Common.MessageBox.Show(this.Page, model.PWD + "信息修改成功......", "TeacherInfo.aspx", "Suess2");
                }
            }
        }
        //加载权限信息
        private void LoadPower()
        {
            DDLPower.DataSource = bll.TeacherGroupGetByID();
            DDLPower.DataTextField = "GroupName";
            DDLPower.DataValueField = "ID";
            DDLPower.DataBind();
        }
        private void LoadSubject()
        {
            SubjectBLL bll_Subject=new SubjectBLL ();
            SqlDataReader dr = bll_Subject.SubjectGetByID();
            // Binds only when the reader has rows and closes the reader either way, so the list
            // stays empty when no subjects exist.
            if (dr.HasRows)
            {
                SubjectID.DataSource = dr;
                SubjectID.DataTextField = "SubjectName";
                SubjectID.DataValueField = "ID";
                SubjectID.DataBind();
            }
            dr.Close();
        }
    }
}
