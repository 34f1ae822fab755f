/*
 * Upgrades the database schema with raw SQL sent through SQLHelper without parameters. The steps
 * add columns to Subject_teacher, Student and Teacher and set the existing rows to 0, and create
 * the Student_Attribute, Version and AdminLogs tables, seeding the first two. Each CREATE or ALTER
 * needs its table or column to be absent. UpdataVersion then records a version name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace DAL
{
    public class UpdataDAL
    {
        #region //v10-v20
        //为老师添加科室
        public int Add_Subject_teacher_KeShi()
        {
            string sql = "ALTER TABLE Subject_teacher ADD KeShi INT";
            SQLHelper.ExcuteSQL(sql);
            // A column added without a default holds NULL in existing rows, so they are set to 0
            // here. The method returns this update's result.
            sql = "update Subject_teacher set KeShi=0";
            return SQLHelper.ExcuteSQL(sql);
        }
        //为学生添加状态
        public int Add_Student_MyState()
        {
            string sql = "ALTER TABLE Student ADD Student_Attribute_ID INT default 0";
            SQLHelper.ExcuteSQL(sql);
            // A nullable column added with a default leaves existing rows NULL unless WITH VALUES
            // is given, so existing students are set to 0 here.
            sql = "update Student set Student_Attribute_ID=0";
            return SQLHelper.ExcuteSQL(sql);
        }
        //添加学生属性表
        public int Add_Student_Attribute()
        {
            string sql = "create table [Student_Attribute]([ID] int default 0 PRIMARY KEY ,[Attribute_Name] varchar(50) default '默认值' null ,)";
            SQLHelper.ExcuteSQL(sql);
            // 添加默认数据
            sql = "INSERT INTO Student_Attribute (ID,Attribute_Name) VALUES (0,'在校')";
            SQLHelper.ExcuteSQL(sql);
            sql = "INSERT INTO Student_Attribute (ID,Attribute_Name) VALUES (1,'离校')";
            SQLHelper.ExcuteSQL(sql);
            return 1;
        }

        //版本库
        public int Add_version()
        {
            string sql = "create table [Version]([ID] int default 0 PRIMARY KEY ,[Version_Name] varchar(50) default '1.02' null ,[New_Version_Name] varchar(50) default '1.02' null ,[NewVerURL] varchar(50) default '' null ,[Show] varchar(50) default '' null ,)";
            SQLHelper.ExcuteSQL(sql);
            // 添加默认数据
            sql = "INSERT INTO Version (ID,Version_Name,New_Version_Name) VALUES (1,'星空网络成绩管理系统V1.02','星空网络成绩管理系统V1.02')";
            SQLHelper.ExcuteSQL(sql);
            return 1;
        }
        //添加操作日志记录
        public int Add_AdminLogs()
        {
            // ID is an identity column starting at 1, so AdminLogsDAL inserts rows without an ID
            // and deletes them by it.
            string sql = "create table [AdminLogs]([ID] int IDENTITY (1,1) PRIMARY KEY ,[User_Name] varchar(50) default '' null ,[User_Action] varchar(50) default '' null ,[User_IP] varchar(50) default '' null ,[Do_Time] datetime ,)";
            SQLHelper.ExcuteSQL(sql);
            return 1;
        }

        //增加登录次数记录
        public int Add_S_TLoginCount()
        {
            string sql = "ALTER TABLE Student ADD LoginCount INT default 0";
            SQLHelper.ExcuteSQL(sql);
            sql = "update Student set LoginCount=0";
            SQLHelper.ExcuteSQL(sql);
            sql = "ALTER TABLE Teacher ADD LoginCount INT default 0";
            SQLHelper.ExcuteSQL(sql);
            sql = "update Teacher set LoginCount=0";
            SQLHelper.ExcuteSQL(sql);
            return 1;
        }
        #endregion


        //修改系统版本
        public int UpdataVersion(string Version_Name)
        {
            // There is no WHERE clause, so every row of Version gets the new name. The result
            // comes from ExcuteScalarSQL rather than ExcuteSQL.
            string sql = "update Version set Version_Name=@Version_Name";
            SqlParameter[] parameters ={
				new SqlParameter("@Version_Name",SqlDbType.VarChar,50)
			};
            parameters[0].Value = Version_Name;

            return SQLHelper.ExcuteScalarSQL(sql,parameters);
        }
    }
	
}
