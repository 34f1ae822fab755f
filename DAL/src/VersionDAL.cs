/*
 * Reads and updates the Version table and also passes caller-supplied SQL text to SQLHelper. Each
 * method makes a single SQLHelper call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace DAL
{
    /// <summary>
    /// 数据访问类:VersionDAL
    /// </summary>
    public class VersionDAL
    {
        public SqlDataReader GetVersion()
        {
            string strSql = "select * from Version ";
            return SQLHelper.GetReader(strSql);
        }


        /// <summary>
        /// The UPDATE has no WHERE clause, so every row in Version receives the three values.
        /// </summary>
        public int SetVersion(string New_Version_Name, string NewVerURL, string Show)
        {
            string strSql = "update Version set New_Version_Name=@New_Version_Name,NewVerURL=@NewVerURL,Show=@Show";
            SqlParameter[] parameters = {
					new SqlParameter("@New_Version_Name", SqlDbType.VarChar,50),
					new SqlParameter("@NewVerURL", SqlDbType.VarChar,50),
                    new SqlParameter("@Show", SqlDbType.VarChar,50)};
            parameters[0].Value = New_Version_Name;
            parameters[1].Value = NewVerURL;
            parameters[2].Value = Show;
            return SQLHelper.ExcuteScalarSQL(strSql, parameters);
        }

        /// <summary>
        /// Passes the given text straight to SQLHelper.ExcuteScalarSQL and returns its int result.
        /// </summary>
        public int SQL(string SQL)
        {
            return SQLHelper.ExcuteScalarSQL(SQL);
        }



    }
}
