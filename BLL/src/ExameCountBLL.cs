/*
 * Supports exam result statistics through ExameCountDAL. It reads subject, class and student
 * tables, writes per-student totals and averages and per-class subject statistics, refreshes class
 * and grade rankings, and sets the exam's count-or-lock value. Each method passes its arguments
 * through and returns any DAL result unchanged.
 */
using System.Data;
using System.Data.SqlClient;
using DAL;
namespace BLL
{
    public class ExameCountBLL
    {
        ExameCountDAL dal = new ExameCountDAL();
        public string ResultCount(int exam_id)
        { return this.dal.ResultCount(exam_id); }
        public DataTable ExameSubjectByEID_GetTable(int exam_id)
        { return this.dal.ExameSubjectByEID_GetTable(exam_id); }
        public DataTable ExameClassByEID_GetTable(int exam_id)
        { return this.dal.ExameClassByEID_GetTable(exam_id); }
        public DataTable ExameClassStudentByEID_GetTable(int exam_id, string ClassNUM)
        { return this.dal.ExameClassStudentByEID_GetTable(exam_id, ClassNUM); }
        public int SetStudentSumAvg(int exam_id, string StudentNUM, double SumTotal, double fensu_average) 
        { return this.dal.SetStudentSumAvg(exam_id, StudentNUM, SumTotal, fensu_average); }

        /// <summary>
        /// The fifteen values go to the DAL positionally in the same order, so any change to this
        /// signature must keep that order identical on both sides.
        /// </summary>
        public void UpdateExameCount(int exam_id, string ClassNUM, int Subject_id, int StudentCount, double fensu_sum, double fensu_avg, int fensu_30n, int fensu_60uz, int fensu_80uz, int fensu_no50, int fensu_50_60, int fensu_60_70, int fensu_70_80, int fensu_80_90, int fensu_90_100)
        { this.dal.UpdateExameCount(exam_id, ClassNUM, Subject_id, StudentCount, fensu_sum, fensu_avg, fensu_30n, fensu_60uz, fensu_80uz, fensu_no50, fensu_50_60, fensu_60_70, fensu_70_80, fensu_80_90, fensu_90_100); }

        /// <summary>
        /// The ranking updates return nothing, so a failure can surface only as an exception from
        /// the DAL.
        /// </summary>
        public void UpdateStudentClass_PM(int exam_id, string ClassNUM)
        { this.dal.UpdateStudentClass_PM(exam_id, ClassNUM); }

		public void UpdateStudentGrade_PM(int exam_id)
		{ this.dal.UpdateStudentGrade_PM(exam_id); }


		/// <summary>
		/// CountOrLock goes to the DAL unchecked; which integers are valid is decided there.
		/// </summary>
		public int Edit_Exame_CountOrLock(int id, int CountOrLock)
		{ return this.dal.Edit_Exame_CountOrLock(id, CountOrLock); }
	}
}
