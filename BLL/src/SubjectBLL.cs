/*
 * Handles subjects and their class-teacher links: lookups by id or name, a full table, and add,
 * edit and delete. Every call goes unchanged to SubjectDAL.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;
using Model;

namespace BLL
{
	public class SubjectBLL
	{
		SubjectDAL dal = new SubjectDAL();
		public SqlDataReader SubjectGetByID(int ID)
		{ return this.dal.SubjectGetByID(ID); }
		/// <summary>
		/// The parameterless overload calls the DAL's no-argument SubjectGetByID; which rows it
		/// returns is decided there.
		/// </summary>
		public SqlDataReader SubjectGetByID()
		{ return this.dal.SubjectGetByID(); }
		public string SubjectGetName(int ID)
		{ return this.dal.SubjectGetName(ID); }
		public int SubjectGetID(string SubjectName)
		{ return this.dal.SubjectGetID(SubjectName); }
		public DataTable SubjectGetTable()
		{ return this.dal.SubjectGetTable(); }
		public string SubjectGetTeacher(string C_ID,int Subject_id)
		{ return this.dal.SubjectGetTeacher( C_ID, Subject_id); }

        public bool CheckSubjectID(int ID)
        { return this.dal.CheckSubjectID(ID); }
		/// <summary>
		/// Returns whatever string the DAL reports, so how the delete, add or edit outcome is
		/// encoded is known only at that layer.
		/// </summary>
		public string SubjectTeacherDelAddEdit(string C_ID, int Subject_id, string Teacher_UID) 
		{ return this.dal.SubjectTeacherDelAddEdit( C_ID, Subject_id,  Teacher_UID); }
		public int SubjectDelByID(int id)
		{ return this.dal.SubjectDelByID(id); }
		public int SubjectEditByID(int id,string SubjectName)
		{ return this.dal.SubjectEditByID( id, SubjectName); }
		public int SubjectAdd(string SubjectName)
		{ return this.dal.SubjectAdd(SubjectName); }
	}
}
