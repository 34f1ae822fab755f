/*
 * Runs parameterised SQL against the exam tables (Exame, ExameSubject, ExameClass,
 * ExameSubjectTeacher, ExameStudent, ExameFensu, ExameCount) through SQLHelper, keeping no fields
 * and so no state between calls. Each method builds its SQL text, fills a SqlParameter array by
 * index, and then does one of four things: returns a reader or DataTable to the caller, reads one
 * value from the first row and closes its own reader, or returns whatever SQLHelper.ExcuteSQL or
 * ExcuteScalarSQL gives back. Child rows are tied to an exam only by exam_id, and the id that
 * ExameAdd returns is what the other Add methods expect. None of the delete methods touches more
 * than one table, so removing an exam's data takes one call per table.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using DBUtility;

namespace DAL
{
	/// <summary>
	/// ExameDAL
	/// </summary>
	public class ExameDAL
	{
		/// <summary>
		/// Reads exam_name for one exam id and returns the first row's value; when no row matches,
		/// the caller gets "无" instead, so a missing exam and an exam stored under that same name
		/// look alike.
		/// </summary>
		public string ExameGetName(int id)
		{
			string strSql = "select exam_name from Exame where id=@id ";
			SqlParameter[] parameters = {
										  new SqlParameter("@id", SqlDbType.Int)
									  };
			parameters[0].Value = id;
			SqlDataReader objReader;
			objReader = SQLHelper.GetReader(strSql, parameters);
			string Name = "无";
			if (objReader.Read())
			{
				Name=objReader["exam_name"].ToString();
			}
			// The reader came back open from SQLHelper.GetReader and is read here rather than
			// handed on, so this method is the one that must close it.
			objReader.Close();
			return Name;
		}

        /// <summary>
        /// Inserts an exam and returns its new identity value, which ExameSubjectAdd,
        /// ExameClassAdd, ExameClassStudentAdd and the other Add methods take as exam_id.
        /// </summary>
        public int ExameAdd(string exam_name, string build_teacher,string build_TeacherName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO Exame(");
            strSql.Append("exam_name,build_teacher,build_TeacherName)");
            strSql.Append(" VALUES (");
            // The insert and SELECT @@IDENTITY run as one batch, so the reader's first row holds
            // the identity value produced in this session; it passes through ToString and
            // Convert.ToInt32, and 0 is returned if no row comes back.
            strSql.Append("@exam_name,@build_teacher,@build_TeacherName);SELECT @@IDENTITY");
            SqlParameter[] parameters = {
					new SqlParameter("@exam_name", SqlDbType.VarChar,50),
					new SqlParameter("@build_teacher", SqlDbType.VarChar,50),
                    new SqlParameter("@build_TeacherName", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_name;
            parameters[1].Value = build_teacher;
            parameters[2].Value = build_TeacherName;
            SqlDataReader objReader;
            objReader = SQLHelper.GetReader(strSql.ToString(), parameters);
            int exam_id = 0;
            if (objReader.Read())
            {
                exam_id = Convert.ToInt32(objReader[0].ToString());
            }
            objReader.Close();
            return exam_id;
        }


        /// <summary>
        /// Counts every row in Exame with no filter, unlike the per-exam counts further down.
        /// </summary>
        public int GetExameCount()
        {
            string strSql = "select count(0) from Exame";
            return SQLHelper.ExcuteScalarSQL(strSql);
        }

        /// <summary>
        /// Stores a URL string against one exam; the parameter is declared VarChar(50), so a longer
        /// value is cut to 50 characters before it reaches the server.
        /// </summary>
        public int Edit_Exame_ShowHtmlURL(int id,string ShowHtmlURL)
        {
            string strSql = "update Exame set ShowHtmlURL=@ShowHtmlURL where id=@id";
            SqlParameter[] parameters ={
                                    
                                      new SqlParameter("@id", SqlDbType.Int),
                                      new SqlParameter("@ShowHtmlURL", SqlDbType.VarChar,50)};
            // Values are set by array index, so the order of the array literal above decides which
            // index is @id and which is @ShowHtmlURL, whatever order they appear in the SQL text.
            parameters[0].Value = id;
            parameters[1].Value = ShowHtmlURL;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }
        /// <summary>
        /// Same pattern as Edit_Exame_ShowHtmlURL but for ResultExcelURL, with the same
        /// 50-character parameter size.
        /// </summary>
        public int Edit_Exame_ResultExcelURL(int id, string ResultExcelURL)
        {
            string strSql = "update Exame set ResultExcelURL=@ResultExcelURL where id=@id";
            SqlParameter[] parameters ={
                                    
                                      new SqlParameter("@id", SqlDbType.Int),
                                      new SqlParameter("@ResultExcelURL", SqlDbType.VarChar,50)};
            parameters[0].Value = id;
            parameters[1].Value = ResultExcelURL;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

		/// <summary>
		/// Adds one subject to an exam with fen100 written as the literal 100 in the SQL, not as a
		/// parameter; ExameSubjectFen100Edit changes it later by the ExameSubject row's own ID.
		/// </summary>
		public int ExameSubjectAdd(int exam_id, int Subject_id,string SubjectName)
		{
			StringBuilder strSql = new StringBuilder();
			strSql.Append("INSERT INTO ExameSubject(");
			strSql.Append("exam_id,Subject_id,SubjectName,fen100)");
			strSql.Append(" VALUES (");
			strSql.Append("@exam_id,@Subject_id,@SubjectName,100)");
			SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@SubjectName", SqlDbType.VarChar,50)};
			parameters[0].Value = exam_id;
			parameters[1].Value = Subject_id;
			parameters[2].Value = SubjectName;
			return SQLHelper.ExcuteSQL(strSql.ToString(), parameters);
		}
        /// <summary>
        /// Adds one class to an exam with the Student_Sum value passed in; SetExameStudentCount can
        /// overwrite that value later for the same exam and ClassNUM.
        /// </summary>
        public int ExameClassAdd(int exam_id, int Student_Sum, string ClassNUM, string ClassName, string TeacherUID,string TeacherName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO ExameClass(");
            strSql.Append("exam_id,Student_Sum,ClassNUM,ClassName,TeacherUID,TeacherName)");
            strSql.Append(" VALUES (");
            strSql.Append("@exam_id,@Student_Sum,@ClassNUM,@ClassName,@TeacherUID,@TeacherName)");
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@Student_Sum", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50),
					new SqlParameter("@ClassName", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherUID", SqlDbType.VarChar,50),
                    new SqlParameter("@TeacherName", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_id;
            parameters[1].Value = Student_Sum;
            parameters[2].Value = ClassNUM;
            parameters[3].Value = ClassName;
            parameters[4].Value = TeacherUID;
            parameters[5].Value = TeacherName;
            return SQLHelper.ExcuteSQL(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Records a teacher against a Subject_id and a C_ID within one exam; these rows are
        /// removed per exam, per subject or per C_ID by the three ExameSubjectTeacherDel methods.
        /// </summary>
        public int ExameSbClass_teacherAdd(int exam_id, int Subject_id, string C_ID, string TeacherUID, string TeacherName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO ExameSubjectTeacher(");
            strSql.Append("exam_id,Subject_id,C_ID,TeacherUID,TeacherName)");
            strSql.Append(" VALUES (");
            strSql.Append("@exam_id,@Subject_id,@C_ID,@TeacherUID,@TeacherName)");
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@C_ID", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherUID", SqlDbType.VarChar,50),
                    new SqlParameter("@TeacherName", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            parameters[2].Value = C_ID;
            parameters[3].Value = TeacherUID;
            parameters[4].Value = TeacherName;
            return SQLHelper.ExcuteSQL(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Adds a student to an exam with ExameNUM, SumTotal, fensu_average, Class_PM and Grade_PM
        /// all written as 0. An ExameNUM of 0 is also the value that
        /// SetExameStudentExameNUM(exam_id) resets numbers to, so a new student starts in the same
        /// state as one whose number was cleared.
        /// </summary>
        public int ExameClassStudentAdd(int exam_id, string ClassNUM, string StudentNUM, string StudentName)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO ExameStudent(");
            strSql.Append("exam_id, ClassNUM, StudentNUM, StudentName,ExameNUM,SumTotal,fensu_average,Class_PM,Grade_PM)");
            strSql.Append(" VALUES (");
            strSql.Append("@exam_id, @ClassNUM, @StudentNUM, @StudentName,0,0,0,0,0)");
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50),
					new SqlParameter("@StudentNUM", SqlDbType.VarChar,50),
					new SqlParameter("@StudentName", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = StudentNUM;
            parameters[3].Value = StudentName;
            return SQLHelper.ExcuteSQL(strSql.ToString(), parameters);
        }
		/// <summary>
		/// Returns an open reader over all subjects of one exam; the caller owns it and must close
		/// it, since nothing here does.
		/// </summary>
		public SqlDataReader ExameSubjectByEID(int ID)
		{
			string strSql = "select * from ExameSubject where exam_id=@ID";
			SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int)
				};
			parameters[0].Value = ID;
			return SQLHelper.GetReader(strSql, parameters);
		}
        /// <summary>
        /// Runs the same query as ExameSubjectByEID but returns a DataTable from
        /// SQLHelper.GetTable, so there is no reader left for the caller to close.
        /// </summary>
        public DataTable ExameSubjectDTByEID(int ID)
        {
            string strSql = "select * from ExameSubject where exam_id=@ID";
            SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int)
				};
            parameters[0].Value = ID;
            return SQLHelper.GetTable(strSql, parameters);
        }

        /// <summary>
        /// Matches on the ExameSubject row's own ID rather than on exam_id; the caller closes the
        /// returned reader.
        /// </summary>
        public SqlDataReader ExameSubjectByID(int ID)
		{
			string strSql = "select * from ExameSubject where ID=@ID";
			SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int)
				};
			parameters[0].Value = ID;
			return SQLHelper.GetReader(strSql, parameters);
		}
        /// <summary>
        /// Returns the Subject_id of the first row whose exam and SubjectName match, or 0 when none
        /// does, so a Subject_id of 0 cannot be told apart from a missing subject.
        /// </summary>
        public int GetExameSubjectID(int exam_id,string SubjectName)
        {
            string strSql = "select Subject_id from ExameSubject where exam_id=@exam_id and SubjectName=@SubjectName";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@SubjectName", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = SubjectName;
            int id = 0;
            SqlDataReader objReader = SQLHelper.GetReader(strSql, parameters);
            if (objReader.Read())
            {
                id = Convert.ToInt32(objReader["Subject_id"]);
            }
            objReader.Close();
            return id;
        }


        /// <summary>
        /// Updates fen100 by the ExameSubject row ID (the ID used by ExameSubjectByID), not by
        /// exam_id and Subject_id.
        /// </summary>
        public int ExameSubjectFen100Edit(int id,int fen100)
        {
            string strSql = "update ExameSubject set fen100=@fen100 where ID=@id";
            SqlParameter[] parameters ={
                                      new SqlParameter("@id", SqlDbType.Int),
                                      new SqlParameter("@fen100", SqlDbType.Int)};
            parameters[0].Value = id;
            parameters[1].Value = fen100;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }


        /// <summary>
        /// Returns an open reader over every class of one exam; closing it is left to the caller.
        /// </summary>
        public SqlDataReader ExameClassByEID(int ID)
        {
            string strSql = "select * from ExameClass where exam_id=@ID";
            SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int)
				};
            parameters[0].Value = ID;
            return SQLHelper.GetReader(strSql, parameters);
        }

        /// <summary>
        /// Counts class rows for one exam through SQLHelper.ExcuteScalarSQL.
        /// </summary>
        public int GetExameClassCount(int ID)
        {
            string strSql = "select count(0) from ExameClass where exam_id=@ID";
            SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int)
				};
            parameters[0].Value = ID;
            return SQLHelper.ExcuteScalarSQL(strSql, parameters);
        }

        /// <summary>
        /// An empty ClassNUM selects every student of the exam, and any other value narrows the
        /// result to one class; both queries sort by ExameNUM. A null ClassNUM is not equal to "",
        /// so it takes the class-filtered branch.
        /// </summary>
        public SqlDataReader ExameClassStudentByEID(int ID,string ClassNUM)
        {
            string strSql = "";
            if (ClassNUM == "")
            {
                strSql = "select * from ExameStudent where exam_id=@ID order by ExameNUM";
            }
            else
            {
                strSql = "select * from ExameStudent where exam_id=@ID and ClassNUM=@ClassNUM order by ExameNUM";
            }
            // Both parameters are always added; when the first query is chosen, @ClassNUM is
            // passed but not referenced in the SQL.
            SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int),
				    new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value =ID;
            parameters[1].Value =ClassNUM;
            return SQLHelper.GetReader(strSql, parameters);
        }

        /// <summary>
        /// The range is inclusive at both ends: ExameNUM1 = 1 and ExameNUM2 = 30 return the
        /// students numbered 1 through 30 in order, and ExameNUM1 greater than ExameNUM2 returns no
        /// rows.
        /// </summary>
        public SqlDataReader ExameStudentByENUM(int exam_id,int ExameNUM1, int ExameNUM2)
        {
            string strSql = "select * from ExameStudent where exam_id=@exam_id and ExameNUM>=@ExameNUM1 and ExameNUM<=@ExameNUM2 order by ExameNUM";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
				    new SqlParameter("@ExameNUM1", SqlDbType.Int),
                    new SqlParameter("@ExameNUM2", SqlDbType.Int),
				};
            parameters[0].Value =exam_id;
            parameters[1].Value = ExameNUM1;
            parameters[2].Value = ExameNUM2;
            return SQLHelper.GetReader(strSql, parameters);
        }

        public SqlDataReader NotExameStudent(int exam_id, string ClassNUM)
        {
            string strSql = "";
            strSql = "select * from Student where StudentNUM not in (select StudentNUM from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM) and ClassNUM=@ClassNUM";
            SqlParameter[] parameters =
				{
                    new SqlParameter("@exam_id", SqlDbType.Int),
				    new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            return SQLHelper.GetReader(strSql, parameters);
        }

        /// <summary>
        /// Looks up the class name stored for the exam; like ExameGetName it falls back to "无" when
        /// no row matches.
        /// </summary>
        public string GetClassNameByEIDClassNUM(int exam_id, string ClassNUM)
        {
            string strSql = "select ClassName from ExameClass where exam_id=@exam_id and ClassNUM=@ClassNUM ";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            SqlDataReader objReader;
            objReader = SQLHelper.GetReader(strSql, parameters);
            string ClassName = "无";
            if (objReader.Read())
            {
                ClassName = objReader["ClassName"].ToString();
            }
            objReader.Close();
            return ClassName;
        }

        /// <summary>
        /// Counts all students entered for one exam; the overload below narrows the count to one
        /// class.
        /// </summary>
        public int GetExameStudentCount(int exam_id)
        {
            string strSql = "select count(0) from ExameStudent where exam_id=@exam_id";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteScalarSQL(strSql, parameters);
        }

        /// <summary>
        /// Counts one class's students in the exam. The count is taken from ExameStudent rows, so
        /// it can differ from the Student_Sum stored in ExameClass.
        /// </summary>
        public int GetExameStudentCount(int exam_id,string ClassNUM)
        {
            string strSql = "select count(0) from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            return SQLHelper.ExcuteScalarSQL(strSql, parameters);
        }


        /// <summary>
        /// Overwrites Student_Sum for one class of an exam, which lets the stored total be brought
        /// in line with a count from GetExameStudentCount(exam_id, ClassNUM).
        /// </summary>
        public int SetExameStudentCount(int exam_id, string ClassNUM,int Student_Sum)
        {
            string strSql = "update ExameClass set Student_Sum=@Student_Sum where exam_id=@exam_id and ClassNUM=@ClassNUM";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50),
                    new SqlParameter("@Student_Sum", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = Student_Sum;
            return SQLHelper.ExcuteScalarSQL(strSql, parameters);
        }



        /// <summary>
        /// Clears exam numbers for a whole exam by setting every positive ExameNUM back to 0. Rows
        /// already at 0 or below are left alone, and the per-row overloads below can then assign
        /// fresh numbers.
        /// </summary>
        public int SetExameStudentExameNUM(int exam_id)
        {
            string strSql = "update ExameStudent set ExameNUM=0 where exam_id=@exam_id and ExameNUM>0";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;

            return SQLHelper.ExcuteSQL(strSql, parameters);
        }


        /// <summary>
        /// Returns the StudentNUM holding the given exam number, or "" when none does (not "无" as
        /// in the name lookups); if several rows share a number, only the first row read is used.
        /// </summary>
        public string GetStudentNUMByExameNUM(int exam_id, int ExameNUM)
        {
            string strSql = "select StudentNUM from ExameStudent where exam_id=@exam_id and ExameNUM=@ExameNUM";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
                     new SqlParameter("@ExameNUM", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ExameNUM;
            SqlDataReader objReader;
            objReader = SQLHelper.GetReader(strSql, parameters);
            string StudentNUM = "";
            if (objReader.Read())
            {
                StudentNUM = objReader["StudentNUM"].ToString();
            }
            objReader.Close();
            return StudentNUM;
        }

        /// <summary>
        /// Sets the exam number of one ExameStudent row, picked by its own id.
        /// </summary>
        public int SetExameStudentExameNUM(int id, int ExameNUM)
        {
            string strSql = "update ExameStudent set ExameNUM=@ExameNUM where id=@id";
            SqlParameter[] parameters ={
					new SqlParameter("@id", SqlDbType.Int),
				    new SqlParameter("@ExameNUM", SqlDbType.Int)
				};
            parameters[0].Value = id;
            parameters[1].Value = ExameNUM;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Sets the exam number by exam and StudentNUM instead of row id; every row matching both
        /// is updated.
        /// </summary>
        public int SetExameStudentExameNUMbySTNUM(int exam_id, string StudentNUM, int ExameNUM)
        {
            string strSql = "update ExameStudent set ExameNUM=@ExameNUM where exam_id=@exam_id and StudentNUM=@StudentNUM";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ExameNUM", SqlDbType.Int),
                     new SqlParameter("@StudentNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value =exam_id;
            parameters[1].Value = ExameNUM;
            parameters[2].Value = StudentNUM;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }



        /// <summary>
        /// Deletes one ExameStudent row by its ID; the student's ExameFensu rows are not touched.
        /// </summary>
        public int ExameStudentDelByID(int id)
        {
            string strSql = "delete from ExameStudent where ID=@ID";
            SqlParameter[] parameters =
				{
					new SqlParameter("@ID", SqlDbType.Int)
				};
            parameters[0].Value = id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Removes a student from one exam by StudentNUM; ExameFensuStudentDelbyStudentNUM removes
        /// that student's fensu rows for the same exam separately.
        /// </summary>
        public int ExameStudentDelByEIDSTNUM(int exam_id, string StudentNUM)
        {
            string strSql = "delete from ExameStudent where exam_id=@exam_id and StudentNUM=@StudentNUM";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                     new SqlParameter("@StudentNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = StudentNUM;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Inserts a fensu row with fensu written as -1 and Input_TeacherUID as an empty string;
        /// the overload below writes a given fensu instead of -1.
        /// </summary>
        public int ExameFensuStudentAdd(int exam_id, int Subject_id, string StudentNUM)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO ExameFensu(");
            strSql.Append("exam_id,StudentNUM,Subject_id,fensu,Input_TeacherUID)");
            strSql.Append(" VALUES (");
            strSql.Append("@exam_id,@StudentNUM,@Subject_id,-1,'')");
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@StudentNUM", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            parameters[2].Value = StudentNUM;
            return SQLHelper.ExcuteSQL(strSql.ToString(), parameters);
        }

        public int ExameFensuStudentAdd(int exam_id, int Subject_id, string StudentNUM,double Fensu)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("INSERT INTO ExameFensu(");
            strSql.Append("exam_id,StudentNUM,Subject_id,fensu,Input_TeacherUID)");
            strSql.Append(" VALUES (");
            strSql.Append("@exam_id,@StudentNUM,@Subject_id,@Fensu,'')");
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@StudentNUM", SqlDbType.VarChar,50),
                    new SqlParameter("@Fensu", SqlDbType.Float)};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            parameters[2].Value = StudentNUM;
            parameters[3].Value = Fensu;
            return SQLHelper.ExcuteSQL(strSql.ToString(), parameters);
        }

        /// <summary>
        /// Returns the fensu of the first matching row, or 0 when no row matches, so a stored 0 and
        /// a missing row give the same result.
        /// </summary>
        public double GetFensuByEIDStNUMSid(int exam_id, string StudentNUM, int Subject_id)
        {
            string strSql = "select fensu from ExameFensu where exam_id=@exam_id and StudentNUM=@StudentNUM and  Subject_id=@Subject_id";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@StudentNUM", SqlDbType.VarChar,50),
                    new SqlParameter("@Subject_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = StudentNUM;
            parameters[2].Value = Subject_id;
            SqlDataReader objReader;
            objReader = SQLHelper.GetReader(strSql, parameters);
            double Fensu=0;
            if (objReader.Read())
            {
                // The direct (double) cast works only when the column comes back as System.Double;
                // a DBNull or any other boxed type throws InvalidCastException here, and the
                // reader is then not closed.
                Fensu = (double)objReader["fensu"];
            }
            objReader.Close();
            return Fensu;
        }

        /// <summary>
        /// Overwrites fensu for every row matching the exam, StudentNUM and Subject_id; when no row
        /// matches, nothing is inserted, so the row must first exist through ExameFensuStudentAdd.
        /// </summary>
        public int SetFensuByEIDStNUMSid(int exam_id, string StudentNUM, int Subject_id, double Fensu)
        {
            string strSql = "update ExameFensu set Fensu=@Fensu where exam_id=@exam_id and StudentNUM=@StudentNUM and  Subject_id=@Subject_id";
            SqlParameter[] parameters ={
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@StudentNUM", SqlDbType.VarChar,50),
                    new SqlParameter("@Subject_id", SqlDbType.Int),
                    new SqlParameter("@Fensu", SqlDbType.Float)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = StudentNUM;
            parameters[2].Value = Subject_id;
            parameters[3].Value = Fensu;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }


        /// <summary>
        /// Deletes every fensu row of an exam, across all students and subjects.
        /// </summary>
        public int ExameFensuStudentDelbyexam_id(int exam_id)
        {
            string strSql = "delete from ExameFensu where exam_id=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes all fensu rows of one student within one exam, across every subject.
        /// </summary>
        public int ExameFensuStudentDelbyStudentNUM(int exam_id, string StudentNUM)
        {
            string strSql = "delete from ExameFensu where exam_id=@exam_id and StudentNUM=@StudentNUM";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@StudentNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = StudentNUM;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Removes the scores of one subject across the exam; the subject row itself is removed by
        /// ExameSubjectDelbySubject_id.
        /// </summary>
        public int ExameFensuStudentDelbySubject_id(int exam_id, int Subject_id)
        {
            string strSql = "delete from ExameFensu where exam_id=@exam_id and Subject_id=@Subject_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@Subject_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes only the Exame row itself (matched on its ID column); rows in the child tables
        /// that share this exam_id are removed by their own methods.
        /// </summary>
        public int ExameDelbyexam_id(int exam_id)
        {
            string strSql = "delete from Exame where ID=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }
        /// <summary>
        /// Deletes every ExameCount row of an exam; this method and its overload are the only code
        /// here that touches ExameCount.
        /// </summary>
        public int ExameCountDelbyexam_id(int exam_id)
        {
            string strSql = "delete from ExameCount where exam_id=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Removes all teacher assignments of an exam from ExameSubjectTeacher.
        /// </summary>
        public int ExameSubjectTeacherDelbyexam_id(int exam_id)
        {
            string strSql = "delete from ExameSubjectTeacher where exam_id=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }
        /// <summary>
        /// Removes teacher assignments for one subject of an exam, to go with
        /// ExameSubjectDelbySubject_id and ExameFensuStudentDelbySubject_id.
        /// </summary>
        public int ExameSubjectTeacherDelbySubject_id(int exam_id, int Subject_id)
        {
            string strSql = "delete from ExameSubjectTeacher where exam_id=@exam_id and Subject_id=@Subject_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@Subject_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Removes teacher assignments for one C_ID within an exam.
        /// </summary>
        public int ExameSubjectTeacherDelbyC_ID(int exam_id, string C_ID)
        {
            string strSql = "delete from ExameSubjectTeacher where exam_id=@exam_id and C_ID=@C_ID";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@C_ID", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = C_ID;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes all students of an exam; their ExameFensu rows are removed by
        /// ExameFensuStudentDelbyexam_id.
        /// </summary>
        public int ExameStudentDelbyexam_id(int exam_id)
        {
            string strSql = "delete from ExameStudent where exam_id=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes every class row of an exam; the overload below deletes a single class.
        /// </summary>
        public int ExameClassDelbyexam_id(int exam_id)
        {
            string strSql = "delete from ExameClass where exam_id=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }
        /// <summary>
        /// Deletes one class of an exam by ClassNUM; the class's ExameStudent and ExameCount rows
        /// are not touched here.
        /// </summary>
        public int ExameClassDelbyexam_id(int exam_id, string ClassNUM)
        {
            string strSql = "delete from ExameClass where exam_id=@exam_id and ClassNUM=@ClassNUM";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                     new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes the ExameCount rows of one class within an exam.
        /// </summary>
        public int ExameCountDelbyexam_id(int exam_id, string ClassNUM)
        {
            string strSql = "delete from ExameCount where exam_id=@exam_id and ClassNUM=@ClassNUM";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes every subject row of an exam.
        /// </summary>
        public int ExameSubjectDelbyexam_id(int exam_id)
        {
            string strSql = "delete from ExameSubject where exam_id=@exam_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes one subject row of an exam; its teacher links are removed by
        /// ExameSubjectTeacherDelbySubject_id.
        /// </summary>
        public int ExameSubjectDelbySubject_id(int exam_id, int Subject_id)
        {
            string strSql = "delete from ExameSubject where exam_id=@exam_id and Subject_id=@Subject_id";
            SqlParameter[] parameters =
				{
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@Subject_id", SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }
	}
}
