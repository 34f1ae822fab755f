/*
 * Handles teacher login, account lookups and edits, login-count updates, subject assignment and
 * teacher groups. Every method forwards to a single TeacherDAL field and returns its result
 * unchanged. Readers are handed back open for the caller to close.
 */
using System.Data.SqlClient;
using DAL;
using Model;

namespace BLL
{
	public class TeacherBLL
    {
        TeacherDAL dal = new TeacherDAL();
        /// <summary>
        /// The bool and the three out values all come straight from the DAL, so the caller has to
        /// read TeacherName, strMsg and TeacherGroupID after the call to learn the outcome.
        /// </summary>
        public bool TeacherLogin(Teacher user, out string TeacherName,out string strMsg, out int TeacherGroupID)
        { return this.dal.TeacherLogin(user, out TeacherName,out strMsg, out TeacherGroupID); }
       
        public int CheckTeacherUID(string UID)
        { return this.dal.CheckTeacherUID(UID); }
        public int UpdateUserLoginCount(string UID, string LastLoginIP)
        { return this.dal.UpdateUserLoginCount(UID, LastLoginIP); }
        /// <summary>
        /// PWD goes to the DAL unaltered, with no hashing or validation here.
        /// </summary>
        public int UpdateUserPass(string UID,string PWD)
        {return this.dal.UpdateUserPass(UID, PWD);}

        public SqlDataReader TeacherGetByUID(string UID)
        { return this.dal.TeacherGetByUID(UID); }
		/// <summary>
		/// The no-argument overloads here and for groups below call the DAL's matching no-argument
		/// methods, whose row sets are decided there.
		/// </summary>
		public SqlDataReader TeacherGetByUID()
		{ return this.dal.TeacherGetByUID(); }
		public SqlDataReader TeacherHdadGetByUID()
		{ return this.dal.TeacherHdadGetByUID(); }
		public SqlDataReader TeacherGetBySubjectID(int SubjectID)
		{ return this.dal.TeacherGetBySubjectID(SubjectID); }
        public SqlDataReader TeacherGetByID(int id)
        { return this.dal.TeacherGetByID(id); }
        public string TeacherGetName(string UID)
        { return this.dal.TeacherGetName(UID); }
        public string TeacherGetUID(int ID)
        { return this.dal.TeacherGetUID(ID); }
		/// <summary>
		/// The Teacher model object passes through whole, so any field checks happen in the DAL.
		/// </summary>
		public int TeacherEditByID(Teacher user)
		{ return this.dal.TeacherEditByID(user); }
		public int TeacherAdd(Teacher user)
		{ return this.dal.TeacherAdd(user); }
        public int TeacherDelByID(int id)
        { return this.dal.TeacherDelByID(id); }

        /// <summary>
        /// ID and the group or subject id are forwarded unvalidated; this layer does no existence
        /// check.
        /// </summary>
        public int TeacherGroupEditByUIDGid(int ID, int TeacherGroupID)
        { return this.dal.TeacherGroupEditByUIDGid(ID, TeacherGroupID); }
        public int TeacherSubjectEditByUIDSid(int ID, int SubjectID)
        { return this.dal.TeacherSubjectEditByUIDSid(ID, SubjectID); }

		public SqlDataReader TeacherGroupGetByID(int ID)
		{ return this.dal.TeacherGroupGetByID(ID); }
		public SqlDataReader TeacherGroupGetByID()
		{ return this.dal.TeacherGroupGetByID(); }
		public int TeacherGroupDelByID(int id) 
		{ return this.dal.TeacherGroupDelByID(id); }
		public int TeacherGroupEditByID(int id, string GroupName, string T_PowerMes, string T_Remark)
		{ return this.dal.TeacherGroupEditByID(id, GroupName, T_PowerMes, T_Remark); }
		public int TeacherGroupAdd(string GroupName, string T_PowerMes, string T_Remark)
		{ return this.dal.TeacherGroupAdd(GroupName, T_PowerMes, T_Remark); }
		public string TeacherGroupGetName(int ID)
		{ return this.dal.TeacherGroupGetName(ID); }
    }
}
