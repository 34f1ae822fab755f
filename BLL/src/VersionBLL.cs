/*
 * Reads and sets version information and runs a given SQL string, forwarding each call unchanged
 * to VersionDAL.
 */
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class VersionBLL
	{
		VersionDAL dal = new VersionDAL();
		public SqlDataReader GetVersion()
		{ return this.dal.GetVersion(); }
		public int SetVersion(string New_Version_Name, string NewVerURL, string Show)
		{ return this.dal.SetVersion(New_Version_Name, NewVerURL, Show); }
		public int SQL(string SQL) 
		{ return this.dal.SQL(SQL); }
	}
}
