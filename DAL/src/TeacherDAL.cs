/*
 * Reads and writes the Teacher and TeacherGroup tables for login, lookups and edits. Each method
 * builds its own SqlParameter array and hands it to SQLHelper. Login goes through the
 * Teacher_Login stored procedure, whose output values are copied back to the caller and into the
 * Teacher object. The other methods use inline SQL keyed by UID or ID. Methods that return a
 * SqlDataReader leave it open for the caller to read and close. The id and name lookups close
 * their own reader and fall back to a default when no row matches.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;
using Model;

namespace DAL
{
    /// <summary>
    /// 数据访问类:TeacherDAL
    /// </summary>
    public class TeacherDAL
    {
        public bool TeacherLogin(Teacher user, out string TeacherName, out string strMsg, out int TeacherGroupID)
        {
            string strSql = "Teacher_Login";
            SqlParameter[] parameters = {
					new SqlParameter("@UserId", SqlDbType.VarChar,50),
					new SqlParameter("@UserPwd", SqlDbType.VarChar,50),
					new SqlParameter("@isLogin", SqlDbType.Int),
					new SqlParameter("@Message", SqlDbType.VarChar,50),
					new SqlParameter("@LastLoginTime", SqlDbType.DateTime),
					new SqlParameter("@LastLoginIP", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherName", SqlDbType.VarChar,50),
                    new SqlParameter("@TeacherGroupID", SqlDbType.Int)};
            parameters[0].Value = user.UID;
            parameters[1].Value = user.PWD;
            parameters[2].Direction = ParameterDirection.Output;
            parameters[3].Direction = ParameterDirection.Output;

            // Login time and IP are InputOutput: the Teacher's current values are sent in, and the
            // procedure may return different ones. Those are copied onto user below, but only when
            // the login succeeds.
            parameters[4].Direction = ParameterDirection.InputOutput;
            parameters[5].Direction = ParameterDirection.InputOutput;
            parameters[4].Value = user.LastLoginTime;
            parameters[5].Value = user.LastLoginIP;
            parameters[6].Direction = ParameterDirection.Output;
            parameters[7].Direction = ParameterDirection.Output;
            SQLHelper.ExcuteSQL(strSql, parameters, CommandType.StoredProcedure);
            // Group ID and teacher name are read before the success check, so these out values
            // come from whatever the procedure returned, even for a failed login.
            TeacherGroupID = (Convert.ToInt32(parameters[7].Value.ToString()));
            TeacherName = parameters[6].Value.ToString();
            if (parameters[2].Value.ToString() == "1")
            {
                user.LastLoginIP = parameters[5].Value.ToString();
                // A NULL last-login time from the database leaves user.LastLoginTime unchanged
                // instead of being converted.
                if (parameters[4].Value != System.DBNull.Value)
                {
                    user.LastLoginTime = Convert.ToDateTime(parameters[4].Value);
                }
            }

            strMsg = parameters[3].Value.ToString();
            return parameters[2].Value.ToString() == "1" ? true : false;
        }

        /// <summary>
        /// Returns the id of the first Teacher row with this UID, or 0 when no row exists, so 0 is
        /// the not-found result. The (int) cast expects the id column to hold an int.
        /// </summary>
        public int CheckTeacherUID(string UID)
        {
            string strSql = "select id from Teacher where UID=@UID ";
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50)};
            parameters[0].Value = UID;
            SqlDataReader oReader = SQLHelper.GetReader(strSql, parameters);
            int id = 0;
            if (oReader.Read())
            {
                id = (int)oReader["id"];
            }
            oReader.Close();

            return id;
        }

        /// <summary>
        /// Adds one to LoginCount and stores the new IP for the matching UID in one statement. A
        /// UID with no row changes nothing.
        /// </summary>
        public int UpdateUserLoginCount(string UID, string LastLoginIP)
        {
            string strSql = "update Teacher set LoginCount=LoginCount+1,LastLoginIP=@LastLoginIP where UID=@UID";
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50),
					new SqlParameter("@LastLoginIP", SqlDbType.VarChar,50)};
            parameters[0].Value = UID;
            parameters[1].Value = LastLoginIP;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Overwrites PWD with the given value exactly as passed, for the row with this UID.
        /// </summary>
        public int UpdateUserPass(string UID, string PWD)
        {
            string strSql = "update Teacher set PWD=@PWD where UID=@UID";
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50),
					new SqlParameter("@PWD", SqlDbType.VarChar,50)};
            parameters[0].Value = UID;
            parameters[1].Value = PWD;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Returns the open reader from SQLHelper.GetReader, and the caller must read and close it.
        /// </summary>
        public SqlDataReader TeacherGetByUID(string UID)
        {
            string strSql = "select * from Teacher where UID=@UID";
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50)};
            parameters[0].Value = UID;
            return SQLHelper.GetReader(strSql, parameters);
        }

        /// <summary>
        /// The overload with no argument returns every Teacher row ordered by TeacherName, again as
        /// an open reader.
        /// </summary>
        public SqlDataReader TeacherGetByUID()
        {
            string strSql = "select * from Teacher order by TeacherName";
            return SQLHelper.GetReader(strSql);
        }

        /// <summary>
        /// Selects only teachers whose TeacherGroupID is 6, in no particular order.
        /// </summary>
        public SqlDataReader TeacherHdadGetByUID()
        {
            string strSql = "select * from Teacher where TeacherGroupID=6";
            return SQLHelper.GetReader(strSql);
        }

        public SqlDataReader TeacherGetByID(int id)
        {
            string strSql = "select * from Teacher where id=@id";
            SqlParameter[] parameters = {
					new SqlParameter("@id", SqlDbType.Int)};
            parameters[0].Value = id;
            return SQLHelper.GetReader(strSql, parameters);
        }

        /// <summary>
        /// Can match many rows, one for each teacher with this SubjectID.
        /// </summary>
        public SqlDataReader TeacherGetBySubjectID(int SubjectID)
        {
            string strSql = "select * from Teacher where SubjectID=@SubjectID";
            SqlParameter[] parameters = {
					new SqlParameter("@SubjectID", SqlDbType.Int)};
            parameters[0].Value = SubjectID;
            return SQLHelper.GetReader(strSql, parameters);
        }

        /// <summary>
        /// Returns the first matching TeacherName, or the string 无 when the UID has no row. The
        /// reader is closed before the method returns.
        /// </summary>
        public string TeacherGetName(string UID)
        {
            string strSql = "select TeacherName from Teacher where UID=@UID ";
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50)};
            parameters[0].Value = UID;
            SqlDataReader oReader = SQLHelper.GetReader(strSql, parameters);
            string TeacherName = "无";
            if (oReader.Read())
            {
                TeacherName = oReader["TeacherName"].ToString();
            }
            oReader.Close();

            return TeacherName;
        }

        /// <summary>
        /// The reverse of the UID lookup: finds a teacher by ID and returns its UID, or 无 when no
        /// row matches.
        /// </summary>
        public string TeacherGetUID(int ID)
        {
            string strSql = "select UID from Teacher where ID=@ID ";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,50)};
            parameters[0].Value = ID;
            SqlDataReader oReader = SQLHelper.GetReader(strSql, parameters);
            string UID = "无";
            if (oReader.Read())
            {
                UID = oReader["UID"].ToString();
            }
            oReader.Close();

            return UID;
        }

        public int TeacherEditByID(Teacher user)
        {
            string strSql = "update Teacher set TeacherName=@TeacherName,PWD=@PWD,TeacherGroupID=@TeacherGroupID,SubjectID=@SubjectID,UserState=@UserState where UID=@UID";
            if (user.PWD == "")
            {
                strSql = "update Teacher set TeacherName=@TeacherName,TeacherGroupID=@TeacherGroupID,SubjectID=@SubjectID,UserState=@UserState where UID=@UID";
            }
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherName", SqlDbType.VarChar,50),
                    new SqlParameter("@PWD", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherGroupID", SqlDbType.Int),
                    new SqlParameter("@SubjectID", SqlDbType.Int),
                    new SqlParameter("@UserState",SqlDbType.Int)};
            parameters[0].Value = user.UID;
            parameters[1].Value = user.TeacherName;
            parameters[2].Value = user.PWD;
            parameters[3].Value = user.TeacherGroupID;
            parameters[4].Value = user.SubjectID;
            parameters[5].Value = user.UserState;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Inserts one Teacher row with all six values taken from user. Nothing here checks whether
        /// the UID is already used; CheckTeacherUID returns 0 for a UID that has no row.
        /// </summary>
        public int TeacherAdd(Teacher user)
        {
            string strSql = "INSERT INTO Teacher(UID,TeacherName,PWD,TeacherGroupID,SubjectID,UserState) VALUES(@UID,@TeacherName,@PWD,@TeacherGroupID,@SubjectID,@UserState)";
            SqlParameter[] parameters = {
					new SqlParameter("@UID", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherName", SqlDbType.VarChar,50),
                    new SqlParameter("@PWD", SqlDbType.VarChar,50),
					new SqlParameter("@TeacherGroupID", SqlDbType.Int),
                    new SqlParameter("@SubjectID", SqlDbType.Int),
                    new SqlParameter("@UserState",SqlDbType.Int)};
            parameters[0].Value = user.UID;
            parameters[1].Value = user.TeacherName;
            parameters[2].Value = user.PWD;
            parameters[3].Value = user.TeacherGroupID;
            parameters[4].Value = user.SubjectID;
            parameters[5].Value = user.UserState;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Deletes the Teacher row whose ID matches; the TeacherGroup table is not touched by this
        /// statement.
        /// </summary>
        public int TeacherDelByID(int id)
        {
            string strSql = "delete from Teacher where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,50)};
            parameters[0].Value = id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Changes only the group of the teacher with this ID and leaves every other column alone.
        /// </summary>
        public int TeacherGroupEditByUIDGid(int ID, int TeacherGroupID)
        {
            string strSql = "update Teacher set TeacherGroupID=@TeacherGroupID where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int),
                    new SqlParameter("@TeacherGroupID", SqlDbType.Int)};
            parameters[0].Value = ID;
            parameters[1].Value = TeacherGroupID;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Changes only SubjectID for the teacher with this ID.
        /// </summary>
        public int TeacherSubjectEditByUIDSid(int ID, int SubjectID)
        {
            string strSql = "update Teacher set SubjectID=@SubjectID where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int),
                    new SqlParameter("@SubjectID", SqlDbType.Int)};
            parameters[0].Value = ID;
            parameters[1].Value = SubjectID;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }




        /// <summary>
        /// From here on the methods work on the TeacherGroup table. This one returns an open reader
        /// for one group by ID, and the overload below returns every group.
        /// </summary>
        public SqlDataReader TeacherGroupGetByID(int ID)
        {
            string strSql = "select * from TeacherGroup where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int)};
            parameters[0].Value = ID;
            return SQLHelper.GetReader(strSql, parameters);
        }

        public SqlDataReader TeacherGroupGetByID()
        {
            string strSql = "select * from TeacherGroup";
            return SQLHelper.GetReader(strSql);
        }

        /// <summary>
        /// Deletes the group row with this ID.
        /// </summary>
        public int TeacherGroupDelByID(int id)
        {
            string strSql = "delete from TeacherGroup where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,50)};
            parameters[0].Value = id;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Rewrites a group's name, permission text and remark together in one statement, matched
        /// by ID.
        /// </summary>
        public int TeacherGroupEditByID(int id, string GroupName, string T_PowerMes, string T_Remark)
        {
            string strSql = "update TeacherGroup set GroupName=@GroupName,T_PowerMes=@T_PowerMes,T_Remark=@T_Remark where ID=@ID";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.VarChar,50),
					new SqlParameter("@GroupName", SqlDbType.VarChar,50),
                    new SqlParameter("@T_PowerMes", SqlDbType.VarChar,50),
                    new SqlParameter("@T_Remark", SqlDbType.VarChar,50)};
            parameters[0].Value = id;
            parameters[1].Value = GroupName;
            parameters[2].Value = T_PowerMes;
            parameters[3].Value = T_Remark;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Adds a group with the three text columns; no ID value is supplied by this statement.
        /// </summary>
        public int TeacherGroupAdd(string GroupName, string T_PowerMes, string T_Remark)
        {
            string strSql = "INSERT INTO TeacherGroup(GroupName,T_PowerMes,T_Remark) VALUES(@GroupName,@T_PowerMes,@T_Remark)";
            SqlParameter[] parameters = {
					new SqlParameter("@GroupName", SqlDbType.VarChar,50),
                    new SqlParameter("@T_PowerMes", SqlDbType.VarChar,50),
					new SqlParameter("@T_Remark", SqlDbType.VarChar,50)};
            parameters[0].Value = GroupName;
            parameters[1].Value = T_PowerMes;
            parameters[2].Value = T_Remark;
            return SQLHelper.ExcuteSQL(strSql, parameters);
        }

        /// <summary>
        /// Follows the same pattern as TeacherGetName: returns the group's name, or 无 when the ID
        /// matches no row.
        /// </summary>
        public string TeacherGroupGetName(int ID)
        {
            string strSql = "select GroupName from TeacherGroup where ID=@ID ";
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.Int)};
            parameters[0].Value = ID;
            SqlDataReader oReader = SQLHelper.GetReader(strSql, parameters);
            string TeacherGroupName = "无";
            if (oReader.Read())
            {
                TeacherGroupName = oReader["GroupName"].ToString();
            }
            oReader.Close();

            return TeacherGroupName;
        }




    }
}
