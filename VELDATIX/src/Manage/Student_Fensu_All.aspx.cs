/*
 * Lists one student's exam records page by page and adds four Flash line charts for the same page.
 * The StudentNUM query value drives everything. PageDataBind sets the pager's record count, binds
 * Repeater1 to the current page and appends the chart objects to htmstr, and
 * AspNetPager1_PageChanged reruns it when the page changes. The public helpers turn exam IDs and
 * class numbers into names and build the per-exam subject score table for the repeater rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BLL;
using Model;
using Wuqi.Webdiyer;

namespace VELDATIX.Manage
{
    public class Student_Fensu_All : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Repeater Repeater1;
        protected AspNetPager AspNetPager1;

        private Student_Fensu_BLL bll2 = new Student_Fensu_BLL();
        private ExameBLL bll =new ExameBLL();
        /// <summary>
        /// Starts empty on each request. On a page change the postback skips the Page_Load branch,
        /// so the charts are appended only once per request.
        /// </summary>
        public string htmstr = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            if (!IsPostBack)
            {
                // Only an explicit empty value stops here. An absent StudentNUM gives null, which
                // does not equal "", so PageDataBind still runs.
                if (Request.QueryString["StudentNUM"] == "")
                {
                    return;
                }
                else
                {
                    PageDataBind();
                }
            }
        }
        public void PageDataBind()
        {
            string StudentNUM = Request.QueryString["StudentNUM"];
            AspNetPager1.RecordCount = bll2.GetSTExameCount(StudentNUM);
            // The filter is passed as SQL text with single quotes doubled, so O'Neil becomes
            // StudentNUM='O''Neil', and a null number matches an empty string. Records come newest
            // ID first.
            Repeater1.DataSource = bll2.GetExameStudent(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "StudentNUM='" + (StudentNUM ?? "").Replace("'", "''") + "'", "ID desc");
            Repeater1.DataBind();

            // The four chart blocks differ only in caption and Action (Class_PM, Grade_PM,
            // SumTotal, fensu_average), and only the first two also pass un=n. Each block passes
            // the current page size and page index, so the chart covers the same exams as the
            // listed page.
            htmstr += "<br>班排名折线图：<br>";
            htmstr += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"650\" height=\"350\">";
            htmstr += "<param name=\"movie\" value=\"Flash_Student_All50.swf\" />";
            htmstr += "<param name=\"wmode\" value=\"transparent\" />";
            htmstr += "<param name=\"quality\" value=\"high\" />";
            htmstr += "<param name=\"flashvars\" value='un=n&extent=1&StudentNUM=" + HttpUtility.HtmlEncode(StudentNUM) + "&Pagesize=" + AspNetPager1.PageSize + "&Action=Class_PM&Pageindex=" + AspNetPager1.CurrentPageIndex + "&' />";
            htmstr += "<param name=\"allowFullScreen\" value=\"true\" /> ";
            htmstr += "</embed></object>";
            htmstr += "<br>";
            
            htmstr += "<br>级排名折线图：<br>";
            htmstr += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"650\" height=\"350\">";
            htmstr += "<param name=\"movie\" value=\"Flash_Student_All50.swf\" />";
            htmstr += "<param name=\"wmode\" value=\"transparent\" />";
            htmstr += "<param name=\"quality\" value=\"high\" />";
            htmstr += "<param name=\"flashvars\" value='un=n&extent=1&StudentNUM=" + HttpUtility.HtmlEncode(StudentNUM) + "&Pagesize=" + AspNetPager1.PageSize + "&Action=Grade_PM&Pageindex=" + AspNetPager1.CurrentPageIndex + "&' />";
            htmstr += "<param name=\"allowFullScreen\" value=\"true\" /> ";
            htmstr += "</embed></object>";
            htmstr += "<br>";


            htmstr += "<br>总分折线图：<br>";
            htmstr += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"650\" height=\"350\">";
            htmstr += "<param name=\"movie\" value=\"Flash_Student_All50.swf\" />";
            htmstr += "<param name=\"wmode\" value=\"transparent\" />";
            htmstr += "<param name=\"quality\" value=\"high\" />";
            htmstr += "<param name=\"flashvars\" value='extent=1&StudentNUM=" + HttpUtility.HtmlEncode(StudentNUM) + "&Pagesize=" + AspNetPager1.PageSize + "&Action=SumTotal&Pageindex=" + AspNetPager1.CurrentPageIndex + "&' />";
            htmstr += "<param name=\"allowFullScreen\" value=\"true\" /> ";
            htmstr += "</embed></object>";
            htmstr += "<br>";

            htmstr += "<br>平均分折线图：<br>";
            htmstr += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"650\" height=\"350\">";
            htmstr += "<param name=\"movie\" value=\"Flash_Student_All50.swf\" />";
            htmstr += "<param name=\"wmode\" value=\"transparent\" />";
            htmstr += "<param name=\"quality\" value=\"high\" />";
            htmstr += "<param name=\"flashvars\" value='extent=1&StudentNUM=" + HttpUtility.HtmlEncode(StudentNUM) + "&Pagesize=" + AspNetPager1.PageSize + "&Action=fensu_average&Pageindex=" + AspNetPager1.CurrentPageIndex + "&' />";
            htmstr += "<param name=\"allowFullScreen\" value=\"true\" /> ";
            htmstr += "</embed></object>";
            htmstr += "<br>";
        }
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            PageDataBind();
        }
        public string exam_idtoName(int exam_id)
        {
            // Uses its own ExameBLL instance, which hides the bll field inside this method.
            ExameBLL bll=new ExameBLL ();
            return bll.ExameGetName(exam_id);
        }
        public string ClassNUMtoName(string ClassNUM)
        {
            StudentClassBLL bll = new StudentClassBLL();
            return HttpUtility.HtmlEncode(bll.ClassGetName(ClassNUM));
        }
        /// <summary>
        /// Builds a two-row table for one exam: subject names on top and the query-string student's
        /// score for each subject below. Both loops walk the same DataTable, so each score sits
        /// under its subject. An exam with no subjects gives two empty rows.
        /// </summary>
        public string exam_idtoSubject(int exam_id)
        {
                string StudentNUM = Request.QueryString["StudentNUM"];
                string Subjecttitle = "<table border='1' cellpadding='0' cellspacing='0'><tr>";
                DataTable dt =bll.ExameSubjectDTByEID(exam_id);
                foreach (DataRow dr in dt.Rows)
                {
                    Subjecttitle = Subjecttitle + "<td >" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "</td >";
                }
                Subjecttitle += "</tr><tr>";
                foreach (DataRow dr in dt.Rows)
                {
                    Subjecttitle = Subjecttitle + "<td >" + bll.GetFensuByEIDStNUMSid(exam_id, StudentNUM, Convert.ToInt32( dr["Subject_id"].ToString () )) + "</td >";
                }
                Subjecttitle += "</tr></table>";
                return Subjecttitle;
        }

    }
}
