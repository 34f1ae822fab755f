/*
 * Reads the ExameStudent table in two ways: it counts one student's rows, and it fetches a page of
 * rows through the XP_Page stored procedure. Both calls go to SQLHelper with a parameter array.
 */
using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace DAL
{
    /// <summary>
    /// 数据访问类:Student_Fensu_DAL
    /// </summary>
    public  class Student_Fensu_DAL
    {
        public int GetSTExameCount(string StudentNUM)
        {
            // count(0) counts every matching row, so the result is 0 when the student number has
            // no rows and can be above 1 when the number appears several times.
            string strSql = "select count(0) from ExameStudent where StudentNUM=@StudentNUM";
            SqlParameter[] parameters = {
					new SqlParameter("@StudentNUM", SqlDbType.VarChar,50)};
            parameters[0].Value = StudentNUM;


            return SQLHelper.ExcuteScalarSQL(strSql, parameters);
        }

        public DataTable GetExameStudent(int Pagesize, int Pageindex, string strwhere, string orderby)
        {
            string strSql = "XP_Page";
            SqlParameter[] parameters = {
					new SqlParameter("@tablename", SqlDbType.VarChar,50),
                    new SqlParameter("@primarkey", SqlDbType.VarChar,50),
					new SqlParameter("@pagesize", SqlDbType.Int),
					new SqlParameter("@pageindex", SqlDbType.Int),
					new SqlParameter("@strwhere", SqlDbType.VarChar,1000),
                    new SqlParameter("@orderby", SqlDbType.VarChar,1000)};
            // The table name and key column are fixed here. The caller supplies only the page
            // size, page index, filter text and sort text, and these go to XP_Page as given.
            parameters[0].Value = "ExameStudent";
            parameters[1].Value = "id";
            parameters[2].Value = Pagesize.ToString();
            parameters[3].Value = Pageindex.ToString();
            parameters[4].Value = strwhere;
            parameters[5].Value = orderby;

            return SQLHelper.GetTable(strSql, parameters, CommandType.StoredProcedure);
        }
    }
}
