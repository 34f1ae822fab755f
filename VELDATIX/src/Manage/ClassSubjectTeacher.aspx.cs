/*
 * Builds an HTML grid with classes as rows and subjects as columns, where each cell names the
 * teacher assigned to that class and subject and links to that assignment's edit page. Page_Load
 * checks login and the a_c permission token, handles a subject delete sent through the DelID query
 * value, and on the first load builds the grid into the public strHtml string for the markup to
 * write out. A subject's teacher assignments are removed only after the subject delete itself
 * returns a count above zero.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using BLL;
using Common;
using Wuqi.Webdiyer;
namespace VELDATIX.Manage
{
	public class ClassSubjectTeacher : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm form1;
		StudentClassBLL bll = new StudentClassBLL();
		SubjectBLL bll2 = new SubjectBLL();
		TeacherBLL bll3 = new TeacherBLL();
		public string strHtml;
		protected void Page_Load(object sender, EventArgs e)
		{
			// Reset on each request because PageDataBind only appends to it.
			strHtml = "";
			CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
			string T_PowerMes = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
			if (T_PowerMes.IndexOf("a_c") < 0)
			{
				MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
			}
			else
			{
				if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "DelID")))
				{
					int ID = Convert.ToInt32(GetMes.GetRequestQuery(Request, "DelID"));
					if (bll2.SubjectDelByID(ID) > 0)
					{
						bll.Subject_teacherDeleteBySubjectID(ID);
						MessageBox.Show(this.Page, "学科信息成功删除..", "ClassSubjectTeacher.aspx", "suess");
					}
					else
					{
						MessageBox.Show(this.Page, "学科信息删除失败，请重试或联系技术人员..", "error");
					}
				}
				if (!IsPostBack)
				{
					PageDataBind();
				}
			}
		}
		/// <summary>
		/// 绑定页面数据
		/// </summary>
		public void PageDataBind()
		{
			SqlDataReader dr = bll.ClassGetByNUM();
			DataTable dt = bll2.SubjectGetTable();
			strHtml += "     <thead>";
			strHtml += "        <tr class='Admin_Table_Title'>";
			strHtml += "<th >班级(班主任)\\<a href=SubjectInfo.aspx>学科</a></th>";
			// One header column per subject, in the same row order that each class row reuses
			// below, so the cells line up under their headers.
			foreach (DataRow dritem in dt.Rows)
			{
				strHtml += "<th >" + HttpUtility.HtmlEncode(dritem["SubjectName"].ToString()) + "<a title='修改学科信息..'href='SubjectEdit.aspx?PID=" + dritem["ID"].ToString() + "'><img src='../Images/Edit.gif'/></a> <a title='删除该学科..'href='ClassSubjectTeacher.aspx?DelID=" + dritem["ID"].ToString() + "'><img src='../Images/Delete.gif'/></a></th>";
			}
			strHtml += "        </tr>";
			strHtml += "     </thead>";
			while (dr.Read())
			{
				strHtml += "<tr>";
				// The first cell shows the class name with its head teacher's name, and both are
				// HTML-encoded.
				strHtml += "<td>" + HttpUtility.HtmlEncode(dr["ClassName"].ToString()) + "(" + HttpUtility.HtmlEncode(bll3.TeacherGetName(dr["TeacherUID"].ToString())) + ")</td>";
				foreach (DataRow dritem in dt.Rows)
				{
					strHtml += "<td >";
					// Each cell makes two lookups, the teacher id for the class and subject and
					// then that teacher's name. A grid of 10 classes by 8 subjects therefore makes
					// 160 lookups, plus 10 more for the head teachers.
					strHtml += "<a href='ClassSubjectTeacherEdit.aspx?ClassNUM=" + dr["ClassNUM"].ToString() + "&sb_ID=" + Convert.ToInt32(dritem["ID"].ToString()) + "'>" + HttpUtility.HtmlEncode(bll3.TeacherGetName(bll2.SubjectGetTeacher(dr["ClassNUM"].ToString(), Convert.ToInt32(dritem["ID"].ToString())))) + "</a></td>";
				}
				strHtml += "</tr>";
			}
			dr.Close();
		}
	}
}
