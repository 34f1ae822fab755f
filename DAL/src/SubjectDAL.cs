/*
 * Maintains the Subject table and the Subject_teacher table, which assigns a teacher to a subject
 * within a class. Each method runs one parameterised statement through SQLHelper. Lookups return a
 * reader, a table or a single value, falling back to 无 or 0 when no row matches; write methods
 * return the int from ExcuteSQL. SubjectTeacherDelAddEdit ties the teacher methods together: given
 * 无 it deletes the assignment, and otherwise it probes SubjectGetTeacher and then inserts or
 * updates. Nothing is kept between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;//Please add references
namespace DAL
{
	/// <summary>
	/// 数据访问类:科目表。
	/// </summary>
	public class SubjectDAL
	{
        /// <summary>
        /// 根据ID得到科目
        /// </summary>
        /// <param name="ID"></param>
        /// <returns>SqlDataReader</returns>
        public SqlDataReader SubjectGetByID(int ID)
        {
            // The reader is returned open and positioned before the first row, so the caller must
            // call Read and then close it.
            string strSQL = "select * from Subject where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int)};
            parameters[0].Value = ID;

            return SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper     

        }
        /// <summary>
        /// 得到科目
        /// </summary>
        /// <returns>SqlDataReader</returns>
        public SqlDataReader SubjectGetByID()
        {
            // Despite its name, this overload takes no ID and reads the whole Subject table; the
            // caller must close the returned reader.
            string strSQL = "select * from Subject";
            return SQLHelper.GetReader(strSQL);//this is SQLHelper        
        }

        /// <summary>
        /// 得到科目
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable SubjectGetTable()
        {
            string strSQL = "select * from Subject";
            // Returns the same rows as the parameterless SubjectGetByID, loaded into a DataTable,
            // so no reader is handed to the caller.
            return SQLHelper.GetTable(strSQL);//this is SQLHelper        
        }

        /// <summary>
        /// 根据科目ID得到科目名称
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public string SubjectGetName(int ID)
        {
            string strSQL = "select SubjectName from Subject where ID=@ID ";
            SqlParameter[] parameters = { new SqlParameter("@ID", SqlDbType.Int) };
            parameters[0].Value = ID;
            SqlDataReader Reade = SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper       
            // 无 is the not-found value, the same convention the teacher lookups use.
            String SDSubject = "无";
            if (Reade.Read())
            {
                SDSubject = Reade["SubjectName"].ToString();
            }
            Reade.Close();
            return SDSubject;
        }

        /// <summary>
        /// 根据科目名称得到科目ID
        /// </summary>
        /// <param name="SubjectName"></param>
        /// <returns></returns>
        public int SubjectGetID(string SubjectName)
        {
            string strSQL = "select ID from Subject where SubjectName=@SubjectName ";
            SqlParameter[] parameters = { new SqlParameter("@SubjectName", SqlDbType.VarChar,50) };
            parameters[0].Value = SubjectName;
            SqlDataReader Reade = SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper       
            // 0 means no subject has that name. The (int) unboxing requires the ID column to hold
            // an Int32, and if several subjects share the name, only the first one read is
            // returned.
            int SDSubject = 0;
            if (Reade.Read())
            {
                SDSubject = (int)Reade["ID"];
            }
            Reade.Close();
            return SDSubject;
        }
        /// <summary>
        /// 根据班级编号、科目ID得到科目教师
        /// </summary>
        /// <param name="C_ID"></param>
        /// <param name="Subject_id"></param>
        /// <returns></returns>
        public string SubjectGetTeacher(string C_ID, int Subject_id)
        {
            //根据班级编号得到教师
            string strSQL = "select Teacher_UID from Subject_teacher where C_ID=@C_ID and Subject_id=@Subject_id";
            SqlParameter[] parameters = {
					new SqlParameter("@C_ID", SqlDbType.VarChar,50),
					new SqlParameter("@Subject_id", SqlDbType.Int)
            };
            parameters[0].Value = C_ID;
            parameters[1].Value = Subject_id;
            // 无 also serves as the "no assignment" marker that SubjectTeacherDelAddEdit tests for,
            // so a stored Teacher_UID that is literally 无 is indistinguishable from a missing row.
            string SDteacher = "无";
            SqlDataReader Reader = SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper        
            if (Reader.Read())
            {
                SDteacher = Reader["Teacher_UID"].ToString();
            }
            Reader.Close();
            return SDteacher;
        }
        /// <summary>
        /// 根据ID检查此科目是否已存在
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool CheckSubjectID(int ID)
        {
            string strSQL = "select ID from Subject where ID=@ID";
            SqlParameter[] parameters = { new SqlParameter("@ID", SqlDbType.Int) };
            parameters[0].Value = ID;
            SqlDataReader Reader = SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper        
            // Read returns true as soon as one row exists, and that result is the entire existence
            // test.
            bool exists = Reader.Read();
            Reader.Close();
            return exists;
        }

        /// <summary>
        /// 判断科目教师为”无“时，则为删除，
        /// 不等于”无“时判断是新增还是修改，
        /// 新增时此班级科目不存在，
        /// 修改时此班级科目已存在
        /// </summary>
        /// <param name="C_ID"></param>
        /// <param name="Subject_id"></param>
        /// <param name="Teacher_UID"></param>
        /// <returns></returns>
        public String SubjectTeacherDelAddEdit(string C_ID, int Subject_id, string Teacher_UID)
        {
            // A Teacher_UID of 无 from the caller means "remove the assignment"; the delete affects
            // zero rows if no assignment existed.
            if (Teacher_UID == "无")
            {
                SubjectDelTeacher(C_ID, Subject_id);
            }
            else
            {
                // The existing assignment is looked up first: 无 means no row exists, so one is
                // inserted; any other result means a row exists, so it is updated.
                if (SubjectGetTeacher(C_ID, Subject_id) == "无")
                {
                    SubjectAddTeacher(C_ID, Subject_id, Teacher_UID);
                }
                else
                {
                    SubjectEditTeacher(C_ID, Subject_id, Teacher_UID);
                }
            }
            // The row counts from the delete, insert or update are discarded, and "ok" is returned
            // whenever those calls complete.
            return "ok";
        }
        

        /// <summary>
        /// 删除班级科目
        /// </summary>
        /// <param name="C_ID"></param>
        /// <param name="Subject_id"></param>
        /// <returns></returns>
        public int SubjectDelTeacher(string C_ID, int Subject_id)
        {
            // Removes every Subject_teacher row for this class and subject pair, not just one.
            string strSQL = "delete from Subject_teacher where C_ID=@C_ID and Subject_id=@Subject_id";
            SqlParameter[] parameters = {
					new SqlParameter("@C_ID", SqlDbType.VarChar,50),
					new SqlParameter("@Subject_id", SqlDbType.Int)};
            parameters[0].Value = C_ID;
            parameters[1].Value = Subject_id;
            return SQLHelper.ExcuteSQL(strSQL, parameters);//this is SQLHelper    
        }

        /// <summary>
        /// 添加班级科目任课教师
        /// </summary>
        /// <param name="C_ID"></param>
        /// <param name="Subject_id"></param>
        /// <param name="Teacher_UID"></param>
        /// <returns></returns>
        public int SubjectAddTeacher(string C_ID, int Subject_id, string Teacher_UID)
        {
            // Adds a new assignment row without checking for an existing one;
            // SubjectTeacherDelAddEdit performs that check before calling here.
            string strSQL = "INSERT INTO Subject_teacher(C_ID,Subject_id,Teacher_UID) VALUES(@C_ID,@Subject_id,@Teacher_UID)";
            SqlParameter[] parameters = {
					new SqlParameter("@C_ID", SqlDbType.VarChar,50),
					new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@Teacher_UID", SqlDbType.VarChar,50)
            };
            parameters[0].Value = C_ID;
            parameters[1].Value = Subject_id;
            parameters[2].Value = Teacher_UID;
            return SQLHelper.ExcuteSQL(strSQL, parameters);//this is SQLHelper    
        }

        /// <summary>
        /// 更新班级科目任课教师
        /// </summary>
        /// <param name="C_ID"></param>
        /// <param name="Subject_id"></param>
        /// <param name="Teacher_UID"></param>
        /// <returns></returns>
        public int SubjectEditTeacher(string C_ID, int Subject_id, string Teacher_UID)
        {
            // Updates every row for the class and subject pair, so any duplicate assignments all
            // receive the new teacher.
            string strSQL = "update Subject_teacher set Teacher_UID=@Teacher_UID where C_ID=@C_ID and Subject_id=@Subject_id";
            SqlParameter[] parameters = {
					new SqlParameter("@C_ID", SqlDbType.VarChar,50),
					new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@Teacher_UID", SqlDbType.VarChar,50)
            };
            parameters[0].Value = C_ID;
            parameters[1].Value = Subject_id;
            parameters[2].Value = Teacher_UID;
            return SQLHelper.ExcuteSQL(strSQL, parameters);//this is SQLHelper    
        }

        /// <summary>
        /// 根据ID删除科目
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int SubjectDelByID(int id)
        {
            // Deletes only the Subject row; Subject_teacher rows that refer to this subject ID are
            // not touched here.
            string strSQL = "delete from Subject where ID=@ID";
            SqlParameter[] parameters = { new SqlParameter("@ID", SqlDbType.VarChar,50) };
            parameters[0].Value = id;
            return SQLHelper.ExcuteSQL(strSQL, parameters);//this is SQLHelper    

        }

        /// <summary>
        /// 根据ID修改科目
        /// </summary>
        /// <param name="id"></param>
        /// <param name="SubjectName"></param>
        /// <returns></returns>
        public int SubjectEditByID(int id, string SubjectName)
        {
            // Only the name changes; the ID that teacher assignments refer to stays the same.
            string strSQL = "update Subject set SubjectName=@SubjectName where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,50),
					new SqlParameter("@SubjectName", SqlDbType.VarChar,50)
            };
            parameters[0].Value = id;
            parameters[1].Value = SubjectName;
            return SQLHelper.ExcuteSQL(strSQL, parameters);//this is SQLHelper    
        }

        /// <summary>
        /// 添加科目
        /// </summary>
        /// <param name="SubjectName"></param>
        /// <returns></returns>
        public int SubjectAdd(string SubjectName)
        {
            // No ID is supplied, so its value comes from the Subject table definition; the
            // returned int is whatever ExcuteSQL reports for the insert.
            string strSQL = "INSERT INTO Subject(SubjectName) VALUES(@SubjectName)";
            SqlParameter[] parameters = {
					new SqlParameter("@SubjectName", SqlDbType.VarChar,50) };
            parameters[0].Value = SubjectName;
            return SQLHelper.ExcuteSQL(strSQL, parameters);//this is SQLHelper    

        }
	}
}
