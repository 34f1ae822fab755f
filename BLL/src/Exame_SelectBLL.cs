/*
 * Supports exam result viewing: it fetches students, subject and class tables, subject teacher
 * names, per-subject count tables and a class up/down count. Every call is forwarded unchanged to
 * Exame_SelectDAL.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class Exame_SelectBLL
	{
		Exame_SelectDAL dal = new Exame_SelectDAL();
		/// <summary>
		/// Orderby is passed through as a raw string, so its accepted form is set by the DAL; the
		/// reader is returned open for the caller to close.
		/// </summary>
		public SqlDataReader ExameStudent(int exam_id, string ClassNUM, string Orderby)
		{ return this.dal.ExameStudent(exam_id, ClassNUM, Orderby); }
		public DataTable ExameSubjectByEID_GetTable(int exam_id)
		{ return this.dal.ExameSubjectByEID_GetTable(exam_id); }
		public DataTable ExameClassByEID_GetTable(int exam_id)
		{ return this.dal.ExameClassByEID_GetTable(exam_id); }
		public DataTable ExameClassStudentByEID_GetTable(int exam_id, string ClassNUM)
		{ return this.dal.ExameClassStudentByEID_GetTable(exam_id, ClassNUM); }
		public string ExameSubjectTeacherName(int exam_id, int Subject_id, string C_ID)
		{ return this.dal.ExameSubjectTeacherName(exam_id, Subject_id, C_ID); }

		public DataTable SubjectCount_GetTable(int exam_id, int Subject_id, string ClassNUM)
		{ return this.dal.SubjectCount_GetTable(exam_id, Subject_id, ClassNUM); }

		/// <summary>
		/// INdown, INup and the two YN strings pass through unvalidated and the DAL alone decides
		/// how they combine into the count.
		/// </summary>
		public int Class_downup_num_YN(int exam_id, string ClassNUM, int INdown, int INup, string downYN, string upYN)
		{ return this.dal.Class_downup_num_YN(exam_id, ClassNUM, INdown, INup, downYN, upYN); }
	}
}
