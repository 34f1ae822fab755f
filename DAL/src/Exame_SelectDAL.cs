/*
 * Reads examination results for one exam: its students, subjects, classes, per-subject teachers,
 * per-class statistics and score-band counts. Each method builds one parameterised query and runs
 * it through SQLHelper. The methods share no state. Most return a DataTable, but ExameStudent
 * returns an open SqlDataReader that the caller must close, and ExameSubjectTeacherName reads and
 * closes its own reader.
 */
using System;
using System.Collections;//Please add references
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using DBUtility;//Please add references
namespace DAL
{
	/// <summary>
	/// 数据访问类:Exame_SelectDAL
	/// </summary>
    public class Exame_SelectDAL
	{
        /// <summary>
        /// 根据考试编号，班级编号得到学生成绩
        /// </summary>
        /// <param name="exam_id"></param>
        /// <param name="ClassNUM"></param>
        /// <param name="Orderby"></param>
        /// <returns></returns>
        public SqlDataReader ExameStudent(int exam_id,String ClassNUM,String Orderby)
        {
            string strSQL = "";
            // An empty ClassNUM drops the class filter, so every student of the exam is returned;
            // any other value filters to that class.
            if (ClassNUM == "")
            {
                 strSQL = "select * from ExameStudent where exam_id=@exam_id";
            }
            else
            {
                 strSQL = "select * from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM";
            }
            // Orderby is appended as raw SQL, so it is used only when it is made entirely of word
            // characters, whitespace, commas, dots and square brackets. For example, "SumTotal
            // desc, [Class_PM]" passes, while "SumTotal-1" fails on the minus sign and the rows
            // come back unsorted. The null check runs before Regex.IsMatch is reached.
            if (Orderby != "" && Orderby != null && Regex.IsMatch(Orderby, @"^[\w\s,\.\[\]]+$"))
            {
                strSQL = strSQL + " order by "+ Orderby;
            }
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)};
            // Both parameters are always supplied, even when the unfiltered SQL never references
            // @ClassNUM; SQL Server accepts the extra declared parameter.
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;

            // The returned reader is still open; the caller reads it and must close it.
            return SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper   
        }

        /// <summary>
        /// 根据考试编号得到科目
        /// </summary>
        /// <param name="exam_id"></param>
        /// <returns></returns>
        public DataTable ExameSubjectByEID_GetTable(int exam_id)
        {
            // Returns one row per subject in the exam; fen100 is passed through unchanged.
            string strSQL = "select Subject_id,fen100,SubjectName from ExameSubject where exam_id=@exam_id";
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int)};
            parameters[0].Value = exam_id;
            return SQLHelper.GetTable(strSQL, parameters);//this is SQLHelper      
        }

        /// <summary>
        /// 根据考试编号得到班级
        /// </summary>
        /// <param name="exam_id"></param>
        /// <returns></returns>
        public DataTable ExameClassByEID_GetTable(int exam_id)
        {
            // Returns one row per class taking part in the exam.
            string strSQL = "select ClassNUM,ClassName,Student_Sum,TeacherName from ExameClass where exam_id=@exam_id";
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int)};
            parameters[0].Value = exam_id;
            return SQLHelper.GetTable(strSQL, parameters);//this is SQLHelper        
        }

        /// <summary>
        /// 根据考试编号得到班级成绩
        /// </summary>
        /// <param name="exam_id"></param>
        /// <returns></returns>
        public DataTable ExameClassStudentByEID_GetTable(int exam_id,String ClassNUM)
        {
            // Rows are ordered by SumTotal descending, so the highest total comes first.
            string strSQL = "select StudentNUM,StudentName,ExameNUM,SumTotal,fensu_average,Class_PM,Grade_PM from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM order by SumTotal desc";
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            return SQLHelper.GetTable(strSQL, parameters);//this is SQLHelper      
        }

        /// <summary>
        /// 根据考试编号、科目、班级获取教师
        /// </summary>
        /// <param name="exam_id"></param>
        /// <param name="Subject_id"></param>
        /// <param name="C_ID"></param>
        /// <returns></returns>
        public String ExameSubjectTeacherName(int exam_id, int Subject_id, string C_ID)
        {
            string strSQL = "select TeacherName from ExameSubjectTeacher where exam_id=@exam_id and Subject_id=@Subject_id and C_ID=@C_ID";
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
                    new SqlParameter("@Subject_id", SqlDbType.Int),
					new SqlParameter("@C_ID", SqlDbType.VarChar,50)};
            parameters[0].Value = exam_id;
            parameters[1].Value = Subject_id;
            parameters[2].Value = C_ID;
            SqlDataReader Reade = SQLHelper.GetReader(strSQL, parameters);//this is SQLHelper
            // 无 is returned when no ExameSubjectTeacher row matches; if several rows match, only
            // the first one read is used.
            String SDteacher = "无";
            if (Reade.Read())
            {
                SDteacher = Reade["TeacherName"].ToString();
            }
            // The reader is closed here because it never leaves this method.
            Reade.Close();
            return SDteacher;
        }

        /// <summary>
        /// 根据考试编号、班级、科目得到班级人数统计
        /// </summary>
        /// <param name="exam_id"></param>
        /// <param name="Subject_id"></param>
        /// <param name="ClassNUM"></param>
        /// <returns></returns>
        public DataTable SubjectCount_GetTable(int exam_id, int Subject_id, string ClassNUM)
        {
            // Parameters bind by name, so their order in the array does not need to match their
            // order in the SQL.
            string strSQL = "select * from ExameCount where exam_id=@exam_id and ClassNUM=@ClassNUM and Subject_id=@Subject_id";
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50),
                    new SqlParameter("@Subject_id", SqlDbType.Int)
            };
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = Subject_id;
            return SQLHelper.GetTable(strSQL, parameters);//this is SQLHelper    
        }

        /// <summary>
        /// 根据考试编号、班级、总分分数，获取这个班级在此段的人数
        /// </summary>
        /// <param name="exam_id"></param>
        /// <param name="ClassNUM"></param>
        /// <param name="INdown"></param>
        /// <param name="INup"></param>
        /// <param name="downYN"></param>
        /// <param name="upYN"></param>
        /// <returns></returns>
        public int Class_downup_num_YN(int exam_id, string ClassNUM, int INdown, int INup, string downYN, string upYN)
        {
            // Only the exact string "=" makes a bound inclusive; anything else, including null,
            // makes it strict, so no other caller text reaches the SQL.
            downYN = downYN == "=" ? "=" : "";
            upYN = upYN == "=" ? "=" : "";
            // For example, INdown 60, INup 90, downYN "=" and upYN "" give SumTotal>=@INdown and
            // SumTotal<@INup, which counts totals from 60 up to but not including 90.
            string strSQL = "select count(0) from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM and SumTotal>" + downYN + "@INdown and SumTotal<" + upYN + "@INup";
            SqlParameter[] parameters = {
					new SqlParameter("@exam_id", SqlDbType.Int),
					new SqlParameter("@ClassNUM", SqlDbType.VarChar,50),
					new SqlParameter("@INdown", SqlDbType.Int),
                    new SqlParameter("@INup", SqlDbType.Int)
            };
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = INdown;
            parameters[3].Value = INup;
            // The scalar count(0) comes back as the int returned by ExcuteScalarSQL.
            return SQLHelper.ExcuteScalarSQL(strSQL, parameters);//this is SQLHelper    
        }
	}
}
