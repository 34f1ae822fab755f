/*
 * Returns a class's per-subject average and one further per-class subject statistic for an exam,
 * both taken unchanged from Exame_GetCPData_DAL.
 */
using System.Data.SqlClient;
using DAL;

namespace BLL
{
	public class Exame_GetCPData_BLL
	{
		Exame_GetCPData_DAL dal = new Exame_GetCPData_DAL();
		public double GetClassAverage(int exam_id, string ClassNUM, int Subject_id)
		{ return this.dal.GetClassAverage(exam_id, ClassNUM, Subject_id); }
		public double GetClass1Fen4lu(int exam_id, string ClassNUM, int Subject_id)
		{ return this.dal.GetClass1Fen4lu(exam_id, ClassNUM, Subject_id); }
	}
}
