/*
 * Produces a stack of embedded chart objects that compare one or more exams, one object per
 * subject plus a final all-subjects object. exame_id may be a comma-separated list. Each ID is
 * turned into its exam name and joined into exameNames, while the subject list comes from the
 * first ID only. Each object loads cp1.swf and receives the exam IDs, subject ID, action, subject
 * name and exam names through flashvars. The markup collects in the public htmstr field.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
using Model;
using BLL;
using System.Data.SqlClient;

namespace VELDATIX.Manage
{
    public partial class ExameCP : System.Web.UI.Page
    {
        ExameBLL bll = new ExameBLL();
        public string htmstr = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // Without exame_id nothing is built and htmstr stays empty.
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "exame_id")))
            {
                string exame_id = GetMes.GetRequestQuery(Request, "exame_id").Trim();
                string action = GetMes.GetRequestQuery(Request, "action").Trim();
                //提取考试名称>>>>>开始>>>
                string[] exames;
                // Example: "5,7" gives {"5","7"}; each element goes through Convert.ToInt32, so an
                // empty element, as a trailing comma produces, throws.
                exames = exame_id.Split(',');
                string exameNames = "";
                for (int i = 0; i < exames.Length; i++)
                {
                    exameNames = exameNames + bll.ExameGetName(Convert.ToInt32(exames[i]));
                    // A comma follows every name but the last, so two IDs give "NameA,NameB".
                    if (((i + 1) < exames.Length)) { exameNames = exameNames + ","; }

                }
                //提取考试名称>>>>>结束>>>

                SqlDataReader dr = bll.ExameSubjectByEID(Convert.ToInt32(exames[0]));
                // Subjects come from the first exam only, so later exams in the list are charted
                // under that exam's subject IDs.
                while (dr.Read())
                {
                    htmstr += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"900\" height=\"330\">";
                    htmstr += "<param name=\"movie\" value=\"cp1.swf\" />";
                    htmstr +="<param name=\"wmode\" value=\"transparent\" />";
                    htmstr += "<param name=\"quality\" value=\"high\" />";
                    // The whole comma-separated exame_id list is passed, not just the first ID,
                    // and the trailing & ends the last variable.
                    htmstr += "<param name=\"flashvars\" value='exam_id=" + exame_id + "&Subject_id=" + (int)dr["Subject_id"] + "&action=" + HttpUtility.HtmlEncode(action) + "&subjectName=" + HttpUtility.HtmlEncode(dr["SubjectName"].ToString()) + "&Exams=" + HttpUtility.HtmlEncode(exameNames) + "&' />";
                    htmstr += "<param name=\"allowFullScreen\" value=\"true\" /> ";
                    htmstr += "</embed></object>";
                    htmstr += "<br>";
                }
                dr.Close();
                //各科
                htmstr += "<object classid=\"clsid:D27CDB6E-AE6D-11cf-96B8-444553540000\" codebase=\"http://download.macromedia.com/pub/shockwave/cabs/flash/swflash.cab#version=7,0,19,0\" width=\"900\" height=\"330\">";
                htmstr += "<param name=\"movie\" value=\"cp1.swf\" />";
                htmstr +="<param name=\"wmode\" value=\"transparent\" />";
                htmstr += "<param name=\"quality\" value=\"high\" />";
                // Subject_id=0 marks this object as the all-subjects chart, labelled 各科.
                htmstr += "<param name=\"flashvars\" value='exam_id=" + exame_id + "&Subject_id=0&action=" + HttpUtility.HtmlEncode(action) + "&subjectName=各科&Exams=" + HttpUtility.HtmlEncode(exameNames) + "&' />";
                htmstr += "<param name=\"allowFullScreen\" value=\"true\" /> ";
                htmstr += "</embed></object>";
                htmstr += "<br>";

            }
        }

    }
}
