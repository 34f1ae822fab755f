/*
 * Renders an exam's results as one HTML string for a logged-in user. The exam id from the query
 * string drives business-layer lookups for the exam's subjects, its classes and each class's
 * students. Loadhtml first writes one score table per class, listing each student's per-subject
 * marks beside stored totals, averages and ranks. It then writes a single summary table with a
 * block per subject and a final block for the combined total score, covering score bands, counts,
 * rates over each class headcount and combined figures. Totals carried from the subject blocks
 * into the total block make the order of those loops matter, and WriteFile separately fills an
 * HTML template with a title and content and saves it under a timestamped name.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common;
using System.IO;

namespace VELDATIX.Manage
{
    public partial class ExameResultShow : System.Web.UI.Page
    {
        /// <summary>
        /// Business object used here for the exam name and for each student's mark in one subject.
        /// </summary>
        BLL.ExameBLL bll = new BLL.ExameBLL();
        /// <summary>
        /// Business object that supplies the subject, class and per-class student tables, per-class
        /// subject statistics, subject teacher names and the total-score band counts.
        /// </summary>
        BLL.Exame_SelectBLL bll2 = new BLL.Exame_SelectBLL();
        /// <summary>
        /// Set by LoadData to the requested exam id; stays 0 when the query string carries none.
        /// </summary>
        public int htm_exame_id = 0;
        /// <summary>
        /// Loadhtml appends the whole report to this string and nothing in this class resets it, so
        /// a second call on the same page instance would add a second copy after the first.
        /// </summary>
        public string htmlstr = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, before any data is read, passing the
            // session key, the login page path and a message saying the login information was
            // lost.
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // The report is built only on the first load; on a postback the page object is new and
            // LoadData is skipped, so htmlstr stays empty.
            if (!IsPostBack)
            {
                LoadData();
            }
        }


        private void LoadData()
        {
            // With no exame_id, or an empty one, nothing is built and htmlstr remains empty.
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "exame_id")))
            {
                // Convert.ToInt32 throws on a value that is not a whole number or lies outside the
                // int range, so such a query string fails the request instead of showing an empty
                // report.
                int exame_id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "exame_id"));
                htm_exame_id = exame_id;
                // The id is also written into the Exameidtemp label so it is part of the rendered
                // page.
                Exameidtemp.Text = exame_id.ToString();
                Loadhtml(exame_id);
            }
        }


        /// <summary>
        /// Returns the exam's name straight from ExameBLL for whatever id is passed; it does not
        /// read htm_exame_id.
        /// </summary>
        public string getExameName(int exame_id)
        {
            return bll.ExameGetName(exame_id);
        }


        //加载科目班级信息
        private void Loadhtml(int exame_id)
        {
            DataTable dt = new DataTable();
            DataTable dt2 = new DataTable();
            DataTable dt3 = new DataTable();
            //科目表
            dt = bll2.ExameSubjectByEID_GetTable(exame_id);
            //班级表
            dt2 = bll2.ExameClassByEID_GetTable(exame_id);
            // cz is the number of classes in the exam; every per-class array below is sized by it
            // and indexed in the same order as the rows of dt2.
            int cz = dt2.Rows.Count;
            // bPz holds each class's student count as returned by the student query, while the
            // summary table uses the Student_Sum column instead, so the two can differ.
            int[] bPz = new int[cz];
            // Grade headcount, summed from Student_Sum while the headcount row is written;
            // grade-wide averages and rates below divide by it, and with a zero sum those double
            // divisions give Infinity or NaN rather than throwing.
            int sumbPz = 0;
            // Per-class running total of the subject sums (fensu_sum), filled in the subject loop
            // and read by the total-score block, which therefore has to run after it.
            double[] SumFenAvg = new double[cz];

            int j;
            int i;

            for (i = 0; i < cz; i++)
            {
                // One student query per class, keyed by ClassNUM; dt3 is replaced for each class.
                dt3 = bll2.ExameClassStudentByEID_GetTable(exame_id, dt2.Rows[i]["ClassNUM"].ToString());
                bPz[i] = dt3.Rows.Count;
                double[] bPzAvg = new double[bPz[i]];
                // The class name goes out HTML-encoded just before that class's table.
                htmlstr += HttpUtility.HtmlEncode(dt2.Rows[i]["ClassName"].ToString());
                htmlstr += "                <table cellpadding=\"3\" cellspacing=\"1\" class=\"Admin_Table2\">";
                htmlstr += "                    <thead>";
                htmlstr += "                        <tr class=\"Admin_Table_Title\">";
                // Fixed columns are name, student number and exam number, then one column per
                // subject in dt's row order, then total, average, class rank and grade rank.
                htmlstr += "                            <th >姓名</th> ";
                htmlstr += "                            <th >学号</th>";
                htmlstr += "                            <th >考号</th>";
                for (j = 0; j < dt.Rows.Count; j++)
                {
                    // The subject header order must match the order of the mark cells written for
                    // each student below, since both loops walk dt in the same sequence.
                    htmlstr += "<th >" + HttpUtility.HtmlEncode(dt.Rows[j]["SubjectName"].ToString()) + "</th>";
                }
                htmlstr += "                            <th>总分</th>";
                htmlstr += "                            <th>平均分</th>";
                htmlstr += "                            <th>班排名</th>";
                htmlstr += "                            <th>级排名</th>";
                htmlstr += "                        </tr>";
                htmlstr += "                    </thead>";
                int k = 0;
                for (k = 0; k < bPz[i]; k++)
                {
                    htmlstr += "<tr>";
                    htmlstr += "<td>";
                    // Text fields from the student row are HTML-encoded; the total, average and
                    // rank cells further on are written as they come from the table.
                    htmlstr += HttpUtility.HtmlEncode(dt3.Rows[k]["StudentName"].ToString());
                    htmlstr += "</td>  ";
                    htmlstr += "<td>";
                    htmlstr += HttpUtility.HtmlEncode(dt3.Rows[k]["StudentNUM"].ToString()) + "</td>";
                    htmlstr += "<td>";
                    htmlstr += HttpUtility.HtmlEncode(dt3.Rows[k]["ExameNUM"].ToString()) + "</td>";

                    for (j = 0; j < dt.Rows.Count; j++)
                    {
                        double tempF;
                        // Each mark is a separate business-layer call keyed by exam, student
                        // number and subject id, so a class of 40 with 6 subjects makes 240 calls.
                        tempF = bll.GetFensuByEIDStNUMSid(exame_id, dt3.Rows[k]["StudentNUM"].ToString(), Convert.ToInt32(dt.Rows[j]["Subject_id"].ToString()));
                        htmlstr += "<td >" + tempF.ToString() + "</td>";
                    }
                    htmlstr += "<td>";
                    // Total, average and both ranks are read from columns of the student row
                    // rather than computed from the marks shown to their left.
                    htmlstr += dt3.Rows[k]["SumTotal"].ToString() + "</td>";
                    htmlstr += "<td>";
                    htmlstr += dt3.Rows[k]["fensu_average"].ToString() + "</td>";
                    htmlstr += "<td>";
                    htmlstr += dt3.Rows[k]["Class_PM"].ToString() + "</td>";
                    htmlstr += "<td>";
                    htmlstr += dt3.Rows[k]["Grade_PM"].ToString() + "</td>";
                    htmlstr += "</tr>";
                }

                htmlstr += "</table>";
            }



            // Second part: a single summary table with two label columns, one column per class and
            // a final whole-grade column.
            htmlstr += "<table border=\"1\"  bordercolorlight=\"#008000\" cellspacing=\"0\" cellpadding=\"4\" bordercolordark=\"#FFFFFF\">";
            htmlstr += "  <tr align=center bgcolor=#EDFAED>";
            // The title spans every column: two label columns plus cz class columns plus the grade
            // column, so with 4 classes colspan is 7.
            htmlstr += "    <td colspan=" + (cz + 3).ToString() + "  ><font color=\"#FF0000\" style=\"font-size: 20pt\"><b>成绩总表</b></font></td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center bgcolor=#EDFAED>";
            htmlstr += "    <td colspan=\"2\" >班别</td>";
            for (i = 0; i < cz; i++)
            {
                htmlstr += "    <td>" + HttpUtility.HtmlEncode(dt2.Rows[i]["ClassName"].ToString()) + "</td>";
            }
            // The grade cell spans this row and the class-teacher row below, which therefore has
            // no grade cell of its own.
            htmlstr += "    <td rowspan=\"2\" >全级<br />";
            htmlstr += "      </td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center bgcolor=#EDFAED>";
            htmlstr += "    <td colspan=\"2\" >班任</td>";
            for (i = 0; i < cz; i++)
            {
                htmlstr += "    <td>" + HttpUtility.HtmlEncode(dt2.Rows[i]["TeacherName"].ToString()) + "</td>";
            }
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center bgcolor=#EDFAED>";
            htmlstr += "    <td colspan=\"2\" >人数(人)</td>";
            for (i = 0; i < cz; i++)
            {
                // Student_Sum is parsed with Convert.ToInt32, so a non-numeric value, or a DBNull
                // that ToString turns into an empty string, throws here.
                sumbPz += Convert.ToInt32(dt2.Rows[i]["Student_Sum"].ToString());
                htmlstr += "    <td>" + dt2.Rows[i]["Student_Sum"].ToString() + "</td>";
            }
            htmlstr += "    <td>" + sumbPz.ToString() + "</td>";
            htmlstr += "  </tr>";
            // One block of rows per subject, in dt's row order; each block's first cell spans its
            // rows.
            for (j = 0; j < dt.Rows.Count; j++)
            {
                // Statistics for this subject, one table per class; only the first row of each is
                // read, so a class with no statistics row throws IndexOutOfRangeException.
                DataTable[] dtTjyh = new DataTable[cz];
                for (i = 0; i < cz; i++)
                {
                    dtTjyh[i] = bll2.SubjectCount_GetTable(exame_id, Convert.ToInt32(dt.Rows[j]["Subject_id"].ToString()), dt2.Rows[i]["ClassNUM"].ToString());
                }

                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                // The 19 counts the rows written below for the subject: teacher, total, average,
                // six bands, four counts, four rates, the four-rate sum and the final figure;
                // adding or removing a row needs this number changed.
                htmlstr += "    <td rowspan=\"19\" >";
                htmlstr += "	<b>" + HttpUtility.HtmlEncode(dt.Rows[j]["SubjectName"].ToString()) + "</b>";
                htmlstr += "	</td>";
                htmlstr += "    <td>科任</td>";
                for (i = 0; i < cz; i++)
                {
                    // The subject teacher is fetched with a separate call for each class and
                    // subject.
                    htmlstr += "<td>" + HttpUtility.HtmlEncode(bll2.ExameSubjectTeacherName(exame_id, Convert.ToInt32(dt.Rows[j]["Subject_id"].ToString()), dt2.Rows[i]["ClassNUM"].ToString())) + "</td>	";
                }
                // The grade column has no subject teacher, so it gets a blank-looking cell.
                htmlstr += "    <td>　</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>总分</td>";
                double sumTemp = 0;
                double sumE = 0;//合计
                for (i = 0; i < cz; i++)
                {
                    // Each subject's class sum is added into SumFenAvg[i], building the class's
                    // combined score total across all subjects.
                    SumFenAvg[i] += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_sum"].ToString());
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_sum"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_sum"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                // sumE keeps the grade-wide sum for this subject because sumTemp is reused by
                // every following row.
                sumE = sumTemp;
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>平均分</td>";
                for (i = 0; i < cz; i++)
                {
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_avg"].ToString() + "</td>	";

                }
                // The grade average for the subject is the grade sum over the grade headcount,
                // e.g. class sums 3000 and 2800 with headcounts 40 and 38 give 5800 / 78 = 74.36;
                // the class cells instead show the stored fensu_avg.
                htmlstr += "    <td>" + ((sumE) / sumbPz).ToString("0.00") + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                // Band labels are fractions of the subject's fen100 value: with fen100 = 100 they
                // read below 50, 50-60, 60-70, 70-80, 80-90 and 90-100; the counts come from the
                // matching statistics columns, which decide where boundary marks fall.
                htmlstr += "    <td>" + (0.5 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "分以下</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    // Each band and count row follows the same pattern: each class cell shows its
                    // column value and sumTemp adds them into the grade cell.
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_no50"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_no50"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";

                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>" + (0.5 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "-" + (0.6 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "分</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_50_60"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_50_60"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>" + (0.6 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "-" + (0.7 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "分</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_60_70"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_60_70"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>" + (0.7 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "-" + (0.8 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "分</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_70_80"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_70_80"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>" + (0.8 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "-" + (0.9 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "分</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_80_90"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_80_90"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>" + (0.9 * Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "-" + (Convert.ToInt32(dt.Rows[j]["fen100"].ToString())) + "分</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_90_100"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_90_100"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                // The four count rows read fensu_30n, fensu_60uz, fensu_80uz and fensu_90_100 for
                // low, pass, excellent and high scorers; the rate rows below reuse the same
                // columns.
                htmlstr += "    <td>低分人数</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_30n"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_30n"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>合格人数</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_60uz"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_60uz"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>优秀人数</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_80uz"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_80uz"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>高分人数</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    // The high-score count reads the same fensu_90_100 column as the top band row,
                    // so the two rows show equal numbers.
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_90_100"].ToString());
                    htmlstr += "<td>" + dtTjyh[i].Rows[0]["fensu_90_100"].ToString() + "</td>	";
                }
                htmlstr += "    <td>" + sumTemp + "</td>";
                htmlstr += "  </tr>";


                // fourRate gathers each class's four-rate sum across the next four rows;
                // SumfourRate does the same for the grade.
                double[] fourRate = new double[cz];
                double SumfourRate = 0;//四率合计

                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>低分率</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_30n"].ToString());
                    // Each rate is a percentage of the class's Student_Sum, e.g. 4 low scorers in
                    // a class of 40 give 10.00%; a Student_Sum of 0 makes the cell Infinity or
                    // NaN.
                    double tempFenLv = 100 * Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_30n"].ToString()) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString()));
                    htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                    // The low rate enters as 100 minus itself and is assigned rather than added,
                    // which starts a fresh total for this subject; this row must stay first of the
                    // four.
                    fourRate[i] = 100 - tempFenLv;
                }
                htmlstr += "    <td>" + (100 * sumTemp / sumbPz).ToString("0.00") + "%</td>";
                // The grade figure starts the same way, from 100 minus the grade low rate.
                SumfourRate = 100 - (100 * sumTemp / sumbPz);
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>合格率</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_60uz"].ToString());
                    double tempFenLv = 100 * Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_60uz"].ToString()) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString()));
                    htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                    // Pass, excellent and high rates are added on, e.g. low 10%, pass 75%,
                    // excellent 30% and high 15% give 90 + 75 + 30 + 15 = 210.
                    fourRate[i] += tempFenLv;
                }
                htmlstr += "    <td>" + (100 * sumTemp / sumbPz).ToString("0.00") + "%</td>";
                SumfourRate += 100 * sumTemp / sumbPz;
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>优秀率</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_80uz"].ToString());
                    double tempFenLv = 100 * Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_80uz"].ToString()) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString()));
                    htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                    fourRate[i] += tempFenLv;
                }
                htmlstr += "    <td>" + (100 * sumTemp / sumbPz).ToString("0.00") + "%</td>";
                SumfourRate += 100 * sumTemp / sumbPz;
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>高分率</td>";
                sumTemp = 0;
                for (i = 0; i < cz; i++)
                {
                    sumTemp += Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_90_100"].ToString());
                    double tempFenLv = 100 * Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_90_100"].ToString()) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString()));
                    htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                    fourRate[i] += tempFenLv;
                }
                htmlstr += "    <td>" + (100 * sumTemp / sumbPz).ToString("0.00") + "%</td>";
                SumfourRate += 100 * sumTemp / sumbPz;
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>四率和</td>";
                for (i = 0; i < cz; i++)
                {
                    htmlstr += "<td>" + (fourRate[i]).ToString("0.00") + "%</td>	";
                }
                htmlstr += "    <td>" + (SumfourRate).ToString("0.00") + "</td>";
                htmlstr += "  </tr>";
                htmlstr += "  <tr align=center ";
                htmlstr += ">";
                htmlstr += "    <td>四率一分</td>";
                for (i = 0; i < cz; i++)
                {
                    // The final figure adds the class's stored subject average to its four-rate
                    // sum and divides by 5, e.g. (210 + 72) / 5 = 56.40.
                    htmlstr += "<td>" + ((fourRate[i] + Convert.ToDouble(dtTjyh[i].Rows[0]["fensu_avg"].ToString())) / 5).ToString("0.00") + "%</td>	";
                }
                // For the grade, the average added is sumE / sumbPz, the same value shown in the
                // average row.
                htmlstr += "    <td>" + ((SumfourRate + sumE / sumbPz) / 5).ToString("0.00") + "</td>";
                htmlstr += "  </tr>";

            }
            // ZSum is the sum of fen100 over all subjects, the full mark for the combined total,
            // e.g. 150 + 150 + 105 = 405.
            int ZSum = 0;
            for (int ii = 0; ii < dt.Rows.Count; ii++)
            {
                ZSum += Convert.ToInt32(dt.Rows[ii]["fen100"].ToString());
            }
            double SumzfAvg = 0;
            // Per-class counts of low, pass, excellent and high scorers on the total, kept for the
            // rate rows that follow; each starts at 0, so the += below just stores the count.
            int[] sePz = new int[cz];
            int[] hgPz = new int[cz];
            int[] yxPz = new int[cz];
            int[] gfPz = new int[cz];
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            // The total block spans 17 rows: average, six bands, four counts, four rates, the
            // four-rate sum and the final figure.
            htmlstr += "    <td rowspan=\"17\" >";
            htmlstr += "	<b>总分</b>";
            htmlstr += "	</td>";
            htmlstr += "    <td>平均分</td>";
            for (i = 0; i < cz; i++)
            {
                SumzfAvg += SumFenAvg[i];
                // The class average on the total is the class's SumFenAvg over its Student_Sum;
                // the grade cell divides the sum over all classes by sumbPz.
                htmlstr += "<td>" + (SumFenAvg[i] / Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString())).ToString("0.00") + "</td>	";
            }
            htmlstr += "    <td>" + (SumzfAvg / sumbPz).ToString("0.00") + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            // The total's bands come from a separate count query per class and range rather than
            // from the statistics tables.
            htmlstr += "    <td>" + (0.5 * ZSum) + "分以下</td>";
            double tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                // Bounds are passed as whole numbers through Convert.ToInt32, which rounds half to
                // even: with ZSum = 405 the label shows 202.5 but the bound sent is 202.
                int tempaa = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.5 * ZSum), "=", "");
                tempmm += tempaa;
                htmlstr += "<td>" + tempaa + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>" + (0.5 * ZSum) + "-" + (0.6 * ZSum) + "</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                int tempaa = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.5 * ZSum), Convert.ToInt32(0.6 * ZSum), "=", "");
                tempmm += tempaa;
                htmlstr += "<td>" + tempaa + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>" + (0.6 * ZSum) + "-" + (0.7 * ZSum) + "</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                int tempaa = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * ZSum), Convert.ToInt32(0.7 * ZSum), "=", "");
                tempmm += tempaa;
                htmlstr += "<td>" + tempaa + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>" + (0.7 * ZSum) + "-" + (0.8 * ZSum) + "</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                int tempaa = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.7 * ZSum), Convert.ToInt32(0.8 * ZSum), "=", "");
                tempmm += tempaa;
                htmlstr += "<td>" + tempaa + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>" + (0.8 * ZSum) + "-" + (0.9 * ZSum) + "</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                int tempaa = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * ZSum), Convert.ToInt32(0.9 * ZSum), "=", "");
                tempmm += tempaa;
                htmlstr += "<td>" + tempaa + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>" + (0.9 * ZSum) + "-" + (ZSum) + "</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                // Lower bands pass "=" and an empty string as the last two arguments; the top band
                // and the pass, excellent and high counts pass "=" for both.
                int tempaa = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * ZSum), ZSum, "=", "=");
                tempmm += tempaa;
                htmlstr += "<td>" + tempaa + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>低分人数</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                // Low scorers on the total run from 0 to 30% of ZSum, e.g. 0 to 120 when ZSum is
                // 400.
                int tempqq = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.3 * ZSum), "=", "");
                sePz[i] += tempqq;
                tempmm += tempqq;
                htmlstr += "<td>" + tempqq + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>合格人数</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                // Pass, excellent and high counts run from 60%, 80% and 90% of ZSum up to ZSum, so
                // they overlap and an excellent student is also counted as passing.
                int tempqq = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * ZSum), ZSum, "=", "=");
                hgPz[i] += tempqq;
                tempmm += tempqq;
                htmlstr += "<td>" + tempqq + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>优秀人数</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                int tempqq = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * ZSum), ZSum, "=", "=");
                yxPz[i] += tempqq;
                tempmm += tempqq;
                htmlstr += "<td>" + tempqq + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>高分人数</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                int tempqq = bll2.Class_downup_num_YN(exame_id, dt2.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * ZSum), ZSum, "=", "=");
                gfPz[i] += tempqq;
                tempmm += tempqq;
                htmlstr += "<td>" + tempqq + "</td>	";
            }
            htmlstr += "    <td>" + tempmm + "</td>";
            htmlstr += "  </tr>";

            double[] fourRate2 = new double[cz];
            double SumfourRate2 = 0;//四率合计

            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>低分率</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                // Total-score rates divide the stored counts by Student_Sum, with the integer 100
                // * count formed before conversion, e.g. 5 of 40 gives 12.50%.
                double tempFenLv = (Convert.ToDouble(100 * sePz[i]) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString())));
                tempmm += sePz[i];
                htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                // As in the subject blocks, the low rate enters as 100 minus itself and must be
                // written before the three rates that add on.
                fourRate2[i] = 100 - tempFenLv;
            }
            htmlstr += "    <td>" + (100 * tempmm / sumbPz).ToString("0.00") + "%</td>";
            SumfourRate2 = 100 - (100 * tempmm / sumbPz);
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>合格率</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                double tempFenLv = (Convert.ToDouble(100 * hgPz[i]) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString())));
                tempmm += hgPz[i];
                htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                fourRate2[i] += tempFenLv;
            }
            htmlstr += "    <td>" + (100 * tempmm / sumbPz).ToString("0.00") + "%</td>";
            SumfourRate2 += 100 * tempmm / sumbPz;
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>优秀率</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                double tempFenLv = (Convert.ToDouble(100 * yxPz[i]) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString())));
                tempmm += yxPz[i];
                htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                fourRate2[i] += tempFenLv;
            }
            htmlstr += "    <td>" + (100 * tempmm / sumbPz).ToString("0.00") + "%</td>";
            SumfourRate2 += 100 * tempmm / sumbPz;
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>高分率</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                double tempFenLv = (Convert.ToDouble(100 * gfPz[i]) / (Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString())));
                tempmm += gfPz[i];
                htmlstr += "<td>" + tempFenLv.ToString("0.00") + "%</td>	";
                fourRate2[i] += tempFenLv;
            }
            htmlstr += "    <td>" + (100 * tempmm / sumbPz).ToString("0.00") + "%</td>";
            SumfourRate2 += 100 * tempmm / sumbPz;
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>四率和</td>";
            for (i = 0; i < cz; i++)
            {
                htmlstr += "<td>" + (fourRate2[i]).ToString("0.00") + "%</td>	";
            }
            htmlstr += "    <td>" + (SumfourRate2).ToString("0.00") + "%</td>";
            htmlstr += "  </tr>";
            htmlstr += "  <tr align=center ";
            htmlstr += ">";
            htmlstr += "    <td>一分四率</td>";
            tempmm = 0;
            for (i = 0; i < cz; i++)
            {
                tempmm += SumFenAvg[i];
                // The final figure per class is (four-rate sum + class average on the total) / 5;
                // tempmm is reused here to sum SumFenAvg for the grade figure.
                htmlstr += "<td>" + ((fourRate2[i] + (SumFenAvg[i] / Convert.ToDouble(dt2.Rows[i]["Student_Sum"].ToString()))) / 5).ToString("0.00") + "</td>	";
            }
            htmlstr += "    <td>" + ((SumfourRate2 + (tempmm / sumbPz)) / 5).ToString("0.00") + "</td>";
            htmlstr += "  </tr>";
            htmlstr += "</table>";
        }

        /// <summary>
        /// Fills the template ../FileModel/ShowModelHTML.htm and writes the result into
        /// ../HTMLPage/, both paths mapped from the current request, reading and writing in gb2312.
        /// </summary>
        public bool WriteFile(string ArticleTitle, string ArticleContent, string ArticleID)
        {
            //文件夹的物理地址
            string filepath = HttpContext.Current.Server.MapPath("../HTMLPage/");
            Encoding encod = System.Text.Encoding.GetEncoding("gb2312");
            //模板文件路径
            string modelFilePath = HttpContext.Current.Server.MapPath("../FileModel/ShowModelHTML.htm");
            StreamReader str = null;
            StreamWriter srw = null;
            string fileContent = "";
            try
            {
                str = new System.IO.StreamReader(modelFilePath, encod);
                fileContent = str.ReadToEnd();
                str.Close();

            }
            catch (Exception ex)
            {
                // A failed read writes the exception message to the response and ends it, so the
                // rest of the method does not run for that request.
                HttpContext.Current.Response.Write(ex.Message);
                HttpContext.Current.Response.End();
            }
            // The file name is the local time to the second as fourteen digits, an underscore,
            // ArticleID and .html; two calls in the same second with the same id produce the same
            // name.
            string newFileName = DateTime.Now.ToString("yyyyMMddHHmmss_") + ArticleID + ".html";
            // Placeholders are replaced in this order, so text inserted by an earlier step is
            // searched by later ones: a title containing the word ArticleContent would have it
            // replaced by the content.
            fileContent = fileContent.Replace("PageTitle", ArticleTitle);
            fileContent = fileContent.Replace("ArticleTitle", ArticleTitle);
            fileContent = fileContent.Replace("ArticleContent", ArticleContent);
            try
            {
                // append is false, so an existing file of that name is replaced.
                srw = new StreamWriter(filepath + newFileName, false, encod);
                srw.Write(fileContent);
                srw.Flush();
            }
            catch (Exception ex)
            {
                HttpContext.Current.Response.Write(ex.Message);
                HttpContext.Current.Response.End();
            }
            finally
            {
                // The writer is closed whether or not the write failed.
                if (srw != null) { srw.Close(); }
            }
            // Reached only when neither catch block ended the request.
            return true;
        }
    }
}
