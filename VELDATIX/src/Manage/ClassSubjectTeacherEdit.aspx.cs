/*
 * Builds an HTML table for choosing which teacher covers one subject in one class. Page_Load
 * checks the login and the a_c marker in the decrypted permission cookie, then on first load calls
 * PageDataBind. PageDataBind reads sb_ID and ClassNUM from the query string and shows the class
 * and subject names. It then walks the subject list and, inside that loop, each subject's
 * teachers, appending one row per subject to strHtml with one link per teacher to
 * ClassSubjectTeacherEditSet.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
using System.Data.SqlClient;
using BLL;

namespace VELDATIX.Manage
{
    public partial class ClassSubjectTeacherEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Starts empty on every request and stays empty on postbacks or when sb_ID is absent,
        /// because rows are appended only inside PageDataBind's sb_ID branch.
        /// </summary>
        public string strHtml = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            ///检查用户权限
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // The key 6 must match the one used to encrypt the T_PowerMes cookie; the page then
            // needs the a_c marker anywhere in the decrypted text.
            string headmly = Common.EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);/////解密
            if ((headmly.IndexOf("a_c")<0))
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
                return;
            }
            else
            {
                // Rows are built only on first load, so strHtml is empty after a postback.
                if (!IsPostBack)
                {
                    PageDataBind();
                }
            }
        }

        //构造换班记录
        public void PageDataBind() {
            SubjectBLL sbbll =new SubjectBLL ();
            StudentClassBLL classbll= new StudentClassBLL ();
            TeacherBLL Tbll = new TeacherBLL ();
            //页面参数初始化
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "sb_ID")))//
            {
                // A non-numeric sb_ID makes Convert.ToInt32 throw before anything is bound.
                int sb_id = Convert.ToInt32(GetMes.GetRequestQuery(Request,"sb_ID"));
                string ClassNUM =GetMes.GetRequestQuery(Request,"ClassNUM");
                Label1.Text = HttpUtility.HtmlEncode(classbll.ClassGetName(ClassNUM));
                Label2.Text = HttpUtility.HtmlEncode(sbbll.SubjectGetName(sb_id));
                //构造各学科设置教师项
                SqlDataReader drSubject = sbbll.SubjectGetByID();
                while (drSubject.Read())
                {
                    int sBs = Convert.ToInt32(drSubject["ID"]);            
                    // A second reader opens for each subject while drSubject is still open, and it
                    // is closed before the next subject is read.
                    SqlDataReader trTeacher = Tbll.TeacherGetBySubjectID(sBs);
                    string htmlColor= " color='#008000'";
                    // The subject being edited is drawn red and every other subject green; all
                    // teacher links in a row take that row's colour.
                    if (sb_id == sBs) { htmlColor = " color='#FF0000'"; } 
                    strHtml += "<tr>";
                    strHtml += "<td><font "+htmlColor+">" + HttpUtility.HtmlEncode(drSubject["SubjectName"].ToString()) + "学科的教师：</font></td><td >";
                    while (trTeacher.Read())
                    {
                        // Every link carries the selected sb_ID, not this row's subject ID, so a
                        // teacher picked from any row is assigned to the subject being edited.
                        strHtml += "<a href='ClassSubjectTeacherEditSet.aspx?ClassNUM=" + HttpUtility.HtmlEncode(ClassNUM) + "&sb_ID=" + sb_id + "&T_ID=" + trTeacher["id"].ToString() + "'><font "+htmlColor+">" +
                            HttpUtility.HtmlEncode(trTeacher["TeacherName"].ToString()) + "</font></a>　";
                    }
                    trTeacher.Close();
                        strHtml += "&nbsp;";
                        strHtml += "</td></tr>";
                }
                strHtml += "<tr>";
                // The closing row sends T_ID=0 to the same target page, with link text offering no
                // teacher at all.
                strHtml += "<td>其它</td><td ><a href='ClassSubjectTeacherEditSet.aspx?ClassNUM=" + HttpUtility.HtmlEncode(ClassNUM) + "&sb_ID=" + sb_id + "&T_ID=0'>不设置任何教师</a></td></tr>";
                drSubject.Close(); 
            }
        
        }

    }
}
