/*
 * Manages which classes and students take part in an exam chosen by the exam_id query value, with
 * an optional ClassNUM value to pick one class. LoadData binds the exam's classes, and, when a
 * class is given, the students already enrolled and those not yet enrolled. The exam and class are
 * copied into hidden fields because postback handlers read them from there. Each repeater command
 * changes enrollment and per-subject score rows, recomputes the class's stored student count where
 * needed, and rebinds. The public helpers are called from the markup to format names, counts and
 * attributes.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BLL;
using Common;
using Wuqi.Webdiyer;

namespace VELDATIX.Manage
{
	public class ExameClassStudentAdd : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm form1;
		protected Repeater Repeater1;
		protected Repeater Repeater3;
		protected HiddenField ClassNUM1;
		protected HiddenField exam_id1;
		protected Repeater Repeater2;
	    /// <summary>
	    /// Stays empty unless LoadData finds a ClassNUM query value; ClassNUMFont compares against
	    /// it to highlight the chosen class.
	    /// </summary>
	    public string ClassNUM = "";
		public int exam_id;
		ExameBLL bll = new ExameBLL();
		/// <summary>
		/// 页面加载事件方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, EventArgs e)
		{
			CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
			if (EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6).IndexOf("b_e") < 0)
			{
				MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
			}
			if (!IsPostBack)
			{
				LoadData();
			}
		}
		/// <summary>
		/// 加载数据...
		/// </summary>
		private void LoadData()
		{
			// Without exam_id nothing is bound; without ClassNUM only the class list is bound.
			if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "exam_id")))
			{
				exam_id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "exam_id"));
				if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "ClassNUM")))
				{
					ClassNUM = GetMes.GetRequestQuery(Request, "ClassNUM");
					// On postback Page_Load does not call LoadData, so the public fields hold
					// their defaults; these hidden fields carry the exam and class to
					// Repeater3_ItemCommand.
					ClassNUM1.Value = ClassNUM;
					exam_id1.Value = exam_id.ToString();
					Repeater2.DataSource = bll.ExameClassStudentByEID(exam_id, ClassNUM);
					Repeater2.DataBind();
					Repeater3.DataSource = bll.NotExameStudent(exam_id, ClassNUM);
					Repeater3.DataBind();
				}
				Repeater1.DataSource = bll.ExameClassByEID(exam_id);
				Repeater1.DataBind();
			}
		}
		/// <summary>
		/// 调用方法获取考试场次名称
		/// </summary>
		/// <param name="exame_id"></param>
		/// <returns></returns>
		public string getExameName(int exame_id)
		{
			return bll.ExameGetName(exame_id);
		}
		/// <summary>
		/// 场次事件操作
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			if (e.CommandName == "Del")
			{
				// The argument is the exam id, a comma, then the class number; for example 12,C01
				// gives exam 12 and class C01.
				string[] stArr = (e.CommandArgument.ToString()).Split(',');
				int exam_id = Convert.ToInt32(stArr[0]);
				string CLASSNUM = stArr[1];
				SqlDataReader dr = bll.ExameClassStudentByEID(exam_id, CLASSNUM);
				// Each enrolled student's score rows and enrollment row are deleted first, then
				// the class's count row and its class row.
				while (dr.Read())
				{
					bll.ExameFensuStudentDelbyStudentNUM(exam_id, dr["StudentNUM"].ToString());
					bll.ExameStudentDelByEIDSTNUM(exam_id, dr["StudentNUM"].ToString());
				}
				dr.Close();
				bll.ExameCountDelbyexam_id(exam_id, CLASSNUM);
				bll.ExameClassDelbyexam_id(exam_id, CLASSNUM);
				Response.Write("<script>alert('删除成功')</script>");
			}
			// Rebinding runs for every command, not only Del.
			LoadData();
		}
		/// <summary>
		/// 学生事件操作
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		protected void Repeater2_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			if (e.CommandName == "Del")
			{
				// The argument order is enrollment row id, exam id, class number, then student
				// number; 40,12,C01,S9 removes row 40 and S9's score rows in exam 12.
				string[] stArr = (e.CommandArgument.ToString()).Split(',');
				int exam_id = Convert.ToInt32(stArr[1]);
				int ExameStudenID = Convert.ToInt32(stArr[0]);
				string ClassNUM = stArr[2];
				string StudentNUM = stArr[3];
				bll.ExameFensuStudentDelbyStudentNUM(exam_id, StudentNUM);
				bll.ExameStudentDelByID(ExameStudenID);
				// The count is taken again from the stored rows instead of being decremented, so
				// it matches the enrollments that remain.
				int count = bll.GetExameStudentCount(exam_id, ClassNUM);
				bll.SetExameStudentCount(exam_id, ClassNUM, count);
				Response.Write("<script>alert('删除成功')</script>");
			}
			LoadData();
		}
		protected void Repeater3_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			if (e.CommandName == "Add")
			{
				string NUM = e.CommandArgument.ToString();
				StudentClassBLL bll1 = new StudentClassBLL();
				string name = bll1.StudentGetName(NUM);
				int exam_idd = Convert.ToInt32(exam_id1.Value);
				bll.ExameClassStudentAdd(exam_idd, ClassNUM1.Value, NUM, name);
				// One score row is added for each subject attached to the exam, so an exam with 3
				// subjects adds 3 rows for this student.
				SqlDataReader SubDr = bll.ExameSubjectByEID(exam_idd);
				while (SubDr.Read())
				{
					bll.ExameFensuStudentAdd(exam_idd, Convert.ToInt32(SubDr["Subject_id"]), NUM);
				}
				SubDr.Close();
				int count = bll.GetExameStudentCount(exam_idd, ClassNUM1.Value);
				bll.SetExameStudentCount(exam_idd, ClassNUM1.Value, count);
				// The class and name are JavaScript-encoded before going into the alert; the exam
				// id has already been parsed as an integer above.
				Response.Write("<script>alert('添" + HttpUtility.JavaScriptStringEncode(ClassNUM1.Value) + "加" + exam_id1.Value + "成" + HttpUtility.JavaScriptStringEncode(name) + "功')</script>");
			}
			LoadData();
		}
		public string StudentCount(string ClassNUM)
		{
			StudentClassBLL bll3 = new StudentClassBLL();
			// Returns the class's student count with the unit character appended, e.g. 45 becomes
			// "45人".
			string count = bll3.GetStudentCount(ClassNUM).ToString() + "人";
			return count;
		}
		/// <summary>
		/// 班级显示设计
		/// </summary>
		/// <param name="CNUM"></param>
		/// <param name="ClassName"></param>
		/// <returns></returns>
		public string ClassNUMFont(string CNUM, string ClassName)
		{
			string str = "";
			// Highlighting applies only while ClassNUM is set, which happens during LoadData.
			if (ClassNUM == CNUM)
			{
				str = "<font color=#FF0000><b>";
				str = str + HttpUtility.HtmlEncode(ClassName);
				str = str + "</b></font>";
			}
			else
			{
				str = HttpUtility.HtmlEncode(ClassName);
			}
			return str;
		}
		/// <summary>
		/// 获取班级名称
		/// </summary>
		/// <param name="exam_id"></param>
		/// <param name="ClassNUM"></param>
		/// <returns></returns>
		public string GetClassNameByEIDClassNUM(int exam_id, string ClassNUM)
		{
			return HttpUtility.HtmlEncode(bll.GetClassNameByEIDClassNUM(exam_id, ClassNUM));
		}
		/// <summary>
		/// 得到学生属性
		/// </summary>
		/// <param name="StudentNUM"></param>
		/// <returns></returns>
		public string Student_AttributeGetName(string StudentNUM)
		{
			StudentClassBLL bllss = new StudentClassBLL();
			string str = "";
			int Student_Attribute_ID = bllss.GetStudentStudent_Attribute_ID(StudentNUM);
			// Attribute id 1 is shown in red; 0 and every other value are shown in green.
			switch (Student_Attribute_ID)
			{
				case 0: str = "<font color=#008000>"; break;
				case 1: str = "<font color=#FF0000>"; break;
				default: str = "<font color=#008000>"; break;
			}
			str = str + bllss.Student_AttributeGetName(Student_Attribute_ID) + "</font>";
			return str;
		}
	}
}
