/*
 * Two generic queries work against whatever table the caller names. One fetches a single page of
 * rows by calling the XP_Page stored procedure through SQLHelper.GetTable. The other counts
 * matching rows with a SQL string assembled from its arguments. The class holds no state, so the
 * two methods can be called independently and in any order.
 */
using System.Data.SqlClient;
using System.Data;
using DBUtility;//Please add references
namespace DAL
{
    /// <summary>
    /// 适合多表的数据层
    /// </summary>
	public class CommonDAL
	{
        /// <summary>
        /// 返回指定页数据
        /// </summary>
        /// <param name="Pagesize">记录行数</param>
        /// <param name="Pageindex">页数</param>
        /// <param name="strwhere">SQL语句条件</param>
        /// <param name="tablename">表名称</param>
        /// <param name="id_name">主建名称</param>
        ///  <param name="orderby">排序</param>
        /// <returns></returns>
        public DataTable GetPageTable(int Pagesize, int Pageindex, string strwhere, string tablename, string id_name, string orderby)
        {
            // This is a stored procedure name, not SQL text; the CommandType.StoredProcedure
            // argument on the GetTable call makes it run as a procedure.
            string strSQL = "XP_Page";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@tablename", SqlDbType.VarChar, 50),
					new SqlParameter("@primarkey", SqlDbType.VarChar, 50),
					new SqlParameter("@pagesize", SqlDbType.Int),
					new SqlParameter("@pageindex", SqlDbType.Int),
					new SqlParameter("@strwhere", SqlDbType.VarChar,1000),
                    new SqlParameter("@orderby", SqlDbType.VarChar,1000)};

            parameters[0].Value = tablename;
            parameters[1].Value = id_name;
            // Page size and page index are assigned as strings to Int parameters, and ADO.NET
            // converts them when the command executes, so "20" reaches the procedure as 20.
            parameters[2].Value = Pagesize.ToString();
            parameters[3].Value = Pageindex.ToString();
            parameters[4].Value = strwhere;
            parameters[5].Value = orderby;

            return SQLHelper.GetTable(strSQL, parameters, CommandType.StoredProcedure);//this is SQLHelper   

        }

        /// <summary>
        /// 得到指定表指定条件记录数
        /// </summary>
        /// <param name="tabname"></param>
        /// <param name="wherestr"></param>
        /// <returns></returns>
        public int GetDataCount(string tabname, string wherestr)
        {
            // Both arguments are concatenated verbatim, so wherestr must carry its own WHERE
            // keyword: tabname "Subject" with wherestr "where ID>3" gives "select count(0) from
            // Subject  where ID>3", and an empty wherestr counts every row.
            string strSQL = "select count(0) from " + tabname + " " + wherestr;

            return SQLHelper.ExcuteScalarSQL(strSQL);
        }
	}
}
