/*
 * Writes one student's results across exams as a bare XML document. Each row of the requested page
 * becomes an element holding the exam name and the value of one column. StudentNUM picks the
 * student, Pagesize and Pageindex pick the page, and Action names the column copied into the Fen
 * attribute.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Common;
using BLL;

namespace VELDATIX.Manage
{
    public class Flash_Student_All : System.Web.UI.Page
    {
        Student_Fensu_BLL bll2 = new Student_Fensu_BLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            string StudentNUM = GetMes.GetRequestQuery(Request, "StudentNUM").Trim();
            // A non-numeric Pagesize or Pageindex makes Convert.ToInt32 throw before any XML is
            // written.
            int Pagesize = Convert.ToInt32(GetMes.GetRequestQuery(Request, "Pagesize").Trim());
            int Pageindex = Convert.ToInt32(GetMes.GetRequestQuery(Request, "Pageindex").Trim());
            string Action = GetMes.GetRequestQuery(Request, "Action").Trim();


            DataTable dt1 = new DataTable();
            dt1 = bll2.GetExameStudent(Pagesize, Pageindex, "StudentNUM='" + StudentNUM.Replace("'", "''") + "'", "ID");
            int dtcount = dt1.Rows.Count;
            Response.Write("<?xml version='1.0' encoding='utf-8'?><数据>");
            for (int i = 0; i < dtcount; i++)
            {
                // Action must name a column of the returned table; otherwise the row indexer
                // throws partway through the output.
                Response.Write("<资料" +
                   " ExameName='" + exam_idtoName(Convert.ToInt32(dt1.Rows[i]["exam_id"].ToString())) + "' " +
                   " Fen='" + dt1.Rows[i][Action].ToString() + "'" +
                   "/>");
            }
            Response.Write("</数据>");
        }
        public string exam_idtoName(int exam_id)
        {
            ExameBLL bll = new ExameBLL();
            return bll.ExameGetName(exam_id);
        }
        public string ClassNUMtoName(string ClassNUM)
        {
            StudentClassBLL bll = new StudentClassBLL();
            return bll.ClassGetName(ClassNUM);
        }
    }
}
