/*
 * Runs database upgrade steps through UpdataDAL: each Add method takes no arguments and returns
 * the DAL's integer, and UpdataVersion records a version name.
 */
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class UpdataBLL
	{
		UpdataDAL dal = new UpdataDAL();
		public int Add_Subject_teacher_KeShi()
		{ return this.dal.Add_Subject_teacher_KeShi(); }
		public int Add_Student_MyState()
		{ return this.dal.Add_Student_MyState();  }
		public int Add_Student_Attribute()
		{ return this.dal.Add_Student_Attribute(); }
		public int Add_version()
		{ return this.dal.Add_version(); }
		public int Add_AdminLogs()
		{ return this.dal.Add_AdminLogs(); }
		public int Add_S_TLoginCount()
		{ return this.dal.Add_S_TLoginCount(); }
		/// <summary>
		/// Version_Name is passed through unchanged and this class does not enforce its order
		/// relative to the Add steps.
		/// </summary>
		public int UpdataVersion(string Version_Name)
		{ return this.dal.UpdataVersion(Version_Name); }

	}
}
