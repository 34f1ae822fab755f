/*
 * Writes and removes rows of the AdminLogs table through SQLHelper with parameterized SQL.
 * Add_AdminLogs stamps each entry with the local time of this machine. AdminLogsDeleteInId splits
 * a comma-separated id list and deletes each row through AdminLogsDeleteId.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace DAL
{
    public class AdminLogsDAL
    {
        //添加操作记录
        public int Add_AdminLogs(string User_Name, string User_Action, string User_IP)
        {
            string sql = "INSERT INTO AdminLogs(User_Name,User_Action,User_IP,Do_Time) VALUES(@User_Name,@User_Action,@User_IP,@Do_Time)";
            SqlParameter[] parameters ={
                new SqlParameter("@User_Name",SqlDbType.VarChar,50),
                new SqlParameter("@User_Action",SqlDbType.VarChar,50),
                new SqlParameter("@User_IP",SqlDbType.VarChar,50),
                new SqlParameter("@Do_Time",SqlDbType.DateTime)
			};
            parameters[0].Value = User_Name;
            parameters[1].Value = User_Action;
            parameters[2].Value = User_IP;
            // Do_Time comes from DateTime.Now here and is not supplied by the caller.
            parameters[3].Value = DateTime.Now;


            return SQLHelper.ExcuteSQL(sql, parameters);
        }

        //删除操作记录，根据记录id
        public int AdminLogsDeleteId(int id)
        {
            string sql = "delete from AdminLogs where ID=@ID";
            SqlParameter[] parameters ={
                new SqlParameter("@ID",SqlDbType.VarChar,50)
			};
            parameters[0].Value = id;

            return SQLHelper.ExcuteSQL(sql, parameters);
        }
        //删除多条操作记录
        public int AdminLogsDeleteInId(string ID)
        {
            //拆分成字符串
            string[] myStr;
            // 空的一段（如"1,,2"或末尾的逗号）跳过
            myStr = ID.Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            //循环调用删除，成功返回1
            for (int i = 0; i < myStr.Length; i++)
            {
                // Each piece must parse as an integer, or Convert.ToInt32 throws a
                // FormatException. Rows deleted before that point stay deleted, so "3,x,5" removes
                // row 3 and then stops.
                AdminLogsDeleteId(Convert.ToInt32(myStr[i]));
            }
            // Returns 1 whatever the individual deletes returned, and also for an empty list.
            return 1;
        }
    }

}
