/*
 * Reads the single ExameCount row for one exam, class and subject and turns its columns into a
 * number. GetClassAverage returns fensu_avg as stored, while GetClass1Fen4lu combines several
 * count columns with fensu_avg. Both methods run the same parameterized query through
 * SQLHelper.GetReader and use only the first matching row. Both return 0 when no row matches, and
 * both close the reader in a finally block even if a read or cast throws.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;
namespace DAL
{
    public class Exame_GetCPData_DAL
    {
        public double GetClassAverage(int exam_id, string ClassNUM, int Subject_id)
        {
            string cmdText = "select * from ExameCount where exam_id=@exam_id and ClassNUM=@ClassNUM and Subject_id=@Subject_id ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@exam_id",SqlDbType.Int),
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
					new SqlParameter("@Subject_id",SqlDbType.Int) 
                         };
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = Subject_id;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            double avg = 0;
            try
            {
                if (dr.Read())
                {
                    // The (double) cast unboxes the column, so it only succeeds when the column
                    // comes back as a SQL float; any other numeric type throws
                    // InvalidCastException.
                    avg = (double)(dr["fensu_avg"]);

                }
            }
            finally
            {
                dr.Close();
            }
            return avg;
        }
        public double GetClass1Fen4lu(int exam_id, string ClassNUM, int Subject_id)
        {
            string cmdText = "select * from ExameCount where exam_id=@exam_id and ClassNUM=@ClassNUM and Subject_id=@Subject_id ";
            SqlParameter[] parameters = new SqlParameter[]{
					new SqlParameter("@exam_id",SqlDbType.Int),
					new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
					new SqlParameter("@Subject_id",SqlDbType.Int) 
                         };
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = Subject_id;
            SqlDataReader dr = SQLHelper.GetReader(cmdText, parameters);
            double fen4lu = 0;
            double avg = 0;
            try
            {
                if (dr.Read())
                {

                    // Example: fensu_60uz=10, fensu_80uz=8, fensu_90_100=2, fensu_30n=4 and
                    // StudentCount=40 give 20/40 + 1 - 4/40 = 1.4. The division is in double, so a
                    // StudentCount of 0 yields Infinity or NaN instead of throwing.
                    avg = (Convert.ToDouble(dr["fensu_60uz"]) + Convert.ToDouble(dr["fensu_80uz"])+Convert.ToDouble(dr["fensu_90_100"]))/Convert.ToDouble(dr["StudentCount"])+1-(Convert.ToDouble(dr["fensu_30n"])/ Convert.ToDouble(dr["StudentCount"]));
                    // Continuing the example with fensu_avg=75 gives (1.4*100 + 75)/5 = 43.
                    fen4lu = (avg*100+(double)dr["fensu_avg"])/5;

                }
            }
            finally
            {
                dr.Close();
            }
            return fen4lu;
        }


    }
}
