/*
 * Passes admin log additions and deletions by ID straight to an AdminLogsDAL instance and returns
 * its integer results unchanged.
 */
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class AdminLogsBLL
	{
		AdminLogsDAL dal = new AdminLogsDAL();
		public int Add_AdminLogs(string User_Name, string User_Action, string User_IP)
		{ return dal.Add_AdminLogs(User_Name, User_Action, User_IP); }
		public int AdminLogsDeleteInId(string ID) 
		{ return this.dal.AdminLogsDeleteInId(ID); }
	}
}
