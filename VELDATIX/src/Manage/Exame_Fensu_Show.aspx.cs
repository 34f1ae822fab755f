/*
 * Builds an HTML score sheet for one exam as a string in htmlstr, which the markup outputs. On the
 * first request, LoadData takes exame_id from the query string, stores it in Session["Myexame_id"]
 * and calls Loadhtm. Loadhtm writes a header of four fixed columns plus one column per subject. It
 * then writes one row per student, with links to Student_Fensu_All.aspx and a score looked up for
 * every subject.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using BLL;
using Model;

namespace VELDATIX.Manage
{
    public class Exame_Fensu_Show : System.Web.UI.Page
    {
        protected HtmlForm form1;

        private ExameBLL bll = new ExameBLL();
        public int htm_exame_id = 0;
        /// <summary>
        /// Starts empty on each request and is only appended to; Loadhtm runs at most once per
        /// request, from the non-postback branch.
        /// </summary>
        public string htmlstr = "";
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
                Session["Myexame_id"] = exame_id;
                htm_exame_id = exame_id;
                Loadhtm(exame_id);
            }
        }

        public string getExameName(int exame_id)
        {
            return bll.ExameGetName(exame_id);
        }

        public string GetClassNameByEIDClassNUM(int exam_id,string ClassNUM)
        {

            return bll.GetClassNameByEIDClassNUM(exam_id, ClassNUM);
        }
        private void Loadhtm(int exame_id)
        {
            Exame_SelectBLL bll_Select = new Exame_SelectBLL();
            
            //subject
            DataTable subject_dt = new DataTable();
            subject_dt = bll_Select.ExameSubjectByEID_GetTable(exame_id);


            //循环科目
            htmlstr += "                <table cellpadding=\"3\" cellspacing=\"1\" class=\"Admin_Table2\">";
            htmlstr += "                    <thead>";
            htmlstr += "                        <tr class=\"Admin_Table_Title\">";
            htmlstr += "                            <th >姓名</th> ";
            htmlstr += "                            <th >学号</th>";
            htmlstr += "                            <th >考号</th>";
            htmlstr += "                            <th >班级</th>";
            // The header and the body both walk subject_dt in the same row order, which keeps each
            // score under its own subject heading.
            for (int i = 0; i < subject_dt.Rows.Count; i++)
            {

                htmlstr += "<th >" + HttpUtility.HtmlEncode(subject_dt.Rows[i]["SubjectName"].ToString()) + "</th>";

            }
            htmlstr += "                        </tr>";
            htmlstr += "                    </thead>";

            // The student reader stays open while each row makes further BLL calls for the class
            // name and the scores; it is closed only after the loop ends.
            SqlDataReader dr = bll.ExameClassStudentByEID(exame_id,"");
            while (dr.Read())
            {
                string StudentNUM = dr["StudentNUM"].ToString();
                htmlstr += "<tr>";
                // The student number is URL-encoded in the link and HTML-encoded in the visible
                // text, so both the name cell and the number cell open the same student's history.
                htmlstr += "<td><a href=../Manage/Student_Fensu_All.aspx?StudentNUM=" + HttpUtility.UrlEncode(StudentNUM) + ">";
                htmlstr += HttpUtility.HtmlEncode(dr["StudentName"].ToString());
                htmlstr += "</a></td>  ";
                htmlstr += "<td>";
                htmlstr +="<a href=../Manage/Student_Fensu_All.aspx?StudentNUM=" + HttpUtility.UrlEncode(StudentNUM) + ">"+HttpUtility.HtmlEncode(StudentNUM) +"</a></td>";
                htmlstr += "<td>";
                // The direct (int) cast requires ExameNUM to arrive as a 32-bit integer; any other
                // type, or DBNull, throws InvalidCastException.
                htmlstr += ((int)dr["ExameNUM"]).ToString() + "</td>";
                htmlstr += "<td>";
                htmlstr += HttpUtility.HtmlEncode(GetClassNameByEIDClassNUM(exame_id, dr["ClassNUM"].ToString())) + "</td>";
                for (int i = 0; i < subject_dt.Rows.Count; i++)
                {
                    // Makes one lookup per student per subject, so 40 students and 5 subjects make
                    // 200 calls.
                    double score = bll.GetFensuByEIDStNUMSid(exame_id, StudentNUM, Convert.ToInt32(subject_dt.Rows[i]["Subject_id"].ToString()));
                    htmlstr += "<td >" + score.ToString() + "</td>";
                }
                htmlstr += "                        </tr>";
            }
            dr.Close();
            
           
            htmlstr += "</table>";
        }


    }
}
