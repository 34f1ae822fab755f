/*
 * Shows the students of the class named by the ClassNUM query value, one page at a time, and lets
 * the user delete students or move them to another class, another attribute or a new password.
 * Page_Load checks the login and the permission cookie on every request, but binds data only on
 * the first request. Every handler that changes data calls PageDataBind afterwards to reload the
 * list, the count and both list boxes. Each batch handler reads the comma-separated student IDs
 * from HSelectID.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Common;
using BLL;
using System.Data.SqlClient;



namespace VELDATIX.Manage
{
    public partial class Class_Student : System.Web.UI.Page
    {

        #region 页面加载事件
        protected void Page_Load(object sender, EventArgs e)
        {

            //判断用户是否登陆
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            //验证用户权限
            string Qx = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            // The decrypted permission text must contain "a_a" or "a_f" somewhere; otherwise the
            // user is sent to Body.aspx.
            if ((Qx.IndexOf("a_a") < 0) && (Qx.IndexOf("a_f") < 0))
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
                return;
            }
            // On postback the data is not reloaded here; each event handler calls PageDataBind
            // itself after it acts.
            if (IsPostBack) { return; }
            // Only an empty ClassNUM stops binding; a missing parameter is null, which passes this
            // check.
            if (Request.QueryString["ClassNUM"] == "") { return; }
            PageDataBind();
        }
        #endregion

        private BLL.StudentClassBLL bll = new BLL.StudentClassBLL();
        /// <summary>
        /// Set from the query string by PageDataBind, so it is empty until binding runs.
        /// </summary>
        public string ClassNUM = "";


        public void PageDataBind()
        {
            // The value is read again on each bind, so postbacks keep using the class from the
            // URL.
            ClassNUM = Request.QueryString["ClassNUM"];
            Label1.Text = HttpUtility.HtmlEncode(ClassNUM);
            //指定出记录总数
            AspNetPager1.RecordCount = bll.GetStudentCount(ClassNUM);
            //页面数据绑定
            Repeater1.DataSource = bll.GetStudentTable(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "ClassNUM='" + (ClassNUM ?? "").Replace("'", "''") + "'", "ID");
            Repeater1.DataBind();
            ListBox1.DataSource = bll.ClassGetByNUM();
            ListBox1.DataTextField = "ClassName";
            ListBox1.DataValueField = "ClassNUM";
            ListBox1.DataBind();
            // The value "0" leaves ListBox1 with nothing selected.
            if (ClassNUM != "0") { ListBox1.SelectedValue = ClassNUM; }
            ListBox2.DataSource = bll.AttributeGet();
            ListBox2.DataTextField = "Attribute_Name";
            ListBox2.DataValueField = "ID";
            ListBox2.DataBind();

        }

        #region 设置页面控件事件



        #region 分页页码改变的时候
        /// <summary>
        /// The pager needs a full rebind because postbacks load no data in Page_Load.
        /// </summary>
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            PageDataBind();
        }
        #endregion

        #region 删除信息事件
        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // Commands other than "Delete" are ignored.
            if (e.CommandName == "Delete")
            {
                //取得要删除的ID号
                int id = Convert.ToInt32(e.CommandArgument);

                //执行删除数据
                if (bll.StudentDelete(id))
                {
                    // The alert runs only on success; the list is rebound either way.
                    Response.Write("<script>alert('删除成功')</script>");
                }

                //重新绑定页面数据
                PageDataBind();
            }
        }

        #endregion


        #region 获取班级名称
        public string getClassName(string ClassNUM)
        {
            // The class name is HTML-encoded before it is returned.
            return HttpUtility.HtmlEncode(bll.ClassGetName(ClassNUM));
        }
        #endregion

        #region 返回学生属性
        /// <summary>
        /// Attribute 1 is shown in red; 0 and every other value are shown in green.
        /// </summary>
        public string Student_AttributeGetName(int ID)
        {
            string Str = "";
            switch (ID)
            {
                case 0: Str = "<font color=#008000>"; break;
                case 1: Str = "<font color=#FF0000>"; break;
                default: Str = "<font color=#008000>"; break;
            }
            Str = Str + bll.Student_AttributeGetName(ID) + "</font>";
            return Str;
        }
        #endregion

        /// <summary>
        /// HSelectID holds comma-separated student IDs.
        /// </summary>
        protected void BtnAllDel_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] Ids = HSelectID.Value.Trim().Split(',');
                for (int i = 0; i < Ids.Length; i++)
                {
                    // Each ID is parsed and rewritten as a plain integer, so "3, 7" becomes "3,7";
                    // a value that is not a number throws FormatException.
                    Ids[i] = Convert.ToInt32(Ids[i]).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
                // A count above zero counts as success, even if fewer rows than IDs were deleted.
                if (bll.StudentDeleteInId(string.Join(",", Ids)) > 0)
                {
                    Response.Write("<script>alert('删除成功')</script>");
                }
                else
                {
                    MessageBox.Show(this.Page, "指定信息删除失败，请重试或联系技术人员..", "error");
                }
                PageDataBind();
            }

        }
        #region 绑定操作
        /// <summary>
        /// Moves each selected student into the class chosen in ListBox1, one call per ID; each
        /// call's result is ignored.
        /// </summary>
        protected void BT1_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] Str = HSelectID.Value.Trim().Split(',');
                for (int i = 0; i < Str.Length; i++)
                {
                    bll.StudentClassNUMEditByIDNUM(Convert.ToInt32(Str[i]), ListBox1.SelectedValue.ToString());
                }
                PageDataBind();
            }
        }
        /// <summary>
        /// Sets the attribute chosen in ListBox2 on each selected student; with nothing selected,
        /// the empty value fails to convert.
        /// </summary>
        protected void BT3_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] Str = HSelectID.Value.Trim().Split(',');
                for (int i = 0; i < Str.Length; i++)
                {
                    bll.StudentAttributeEditByIDNUM(Convert.ToInt32(Str[i]), Convert.ToInt32(ListBox2.SelectedValue.ToString()));
                }
                PageDataBind();
            }
        }
        /// <summary>
        /// Gives each selected student the password typed in TextBox1, exactly as typed.
        /// </summary>
        protected void BT2_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] Str = HSelectID.Value.Trim().Split(',');
                for (int i = 0; i < Str.Length; i++)
                {
                    bll.StudentPWDEditByID(Convert.ToInt32(Str[i]), TextBox1.Text);
                }
                PageDataBind();
            }
        }

        #endregion

        #endregion
    }
}
