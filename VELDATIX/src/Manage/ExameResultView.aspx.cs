/*
 * Shows an exam's classes, each with a nested list of its students, to a logged-in user. On the
 * first request, LoadData reads exame_id from the query string and binds Repeater1 to the exam's
 * classes. For every class row, Repeater1_ItemDataBound binds the inner Repeater2 to that class's
 * students. The exam ID reaches the item handler through the Exameidtemp label text, and the
 * public helpers give the markup the exam name and subject titles.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Model;
using BLL;
namespace VELDATIX.Manage
{
    public class ExameResultView : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label Exameidtemp;
        protected Repeater Repeater1;

        public int htm_exame_id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            if (!IsPostBack)
            {
                LoadData();
            }
        }
        //加载考生普通显示数据（不查询密码）
        private void LoadData()
        {

            if (!string.IsNullOrEmpty(Common.GetMes.GetRequestQuery(Request, "exame_id")))
            {

                int exame_id = Convert.ToInt32(Common.GetMes.GetRequestQuery(Request, "exame_id"));
                htm_exame_id = exame_id;
                // This must be set before Repeater1.DataBind below, because each ItemDataBound
                // call parses this label text back into the exam ID; an empty label would make
                // Convert.ToInt32 throw.
                Exameidtemp.Text = exame_id.ToString();
                Repeater1.DataSource = bll.ExameClassByEID(exame_id);
                Repeater1.DataBind();
            }
        }
        private ExameBLL bll = new ExameBLL();
        private Exame_SelectBLL bll_Select = new Exame_SelectBLL();
        public string getExameName(int exame_id)
        {
           return bll.ExameGetName(exame_id);
        }
        public string showSubjecttitle(int exame_id)
        {
            string title = "";
            // Joins the subject names with no separator, so subjects "A" and "B" give "AB"; an
            // exam with no subjects gives an empty string.
            SqlDataReader dr=bll.ExameSubjectByEID(exame_id);
            while (dr.Read())
            {
                title += dr["SubjectName"].ToString();
            }
            dr.Close();
            return title;
        }

        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                string s = DataBinder.Eval(e.Item.DataItem, "ClassNUM").ToString();//班级编号
                Repeater Repeater2 = (Repeater)e.Item.FindControl("Repeater2");

                //查询该具体班级的信息
                Repeater2.DataSource = bll_Select.ExameStudent(Convert.ToInt32(Exameidtemp.Text.ToString()), s,"");
                Repeater2.DataBind();
            }
        }
    }
}
