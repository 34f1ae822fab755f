/*
 * Computes the statistics of one exam and writes them back to the database. ResultCount drives the
 * whole pass: it reads the exam's subjects and classes, then reads each class's students and
 * fetches each student's score per subject through an ExameDAL instance. From those scores it
 * writes each student's total and average, one ExameCount row per class and subject with sum,
 * average and band counts, and the class ranks. After all classes it ranks the whole exam and sets
 * the exam's CountOrLock to 1. The ranks read totals written earlier in the same pass, so that
 * order matters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DBUtility;

namespace DAL
{
    public class ExameCountDAL
    {
        /// <summary>
        /// Shared by all score lookups in ResultCount, which make one call per student and subject.
        /// </summary>
        ExameDAL dal = new ExameDAL();
        /// <summary>
        /// Returns "1" when it finishes. Nothing is caught, so an exception from any query or
        /// conversion ends the method partway.
        /// </summary>
        public string ResultCount(int exam_id)
        {
            DataTable SubjectDataTable = new DataTable();   //参加考试的科目
            DataTable ClassDataTable = new DataTable();     //参加考试的班级
            DataTable ClassStudentDataTable = new DataTable();     //参加考试的学生

            SubjectDataTable = ExameSubjectByEID_GetTable(exam_id);
            ClassDataTable = ExameClassByEID_GetTable(exam_id);
            int ClassCount = ClassDataTable.Rows.Count;

            // These per-subject accumulators are indexed by the subject's row position in
            // SubjectDataTable. They hold the current class only and are zeroed after each class
            // is written.
            int[] StudentCount = new int[ClassCount];
            double[] fensu_sum = new double[SubjectDataTable.Rows.Count];
            int[] fensu_30n = new int[SubjectDataTable.Rows.Count];
            int[] fensu_60uz = new int[SubjectDataTable.Rows.Count];
            int[] fensu_80uz = new int[SubjectDataTable.Rows.Count];
            int[] fensu_no50 = new int[SubjectDataTable.Rows.Count];
            int[] fensu_50_60 = new int[SubjectDataTable.Rows.Count];
            int[] fensu_60_70 = new int[SubjectDataTable.Rows.Count];
            int[] fensu_70_80 = new int[SubjectDataTable.Rows.Count];
            int[] fensu_80_90 = new int[SubjectDataTable.Rows.Count];
            int[] fensu_90_100 = new int[SubjectDataTable.Rows.Count];

            for (int i = 0; i < ClassCount; i++)
            {
                //循环班级
                ClassStudentDataTable = ExameClassStudentByEID_GetTable(exam_id, ClassDataTable.Rows[i]["ClassNUM"].ToString());
                StudentCount[i] = ClassStudentDataTable.Rows.Count;

                // Running total for each student of the current class, indexed like the rows of
                // ClassStudentDataTable.
                double[] fensu_sum_st = new double[StudentCount[i]];

                for (int ii = 0; ii < StudentCount[i]; ii++)
                {
                    //循环学生
                    for (int iii = 0; iii < SubjectDataTable.Rows.Count; iii++)
                    {
                        //循环科目
                        double fensu = dal.GetFensuByEIDStNUMSid(exam_id, ClassStudentDataTable.Rows[ii]["StudentNUM"].ToString(), Convert.ToInt32(SubjectDataTable.Rows[iii]["Subject_id"].ToString()));
                        // The score is added both to this class's sum for the subject and to the
                        // student's own total.
                        fensu_sum[iii] += fensu;
                        fensu_sum_st[ii] += fensu;

                        // fen100 is the subject's full mark, and every band below is a fraction of
                        // it. With fen100 150, a score of 95 (about 63%) lands in the 60-70% band.
                        int fensu100 = Convert.ToInt32(SubjectDataTable.Rows[iii]["fen100"].ToString());
                        //得出分数段
                        if (fensu < 0.3 * fensu100)
                        {
                            fensu_30n[iii]++;
                        }
                        if (fensu >= 0.6 * fensu100)
                        {
                            fensu_60uz[iii]++;
                        }
                        if (fensu >= 0.8 * fensu100)
                        {
                            fensu_80uz[iii]++;
                        }
                        // This else-if chain puts each score in exactly one of six bands, with
                        // inclusive lower bounds: below 50%, 50-60, 60-70, 70-80, 80-90, and 90%
                        // and above. The last band has no upper limit, so a score above fen100
                        // still lands there.
                        if (fensu < 0.5 * fensu100)
                        {
                            fensu_no50[iii]++;
                        }
                        else if (fensu < 0.6 * fensu100)
                        {
                            fensu_50_60[iii]++;
                        }
                        else if (fensu < 0.7 * fensu100)
                        {
                            fensu_60_70[iii]++;
                        }
                        else if (fensu < 0.8 * fensu100)
                        {
                            fensu_70_80[iii]++;
                        }
                        else if (fensu < 0.9 * fensu100)
                        {
                            fensu_80_90[iii]++;
                        }
                        else
                        {
                            fensu_90_100[iii]++;
                        }
                    }
                    //填充 每个学生总分
                    SetStudentSumAvg(exam_id, ClassStudentDataTable.Rows[ii]["StudentNUM"].ToString(), fensu_sum_st[ii], Convert.ToDouble((fensu_sum_st[ii] / SubjectDataTable.Rows.Count).ToString("0.00")));

                }
                // Runs once per class after all its students, writing figures for every subject
                // even when the class has no students.
                for (int iii = 0; iii < SubjectDataTable.Rows.Count; iii++)
                {
                    //循环科目
                    UpdateExameCount(exam_id, ClassDataTable.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(SubjectDataTable.Rows[iii]["Subject_id"].ToString()), StudentCount[i], fensu_sum[iii], (StudentCount[i] > 0 ? Convert.ToDouble((fensu_sum[iii] / StudentCount[i]).ToString("0.00")) : 0), fensu_30n[iii], fensu_60uz[iii], fensu_80uz[iii], fensu_no50[iii], fensu_50_60[iii], fensu_60_70[iii], fensu_70_80[iii], fensu_80_90[iii], fensu_90_100[iii]);
                    // Clearing the accumulators here keeps one class's counts out of the next;
                    // without it every later class would include the earlier classes' totals.
                    fensu_sum[iii] = 0;
                    fensu_30n[iii] = 0;
                    fensu_60uz[iii] = 0;
                    fensu_80uz[iii] = 0;
                    fensu_no50[iii] = 0;
                    fensu_50_60[iii] = 0;
                    fensu_60_70[iii] = 0;
                    fensu_70_80[iii] = 0;
                    fensu_80_90[iii] = 0;
                    fensu_90_100[iii] = 0;
                }
                // Class ranks are set only after every student of this class has had SumTotal
                // written above.
                UpdateStudentClass_PM(exam_id, ClassDataTable.Rows[i]["ClassNUM"].ToString());
            }

            // The exam-wide rank runs once, after every class, since it orders all students of the
            // exam.
            UpdateStudentGrade_PM(exam_id);
            // The exam is marked only after all statistics and ranks are written.
            Edit_Exame_CountOrLock(exam_id, 1);
            return "1";
        }
        public DataTable ExameSubjectByEID_GetTable(int exam_id)
        {
            // Subject_id and fen100 are later parsed from their string form with Convert.ToInt32.
            string sql = "select Subject_id,fen100 from ExameSubject where exam_id=@exam_id";
            SqlParameter[] parameters ={
			   new SqlParameter("@exam_id",SqlDbType.Int)
			 };
            parameters[0].Value = exam_id;

            return SQLHelper.GetTable(sql, parameters);
        }
        public DataTable ExameClassByEID_GetTable(int exam_id)
        {
            string sql = "select ClassNUM from ExameClass where exam_id=@exam_id";
            SqlParameter[] parameters ={
			   new SqlParameter("@exam_id",SqlDbType.Int)
			 };
            parameters[0].Value = exam_id;

            return SQLHelper.GetTable(sql, parameters);
        }
        public DataTable ExameClassStudentByEID_GetTable(int exam_id, string ClassNUM)
        {
            string sql = "select StudentNUM from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM";
            SqlParameter[] parameters ={
               
			   new SqlParameter("@exam_id",SqlDbType.Int),
               new SqlParameter("@ClassNUM",SqlDbType.VarChar,50)
			 };
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;

            return SQLHelper.GetTable(sql, parameters);
        }

        //设置成绩总分
        public int SetStudentSumAvg(int exam_id, string StudentNUM, double SumTotal, double fensu_average)
        {
            // Matches by exam and student number only, not by class.
            string sql = "update ExameStudent set SumTotal=@SumTotal,fensu_average=@fensu_average where exam_id=@exam_id and StudentNUM=@StudentNUM";
            SqlParameter[] parameters ={
			   new SqlParameter("@exam_id",SqlDbType.Int),
               new SqlParameter("@StudentNUM",SqlDbType.VarChar,50),
			   new SqlParameter("@SumTotal",SqlDbType.Float),
			   new SqlParameter("@fensu_average",SqlDbType.Float)
			 };
            parameters[0].Value = exam_id;
            parameters[1].Value = StudentNUM;
            parameters[2].Value = SumTotal;
            parameters[3].Value = fensu_average;

            return SQLHelper.ExcuteSQL(sql, parameters);
        }
        //计算单科成绩
        public void UpdateExameCount(int exam_id, string ClassNUM, int Subject_id, int StudentCount, double fensu_sum, double fensu_avg, int fensu_30n, int fensu_60uz, int fensu_80uz, int fensu_no50, int fensu_50_60, int fensu_60_70, int fensu_70_80, int fensu_80_90, int fensu_90_100)
        {

            // Checks whether a row for this exam, class and subject already exists, so a repeated
            // run updates that row instead of adding another.
            string sql = "select id from ExameCount where exam_id=@exam_id and ClassNUM=@ClassNUM and Subject_id=@Subject_id";
            SqlParameter[] parameters ={
                new SqlParameter("@exam_id",SqlDbType.Int),
                new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
				new SqlParameter("@Subject_id",SqlDbType.Int)
				};
            parameters[0].Value = exam_id;
            parameters[1].Value = ClassNUM;
            parameters[2].Value = Subject_id;

            SqlDataReader Counredr = SQLHelper.GetReader(sql, parameters);
            // With no existing row, an empty one is inserted first so that the update below has a
            // row to match.
            if (!Counredr.Read())
            {
                string sql1 = "INSERT INTO ExameCount(exam_id,ClassNUM,Subject_id) VALUES(@exam_id,@ClassNUM,@Subject_id)";
                SqlParameter[] parameters1 ={
                    new SqlParameter("@exam_id",SqlDbType.Int),
                    new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
				    new SqlParameter("@Subject_id",SqlDbType.Int)
				    };
                parameters1[0].Value = exam_id;
                parameters1[1].Value = ClassNUM;
                parameters1[2].Value = Subject_id;

                SQLHelper.ExcuteSQL(sql1, parameters1);//插入另外一条记录
            }
            // The reader is closed only here; the insert above runs while it is still open.
            Counredr.Close();
            //更新数据
            string sqlu = "update ExameCount set StudentCount=@StudentCount,fensu_sum=@fensu_sum,fensu_avg=@fensu_avg,fensu_30n=@fensu_30n,fensu_60uz=@fensu_60uz,fensu_80uz=@fensu_80uz,fensu_no50=@fensu_no50,fensu_50_60=@fensu_50_60,fensu_60_70=@fensu_60_70,fensu_70_80=@fensu_70_80,fensu_80_90=@fensu_80_90,fensu_90_100=@fensu_90_100 where exam_id=@exam_id and ClassNUM=@ClassNUM and Subject_id=@Subject_id";
            SqlParameter[] parametersu ={
			  new SqlParameter("@exam_id",SqlDbType.Int),
              new SqlParameter("@ClassNUM",SqlDbType.VarChar,50),
				new SqlParameter("@Subject_id",SqlDbType.Int),
			   new SqlParameter("@StudentCount",SqlDbType.Int),
			   new SqlParameter("@fensu_sum",SqlDbType.Float),
			   new SqlParameter("@fensu_avg",SqlDbType.Float),
			   new SqlParameter("@fensu_30n",SqlDbType.Int),
			   new SqlParameter("@fensu_60uz",SqlDbType.Int),
			   new SqlParameter("@fensu_80uz",SqlDbType.Int),
			   new SqlParameter("@fensu_no50",SqlDbType.Int),
			   new SqlParameter("@fensu_50_60",SqlDbType.Int),
			   new SqlParameter("@fensu_60_70",SqlDbType.Int),
			   new SqlParameter("@fensu_70_80",SqlDbType.Int),
			   new SqlParameter("@fensu_80_90",SqlDbType.Int),
			   new SqlParameter("@fensu_90_100",SqlDbType.Int)
			 };
            parametersu[0].Value = exam_id;
            parametersu[1].Value = ClassNUM;
            parametersu[2].Value = Subject_id;
            parametersu[3].Value = StudentCount;
            parametersu[4].Value = fensu_sum;
            parametersu[5].Value = fensu_avg;
            parametersu[6].Value = fensu_30n;
            parametersu[7].Value = fensu_60uz;
            parametersu[8].Value = fensu_80uz;
            parametersu[9].Value = fensu_no50;
            parametersu[10].Value = fensu_50_60;
            parametersu[11].Value = fensu_60_70;
            parametersu[12].Value = fensu_70_80;
            parametersu[13].Value = fensu_80_90;
            parametersu[14].Value = fensu_90_100;


            SQLHelper.ExcuteSQL(sqlu, parametersu);
        }

        //级排序
        public void UpdateStudentGrade_PM(int exam_id)
        {
            // Orders all students of the exam by SumTotal, highest first. Tied students share a
            // rank, and the next distinct total skips past them.
            string sqlY = "select StudentNUM,SumTotal from ExameStudent where exam_id=@exam_id order by SumTotal desc";
            SqlParameter[] parametersY ={ new SqlParameter("@exam_id", SqlDbType.Int) };
            parametersY[0].Value = exam_id;
            SqlDataReader redrChengji = SQLHelper.GetReader(sqlY, parametersY);
            // i is the rank being given, j counts the students sharing the current total, and k
            // holds the previous total. k starts at -2, which no total of zero or more can equal,
            // so the first student gets rank 1. Totals 300, 290, 290, 280 get ranks 1, 2, 2, 4.
            int i = 0;
            int j = 1;
            double k = -2;
            while (redrChengji.Read())
            {
                // The comparison is exact on doubles. The cast needs SumTotal to come back as a
                // double, and a NULL SumTotal makes it throw.
                if (k == (double)redrChengji["SumTotal"])
                {
                    j++;
                }
                else
                {
                    // A new total gets the previous rank plus the number of students who shared
                    // that previous total.
                    i = i + j;
                    j = 1;
                }
                k = (double)redrChengji["SumTotal"];

                // One update is issued per student while the reader is still open.
                string sqlC = "update ExameStudent set Grade_PM=@i where exam_id=@exam_id and StudentNUM=@StudentNUM";
                SqlParameter[] parametersC ={
                        new SqlParameter("@exam_id", SqlDbType.Int),
                        new SqlParameter("@StudentNUM", SqlDbType.VarChar,50),
						new SqlParameter("@i", SqlDbType.Int)
						};
                parametersC[0].Value = exam_id;
                parametersC[1].Value = redrChengji["StudentNUM"].ToString();
                parametersC[2].Value = i;

                SQLHelper.ExcuteSQL(sqlC, parametersC);
            }
            redrChengji.Close();
        }
        //班级排序
        public void UpdateStudentClass_PM(int exam_id, string ClassNUM)
        {
            // Uses the same tie-sharing ranking as UpdateStudentGrade_PM, limited to one class and
            // written to Class_PM.
            string sqlY = "select StudentNUM,SumTotal from ExameStudent where exam_id=@exam_id and ClassNUM=@ClassNUM order by SumTotal desc";
            SqlParameter[] parametersY ={ 
                                         new SqlParameter("@exam_id", SqlDbType.Int) ,
                                         new SqlParameter("@ClassNUM", SqlDbType.VarChar,50) 
                                         };
            parametersY[0].Value = exam_id;
            parametersY[1].Value = ClassNUM;
            SqlDataReader redrChengji = SQLHelper.GetReader(sqlY, parametersY);
            int i = 0;
            int j = 1;
            double k = -2;
            while (redrChengji.Read())
            {
                if (k == (double)redrChengji["SumTotal"])
                {
                    j++;
                }
                else
                {
                    i = i + j;
                    j = 1;
                }
                k = (double)redrChengji["SumTotal"];

                string sqlC = "update ExameStudent set Class_PM=@i where exam_id=@exam_id and StudentNUM=@StudentNUM";
                SqlParameter[] parametersC ={
                                                         new SqlParameter("@exam_id", SqlDbType.Int),
                                                         new SqlParameter("@StudentNUM", SqlDbType.VarChar,50),
						                                 new SqlParameter("@i", SqlDbType.Int)
						                                 };
                parametersC[0].Value = exam_id;
                parametersC[1].Value = redrChengji["StudentNUM"].ToString();
                parametersC[2].Value = i;

                SQLHelper.ExcuteSQL(sqlC, parametersC);
            }
            redrChengji.Close();
        }

        //计算成绩结束
        public int Edit_Exame_CountOrLock(int id, int CountOrLock)
        {
            // ResultCount calls this with the exam id and 1.
            string sql = "update Exame set CountOrLock=@CountOrLock where id=@id";
            SqlParameter[] parameters ={
				  new SqlParameter("@id",SqlDbType.Int),
				  new SqlParameter("@CountOrLock",SqlDbType.Int)
			     };
            parameters[0].Value = id;
            parameters[1].Value = CountOrLock;

            return SQLHelper.ExcuteSQL(sql, parameters);
        }
    }
}
