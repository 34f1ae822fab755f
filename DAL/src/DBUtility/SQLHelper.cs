/*
 * Provides static SQL Server helpers. Each call opens its own SqlConnection from the
 * "ConnectionString" entry of the config file, builds the command through CreateCommand, runs it
 * and disposes the connection. GetReader is the exception: it hands its open connection to the
 * returned reader. Overloads without parameters or a command type forward null and
 * CommandType.Text.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DBUtility
{
    /// <summary>
    /// 数据库操作类:每次调用使用自己的连接,连接字符串取自配置文件 connectionStrings 的 ConnectionString
    /// </summary>
    public static class SQLHelper
    {
        private static string ConnString
        {
            // The config file is read on every access. If the entry is missing, the indexer
            // returns null and reading ConnectionString throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString; }
        }

        private static SqlCommand CreateCommand(SqlConnection conn, string sql, SqlParameter[] parameters, CommandType cmdType)
        {
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.CommandType = cmdType;
            // A null array means the command has no parameters.
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }

        /// <summary>
        /// 执行SQL语句,返回影响的行数
        /// </summary>
        public static int ExcuteSQL(string sql)
        {
            return ExcuteSQL(sql, null, CommandType.Text);
        }

        public static int ExcuteSQL(string sql, SqlParameter[] parameters)
        {
            return ExcuteSQL(sql, parameters, CommandType.Text);
        }

        public static int ExcuteSQL(string sql, SqlParameter[] parameters, CommandType cmdType)
        {
            using (SqlConnection conn = new SqlConnection(ConnString))
            {
                conn.Open();
                SqlCommand cmd = CreateCommand(conn, sql, parameters, cmdType);
                // ExecuteNonQuery gives -1 for statements other than INSERT, UPDATE and DELETE,
                // and also when the batch sets NOCOUNT ON.
                int rows = cmd.ExecuteNonQuery();
                // A SqlParameter can belong to only one command's collection at a time, and
                // AddRange throws on one still held elsewhere. Clearing the collection lets the
                // caller pass the same array to a later call.
                cmd.Parameters.Clear();
                return rows;
            }
        }

        /// <summary>
        /// 返回第一行第一列,没有时返回0
        /// </summary>
        public static int ExcuteScalarSQL(string sql)
        {
            return ExcuteScalarSQL(sql, null);
        }

        public static int ExcuteScalarSQL(string sql, SqlParameter[] parameters)
        {
            using (SqlConnection conn = new SqlConnection(ConnString))
            {
                conn.Open();
                SqlCommand cmd = CreateCommand(conn, sql, parameters, CommandType.Text);
                object obj = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                // ExecuteScalar gives null when there are no rows and DBNull when the first column
                // is NULL; both become 0, the same as a real 0. Convert.ToInt32 throws on text
                // that is not a number or on values outside int range.
                return (obj == null || obj == DBNull.Value) ? 0 : Convert.ToInt32(obj);
            }
        }

        /// <summary>
        /// 返回SqlDataReader,关闭时连接一同关闭
        /// </summary>
        public static SqlDataReader GetReader(string sql)
        {
            return GetReader(sql, null);
        }

        public static SqlDataReader GetReader(string sql, SqlParameter[] parameters)
        {
            SqlConnection conn = new SqlConnection(ConnString);
            try
            {
                conn.Open();
                SqlCommand cmd = CreateCommand(conn, sql, parameters, CommandType.Text);
                // With CloseConnection, closing or disposing the reader also closes the
                // connection, so the caller must dispose the reader.
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                // If Open or ExecuteReader fails, no reader owns the connection yet, so it is
                // closed here before the exception is rethrown with its original stack.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 返回DataTable
        /// </summary>
        public static DataTable GetTable(string sql)
        {
            return GetTable(sql, null, CommandType.Text);
        }

        public static DataTable GetTable(string sql, SqlParameter[] parameters)
        {
            return GetTable(sql, parameters, CommandType.Text);
        }

        public static DataTable GetTable(string sql, SqlParameter[] parameters, CommandType cmdType)
        {
            using (SqlConnection conn = new SqlConnection(ConnString))
            {
                SqlCommand cmd = CreateCommand(conn, sql, parameters, cmdType);
                DataTable dt = new DataTable();
                // SqlDataAdapter.Fill opens a closed connection itself and closes it again
                // afterwards, which is why there is no Open call here.
                new SqlDataAdapter(cmd).Fill(dt);
                cmd.Parameters.Clear();
                return dt;
            }
        }
    }
}
