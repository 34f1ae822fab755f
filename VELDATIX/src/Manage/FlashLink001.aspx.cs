/*
 * Writes an XML document of per-class scores, with one value per exam, for the exam IDs passed in
 * exam_id. Classes come from the first exam. For each class and exam it computes either an average
 * (action=average) or a composite score (action=1Fen4lu). A positive Subject_id limits this to one
 * subject; otherwise it uses the summed total over all subjects. Each class becomes one 资料 element
 * with a comma-led list of values, and a closing 全级 element carries the mean across classes for
 * each exam.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
using Model;
using BLL;
using System.Data.SqlClient;


namespace VELDATIX.Manage
{
    public partial class FlashLink001 : System.Web.UI.Page
    {
        ExameBLL bll = new ExameBLL();
        Exame_GetCPData_BLL bll2 = new Exame_GetCPData_BLL();
        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            String fensuCount01="";
            string exame_id = GetMes.GetRequestQuery(Request, "exam_id").Trim();
                // Subject_id must parse as an integer; 0 or below selects the all-subjects branch.
                int Subject_id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "Subject_id").Trim());
                string action = GetMes.GetRequestQuery(Request, "action").Trim();
                string[] exames;
                exames = exame_id.Split(',');
                
               Exame_SelectBLL bll3 = new Exame_SelectBLL ();
               DataTable bll3table = new DataTable ();
               bll3table = bll3.ExameClassByEID_GetTable(Convert.ToInt32(exames[0]));
               // Class rows with ClassNUM, ClassName, TeacherName and Student_Sum come from the
               // first exam only, and maxclass bounds every later per-class loop.
               int maxclass = bll3table.Rows.Count;

               // Opens the 数据 root; each class and the closing grade row are written as 资料
               // children before 356 closes it.
               Response.Write("<?xml version='1.0' encoding='utf-8'?><数据>");
               fensuCount01 = "";
               // ClassPingjun holds the current class's value per exam and is reused from class to
               // class; All1Fen4lu sums those values per exam over all classes for the grade row.
               double[] ClassPingjun = new double[exames.Length];
               double[] All1Fen4lu = new double[exames.Length];
               string downup = "";
               
               for (int i = 0; i < maxclass; i++)
               {
                   fensuCount01 = "";
                   // Starts as the class teacher; a positive Subject_id replaces it with that
                   // subject's teacher in the first exam.
                   string Teacher_Name = bll3table.Rows[i]["TeacherName"].ToString();
                    for (Int32 j = 0; j < exames.Length; j++)
                    {
                        if (Subject_id > 0)
                        {
                            Teacher_Name = bll3.ExameSubjectTeacherName(Convert.ToInt32(exames[0]), Subject_id, bll3table.Rows[i]["ClassNUM"].ToString());

                            if (action == "average") ClassPingjun[j] = bll2.GetClassAverage(Convert.ToInt32(exames[j]), bll3table.Rows[i]["ClassNUM"].ToString(), Subject_id);
                            if (action == "1Fen4lu") ClassPingjun[j] = bll2.GetClass1Fen4lu(Convert.ToInt32(exames[j]), bll3table.Rows[i]["ClassNUM"].ToString(), Subject_id);
                        }
                        else
                        {
                            DataTable SubjectList = new DataTable();
                            // sumfen100 is the fen100 total over the first exam's subjects; for
                            // example, subjects of 150, 150 and 100 give 400.
                            SubjectList = bll3.ExameSubjectByEID_GetTable(Convert.ToInt32(exames[0]));
                            int sumfen100=0;
                            for (Int32 x = 0; x < SubjectList.Rows.Count; x++)
                            {
                                sumfen100 += Convert.ToInt32(SubjectList.Rows[x]["fen100"].ToString());
                            }
                        
                        // These counters are created again for each exam, so each holds only the
                        // count added at index j.
                        int[] numFen030 = new int[exames.Length];
                        int[] numFen6089 = new int[exames.Length];
                        int[] numFen9090 = new int[exames.Length];
                        int[] numFen90100 = new int[exames.Length];
                        //六等分人数统计

                        numFen030[j] += bll3.Class_downup_num_YN(Convert.ToInt32(exames[j]), bll3table.Rows[i]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.3 * sumfen100), "=", "");
                        // Bounds are fractions of sumfen100 rounded by Convert.ToInt32; with 400
                        // the low band is 0–120, and the others start at 240, 320 and 360 and end
                        // at 400, so they overlap.
                        numFen6089[j] += bll3.Class_downup_num_YN(Convert.ToInt32(exames[j]), bll3table.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * sumfen100), sumfen100, "=", "=");
                        numFen9090[j] += bll3.Class_downup_num_YN(Convert.ToInt32(exames[j]), bll3table.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * sumfen100), sumfen100, "=", "=");
                        numFen90100[j] += bll3.Class_downup_num_YN(Convert.ToInt32(exames[j]), bll3table.Rows[i]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * sumfen100), sumfen100, "=", "=");
                        // Gathers the class's fensu_sum over every subject for exam j.
                        double[] JiFen1 = new double[exames.Length];//不同班级的总分

                        for (Int32 y = 0; y < SubjectList.Rows.Count; y++)
                        {
                            DataTable[] CountT = new DataTable[maxclass];
                            // Only element i is filled; each subject's first-row fensu_sum is
                            // added to JiFen1[j].
                            CountT[i] = bll3.SubjectCount_GetTable(Convert.ToInt32(exames[j]), Convert.ToInt32(SubjectList.Rows[y]["Subject_id"].ToString()), bll3table.Rows[i]["ClassNUM"].ToString());
                            JiFen1[j] += Convert.ToDouble(CountT[i].Rows[0]["fensu_sum"].ToString());
                            
                        }
                            if (action == "average")
                            {
                                // Average total per student, for example 36000 over 90 students
                                // gives 400.00; a Student_Sum of 0 gives Infinity or NaN rather
                                // than throwing, because this is double division.
                                ClassPingjun[j] = JiFen1[j] / Convert.ToDouble(bll3table.Rows[i]["Student_Sum"].ToString());

                            }
                            if (action == "1Fen4lu")
                            {
                                // Example: 40 students, 4 in the low band and 20, 10 and 5 in the
                                // upper bands give rr = 100*(20+10+5+40-4)/40 = 177.5; with a mean
                                // total of 300 the score is (177.5+300)/5 = 95.5.
                                double rr = Convert.ToDouble(100 * (numFen6089[j] + numFen9090[j] + numFen90100[j] + Convert.ToInt32(bll3table.Rows[i]["Student_Sum"].ToString()) - numFen030[j])) / Convert.ToDouble(bll3table.Rows[i]["Student_Sum"].ToString());
                                ClassPingjun[j] = (rr + JiFen1[j] / Convert.ToDouble(bll3table.Rows[i]["Student_Sum"].ToString())) / 5;
                            }
                       

                            

                        }//输出班级每科分数

                        
                        // Adds this class's value to the grade sum for exam j; the value is then
                        // appended with a leading comma and two decimals, as in ",95.50,88.00".
                        All1Fen4lu[j] += ClassPingjun[j];
                        
//输出
                        fensuCount01 = fensuCount01 +","+ClassPingjun[j].ToString("0.00");     

                        
                    }//得到班级n科的分数数据
                    //输出
                    Response.Write("<资料 ClassName='" + System.Security.SecurityElement.Escape(bll3table.Rows[i]["ClassName"].ToString()) + "' Fensu_Count01='" + fensuCount01 +
                       "' Teacher_Name='" + System.Security.SecurityElement.Escape(Teacher_Name) + "'/>");
                }//完成每一个班级数据
               //输出全级部分>>>
               for (Int32 j = 0; j < exames.Length; j++)
               {
                   // The grade value per exam is the summed class values over maxclass; with no
                   // classes it becomes NaN.
                   downup = downup + "," + (All1Fen4lu[j] / maxclass).ToString ("0.00");               
               }
               // Class and teacher names were escaped with SecurityElement.Escape for the
               // attributes; this grade row uses fixed labels.
               Response.Write("<资料 ClassName='全级' Fensu_Count01='" + downup +"' Teacher_Name='平均'/>");

               Response.Write("</数据>");

        }
    }
}
