/*
 * Runs parameterized SQL against the SchoolClass, Student, Subject_teacher and Student_Attribute
 * tables through SQLHelper. Methods that return a SqlDataReader hand it over still open, so the
 * caller must close it. Single-value lookups read only the first row, close the reader themselves,
 * and return a fallback when nothing matches: the literal "无" for strings, 0 for ids and counts,
 * and -1 for an attribute id. Paged lists go through the XP_Page stored procedure. Deleting a
 * student is a two-step process: the first call moves the student to ClassNUM "0", and only a
 * later call on a student already in "0" removes the row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace DAL
{
    public class StudentClassDAL
    {
        /// <summary>
        /// The reader is returned open and the caller must close it. An overload with no parameter
        /// further down returns every class instead.
        /// </summary>
        public SqlDataReader ClassGetByNUM(string ClassNUM)
        {
            string cmdText = "select * from SchoolClass where ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            return SQLHelper.GetReader(cmdText, parameters);
        }
        /// <summary>
        /// Returns the id of the first class with this ClassNUM, or 0 when there is none, so
        /// callers can treat 0 as "not taken" before ClassAdd.
        /// </summary>
        public int CheckClassNUM(string ClassNUM)
        {
            string cmdText = "select id from SchoolClass where ClassNUM=@ClassNUM ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            int ID = 0;
            if (dr.Read())
            {
                ID = (int)dr["id"];
            }
            dr.Close();
            return ID;
        }

        /// <summary>
        /// This parameterless overload applies no filter and returns all SchoolClass rows on an
        /// open reader that the caller must close.
        /// </summary>
        public SqlDataReader ClassGetByNUM()
        {
            string cmdText = "select * from SchoolClass";
            return SQLHelper.GetReader(cmdText);

        }



        /// <summary>
        /// Returns the fallback literal "无" when no class matches, so a caller cannot tell a
        /// missing class from a class whose stored name is that same text.
        /// </summary>
        public string ClassGetName(string ClassNUM)
        {
            string cmdText = "select ClassName from SchoolClass where ClassNUM=@ClassNUM ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            string ClassName = "无";
            if (dr.Read())
            {
                ClassName = (dr["ClassName"]).ToString();
            }
            dr.Close();
            return ClassName;

        }

        /// <summary>
        /// This is the reverse of ClassGetName and uses the same "无" fallback. Only the first row
        /// is read when several classes share a name.
        /// </summary>
        public string ClassGetNUM(string ClassName)
        {
            string cmdText = "select ClassNUM from SchoolClass where ClassName=@ClassName ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassName",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassName;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            string ClassNUM = "无";
            if (dr.Read())
            {
                ClassNUM = (dr["ClassNUM"]).ToString();
            }
            dr.Close();
            return ClassNUM;
        }
        /// <summary>
        /// Returns TeacherUID as text, or "无" when the class does not exist. A NULL column becomes
        /// an empty string through ToString.
        /// </summary>
        public string ClassTeacherGetUID(string ClassNUM)
        {
            string cmdText = "select TeacherUID from SchoolClass where ClassNUM=@ClassNUM ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            string TeacherUID = "无";
            if (dr.Read())
            {
                TeacherUID = (dr["TeacherUID"]).ToString();
            }
            dr.Close();
            return TeacherUID;
        }



        /// <summary>
        /// Counts every class through SQLHelper.ExcuteScalarSQL, unlike the overloads below, which
        /// read the count through GetCount.
        /// </summary>
        public int GetDatacount()
        {
            string cmdText = "select count(0) from SchoolClass";
            return SQLHelper.ExcuteScalarSQL(cmdText);
        }
        /// <summary>
        /// A null TeacherUID is sent as an empty string, so the parameter is never NULL and only
        /// rows whose TeacherUID equals "" would be counted.
        /// </summary>
        public int GetDatacount(string TeacherUID)
        {
            string cmdText = "select count(0) from SchoolClass where TeacherUID=@TeacherUID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@TeacherUID",SqlDbType.VarChar)};
            parameters[0].Value = TeacherUID ?? "";
            return GetCount(cmdText, parameters);
        }


        /// <summary>
        /// Counts students whose ClassNUM equals the argument; a null argument becomes "" in the
        /// same way as the teacher count above.
        /// </summary>
        public int GetStudentCount(string ClassNUM)
        {
            string cmdText = "select count(0) from Student where ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar)};
            parameters[0].Value = ClassNUM ?? "";
            return GetCount(cmdText, parameters);
        }
        /// <summary>
        /// Same count as GetStudentCount, restricted to students with Student_Attribute_ID 0, the
        /// same filter used by GetClassStudentByClassNUM_AID0.
        /// </summary>
        public int GetStudentCount_AID0(string ClassNUM)
        {
            string cmdText = "select count(0) from Student where Student_Attribute_ID=0 and ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar)};
            parameters[0].Value = ClassNUM ?? "";
            return GetCount(cmdText, parameters);
        }

        /// <summary>
        /// Shared by the count methods: it reads column 0 of the first row, converts it with
        /// Convert.ToInt32, closes the reader, and returns 0 if no row came back.
        /// </summary>
        private int GetCount(string cmdText, SqlParameter[] parameters)
        {
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            int count = 0;
            if (dr.Read())
            {
                count = Convert.ToInt32(dr[0]);
            }
            dr.Close();
            return count;
        }




        /// <summary>
        /// Delegates paging of SchoolClass to the XP_Page stored procedure, passing the table name
        /// and key column as fixed values. strwhere and orderby are forwarded as given, and the
        /// shape of the returned DataTable depends on that procedure.
        /// </summary>
        public DataTable GetPageTable(int Pagesize, int Pageindex, string strwhere, string orderby)
        {
            string cmdText = "XP_Page";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@tablename",SqlDbType.VarChar,50),
                    new SqlParameter("@primarkey",SqlDbType.VarChar,50),
                    new SqlParameter("@pagesize",SqlDbType.Int),
                    new SqlParameter("@pageindex",SqlDbType.Int),
						new SqlParameter("@strwhere",SqlDbType.VarChar,1000),
						new SqlParameter("@orderby",SqlDbType.VarChar,1000)
					};
            parameters[0].Value = "SchoolClass";  //表名
            parameters[1].Value = "id";  //主键
            parameters[2].Value = Pagesize.ToString();//每页尺寸
            parameters[3].Value = Pageindex.ToString();//当前页
            parameters[4].Value = strwhere;//条件
            parameters[5].Value = orderby;//排序
            return SQLHelper.GetTable(cmdText, parameters, CommandType.StoredProcedure);
        }

        /// <summary>
        /// Removes only the SchoolClass row. Students and Subject_teacher entries for the class are
        /// cleared by the separate StudentDeleteByClassNUM and Subject_teacherDeleteByClassNUM
        /// methods, which the caller has to invoke as well.
        /// </summary>
        public int ClassDeleteByNUM(string ClassNUM)
        {
            string cmdText = "delete from SchoolClass where ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }
        /// <summary>
        /// The ClassNUM argument is matched against the Subject_teacher column C_ID.
        /// </summary>
        public int Subject_teacherDeleteByClassNUM(string ClassNUM)
        {
            string cmdText = "delete from Subject_teacher where C_ID=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }
        /// <summary>
        /// Clears every Subject_teacher row for a subject, whatever class it belongs to.
        /// </summary>
        public int Subject_teacherDeleteBySubjectID(int Subject_ID)
        {
            string cmdText = "delete from Subject_teacher where Subject_ID=@Subject_ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@Subject_ID",SqlDbType.Int)};
            parameters[0].Value = Subject_ID;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }


        /// <summary>
        /// The lookup is by the numeric row id rather than ClassNUM; the reader is returned open
        /// and belongs to the caller.
        /// </summary>
        public SqlDataReader SelbyID(int ID)
        {
            string cmdText = "select * from SchoolClass where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int)};
            parameters[0].Value = ID;
            return SQLHelper.GetReader(cmdText, parameters);
        }


        /// <summary>
        /// Overwrites the name, number and teacher in one statement, so callers must pass current
        /// values for fields they do not mean to change. This statement touches only SchoolClass.
        /// </summary>
        public int EditID(int ID, string ClassNUM, string ClassName, string TeacherUID)
        {
            string cmdText = "update SchoolClass set ClassName=@ClassName,ClassNUM=@ClassNUM,TeacherUID=@TeacherUID where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int),
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
					new SqlParameter("@ClassName",SqlDbType.VarChar,50),
					new SqlParameter("@TeacherUID",SqlDbType.VarChar,50)};
            parameters[0].Value = ID;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = ClassName;
            parameters[3].Value = TeacherUID;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }




        /// <summary>
        /// Nothing here checks for duplicates; CheckClassNUM is the lookup a caller can use first.
        /// </summary>
        public int ClassAdd(string ClassNUM, string ClassName,string TeacherUID)
        {
            string cmdText = "INSERT INTO SchoolClass(ClassName,ClassNUM,TeacherUID) VALUES(@ClassName,@ClassNUM,@TeacherUID)";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassName",SqlDbType.VarChar,50),
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
					new SqlParameter("@TeacherUID",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassName;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = TeacherUID;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }







        /// <summary>
        /// The parameter order is ClassNUM, StudentName, StudentNUM, which differs from
        /// StudentEditID. Only these three columns are written, and uniqueness of StudentNUM can be
        /// tested beforehand with CheckStudentNUM.
        /// </summary>
        public int ADD_Student(string ClassNUM, string StudentName, string StudentNUM)
        {
            string cmdText = "insert into Student (ClassNUM,StudentName,StudentNUM) values(@ClassNUM,@StudentName,@StudentNUM)";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
					new SqlParameter("@StudentName",SqlDbType.VarChar,50),
					new SqlParameter("@StudentNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            parameters[1].Value = StudentName;
            parameters[2].Value = StudentNUM;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }

        /// <summary>
        /// Returns the id of the first student with this number, or 0 when the number is unused.
        /// </summary>
        public int CheckStudentNUM(string StudentNUM)
        {
            string cmdText = "select id from Student where StudentNUM=@StudentNUM ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@StudentNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = StudentNUM;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            int ID = 0;
            if (dr.Read())
            {
                ID = (int)dr["id"];
            }
            dr.Close();
            return ID;
        }

        /// <summary>
        /// Returns an open reader over the student with this row id; the caller closes it.
        /// </summary>
        public SqlDataReader SelStudentbyID(int ID)
        {
            string cmdText = "select * from Student where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int)};
            parameters[0].Value = ID;
            return SQLHelper.GetReader(cmdText, parameters);
        }


        /// <summary>
        /// Returns every student in the class on an open reader; GetClassStudentByClassNUM_AID0
        /// below narrows this to attribute 0.
        /// </summary>
        public SqlDataReader GetClassStudentByClassNUM(string ClassNUM)
        {
            string cmdText = "select * from Student where ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            return SQLHelper.GetReader(cmdText, parameters);
        }
        public SqlDataReader GetClassStudentByClassNUM_AID0(string ClassNUM)
        {
            string cmdText = "select * from Student where Student_Attribute_ID=0 and ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            return SQLHelper.GetReader(cmdText, parameters);
        }
        /// <summary>
        /// This is the Student-table counterpart of GetPageTable and uses the same XP_Page call
        /// with the table name changed.
        /// </summary>
        public DataTable GetStudentTable(int Pagesize, int Pageindex, string strwhere, string orderby)
        {
            string cmdText = "XP_Page";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@tablename",SqlDbType.VarChar,50),
                    new SqlParameter("@primarkey",SqlDbType.VarChar,50),
                    new SqlParameter("@pagesize",SqlDbType.Int),
                    new SqlParameter("@pageindex",SqlDbType.Int),
						new SqlParameter("@strwhere",SqlDbType.VarChar,1000),
						new SqlParameter("@orderby",SqlDbType.VarChar,1000)
					};
            parameters[0].Value = "Student";  //表名
            parameters[1].Value = "id";  //主键
            parameters[2].Value = Pagesize.ToString();//每页尺寸
            parameters[3].Value = Pageindex.ToString();//当前页
            parameters[4].Value = strwhere;//条件
            parameters[5].Value = orderby;//排序
            return SQLHelper.GetTable(cmdText, parameters, CommandType.StoredProcedure);
        }

        /// <summary>
        /// This is the two-stage delete. Example: a student in class "3A" is first moved to
        /// ClassNUM '0'; calling again on the same id finds "0" and deletes the row. An unknown id
        /// leaves ClassNUM as "", so the update branch runs and matches nothing.
        /// </summary>
        public int StudentDelete(int id)
        {
            string cmdText = "select ClassNUM from Student where id=@id";
            SqlParameter[] parameters1 = new SqlParameter[]{
					new SqlParameter("@id",SqlDbType.Int)};
            parameters1[0].Value = id;
            string ClassNUM = "";
            // The class lookup must finish and its reader must close before the second statement
            // runs on a fresh parameter array.
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters1);
            if (dr.Read())
            {
                ClassNUM = dr["ClassNUM"].ToString();
            }
            dr.Close();

            if (ClassNUM == "0")
                cmdText = "delete from Student where id=@id";
            else
                cmdText = "update Student set ClassNUM='0' where id=@id";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@id",SqlDbType.Int)};
            parameters[0].Value = id;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }
        /// <summary>
        /// The input is a comma-separated list of ids such as "12,15". Each id goes through
        /// StudentDelete, so a single call only moves students that are not yet in class "0". An
        /// empty or non-numeric entry makes Convert.ToInt32 throw after earlier ids have already
        /// been processed. The method returns 1 whatever happened to each id.
        /// </summary>
        public int StudentDeleteInId(string ID)
        {
            string IDNUM = ID.Trim();
            string[] strArray = IDNUM.Split(',');
            for (int i = 0; i < strArray.Length; i++)
            {
                StudentDelete(Convert.ToInt32(strArray[i]));
            }
            return 1;
        }

        /// <summary>
        /// Unlike StudentDelete, this removes every student row of the class at once, with no move
        /// to "0" first.
        /// </summary>
        public int StudentDeleteByClassNUM(string ClassNUM)
        {
            string cmdText = "delete from Student where ClassNUM=@ClassNUM";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }



        /// <summary>
        /// The argument order is ID, StudentNUM, StudentName, ClassNUM, not the order ADD_Student
        /// uses; mixing them up writes values into the wrong columns.
        /// </summary>
        public int StudentEditID(int ID,  string StudentNUM, string StudentName,string ClassNUM)
        {
            string cmdText = "update Student set StudentName=@StudentName,StudentNUM=@StudentNUM,ClassNUM=@ClassNUM where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int),
					new SqlParameter("@StudentNUM",SqlDbType.VarChar,50),
					new SqlParameter("@StudentName",SqlDbType.VarChar,50),
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ID;
            parameters[1].Value = StudentNUM;
            parameters[2].Value = StudentName;
            parameters[3].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }

        /// <summary>
        /// Changes only the class; moving a student to "0" here has the same effect as the first
        /// stage of StudentDelete.
        /// </summary>
        public int StudentClassNUMEditByIDNUM(int ID, string ClassNUM)
        {
            string cmdText = "update Student set ClassNUM=@ClassNUM where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int),
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = ID;
            parameters[1].Value = ClassNUM;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }
        /// <summary>
        /// The PWD is stored exactly as passed, and GetStudentCount_Login compares it with plain
        /// equality, so both sides must use the same form of the password.
        /// </summary>
        public int StudentPWDEditByID(int ID, string PWD)
        {
            string cmdText = "update Student set PWD=@PWD where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int),
					new SqlParameter("@PWD",SqlDbType.VarChar,50)
                         };
            parameters[0].Value = ID;
            parameters[1].Value = PWD;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }
        /// <summary>
        /// Returns "无" when no student has this number.
        /// </summary>
        public string StudentGetName(string StudentNUM)
        {
            string cmdText = "select StudentName from Student where StudentNUM=@StudentNUM ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@StudentNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = StudentNUM;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            string StudentName = "无";
            if (dr.Read())
            {
                StudentName = (dr["StudentName"]).ToString();
            }
            dr.Close();
            return StudentName;
        }

        /// <summary>
        /// A result above 0 means the number and password pair exists. Null inputs become "", so
        /// they can only match rows holding empty strings.
        /// </summary>
        public int GetStudentCount_Login(string StudentNUM, string PWD)
        {
            string cmdText = "select count(0) from Student where StudentNUM=@StudentNUM and PWD=@PWD";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@StudentNUM",SqlDbType.VarChar),
					new SqlParameter("@PWD",SqlDbType.VarChar)};
            parameters[0].Value = StudentNUM ?? "";
            parameters[1].Value = PWD ?? "";
            return GetCount(cmdText, parameters);
        }



        /// <summary>
        /// Resolves an attribute id to its name, falling back to "无" when the id is unknown.
        /// </summary>
        public string Student_AttributeGetName(int ID)
        {
            string cmdText = "select Attribute_Name from Student_Attribute where ID=@ID ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int)};
            parameters[0].Value = ID;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            string Attribute_Name = "无";
            if (dr.Read())
            {
                Attribute_Name = (dr["Attribute_Name"]).ToString();
            }
            dr.Close();
            return Attribute_Name;
        }

        /// <summary>
        /// Returns all Student_Attribute rows on an open reader; the caller closes it.
        /// </summary>
        public SqlDataReader AttributeGet()
        {
            string cmdText = "select * from Student_Attribute";
            return SQLHelper.GetReader(cmdText);
        }
        /// <summary>
        /// Setting the value to 0 puts the student into the set counted and listed by the _AID0
        /// methods.
        /// </summary>
        public int StudentAttributeEditByIDNUM(int ID, int Student_Attribute_ID)
        {
            string cmdText = "update Student set Student_Attribute_ID=@Student_Attribute_ID where ID=@ID";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@ID",SqlDbType.Int),
					new SqlParameter("@Student_Attribute_ID",SqlDbType.Int)};
            parameters[0].Value = ID;
            parameters[1].Value = Student_Attribute_ID;
            return SQLHelper.ExcuteSQL(cmdText, parameters);
        }




        /// <summary>
        /// Returns -1 when the student number is unknown, which stays distinct from the attribute
        /// value 0. The (int) unboxing throws InvalidCastException if the column holds NULL.
        /// </summary>
        public int GetStudentStudent_Attribute_ID(string StudentNUM)
        {
            string cmdText = "select Student_Attribute_ID from Student where StudentNUM=@StudentNUM ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@StudentNUM",SqlDbType.VarChar,50)};
            parameters[0].Value = StudentNUM;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            int Student_Attribute_ID = -1;
            if (dr.Read())
            {
                Student_Attribute_ID = (int)(dr["Student_Attribute_ID"]);
            }
            dr.Close();
            return Student_Attribute_ID;
        }










    }
}
