/*
 * Serves as the exam layer between callers and ExameDAL. It covers exam records, their subjects,
 * classes, subject teachers, enrolled students, exam numbers and per-subject scores. Every method
 * forwards its arguments unchanged to one shared ExameDAL field and returns the DAL's result as
 * is. No checks or transformations happen here, so all rules about valid ids, duplicates and
 * missing rows are set by the DAL.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;
namespace BLL
{
	public class ExameBLL
	{
		/// <summary>
		/// Members default to private in C#, and each ExameBLL gets its own ExameDAL when it is
		/// constructed.
		/// </summary>
		ExameDAL dal = new ExameDAL();
		public string ExameGetName(int id)
		{return this.dal.ExameGetName(id); }
		public int ExameAdd(string exam_name, string build_teacher, string build_TeacherName)
		{ return this.dal.ExameAdd(exam_name, build_teacher, build_TeacherName); }
		public int GetExameCount()
		{ return this.dal.GetExameCount(); }

        /// <summary>
        /// The two URL edits each update one stored value per exam id and return the DAL's integer
        /// unchanged.
        /// </summary>
        public int Edit_Exame_ShowHtmlURL(int id, string ShowHtmlURL)
        { return this.dal.Edit_Exame_ShowHtmlURL(id, ShowHtmlURL); }

        public int Edit_Exame_ResultExcelURL(int id, string ResultExcelURL)
        { return this.dal.Edit_Exame_ResultExcelURL(id, ResultExcelURL); }


        /// <summary>
        /// The Add methods take exam_id first and link subjects, classes, teachers and students to
        /// that exam; they run separately and in no enforced order.
        /// </summary>
        public int ExameSubjectAdd(int exam_id, int Subject_id, string SubjectName)
		{ return this.dal.ExameSubjectAdd( exam_id,  Subject_id,  SubjectName); }
		public int ExameClassAdd(int exam_id, int Student_Sum, string ClassNUM, string ClassName, string TeacherUID, string TeacherName)
		{ return this.dal.ExameClassAdd(exam_id, Student_Sum, ClassNUM, ClassName, TeacherUID, TeacherName); }
		public int ExameSbClass_teacherAdd(int exam_id, int Subject_id, string C_ID, string TeacherUID, string TeacherName)
		{ return this.dal.ExameSbClass_teacherAdd(exam_id, Subject_id, C_ID, TeacherUID, TeacherName); }
        public int ExameClassStudentAdd(int exam_id, string ClassNUM, string StudentNUM, string StudentName)
		{ return this.dal.ExameClassStudentAdd(exam_id, ClassNUM, StudentNUM, StudentName); }

		/// <summary>
		/// SqlDataReader results are handed back without being read or closed here, so the caller
		/// must close each one.
		/// </summary>
		public SqlDataReader ExameSubjectByEID(int ID)
		{ return this.dal.ExameSubjectByEID(ID); }
		public DataTable ExameSubjectDTByEID(int ID)
		{ return this.dal.ExameSubjectDTByEID(ID); }
		public SqlDataReader ExameSubjectByID(int ID) 
		{ return this.dal.ExameSubjectByID(ID); }
		public int GetExameSubjectID(int exam_id, string SubjectName) 
		{ return this.dal.GetExameSubjectID(exam_id, SubjectName); }
		public int ExameSubjectFen100Edit(int id, int fen100) 
		{ return this.dal.ExameSubjectFen100Edit(id, fen100); }

        public SqlDataReader ExameClassByEID(int ID) 
		{ return this.dal.ExameClassByEID(ID); }
        public int GetExameClassCount(int ID)
        { return this.dal.GetExameClassCount(ID); }

        public SqlDataReader ExameClassStudentByEID(int ID, string ClassNUM)
		{ return this.dal.ExameClassStudentByEID(ID, ClassNUM); }

		/// <summary>
		/// ExameNUM1 and ExameNUM2 pass through unvalidated, so their order and whether the bounds
		/// are inclusive are decided by the DAL.
		/// </summary>
		public SqlDataReader ExameStudentByENUM(int exam_id, int ExameNUM1, int ExameNUM2) 
		{ return this.dal.ExameStudentByENUM(exam_id, ExameNUM1, ExameNUM2); }


		public SqlDataReader NotExameStudent(int exam_id, string ClassNUM)
		{ return this.dal.NotExameStudent(exam_id, ClassNUM); }
		public string GetClassNameByEIDClassNUM(int exam_id, string ClassNUM)
		{ return this.dal.GetClassNameByEIDClassNUM(exam_id, ClassNUM); }
		/// <summary>
		/// Overload resolution by argument count picks the exam-wide count here and the per-class
		/// count when ClassNUM is added.
		/// </summary>
		public int GetExameStudentCount(int exam_id)
		{ return this.dal.GetExameStudentCount(exam_id); }
		public int GetExameStudentCount(int exam_id, string ClassNUM)
		{ return this.dal.GetExameStudentCount(exam_id, ClassNUM); }
		public int SetExameStudentCount(int exam_id, string ClassNUM, int Student_Sum)
		{ return this.dal.SetExameStudentCount(exam_id, ClassNUM, Student_Sum); }
		/// <summary>
		/// The single int here is exam_id, but in the two-int overload below the first int is a row
		/// id, so adding a second argument changes which record the call addresses.
		/// </summary>
		public int SetExameStudentExameNUM(int exam_id) 
		{ return this.dal.SetExameStudentExameNUM(exam_id); }
		public string GetStudentNUMByExameNUM(int exam_id, int ExameNUM) 
		{ return this.dal.GetStudentNUMByExameNUM(exam_id, ExameNUM); }
		public int SetExameStudentExameNUM(int id, int ExameNUM) 
		{ return this.dal.SetExameStudentExameNUM(id, ExameNUM); }
		public int SetExameStudentExameNUMbySTNUM(int exam_id, string StudentNUM, int ExameNUM) 
		{ return this.dal.SetExameStudentExameNUMbySTNUM(exam_id, StudentNUM, ExameNUM); }
		public int ExameStudentDelByID(int id) 
		{ return this.dal.ExameStudentDelByID(id); }
		public int ExameStudentDelByEIDSTNUM(int exam_id, string StudentNUM)
		{ return this.dal.ExameStudentDelByEIDSTNUM(exam_id, StudentNUM); }



		/// <summary>
		/// Without Fensu the DAL's three-argument add runs; any default score is chosen there, not
		/// in this class.
		/// </summary>
		public int ExameFensuStudentAdd(int exam_id, int Subject_id, string StudentNUM)
		{ return this.dal.ExameFensuStudentAdd(exam_id, Subject_id, StudentNUM); }
		public int ExameFensuStudentAdd(int exam_id, int Subject_id, string StudentNUM, double Fensu)
		{ return this.dal.ExameFensuStudentAdd(exam_id, Subject_id, StudentNUM, Fensu); }

		/// <summary>
		/// The DAL's double comes back with no rounding or handling of a missing score at this
		/// level.
		/// </summary>
		public double GetFensuByEIDStNUMSid(int exam_id, string StudentNUM, int Subject_id)
		{ return this.dal.GetFensuByEIDStNUMSid(exam_id, StudentNUM, Subject_id); }

		public int SetFensuByEIDStNUMSid(int exam_id, string StudentNUM, int Subject_id, double Fensu)
		{ return this.dal.SetFensuByEIDStNUMSid(exam_id, StudentNUM, Subject_id, Fensu); }

		public int ExameFensuStudentDelbyexam_id(int exam_id) 
		{ return this.dal.ExameFensuStudentDelbyexam_id(exam_id); }
		/// <summary>
		/// These deletes remove only through the DAL and nothing here cascades, so clearing a whole
		/// exam takes separate calls to the Fensu, Count, SubjectTeacher, Student, Class, Subject
		/// and exam deletes, in an order this class leaves to the caller.
		/// </summary>
		public int ExameFensuStudentDelbyStudentNUM(int exam_id, string StudentNUM)
		{ return this.dal.ExameFensuStudentDelbyStudentNUM(exam_id, StudentNUM); }
		public int ExameFensuStudentDelbySubject_id(int exam_id, int Subject_id)
		{ return this.dal.ExameFensuStudentDelbySubject_id(exam_id, Subject_id); }

			
		public int ExameDelbyexam_id(int exam_id)
		{ return this.dal.ExameDelbyexam_id(exam_id); }

		public int ExameCountDelbyexam_id(int exam_id)
		{ return this.dal.ExameCountDelbyexam_id(exam_id); }


		public int ExameSubjectTeacherDelbyexam_id(int exam_id)
		{ return this.dal.ExameSubjectTeacherDelbyexam_id(exam_id); }

		public int ExameSubjectTeacherDelbySubject_id(int exam_id, int Subject_id)
		{ return this.dal.ExameSubjectTeacherDelbySubject_id(exam_id, Subject_id); }
		public int ExameSubjectTeacherDelbyC_ID(int exam_id, string C_ID)
		{ return this.dal.ExameSubjectTeacherDelbyC_ID(exam_id, C_ID); }

		public int ExameStudentDelbyexam_id(int exam_id)
		{ return this.dal.ExameStudentDelbyexam_id(exam_id); }

		public int ExameClassDelbyexam_id(int exam_id)
		{ return this.dal.ExameClassDelbyexam_id(exam_id); }
		/// <summary>
		/// The ClassNUM overloads of the class and count deletes narrow the exam-wide versions to
		/// one class.
		/// </summary>
		public int ExameClassDelbyexam_id(int exam_id, string ClassNUM)
		{ return this.dal.ExameClassDelbyexam_id(exam_id, ClassNUM); }
		public int ExameCountDelbyexam_id(int exam_id, string ClassNUM)
		{ return this.dal.ExameCountDelbyexam_id(exam_id, ClassNUM); }
		public int ExameSubjectDelbyexam_id(int exam_id)
		{ return this.dal.ExameSubjectDelbyexam_id(exam_id); }
		public int ExameSubjectDelbySubject_id(int exam_id, int Subject_id)
		{ return this.dal.ExameSubjectDelbySubject_id(exam_id, Subject_id); }
	}
}
