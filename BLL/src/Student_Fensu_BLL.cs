/*
 * Counts the exams a student has taken and pages through that student's exam records, forwarding
 * both calls to Student_Fensu_DAL.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class Student_Fensu_BLL
	{
		Student_Fensu_DAL dal = new Student_Fensu_DAL();
		public int GetSTExameCount(string StudentNUM)
		{ return this.dal.GetSTExameCount(StudentNUM); }
		public DataTable GetExameStudent(int Pagesize, int Pageindex, string strwhere, string orderby)
		{ return dal.GetExameStudent(Pagesize, Pageindex, strwhere, orderby); }
	}
}
