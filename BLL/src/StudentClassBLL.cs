/*
 * Manages classes, students, student attributes and subject-teacher links through StudentClassDAL.
 * Most methods forward directly; a few turn the DAL's affected-row count into a bool. The
 * overloads of GetPageTable supply default filter and sort values before delegating. Readers
 * returned here stay open until the caller closes them.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class StudentClassBLL
	{
        /// <summary>
        /// A private field, created once per StudentClassBLL instance, that backs every call in
        /// this class.
        /// </summary>
        StudentClassDAL dal=new StudentClassDAL();

        public SqlDataReader ClassGetByNUM(string ClassNUM)
        { return this.dal.ClassGetByNUM(ClassNUM); }
        public int CheckClassNUM(string ClassNUM)
        { return this.dal.CheckClassNUM(ClassNUM); }
        /// <summary>
        /// Without ClassNUM this overload calls the DAL's parameterless ClassGetByNUM; the result
        /// set it yields is decided there.
        /// </summary>
        public SqlDataReader ClassGetByNUM()
        { return this.dal.ClassGetByNUM(); }
        public string ClassGetName(string ClassNUM)
        { return this.dal.ClassGetName(ClassNUM); }
        public string ClassTeacherGetUID(string ClassNUM)
        { return this.dal.ClassTeacherGetUID(ClassNUM); }
        public string ClassGetNUM(string ClassName)
        { return this.dal.ClassGetNUM(ClassName); }
        public int GetDatacount()
        {return this.dal.GetDatacount();}  
        public int GetDatacount(string TeacherUID)
        { return this.dal.GetDatacount(TeacherUID); }  
        /// <summary>
        /// Defaults strwhere to "" and orderby to "ID" by routing through the four-argument
        /// overload, e.g. GetPageTable(10, 2) becomes GetPageTable(10, 2, "", "ID").
        /// </summary>
        public DataTable GetPageTable(int Pagesize, int Pageindex)
        { return GetPageTable(Pagesize, Pageindex, "", "ID"); }
        /// <summary>
        /// Calls the DAL directly with orderby fixed to "ID", giving the same ordering as the
        /// two-argument overload.
        /// </summary>
        public DataTable GetPageTable(int Pagesize, int Pageindex, string strwhere)
        { return dal.GetPageTable(Pagesize, Pageindex, strwhere, "ID"); }
        public DataTable GetPageTable(int Pagesize, int Pageindex, string strwhere, string orderby)
        { return dal.GetPageTable(Pagesize, Pageindex, strwhere, orderby); }
        public DataTable GetStudentTable(int Pagesize, int Pageindex, string strwhere, string orderby)
        { return dal.GetStudentTable(Pagesize, Pageindex, strwhere, orderby); }

        public int ClassDeleteByNUM(string ClassNUM)
        { return this.dal.ClassDeleteByNUM(ClassNUM); }
        public int Subject_teacherDeleteByClassNUM(string ClassNUM)
        { return this.dal.Subject_teacherDeleteByClassNUM(ClassNUM); }
		public int Subject_teacherDeleteBySubjectID(int Subject_ID)
		{ return this.dal.Subject_teacherDeleteBySubjectID(Subject_ID); }
        public SqlDataReader SelbyID(int ID)
        { return this.dal.SelbyID(ID); }
		public SqlDataReader SelStudentbyID(int ID)
		{ return this.dal.SelStudentbyID(ID); }
        public SqlDataReader GetClassStudentByClassNUM(string ClassNUM)
        { return this.dal.GetClassStudentByClassNUM(ClassNUM); }
        public SqlDataReader GetClassStudentByClassNUM_AID0(string ClassNUM)
        { return this.dal.GetClassStudentByClassNUM_AID0(ClassNUM); }
        /// <summary>
        /// True only when the DAL reports exactly 1; a result of 0, or of 2 or more, gives false.
        /// </summary>
        public bool EditID(int ID, string ClassNUM, string ClassName, string TeacherUID)
        { return this.dal.EditID(ID, ClassNUM, ClassName, TeacherUID) == 1; }
        /// <summary>
        /// Uses the same exactly-1 rule as EditID, so any other returned count reads as a failed
        /// add.
        /// </summary>
        public bool ClassAdd(string ClassNUM, string ClassName, string TeacherUID)
        { return this.dal.ClassAdd(ClassNUM, ClassName, TeacherUID) == 1; }

        public int ADD_Student(string ClassNUM, string StudentName, string StudentNUM)
        { return this.dal.ADD_Student(ClassNUM, StudentName, StudentNUM); }
        public int CheckStudentNUM(string StudentNUM)
        { return this.dal.CheckStudentNUM(StudentNUM); }
        public int GetStudentCount(string ClassNUM) 
        { return this.dal.GetStudentCount(ClassNUM); }
        public int GetStudentCount_AID0(string ClassNUM)
        { return this.dal.GetStudentCount_AID0(ClassNUM); }
        /// <summary>
        /// Unlike EditID, any positive result counts as success here, so deleting more than one row
        /// still returns true.
        /// </summary>
        public bool StudentDelete(int id)
        { return this.dal.StudentDelete(id) > 0; }
		/// <summary>
		/// The ids arrive as one string and go to the DAL unparsed; their format is set there.
		/// </summary>
		public int StudentDeleteInId(string id)
		{ return this.dal.StudentDeleteInId(id); }
		public int StudentDeleteByClassNUM(string ClassNUM)
		{ return this.dal.StudentDeleteByClassNUM(ClassNUM); }
		/// <summary>
		/// Returns true only for a DAL result of exactly 1, like EditID.
		/// </summary>
		public bool StudentEditID(int ID, string StudentNUM, string StudentName, string ClassNUM)
		{ return this.dal.StudentEditID(ID, StudentNUM, StudentName, ClassNUM) == 1; }
		public int StudentClassNUMEditByIDNUM(int ID, string ClassNUM)
       { return this.dal.StudentClassNUMEditByIDNUM(ID, ClassNUM); }
        /// <summary>
        /// PWD is forwarded as given, with no hashing or checks in this class.
        /// </summary>
        public int StudentPWDEditByID(int ID, string PWD)
        { return this.dal.StudentPWDEditByID(ID, PWD); }

        public string StudentGetName(string StudentNUM)
        { return this.dal.StudentGetName(StudentNUM); }
        /// <summary>
        /// The raw count is returned, so deciding what counts as a successful login is left to the
        /// caller.
        /// </summary>
        public int GetStudentCount_Login(string StudentNUM, string PWD) 
        { return this.dal.GetStudentCount_Login(StudentNUM, PWD); }

		public string Student_AttributeGetName(int ID)
		{ return this.dal.Student_AttributeGetName(ID); }
		public SqlDataReader AttributeGet()
		{ return this.dal.AttributeGet(); }
		/// <summary>
		/// The attribute id is forwarded without checking it against AttributeGet's list.
		/// </summary>
		public int StudentAttributeEditByIDNUM(int ID, int Student_Attribute_ID)
		{ return this.dal.StudentAttributeEditByIDNUM(ID, Student_Attribute_ID); }
		public int GetStudentStudent_Attribute_ID(string StudentNUM)
		{ return this.dal.GetStudentStudent_Attribute_ID(StudentNUM); }

	}
}
