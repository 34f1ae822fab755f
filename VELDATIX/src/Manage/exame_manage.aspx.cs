using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using Common;
namespace VELDATIX.Manage
{
    /// <summary>
    /// Code-behind for the exam management page. The field bll1 declared below is the page-level
    /// ExameBLL, but ResultCount_Thread, Loadhtml, Loadhtml_Thread and ToExcel each declare a local
    /// named bll1 of a different BLL type that hides it. Inside those methods a bare bll1 call goes
    /// to the local object, while helpers they call, such as getExameName, WriteFile and
    /// WriteFile_Thread, still use the page field, so check which one a change affects.
    /// </summary>
    public class exame_manage : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Repeater Repeater1;
        /// <summary>
        /// Pager control whose PageSize and CurrentPageIndex drive the page query in PageDataBind
        /// and whose RecordCount is set there from the exam count.
        /// </summary>
        protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
        protected System.Web.UI.WebControls.Button BtnAllDel;
        /// <summary>
        /// Hidden field filled on the client with the selected exam ids as a comma-separated list;
        /// cp1_Click and cp2_Click pass it on as it is, and BtnAllDel_Click splits it and deletes
        /// each id.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField HSelectID;
        protected System.Web.UI.WebControls.Button cp2;
        protected System.Web.UI.WebControls.Button cp1;

        /// <summary>
        /// Page-level ExameBLL used for counting, naming, deleting and storing generated file URLs;
        /// a new instance is created with each page object, so background threads started from a
        /// request keep using the instance of that request's page.
        /// </summary>
        BLL.ExameBLL bll1 = new BLL.ExameBLL();

        /// <summary>
        /// Binds the list only on the first request; on postbacks the Repeater is restored from
        /// view state and the handlers that change data or paging call PageDataBind themselves.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                PageDataBind();
            }
        }

        /// <summary>
        /// Rebinds the Repeater to one page of exams; it is called from Page_Load, from the pager
        /// handler, after a single delete and after a bulk delete.
        /// </summary>
        public void PageDataBind()
        {

            // The record count is assigned before the page query so the pager works out its page
            // total from the current number of exams; GetPageTable then receives the page size,
            // the current page index, an empty third argument, the table name "Exame", the key
            // "ID" and the order "ID desc", so higher IDs are listed first.
            BLL.CommonBLL bll = new BLL.CommonBLL();
            //计算数据源和页数
            AspNetPager1.RecordCount = bll1.GetExameCount();
            //绑定数据到控件
            Repeater1.DataSource = bll.GetPageTable(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "", "Exame", "ID", "ID desc");
            Repeater1.DataBind();
        }
        /// <summary>
        /// The pager has already moved CurrentPageIndex when this fires, so rebinding is all that
        /// is needed to show the new page.
        /// </summary>
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            PageDataBind();
        }
        /// <summary>
        /// Dispatches the Repeater row commands Delete, ResultCount, ResultToHtml and
        /// ResultToExcel; the names are compared with separate if statements, and a command name
        /// matching none of them does nothing after the shared setup below.
        /// </summary>
        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            // The permission string is read from the "T_PowerMes" cookie and passed through
            // EncryptString.DeMyEnncrypt with 6; each command then looks for a required token in
            // it with IndexOf, so the token may appear anywhere in the decrypted text.
            string T_PowerMes = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            // The argument is parsed before the command name is looked at, so every command raised
            // by the Repeater must carry an integer CommandArgument, otherwise Convert.ToInt32
            // throws before any branch runs.
            int exame_id = Convert.ToInt32(e.CommandArgument);
            // Shared by the three job branches; the thread is started and never joined, so the
            // request finishes while the job keeps running.
            Thread thread1;
     //--------------------------------------------   
            //删除
            if (e.CommandName == "Delete")
            {
                // Deleting requires the token "b_f"; without it the user gets the "no permission"
                // message through the project's MessageBox helper and the handler returns before
                // anything is removed.
                if (T_PowerMes.IndexOf("b_f") < 0)
                {
                    MessageBox.Show(Page, "你没有权限...", "Body.aspx", "BACK");
                    return;
                }

                // ExameDelete removes the exam's rows and files; the alert is written straight
                // into the response and the list is rebound so the deleted row no longer shows.
                ExameDelete(exame_id);
                Response.Write("<script>alert('删除成功')</script>");
                PageDataBind();
            }
 //--------------------------------------------   
            //统计
            if (e.CommandName == "ResultCount")
            {
                // Running the statistics, like both exports below, requires the token "b_d" in the
                // decrypted permission string.
                if (T_PowerMes.IndexOf("b_d") < 0)
                {
                    MessageBox.Show(Page, "你没有权限...", "Body.aspx", "BACK");
                    return;
                }
                //统计成绩
                Session["Mydir"] = System.Web.HttpContext.Current.Server.MapPath("../");
                // ParameterizedThreadStart only accepts an object, so the exam id travels as a
                // string and the thread method parses it back with Convert.ToInt32.
                thread1 = new Thread(new ParameterizedThreadStart(ResultCount_Thread));
                thread1.Start(exame_id.ToString());
                // Progress starts at 1 and the job raises it up to 100; the dialog opened next
                // runs while the job writes its own State and RunName values.
                Session["State"] = 1;
                OpenProgressBar(Page);
            }

  //--------------------------------------------     

            if (e.CommandName == "ResultToHtml")
            {
                // Same permission token and setup as the statistics branch, but the job started is
                // Loadhtml_Thread, which writes the HTML report and depends on Session["Mydir"] to
                // find the template and output folder.
                if (T_PowerMes.IndexOf("b_d") < 0)
                {
                    MessageBox.Show(Page, "你没有权限...", "Body.aspx", "BACK");
                    return;
                }
                // Must be set before the thread starts, because WriteFile_Thread builds both the
                // template path and the output path from this value.
                Session["Mydir"] = System.Web.HttpContext.Current.Server.MapPath("../");
                thread1 = new Thread(new ParameterizedThreadStart(Loadhtml_Thread));
                thread1.Start(exame_id.ToString());
                Session["State"] = 1;
                OpenProgressBar(Page);
            }

  //--------------------------------------------   
            //导入到excel
            if (e.CommandName == "ResultToExcel")
            {
                // Excel export: same "b_d" check and the same session setup, with ToExcel as the
                // thread body.
                if (T_PowerMes.IndexOf("b_d") < 0)
                {
                    MessageBox.Show(Page, "你没有权限...", "Body.aspx", "BACK");
                    return;
                }
                // ToExcel saves the workbook under this root, so it has to be in the session
                // before the thread is started.
                Session["Mydir"] = System.Web.HttpContext.Current.Server.MapPath("../");
                thread1 = new Thread(new ParameterizedThreadStart(ToExcel));
                thread1.Start(exame_id.ToString());
                Session["State"] = 1;
                OpenProgressBar(Page);
            }

        }


        /// <summary>
        /// Background job that computes the statistics of one exam: for each class it sums every
        /// student's scores per subject, writes each student's total and average, writes per-class
        /// subject figures and band counts, and ranks the class; after all classes it ranks the
        /// whole grade and marks the exam with CountOrLock 1. It reports progress through
        /// Session["State"] (0 to 90 over the classes, then 90, 98 and 100) and Session["RunName"].
        /// Nothing here catches exceptions, so a failure stops the thread with State left at its
        /// last value.
        /// </summary>
        private void ResultCount_Thread(object exame_id_obj)
        {
            int exame_id = Convert.ToInt32(exame_id_obj.ToString());
            
            // This local bll1 is an ExameCountBLL and hides the page field of the same name for
            // the rest of the method; bll2 is an ExameBLL used only for score lookups.
            BLL.ExameCountBLL bll1 = new BLL.ExameCountBLL();
            BLL.ExameBLL bll2 = new BLL.ExameBLL();
            DataTable dt_subject = new DataTable();
            DataTable dt_class = new DataTable();
            DataTable dt_student = new DataTable();

            // Subjects and classes of the exam; every loop below is driven by their row counts,
            // and the columns Subject_id, fen100 and ClassNUM are read from them.
            dt_subject = bll1.ExameSubjectByEID_GetTable(exame_id);
            dt_class = bll1.ExameClassByEID_GetTable(exame_id);

            int iclass_count = dt_class.Rows.Count;

            // Number of students found for each class, filled inside the class loop and used both
            // to size Stotal and as the divisor of the class average.
            int[] student_sum_all = new int[iclass_count];


            // Per-subject accumulators, one slot per subject row. They collect the figures of one
            // class at a time and are reset after that class has been written, so they never hold
            // values from two classes at once.
            double[] sum_all = new double[dt_subject.Rows.Count];

            // Counts of scores below 30% of the subject's fen100; the next two arrays count scores
            // at or above 60% and at or above 80%. These three overlap, so one score can raise
            // several of them.
            int[] fensu_30n=new int[dt_subject.Rows.Count];

            int[] fensu_60uz = new int[dt_subject.Rows.Count];

            int[] fensu_80uz = new int[dt_subject.Rows.Count];

            // The six arrays from here on count mutually exclusive bands: below 50%, 50-60%,
            // 60-70%, 70-80%, 80-90% and 90% or more of fen100, each lower bound inclusive.
            int[] fensu_no50 = new int[dt_subject.Rows.Count];

            int[] fensu_50_60 = new int[dt_subject.Rows.Count];

            int[] fensu_60_70 = new int[dt_subject.Rows.Count];

            int[] fensu_70_80 = new int[dt_subject.Rows.Count];
            int[] fensu_80_90 = new int[dt_subject.Rows.Count];

            int[] fensu_90_100 = new int[dt_subject.Rows.Count];

            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                // Integer percentage covering the first 90 points of progress; with 4 classes it
                // reads 0, 22, 45 and 67 at the start of each class. The loop body only runs when
                // iclass_count is at least 1, so the division never sees zero.
                Session["State"] = 90 * i_class / iclass_count;
                Session["RunName"] =  "";
                // Students of the current class, matched by the ClassNUM column; each row supplies
                // the StudentNUM used for score lookups and for SetStudentSumAvg.
                dt_student = bll1.ExameClassStudentByEID_GetTable(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString());
                student_sum_all[i_class] = dt_student.Rows.Count;
                // One running total per student of this class, filled across all subjects before
                // the student's total and average are written.
                double[] Stotal = new double[student_sum_all[i_class]];

                Session["RunName"] = "统计学生各科分数...";              
                for (int i_student = 0; i_student < student_sum_all[i_class]; i_student++)
                {
                    for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                    {
                        // One database lookup per student per subject; the subject id is read from
                        // the row as text and parsed, so Subject_id must hold an integer value.
                        double fensu = bll2.GetFensuByEIDStNUMSid(exame_id, dt_student.Rows[i_student]["StudentNUM"].ToString(), Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()));
                        // The same score goes to the class's per-subject sum and to the student's
                        // own total.
                        sum_all[i_subject] += fensu;
                        Stotal[i_student] += fensu;

                        // The subject's fen100 is the base of every threshold below; all
                        // thresholds are fractions of it computed in double arithmetic.
                        int fen100 = Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString());

                        // Overlapping thresholds: with fen100 = 150 the cut-offs are 45, 90 and
                        // 120, so a score of 125 raises both the 60% and the 80% counters, while a
                        // score of 40 raises only the below-30% counter.
                        if (fensu < 0.3 * fen100) { fensu_30n[i_subject]++; }
                        if (fensu >= 0.6 * fen100) { fensu_60uz[i_subject]++; }
                        if (fensu >= 0.8 * fen100) { fensu_80uz[i_subject]++; }

                        // The else-if chain puts each score into exactly one band. Worked example
                        // with fen100 = 150 and a score of 85: it is not below 75, but it is below
                        // 90, so fensu_50_60 is incremented; a score of 150 falls through every
                        // test into fensu_90_100.
                        if (fensu < 0.5 * fen100) { fensu_no50[i_subject]++; }
                        else if (fensu < 0.6 * fen100) { fensu_50_60[i_subject]++; }
                        else if (fensu < 0.7 * fen100) { fensu_60_70[i_subject]++; }
                        else if (fensu < 0.8 * fen100) { fensu_70_80[i_subject]++; }
                        else if (fensu < 0.9 * fen100) { fensu_80_90[i_subject]++; }
                        else { fensu_90_100[i_subject]++; }
                    }

                 
                    // Writes the student's total and average; the average is rounded by formatting
                    // to "0.00" and parsing back, so a total of 250 over 3 subjects stores 83.33.
                    // Formatting and parsing both use the current culture, so they agree on the
                    // decimal separator.
                    bll1.SetStudentSumAvg(exame_id, dt_student.Rows[i_student]["StudentNUM"].ToString(), Stotal[i_student], Convert.ToDouble((Stotal[i_student] / dt_subject.Rows.Count).ToString("0.00")));


                }
                Session["RunName"] = "统计各科分数段...";    
                for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                {
                    // Writes one row of figures per class and subject. The class average is
                    // rounded the same way as the student average and set to 0 for a class with no
                    // students, so an empty class does not produce a division by zero; for example
                    // 1,800 points over 24 students gives 75.00.
                    bll1.UpdateExameCount(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), student_sum_all[i_class], sum_all[i_subject], (student_sum_all[i_class] > 0 ? Convert.ToDouble((sum_all[i_subject] / student_sum_all[i_class]).ToString("0.00")) : 0), fensu_30n[i_subject], fensu_60uz[i_subject], fensu_80uz[i_subject], fensu_no50[i_subject], fensu_50_60[i_subject], fensu_60_70[i_subject], fensu_70_80[i_subject], fensu_80_90[i_subject], fensu_90_100[i_subject]);
                    // Resets every per-subject accumulator after it has been written, so the next
                    // class starts from zero; removing this would carry one class's sums and
                    // counts into the next.
                    sum_all[i_subject] = 0; fensu_30n[i_subject] = 0; fensu_60uz[i_subject] = 0; fensu_80uz[i_subject] = 0; fensu_no50[i_subject] = 0; fensu_50_60[i_subject] = 0; fensu_60_70[i_subject] = 0; fensu_70_80[i_subject] = 0; fensu_80_90[i_subject] = 0; fensu_90_100[i_subject] = 0;

                }

                // Class ranking runs once per class, after every student of that class has
                // received a total through SetStudentSumAvg.
                Session["RunName"] = "统计班排名...";    
                bll1.UpdateStudentClass_PM(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString());
            }
                // Grade ranking runs only after the class loop, once every class's students have
                // been passed to SetStudentSumAvg.
                Session["State"] = 90;
                Session["RunName"] = "统计级排名...";    
                bll1.UpdateStudentGrade_PM(exame_id);
                Session["State"] = 98;
                Session["RunName"] = "更新状态...";
                // Marking the exam with CountOrLock 1 is the last database step;
                // ShowBTResultToHtmlExcel checks for this same value, and State only reaches 100
                // after it.
                bll1.Edit_Exame_CountOrLock(exame_id, 1);
                Session["State"] = 100;
        }

        /// <summary>
        /// Sleeps 30 milliseconds per unit of the given count and then reports completion; a value
        /// of 100 waits about three seconds before setting Session["State"] to 100.
        /// </summary>
        private void LongTask(object go)
        {
            for (int i = 0; i < Convert.ToInt32(go.ToString()); i++)
            {
                Thread.Sleep(30);
            }
            Session["State"] = 100;
        }

        /// <summary>
        /// Registers a client script under the key "OpenProgressBar" that opens the shared progress
        /// page as a modal dialog 400 by 120 pixels. When the dialog returns the string 'true', the
        /// browser reloads exame_manage.aspx so the list shows the links and status produced by the
        /// job. A second registration with the same key in one request is ignored.
        /// </summary>
        public static void OpenProgressBar(System.Web.UI.Page Page)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language='JavaScript' type='text/javascript'>\n");
            sb.Append("<!--\n");
            sb.Append("var returnValue =window.showModalDialog('../CommonWeb/Progress.aspx','','dialogHeight: 120px; dialogWidth: 400px; edge: Raised; center: Yes; help: No; resizable: No; status: No;scroll:No;unadorned:No;');if(returnValue == 'true'){window.location.href='exame_manage.aspx';}\n");
            sb.Append("// -->\n");
            sb.Append("</script>\n");
            // Registered as a script block, so it runs when the rendered page loads, after the job
            // thread has already been started.
            Page.RegisterClientScriptBlock("OpenProgressBar", sb.ToString());
        }

        /// <summary>
        /// Looks the name up through the page-level ExameBLL; the background jobs also call it to
        /// title their reports.
        /// </summary>
        public string getExameName(int exame_id)
        {
            return bll1.ExameGetName(exame_id);
        }

        /// <summary>
        /// Returns an anchor to the generated HTML report when a URL is stored for the exam, and an
        /// empty string when the stored value is empty, so rows without a report show no link.
        /// </summary>
        public string ShowHtmlLink(string ShowHtmlURL)
        {
            string Link = "";
            if (ShowHtmlURL == "")
            {
                Link = "";
            }
            else
            {
                Link = "<a href='" + ShowHtmlURL + "'>成绩详细(网页)</a>";
            }
            return Link;
        }
        /// <summary>
        /// Same rule as ShowHtmlLink for the Excel file: an empty stored URL gives an empty string,
        /// anything else becomes an anchor labelled as the Excel detail.
        /// </summary>
        public string ResultExcelLink(string ResultExcelURL)
        {
            string Link = "";
            if (ResultExcelURL == "")
            {
                Link = "";
            }
            else
            {
                Link = "<a href='" + ResultExcelURL + "'>成绩详细(Excel)</a>";
            }
            return Link;
        }
        /// <summary>
        /// Returns strShow only when CountOrLock is exactly "1", the value ResultCount_Thread
        /// writes when it finishes; any other value, including an empty one, gives an empty string.
        /// </summary>
        public string ShowBTResultToHtmlExcel(string CountOrLock, string strShow)
        {
            string CountOrLockStr = "";
            if (CountOrLock == "1")
            {
                CountOrLockStr = strShow;
            }
            return CountOrLockStr;
        }


        /// <summary>
        /// Forwards the selected ids unchanged to the ExameCP page with action=average; nothing
        /// happens when the hidden field is empty or only whitespace.
        /// </summary>
        protected void cp1_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                Response.Redirect("ExameCP.aspx?action=average&exame_id=" + HSelectID.Value + "");
            }
        }

        /// <summary>
        /// Same as cp1_Click but with action=1Fen4lu; the hidden field may carry a comma-separated
        /// list of ids, which is passed on without splitting.
        /// </summary>
        protected void cp2_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                Response.Redirect("ExameCP.aspx?action=1Fen4lu&exame_id=" + HSelectID.Value + "");
            }
        }

        /// <summary>
        /// Deletes every selected exam after the same "b_f" permission check used by the single
        /// delete command; the list is rebound once, after the whole loop.
        /// </summary>
        protected void BtnAllDel_Click(object sender, EventArgs e)
        {
            string T_PowerMes = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            if (T_PowerMes.IndexOf("b_f") < 0)
            {
                MessageBox.Show(Page, "你没有权限...", "Body.aspx", "BACK");
                return;
            }

            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] selectidArr;
                // Every comma-separated piece must parse as an integer; Convert.ToInt32 accepts
                // leading and trailing spaces, but an empty piece, such as the one after a
                // trailing comma, throws a FormatException.
                selectidArr = HSelectID.Value.Trim().Split(',');

                for (int i = 0; i < selectidArr.Length; i++)
                {
                    // Each id goes through the same ExameDelete as the single-row command, so one
                    // failing id stops the loop and leaves the earlier ids already deleted.
                    ExameDelete(Convert.ToInt32(selectidArr[i]));
                }


                PageDataBind();
            }

        }


        /// <summary>
        /// Removes one exam in full: the rows keyed by the exam id in the score, subject-teacher,
        /// subject, student, class and count data, then the two generated report files, and only
        /// then the exam row itself, so that row is never removed while the others still exist.
        /// </summary>
        public void ExameDelete(int id)
        {
            bll1.ExameFensuStudentDelbyexam_id(id);
            bll1.ExameSubjectTeacherDelbyexam_id(id);
            bll1.ExameSubjectDelbyexam_id(id);
            bll1.ExameStudentDelbyexam_id(id);
            bll1.ExameClassDelbyexam_id(id);
            bll1.ExameCountDelbyexam_id(id);

            // This name must match the one ToExcel saves under (HTMLPage, the same prefix and the
            // exam id with .xls), otherwise the workbook would stay on disk after the exam is
            // gone.
            string result_excelURL = "../HTMLPage/成绩统计导出" + id + ".xls";
            string result_excelPath = System.Web.HttpContext.Current.Server.MapPath(result_excelURL);
            // The File.Exists guard means an exam that was never exported is deleted without
            // error.
            if (File.Exists(result_excelPath))
            {
                File.Delete(result_excelPath);
            }

            // Same naming rule as WriteFile and WriteFile_Thread use for the HTML report, so the
            // report of the deleted exam is removed with it.
            string result_htmlURL = "../HTMLPage/ExameShow_" + id + ".html";
            string result_htmlPath = System.Web.HttpContext.Current.Server.MapPath(result_htmlURL);
            if (File.Exists(result_htmlPath))
            {
                File.Delete(result_htmlPath);
            }

            // The exam row goes last, after all dependent rows and files have been handled.
            bll1.ExameDelbyexam_id(id);

        }


        //生成到指定文件夹下
        public bool WriteFile(string ArticleTitle, string ArticleContent,int exame_id)
        {
            // Request-thread writer: reads the template, replaces its placeholders and saves the
            // report, resolving paths with Server.MapPath of the current request. The template is
            // read and the report written with the gb2312 encoding, so both files share one
            // character set.
            Encoding ec = Encoding.GetEncoding("gb2312");
            string ModelPath = System.Web.HttpContext.Current.Server.MapPath("../FileModel/ShowModelHTML.htm");
            StreamReader sr = null;
            StreamWriter sw = null;
            string sTemplet = "";

            try
            {
                // Reads the whole template into memory; the placeholders are replaced in that
                // string before anything is written.
                sr = new StreamReader(ModelPath, ec);
                sTemplet = sr.ReadToEnd();
                sr.Close();

            }
            catch (Exception ex)
            {
                // On a read failure the error text is written into the response and Response.End
                // stops the request, so the method never returns false.
                System.Web.HttpContext.Current.Response.Write(ex.Message);
                System.Web.HttpContext.Current.Response.End();
            }
            //保存URL
            string ShowHtmlURL = "../HTMLPage/ExameShow_" + exame_id + ".html";
            // The report URL is stored before the file is written, so the exam points to the
            // report even if the write below fails.
            bll1.Edit_Exame_ShowHtmlURL(exame_id, ShowHtmlURL);

            //替换相关的字符串  
            sTemplet = sTemplet.Replace("PageTitle", ArticleTitle);
            // The placeholders are replaced in this order; because ArticleContent comes last,
            // placeholder words occurring inside the generated content are not replaced again.
            sTemplet = sTemplet.Replace("ArticleTitle", ArticleTitle);
            sTemplet = sTemplet.Replace("ArticleContent", ArticleContent);
            try
            {

                string path = System.Web.HttpContext.Current.Server.MapPath(ShowHtmlURL);
                // The false argument overwrites any earlier report for the same exam instead of
                // appending to it.
                sw = new StreamWriter(path, false, ec);
                sw.Write(sTemplet);
                sw.Flush();

            }
            catch (Exception ex)
            {
                // A write failure is reported the same way as a read failure: the message goes
                // into the response and the request ends.
                System.Web.HttpContext.Current.Response.Write(ex.Message);
                System.Web.HttpContext.Current.Response.End();
            }
            finally
            {
                // The writer is closed in finally, so the file handle is released on both the
                // success path and the error path.
                if (sw != null) { sw.Close(); }
            }
            // True is the only value returned; failures end the request instead.
            return true;
        }

        /// <summary>
        /// Builds the full HTML report of an exam on the request thread and saves it through
        /// WriteFile. It produces one table per class listing every student's scores, total,
        /// average and rankings, then one summary table with a block of rows per subject and a
        /// final block for the summed score. It matches Loadhtml_Thread except for student links,
        /// progress updates and the 80-90% row of the total block.
        /// </summary>
        private void Loadhtml(int exame_id)
        {
            BLL.ExameBLL bll = new BLL.ExameBLL();
            // This local bll1 is an Exame_SelectBLL and hides the page field; bll is the ExameBLL
            // used for score lookups.
            BLL.Exame_SelectBLL bll1 = new BLL.Exame_SelectBLL();
            string mystr = "";
            DataTable dt_subject = new DataTable();
            DataTable dt_class = new DataTable();
            DataTable dt_student = new DataTable();

            // Subjects and classes of the exam; every table column and row group below is
            // generated from these two row sets.
            dt_subject = bll1.ExameSubjectByEID_GetTable(exame_id);
            dt_class = bll1.ExameClassByEID_GetTable(exame_id);

            int iclass_count = dt_class.Rows.Count;

            int[] student_sum_all = new int[iclass_count];

            // Grade headcount, summed later from the Student_Sum column of the class rows; every
            // grade-wide average and rate is divided by it.
            int student_sum_total = 0;

            // Per-class sum of all subjects' fensu_sum values; it is filled while the subject
            // blocks are written and read again by the total block, so the subject loop must run
            // first.
            double[] sum_all_total = new double[iclass_count];

            // First part of the report: one heading and one table per class.
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                dt_student = bll1.ExameClassStudentByEID_GetTable(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString());
                student_sum_all[i_class] = dt_student.Rows.Count;
                double[] Stotal = new double[student_sum_all[i_class]];


                // Class, subject and student names are HTML-encoded before they go into the
                // markup; the numbers taken from the data are appended as they are.
                mystr += "<strong>" + HttpUtility.HtmlEncode(dt_class.Rows[i_class]["ClassName"].ToString()) + "</strong>";
                mystr += "                <table cellpadding=\"3\" cellspacing=\"1\" class=\"Admin_Table2\">";
                mystr += "                    <thead>";
                mystr += "                        <tr class=\"Admin_Table_Title\">";
                mystr += "                            <th >姓名</th> ";
                mystr += "                            <th >学号</th>";
                mystr += "                            <th >考号</th>";
                // One header column per subject, in the same order as the score cells of each
                // student row below.
                for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                {
                    mystr += "<th >" + HttpUtility.HtmlEncode(dt_subject.Rows[i_subject]["SubjectName"].ToString()) + "</th>";
                }
                mystr += "                            <th>总分</th>";
                mystr += "                            <th>平均分</th>";
                mystr += "                            <th>班排名</th>";
                mystr += "                            <th>级排名</th>";
                mystr += "                        </tr>";
                mystr += "                    </thead>";



                // One row per student; the score cells follow the header's subject order.
                for (int i_student = 0; i_student < student_sum_all[i_class]; i_student++)
                {
                    mystr += "<tr>";
                    mystr += "<td>";
                    mystr += HttpUtility.HtmlEncode(dt_student.Rows[i_student]["StudentName"].ToString());
                    mystr += "</td>  ";
                    mystr += "<td>";
                    mystr += HttpUtility.HtmlEncode(dt_student.Rows[i_student]["StudentNUM"].ToString()) + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["ExameNUM"].ToString() + "</td>";

                    for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                    {
                        // A separate score lookup per student and subject, giving the same value
                        // ResultCount_Thread summed.
                        double fensu = bll.GetFensuByEIDStNUMSid(exame_id, dt_student.Rows[i_student]["StudentNUM"].ToString(), Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()));
                        mystr += "<td >" + fensu.ToString() + "</td>";
                    }
                    mystr += "<td>";
                    // Total, average and both rankings are read from the student rows as stored by
                    // the statistics job; they are not computed here.
                    mystr += dt_student.Rows[i_student]["SumTotal"].ToString() + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["fensu_average"].ToString() + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["Class_PM"].ToString() + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["Grade_PM"].ToString() + "</td>";
                    mystr += "</tr>";


                }

                mystr += "</table>";
            }


//--------------------------------------------------------------

            mystr += "<table border=\"1\"  bordercolorlight=\"#008000\" cellspacing=\"0\" cellpadding=\"4\" bordercolordark=\"#FFFFFF\">";

            mystr += "  <tr align=center bgcolor=#EDFAED>";
            // The title spans one label column, one row-label column, one column per class and the
            // grade column; with 4 classes the colspan is 7.
            mystr += "    <td colspan=" + (iclass_count + 3).ToString() + "  ><font color=\"#FF0000\" style=\"font-size: 20pt\"><b>成绩总表</b></font></td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center bgcolor=#EDFAED>";
            mystr += "    <td colspan=\"2\" >班别</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                mystr += "    <td>" + HttpUtility.HtmlEncode(dt_class.Rows[i_class]["ClassName"].ToString()) + "</td>";
            }
            // The grade-total header spans two rows so it also covers the teacher row that
            // follows, which has no grade cell of its own.
            mystr += "    <td rowspan=\"2\" >全级<br />";
            mystr += "      </td>";
            mystr += "  </tr>";

            //班任
            mystr += "  <tr align=center bgcolor=#EDFAED>";
            mystr += "    <td colspan=\"2\" >班任</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                mystr += "    <td>" + HttpUtility.HtmlEncode(dt_class.Rows[i_class]["TeacherName"].ToString()) + "</td>";
            }
            mystr += "  </tr>";

            //人数
            mystr += "  <tr align=center bgcolor=#EDFAED>";
            mystr += "    <td colspan=\"2\" >人数(人)</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                // The grade headcount is summed from Student_Sum while the headcount row is
                // written, so it is ready before the first subject block divides by it.
                student_sum_total += Convert.ToInt32(dt_class.Rows[i_class]["Student_Sum"].ToString());
                mystr += "    <td>" + dt_class.Rows[i_class]["Student_Sum"].ToString() + "</td>";
            }
            mystr += "    <td>" + student_sum_total.ToString() + "</td>";
            mystr += "  </tr>";

            // One block of rows per subject, each comparing the classes side by side with a
            // grade-wide column at the end.
            for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
            {
                // One figures table per class for the current subject; every read below takes
                // Rows[0], so each query must return at least one row.
                DataTable[] dt_subject_count = new DataTable[iclass_count];
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    dt_subject_count[i_class] = bll1.SubjectCount_GetTable(exame_id, Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), dt_class.Rows[i_class]["ClassNUM"].ToString());
                }
                 mystr += "  <tr align=center ";
                mystr += ">";
                // The subject cell spans 19 rows, the exact number of rows each subject block
                // writes from the teacher row to the last combined row; adding or removing a row
                // means changing this number.
                mystr += "    <td rowspan=\"19\" >";
                mystr += "	<b>" + HttpUtility.HtmlEncode(dt_subject.Rows[i_subject]["SubjectName"].ToString()) + "</b>";
                mystr += "	</td>";

                mystr += "    <td>科任</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    mystr += "<td>" + HttpUtility.HtmlEncode(bll1.ExameSubjectTeacherName(exame_id, Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), dt_class.Rows[i_class]["ClassNUM"].ToString())) + "</td>	";
                }

                // The teacher row has no grade-wide value, so its last cell is a blank.
                mystr += "    <td>　</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";

                mystr += "    <td>总分</td>";
                double st_total_all = 0; //该科所有班合计
                double st_total = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // Adds this subject's class sum to the class's running total across subjects,
                    // which the total block later divides by the class headcount.
                    sum_all_total[i_class] += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString());
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                st_total = st_total_all;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>平均分</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_avg"].ToString() + "</td>	";
                }
                // Grade-wide average for the subject: the summed class totals divided by the grade
                // headcount, for example 9,000 over 120 students gives 75.00.
                mystr += "    <td>" + (st_total / student_sum_total).ToString("0.00") + "</td>";
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                // Labels are derived from fen100; with fen100 = 150 this row reads 75分以下 and the
                // following rows read 75-90, 90-105, 105-120, 120-135 and 135-150.
                mystr += "    <td>" + (0.5 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分以下</td>"; 
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // Each band row adds the class counts into st_total_all, which is reset before
                    // every row, to get the grade-wide value of that row.
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_no50"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_no50"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.5 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.6 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>"; 
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_50_60"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_50_60"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.6 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.7 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>"; 
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60_70"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_60_70"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.7 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.8 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>"; 
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_70_80"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_70_80"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.8 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.9 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>"; 
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80_90"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_80_90"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.9 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString()) + "分</td>"; 
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                // The low, pass, excellent and high count rows show the overlapping counters
                // (below 30%, at or above 60%, at or above 80%, and the 90% band) rather than the
                // exclusive bands above.
                mystr += "    <td>低分人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>合格人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>优秀人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>高分人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                // fensu_model accumulates, per class, 100 minus the low rate plus the pass,
                // excellent and high rates, giving the 四率和 value; fensu_model_total does the same
                // for the grade.
                double[] fensu_model = new double[iclass_count];
                double fensu_model_total = 0;

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>低分率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString());

                    // Rates are percentages of the class's Student_Sum value: 6 low scores in a
                    // class of 40 give 15.00%, and fensu_model starts at 100 - 15 = 85.
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] = 100 - ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                // The grade value starts at 100 minus the grade low rate, mirroring the per-class
                // start.
                fensu_model_total = 100 - 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>合格率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString());
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    // The pass rate is added on top of the inverted low rate, and the excellent
                    // and high rates follow the same way.
                    fensu_model[i_class] += ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total += 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>优秀率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString());
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] += ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total += 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>高分率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] += ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total += 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>四率和</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    mystr += "<td>" + fensu_model[i_class].ToString("0.00") + "</td>	";
                }
                // 四率和: the sum of the inverted low rate and the three other rates for each class
                // and for the grade.
                mystr += "    <td>" + fensu_model_total.ToString("0.00") + "</td>";
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>四率一分</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // 四率一分: the four-rate sum plus the subject's class average, divided by 5.
                    // Example: low 10%, pass 70%, excellent 30% and high 10% give 90 + 70 + 30 +
                    // 10 = 200, and with an average of 72 the cell shows (200 + 72) / 5 = 54.40.
                    mystr += "<td>" + ((fensu_model[i_class] + Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_avg"].ToString())) / 5).ToString("0.00") + "</td>	";
                }
                mystr += "    <td>" + ((fensu_model_total + st_total / student_sum_total) / 5).ToString("0.00") + "</td>";
                mystr += "  </tr>";
            }

            // Summed fen100 of all subjects; every threshold of the total block is a fraction of
            // it.
            int fen100_sum = 0;
            for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
            {
                fen100_sum += Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString());
            }
            double sum_all = 0;
            // Per-class counts kept from the total block's count rows, so the rate rows after them
            // can reuse the numbers without querying again.
            int[] fensu_30n=new int[iclass_count];
            int[] fensu_60uz = new int[iclass_count];
            int[] fensu_80uz = new int[iclass_count];
            int[] fensu_90_100 = new int[iclass_count];

         //------------------------------全科总和--------------------------------------
            mystr += "  <tr align=center ";
            mystr += ">";
            // The total-score cell spans 16 rows, matching the rows this block writes: the
            // average, five bands, four counts, four rates, the four-rate sum and the combined
            // value.
            mystr += "    <td rowspan=\"16\" >";
            mystr += "	<b>总分</b>";
            mystr += "	</td>";

            mystr += "    <td>平均分</td>";

            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                sum_all += sum_all_total[i_class];
                // The class average of the summed score is the class's accumulated subject sums
                // divided by its Student_Sum.
                mystr += "<td>" + (sum_all_total[i_class] / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString())).ToString("0.00") + "</td>	";
            }

            mystr += "    <td>" + (sum_all / student_sum_total).ToString("0.00") + "</td>";
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.5 * fen100_sum + "分以下</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                // Count of students per class in a range of the summed score. The limits pass
                // through Convert.ToInt32, which rounds to the nearest integer with ties to even:
                // for a fen100_sum of 755, 0.5 * 755 = 377.5 becomes 378. The two trailing strings
                // differ between rows, "=" and "" for the lower bands and "=" twice for the pass,
                // excellent and high counts.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.5 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";
            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.5 * fen100_sum + "-" + 0.6*fen100_sum+ "</td>"; 
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.5 * fen100_sum), Convert.ToInt32(0.6 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.6 * fen100_sum + "-" + 0.7 * fen100_sum + "</td>"; 
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * fen100_sum), Convert.ToInt32(0.7 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.7 * fen100_sum + "-" + 0.8 * fen100_sum + "</td>"; 
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.7 * fen100_sum), Convert.ToInt32(0.8 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            // This band label runs from 90% to the full sum, using the same limits and trailing
            // strings as the other bands of this block.
            mystr += "    <td>" + 0.9 * fen100_sum + "-" + fen100_sum + "</td>"; 
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * fen100_sum), fen100_sum, "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>低分人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // The low count uses 30% of the summed fen100 and is also stored in fensu_30n for
                // the low-rate row.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.3 * fen100_sum), "=", "");
                fensu_30n[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>合格人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // Pass, excellent and high counts all run up to the full fen100_sum with "="
                // twice, and each is kept in its own array for the rate rows.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * fen100_sum), fen100_sum, "=", "=");
                fensu_60uz[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>优秀人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * fen100_sum),fen100_sum, "=", "=");
                fensu_80uz[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>高分人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * fen100_sum), fen100_sum, "=", "=");
                fensu_90_100[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            {
            // The extra braces give these locals their own scope, so fensu_model and
            // fensu_model_total can be declared again after the subject loop, which already used
            // the same names inside its body.
            double[] fensu_model = new double[iclass_count];
            double fensu_model_total = 0;

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>低分率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // Rates come from the counts kept above, not from new queries; each class divides
                // by its Student_Sum and the grade value divides by student_sum_total.
                double ddd = 100 * Convert.ToDouble(fensu_30n[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_30n[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] = 100 - ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total = 100 - 100 * sum_all / student_sum_total;
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>合格率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                double ddd = 100 * Convert.ToDouble(fensu_60uz[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all +=fensu_60uz[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] += ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total += 100 * sum_all / student_sum_total;
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>优秀率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                double ddd = 100 * Convert.ToDouble(fensu_80uz[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_80uz[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] += ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total += 100 * sum_all / student_sum_total;
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>高分率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                double ddd = 100 * Convert.ToDouble(fensu_90_100[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_90_100[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] += ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total += 100 * sum_all / student_sum_total;
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>四率和</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                mystr += "<td>" + fensu_model[i_class].ToString("0.00") + "</td>	";
            }
            mystr += "    <td>" + fensu_model_total.ToString("0.00") + "</td>";
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>一分四率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                sum_all +=sum_all_total[i_class];
                // 一分四率 for the total score: the class's four-rate sum plus its average summed
                // score, divided by 5; the grade value uses the summed totals over the grade
                // headcount.
                mystr += "<td>" + ((fensu_model[i_class] + sum_all_total[i_class]/ Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString())) / 5).ToString("0.00") + "</td>	";
            }
            mystr += "    <td>" + ((fensu_model_total + sum_all / student_sum_total) / 5).ToString("0.00") + "</td>";
            mystr += "  </tr>";

            mystr += "</table>";


//----------------------------------------------------------------------
            }
            // The exam name is HTML-encoded because it becomes both the page title and the heading
            // of the template.
            WriteFile(HttpUtility.HtmlEncode(getExameName(exame_id)), mystr, exame_id);
        }






        //生成到指定文件夹下\(应用于线程中)
        public bool WriteFile_Thread(string ArticleTitle, string ArticleContent, int exame_id)
        {
            // Background-thread variant of WriteFile: it builds its paths from Session["Mydir"]
            // instead of Server.MapPath and reports failure by returning false with the error text
            // in Session["RunName"] instead of ending a response.
            Encoding ec = Encoding.GetEncoding("gb2312");
            // The template path is appended to the physical root captured by the request before
            // the thread started.
            string ModelPath = Session["Mydir"].ToString() + @"\FileModel\ShowModelHTML.htm";
            StreamReader sr = null;
            StreamWriter sw = null;
            string sTemplet = "";

            try
            {
                sr = new StreamReader(ModelPath, ec);
                sTemplet = sr.ReadToEnd();
                sr.Close();

            }
            catch (Exception ex)
            {
                // On a read failure the message becomes the status text and false is returned, so
                // the caller does not set State to 100 and progress stays at its last value.
                Session["RunName"] = ex.Message;
                return false;
            }
            //保存URL
            string ShowHtmlURL = @"\HTMLPage\ExameShow_" + exame_id + ".html";
            // The stored URL is the backslash path prefixed with "..", while the same backslash
            // path is appended to the physical root below to write the file.
            bll1.Edit_Exame_ShowHtmlURL(exame_id, ".." + ShowHtmlURL);

            //替换相关的字符串  
            sTemplet = sTemplet.Replace("PageTitle", ArticleTitle);
            sTemplet = sTemplet.Replace("ArticleTitle", ArticleTitle);
            sTemplet = sTemplet.Replace("ArticleContent", ArticleContent);
            try
            {

                // Overwrites any earlier report for the same exam, using gb2312 like the template
                // read.
                sw = new StreamWriter(Session["Mydir"].ToString() + ShowHtmlURL, false, ec);
                sw.Write(sTemplet);
                sw.Flush();

            }
            catch (Exception ex)
            {
                // A write failure is reported through RunName and the method returns false; the
                // finally block still closes the writer.
                Session["RunName"] = ex.Message;
                return false;
            }
            finally
            {
                if (sw != null) { sw.Close(); }
            }
            // True is reached only when both the read and the write succeeded, and it is the
            // signal Loadhtml_Thread waits for before setting State to 100.
            return true;
        }

        /// <summary>
        /// Background version of the HTML report: same tables as Loadhtml, with student name and
        /// number linked to the per-student score page, an 80-90% row in the total block, and
        /// progress written to Session. State moves through the class loop (0 to 30), the subject
        /// loop (30 to 70) and the fixed values 15, 75, 50, 85 and finally 100, which is set only
        /// when WriteFile_Thread succeeds.
        /// </summary>
        private void Loadhtml_Thread(object exame_id_obj)
        {
            int exame_id = Convert.ToInt32(exame_id_obj.ToString());
            BLL.ExameBLL bll = new BLL.ExameBLL();
            // This local bll1 is an Exame_SelectBLL and hides the page field of the same name.
            BLL.Exame_SelectBLL bll1 = new BLL.Exame_SelectBLL();
            string mystr = "";
            DataTable dt_subject = new DataTable();
            DataTable dt_class = new DataTable();
            DataTable dt_student = new DataTable();

            dt_subject = bll1.ExameSubjectByEID_GetTable(exame_id);
            dt_class = bll1.ExameClassByEID_GetTable(exame_id);

            int iclass_count = dt_class.Rows.Count;

            int[] student_sum_all = new int[iclass_count];

            int student_sum_total = 0;

            double[] sum_all_total = new double[iclass_count];

            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // Class progress uses the first 30 points: with 3 classes it reads 0, 10 and 20;
                // the loop only runs when there is at least one class, so the division never sees
                // zero.
                Session["State"] = 30 * i_class / iclass_count;
                Session["RunName"] = "统计各班...";
                
                dt_student = bll1.ExameClassStudentByEID_GetTable(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString());
                student_sum_all[i_class] = dt_student.Rows.Count;
                double[] Stotal = new double[student_sum_all[i_class]];


                mystr += "<strong>" + HttpUtility.HtmlEncode(dt_class.Rows[i_class]["ClassName"].ToString()) + "</strong>";
                mystr += "                <table cellpadding=\"3\" cellspacing=\"1\" class=\"Admin_Table2\">";
                mystr += "                    <thead>";
                mystr += "                        <tr class=\"Admin_Table_Title\">";
                mystr += "                            <th >姓名</th> ";
                mystr += "                            <th >学号</th>";
                mystr += "                            <th >考号</th>";
                for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                {
                    mystr += "<th >" + HttpUtility.HtmlEncode(dt_subject.Rows[i_subject]["SubjectName"].ToString()) + "</th>";
                }
                mystr += "                            <th>总分</th>";
                mystr += "                            <th>平均分</th>";
                mystr += "                            <th>班排名</th>";
                mystr += "                            <th>级排名</th>";
                mystr += "                        </tr>";
                mystr += "                    </thead>";



                for (int i_student = 0; i_student < student_sum_all[i_class]; i_student++)
                {
                    mystr += "<tr>";
                    // The student number is URL-encoded for the query string and HTML-encoded for
                    // the visible text; the name link and the number link lead to the same page.
                    mystr += "<td><a href=../Manage/Student_Fensu_All.aspx?StudentNUM="+HttpUtility.UrlEncode(dt_student.Rows[i_student]["StudentNUM"].ToString())+">";
                    mystr += HttpUtility.HtmlEncode(dt_student.Rows[i_student]["StudentName"].ToString());
                    mystr += "</a></td>  ";
                    mystr += "<td>";
                    mystr += "<a href=../Manage/Student_Fensu_All.aspx?StudentNUM="+HttpUtility.UrlEncode(dt_student.Rows[i_student]["StudentNUM"].ToString())+">"+HttpUtility.HtmlEncode(dt_student.Rows[i_student]["StudentNUM"].ToString()) + "</a></td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["ExameNUM"].ToString() + "</td>";

                    for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                    {
                        // One score lookup per student and subject, in the header's subject order.
                        double fensu = bll.GetFensuByEIDStNUMSid(exame_id, dt_student.Rows[i_student]["StudentNUM"].ToString(), Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()));
                        mystr += "<td >" + fensu.ToString() + "</td>";
                    }
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["SumTotal"].ToString() + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["fensu_average"].ToString() + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["Class_PM"].ToString() + "</td>";
                    mystr += "<td>";
                    mystr += dt_student.Rows[i_student]["Grade_PM"].ToString() + "</td>";
                    mystr += "</tr>";


                }

                // Closes the class table; the summary table starts after all class tables.
                mystr += "</table>";
            }
            Session["RunName"] = "统计各科...";
            //--------------------------------------------------------------

            mystr += "<table border=\"1\"  bordercolorlight=\"#008000\" cellspacing=\"0\" cellpadding=\"4\" bordercolordark=\"#FFFFFF\">";

            mystr += "  <tr align=center bgcolor=#EDFAED>";
            // Same column arithmetic as Loadhtml: two label columns, one per class and one for the
            // grade.
            mystr += "    <td colspan=" + (iclass_count + 3).ToString() + "  ><font color=\"#FF0000\" style=\"font-size: 20pt\"><b>成绩总表</b></font></td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center bgcolor=#EDFAED>";
            mystr += "    <td colspan=\"2\" >班别</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                mystr += "    <td>" + HttpUtility.HtmlEncode(dt_class.Rows[i_class]["ClassName"].ToString()) + "</td>";
            }
            mystr += "    <td rowspan=\"2\" >全级<br />";
            mystr += "      </td>";
            mystr += "  </tr>";

            //班任
            mystr += "  <tr align=center bgcolor=#EDFAED>";
            mystr += "    <td colspan=\"2\" >班任</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                mystr += "    <td>" + HttpUtility.HtmlEncode(dt_class.Rows[i_class]["TeacherName"].ToString()) + "</td>";
            }
            mystr += "  </tr>";

            //人数
            mystr += "  <tr align=center bgcolor=#EDFAED>";
            mystr += "    <td colspan=\"2\" >人数(人)</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                // Builds the grade headcount from Student_Sum before any subject block divides by
                // it.
                student_sum_total += Convert.ToInt32(dt_class.Rows[i_class]["Student_Sum"].ToString());
                mystr += "    <td>" + dt_class.Rows[i_class]["Student_Sum"].ToString() + "</td>";
            }
            mystr += "    <td>" + student_sum_total.ToString() + "</td>";
            mystr += "  </tr>";
            // Progress is set to 15 between the class tables and the subject blocks.
            Session["State"] = 15;
            for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
            {
                 // Subject progress runs from 30 toward 70: with 5 subjects it reads 30, 38, 46,
                 // 54 and 62, and the status text names the current subject.
                 Session["State"] = 30 + 40 * i_subject / dt_subject.Rows.Count;
                 Session["RunName"] = "统计各科(" + dt_subject.Rows[i_subject]["SubjectName"].ToString() + ")...";
                
                 DataTable[] dt_subject_count = new DataTable[iclass_count];
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // One figures query per class for this subject; all reads below take Rows[0]
                    // of these tables.
                    dt_subject_count[i_class] = bll1.SubjectCount_GetTable(exame_id, Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), dt_class.Rows[i_class]["ClassNUM"].ToString());
                }
                mystr += "  <tr align=center ";
                mystr += ">";
                // 19 rows per subject block, the same count as in Loadhtml; it must be changed
                // together with the number of rows written below.
                mystr += "    <td rowspan=\"19\" >";
                mystr += "	<b>" + HttpUtility.HtmlEncode(dt_subject.Rows[i_subject]["SubjectName"].ToString()) + "</b>";
                mystr += "	</td>";

                mystr += "    <td>科任</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    mystr += "<td>" + HttpUtility.HtmlEncode(bll1.ExameSubjectTeacherName(exame_id, Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), dt_class.Rows[i_class]["ClassNUM"].ToString())) + "</td>	";
                }

                mystr += "    <td>　</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";

                mystr += "    <td>总分</td>";
                double st_total_all = 0; //该科所有班合计
                double st_total = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // Accumulates the class's subject sums for the total block, which relies on
                    // this loop having run for every subject.
                    sum_all_total[i_class] += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString());
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                st_total = st_total_all;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>平均分</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_avg"].ToString() + "</td>	";
                }
                // Grade average for the subject over the grade headcount.
                mystr += "    <td>" + (st_total / student_sum_total).ToString("0.00") + "</td>";
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                // Band labels derive from fen100: with fen100 = 100 they read 50分以下, 50-60分 and so
                // on up to 90-100分.
                mystr += "    <td>" + (0.5 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分以下</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_no50"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_no50"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.5 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.6 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_50_60"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_50_60"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.6 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.7 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60_70"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_60_70"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.7 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.8 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_70_80"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_70_80"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.8 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + (0.9 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "分</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80_90"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_80_90"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>" + (0.9 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())) + "-" + Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString()) + "分</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>低分人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>合格人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>优秀人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>高分人数</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                    mystr += "<td>" + dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString() + "</td>	";
                }

                mystr += "    <td>" + st_total_all + "</td>";
                mystr += "  </tr>";

                double[] fensu_model = new double[iclass_count];
                double fensu_model_total = 0;

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>低分率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString());

                    // Class rate as a percentage of Student_Sum; fensu_model starts from 100 minus
                    // the low rate and collects the other three rates below.
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] = 100 - ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total = 100 - 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>合格率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString());
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] += ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total += 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>优秀率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString());
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] += ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total += 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>高分率</td>";
                st_total_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                    double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                    fensu_model[i_class] += ddd;
                }

                mystr += "    <td>" + (100 * st_total_all / student_sum_total).ToString("0.00") + "%</td>";
                fensu_model_total += 100 * st_total_all / student_sum_total;
                mystr += "  </tr>";

                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>四率和</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    mystr += "<td>" + fensu_model[i_class].ToString("0.00") + "</td>	";
                }
                mystr += "    <td>" + fensu_model_total.ToString("0.00") + "</td>";
                mystr += "  </tr>";


                mystr += "  <tr align=center ";
                mystr += ">";
                mystr += "    <td>四率一分</td>";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // 四率一分: (four-rate sum + class average) / 5, computed the same way as in
                    // Loadhtml.
                    mystr += "<td>" + ((fensu_model[i_class] + Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_avg"].ToString())) / 5).ToString("0.00") + "</td>	";
                }
                mystr += "    <td>" + ((fensu_model_total + st_total / student_sum_total) / 5).ToString("0.00") + "</td>";
                mystr += "  </tr>";
            }
            // Progress reads 75 when the total block starts.
            Session["State"] = 75;
            Session["RunName"] = "统计各科合计(全级)...";
            int fen100_sum = 0;
            for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
            {
                // The summed fen100 of all subjects; with subjects of 150, 150 and 100 it is 400,
                // so the 50% limit is 200 and the 30% limit is 120.
                fen100_sum += Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString());
            }
            double sum_all = 0;
            int[] fensu_30n = new int[iclass_count];
            int[] fensu_60uz = new int[iclass_count];
            int[] fensu_80uz = new int[iclass_count];
            int[] fensu_90_100 = new int[iclass_count];

            //------------------------------全科总和--------------------------------------
            mystr += "  <tr align=center ";
            mystr += ">";
            // 17 rows: the Loadhtml block plus the 80-90% band row, so this rowspan is one higher
            // than in Loadhtml.
            mystr += "    <td rowspan=\"17\" >";
            mystr += "	<b>总分</b>";
            mystr += "	</td>";

            mystr += "    <td>平均分</td>";

            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                sum_all += sum_all_total[i_class];
                mystr += "<td>" + (sum_all_total[i_class] / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString())).ToString("0.00") + "</td>	";
            }

            mystr += "    <td>" + (sum_all / student_sum_total).ToString("0.00") + "</td>";
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.5 * fen100_sum + "分以下</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                // Below-half count per class; the limit is rounded with Convert.ToInt32, which
                // rounds ties to the even integer.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.5 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";
            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.5 * fen100_sum + "-" + 0.6 * fen100_sum + "</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.5 * fen100_sum), Convert.ToInt32(0.6 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.6 * fen100_sum + "-" + 0.7 * fen100_sum + "</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * fen100_sum), Convert.ToInt32(0.7 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.7 * fen100_sum + "-" + 0.8 * fen100_sum + "</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.7 * fen100_sum), Convert.ToInt32(0.8 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.8 * fen100_sum + "-" + 0.9 * fen100_sum + "</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // The 80-90% band of the summed score, present in this version of the total block.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * fen100_sum), Convert.ToInt32(0.9 * fen100_sum), "=", "");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>" + 0.9 * fen100_sum + "-" + fen100_sum + "</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // Here the top band passes "=" for both trailing arguments, matching the pass,
                // excellent and high count rows.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * fen100_sum), fen100_sum, "=", "=");
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>低分人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // Kept in fensu_30n so the low-rate row below can reuse it without another query.
                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.3 * fen100_sum), "=", "");
                fensu_30n[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>合格人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * fen100_sum), fen100_sum, "=", "=");
                fensu_60uz[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>优秀人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * fen100_sum), fen100_sum, "=", "=");
                fensu_80uz[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>高分人数</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * fen100_sum), fen100_sum, "=", "=");
                fensu_90_100[i_class] += dd;
                sum_all += dd;
                mystr += "<td>" + dd + "</td>	";

            }

            mystr += "    <td>" + sum_all + "</td>";
            mystr += "  </tr>";
            // Progress is set to 50 before the rate rows.
            Session["State"] = 50;
            {
            // The braces scope fensu_model and fensu_model_total so they do not clash with the
            // locals of the same name declared inside the subject loop.
            double[] fensu_model = new double[iclass_count];
            double fensu_model_total = 0;

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>低分率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {

                // Class rates from the stored counts over Student_Sum; the grade rate uses the
                // summed counts over student_sum_total.
                double ddd = 100 * Convert.ToDouble(fensu_30n[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_30n[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] = 100 - ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total = 100 - 100 * sum_all / student_sum_total;
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>合格率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                double ddd = 100 * Convert.ToDouble(fensu_60uz[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_60uz[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] += ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total += 100 * sum_all / student_sum_total;
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>优秀率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                double ddd = 100 * Convert.ToDouble(fensu_80uz[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_80uz[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] += ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total += 100 * sum_all / student_sum_total;
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>高分率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                double ddd = 100 * Convert.ToDouble(fensu_90_100[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                sum_all += fensu_90_100[i_class];
                mystr += "<td>" + ddd.ToString("0.00") + "%</td>	";
                fensu_model[i_class] += ddd;
            }

            mystr += "    <td>" + (100 * sum_all / student_sum_total).ToString("0.00") + "%</td>";
            fensu_model_total += 100 * sum_all / student_sum_total;
            mystr += "  </tr>";

            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>四率和</td>";
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                mystr += "<td>" + fensu_model[i_class].ToString("0.00") + "</td>	";
            }
            mystr += "    <td>" + fensu_model_total.ToString("0.00") + "</td>";
            mystr += "  </tr>";


            mystr += "  <tr align=center ";
            mystr += ">";
            mystr += "    <td>一分四率</td>";
            sum_all = 0;
            for (int i_class = 0; i_class < iclass_count; i_class++)
            {
                sum_all += sum_all_total[i_class];
                // 一分四率 of the total score: four-rate sum plus the class's average summed score,
                // divided by 5.
                mystr += "<td>" + ((fensu_model[i_class] + sum_all_total[i_class] / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString())) / 5).ToString("0.00") + "</td>	";
            }
            mystr += "    <td>" + ((fensu_model_total + sum_all / student_sum_total) / 5).ToString("0.00") + "</td>";
            mystr += "  </tr>";

            mystr += "</table>";


            //----------------------------------------------------------------------
            Session["State"] = 85;
            // Status text shown while the report file is written.
            Session["RunName"] = "生成文件...";
            }
            // State reaches 100 only when the template was read and the report written; on failure
            // Session["RunName"] holds the exception message.
            if (WriteFile_Thread(HttpUtility.HtmlEncode(getExameName(exame_id)), mystr, exame_id)) { Session["State"] = 100; }
        }

  //----------------------------------------
       
        private void ToExcel(object exame_id_obj)
        {
            // Builds the same report as Loadhtml_Thread in an Excel worksheet: class sections
            // first, then the per-subject blocks and the total block, then saves the workbook
            // under the captured site root and records its URL. A cursor pair i_row and i_column
            // walks the sheet; rows are only ever added downward, so each section begins where the
            // previous one ended.
            int exame_id=Convert.ToInt32(exame_id_obj.ToString());

            // The exam name is read once and used in both sheet titles.
            string ExameTitle = getExameName(exame_id);            
            
            BLL.ExameBLL bll = new BLL.ExameBLL();
            // This local bll1 is an Exame_SelectBLL and hides the page field; the later
            // Edit_Exame_ResultExcelURL call goes through bll, a local ExameBLL.
            BLL.Exame_SelectBLL bll1 = new BLL.Exame_SelectBLL();
            string mystr = "";
            DataTable dt_subject = new DataTable();
            DataTable dt_class = new DataTable();
            DataTable dt_student = new DataTable();

            dt_subject = bll1.ExameSubjectByEID_GetTable(exame_id);
            dt_class = bll1.ExameClassByEID_GetTable(exame_id);

            int iclass_count = dt_class.Rows.Count;

            int[] student_sum_all = new int[iclass_count];

            int student_sum_total = 0;

            double[] sum_all_total = new double[iclass_count];



            //生成到excel 文件


                Microsoft.Office.Interop.Excel.Application app = new Microsoft.Office.Interop.Excel.ApplicationClass();
                // The Excel application, workbook and sheet are created before the try block so
                // the finally block can close and release them whichever way the try ends.
                Microsoft.Office.Interop.Excel._Workbook wBook = app.Workbooks.Add(true);
                Microsoft.Office.Interop.Excel._Worksheet wSheet = (Microsoft.Office.Interop.Excel.Worksheet)wBook.ActiveSheet;
                Microsoft.Office.Interop.Excel.Range range;
                // Relative to Session["Mydir"]; ExameDelete removes the same file name when the
                // exam is deleted.
                string result_excelURL = @"HTMLPage\成绩统计导出" + exame_id + ".xls";
            try
            {

                // Left alignment is applied only to A1:Z800; cells outside that area keep Excel's
                // default alignment.
                Microsoft.Office.Interop.Excel.Range rectang = wSheet.get_Range("A1", "Z800");
                rectang.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;
               

                // The title spans the columns of a class table: name, number, exam number, one per
                // subject, then total, average and the two rankings, so 5 subjects give 12
                // columns.
                range = wSheet.get_Range(wSheet.Cells[1, 1], wSheet.Cells[1, dt_subject.Rows.Count + 7]);
                range.Merge(true);
                range.Value2 = ExameTitle + "成绩统计表";
                range.Font.Bold = true;

                // Row 1 holds the title; i_row always points at the last row written, so each
                // section first increments it.
                int i_row = 1;
                int i_column = 1;

                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // Class progress covers 0 to 30, as in Loadhtml_Thread.
                    Session["State"] = 30 * i_class / iclass_count;
                    Session["RunName"] = "各班统计...";
                    
                    dt_student = bll1.ExameClassStudentByEID_GetTable(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString());
                    student_sum_all[i_class] = dt_student.Rows.Count;
                    double[] Stotal = new double[student_sum_all[i_class]];


                    i_row++;
                    // The class name row is merged across the same width as the title.
                    range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row, dt_subject.Rows.Count + 7]);
                    range.Merge(true);
                    range.Value2 = dt_class.Rows[i_class]["ClassName"].ToString();
                    range.Font.Bold = true;

                    i_row++;
                    range = wSheet.Cells[i_row, 1] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "姓名";

                    range = wSheet.Cells[i_row, 2] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "学号";

                    range = wSheet.Cells[i_row, 3] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "考号"; 

                    for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                    {
                        // Subject headers start in column 4, so the last subject lands in column 3
                        // + subject count and the four trailing headers follow it.
                        i_column = 4+i_subject;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject.Rows[i_subject]["SubjectName"].ToString(); 
                    }

                    // Continues from the last subject column; the last header ends in column
                    // subject count + 7, matching the merged widths above.
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "总分";
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "平均分";
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "班排名";
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "级排名";


                    for (int i_student = 0; i_student < student_sum_all[i_class]; i_student++)
                    {

                            // Reset to 0 and pre-incremented before each write, so a student row
                            // fills columns 1 to subject count + 7 in the header's order.
                            i_column = 0;
                            i_row++;

                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["StudentName"].ToString();

                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["StudentNUM"].ToString();

                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["ExameNUM"].ToString();


                            for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                            {
                                // One score lookup per student and subject, in the header order.
                                double fensu = bll.GetFensuByEIDStNUMSid(exame_id, dt_student.Rows[i_student]["StudentNUM"].ToString(), Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()));

                                i_column++;
                                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                                // Values are written as text strings, as are the stored totals and
                                // rankings below.
                                range.Value2 = fensu.ToString();
                            }


                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["SumTotal"].ToString();

                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["fensu_average"].ToString();

                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["Class_PM"].ToString();

                            i_column++;
                            range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                            range.Value2 = dt_student.Rows[i_student]["Grade_PM"].ToString();

                    }
                }

          //---------------------------------------------------------
                Session["State"] = 50;
                // Progress is set to 50 after the class sections.
                Session["RunName"] = "各科统计...";


                // Skips one row so an empty row separates the class sections from the summary.
                i_row += 2;
                // The summary title spans two label columns, one per class and the grade column: 4
                // classes give 7 columns.
                range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row, iclass_count + 3]);
                range.Merge(true);
                range.Value2 = ExameTitle + "各科统计表";
                range.Font.Bold = true;


                i_row++;
                range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row, 2]);
                range.Merge(true);
                range.Value2 = "班别"; 

                // Class columns start at 3 because columns 1 and 2 hold the merged row labels.
                i_column = 2;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dt_class.Rows[i_class]["ClassName"].ToString();
                }
                i_column++;
                // Merge(0) merges the two rows into one cell, giving the grade header a cell that
                // spans the class-name row and the teacher row; Merge(true) would merge each row
                // separately.
                range = wSheet.get_Range(wSheet.Cells[i_row, i_column], wSheet.Cells[i_row + 1, i_column]);
                range.Merge(0);
                range.Value2 = "全级"; 

                i_row++;
                i_column = 2;
                range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row, 2]);
                range.Merge(true);
                range.Value2 = "班任";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dt_class.Rows[i_class]["TeacherName"].ToString();
                }



                i_row++;
                i_column = 2;
                range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row, 2]);
                range.Merge(true);
                range.Value2 = "人数(人)";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // Grade headcount summed from Student_Sum, used by every grade average and
                    // rate below.
                    student_sum_total += Convert.ToInt32(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dt_class.Rows[i_class]["Student_Sum"].ToString();
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = student_sum_total.ToString();

                for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                {
                    // Subject progress from 30 toward 70, as in Loadhtml_Thread.
                    Session["State"] = 30+40*i_subject / dt_subject.Rows.Count;
                    Session["RunName"] = "各科统计(" + dt_subject.Rows[i_subject]["SubjectName"].ToString() + ")...";
                    DataTable[] dt_subject_count = new DataTable[iclass_count];
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        // One figures query per class for this subject, read through Rows[0].
                        dt_subject_count[i_class] = bll1.SubjectCount_GetTable(exame_id, Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), dt_class.Rows[i_class]["ClassNUM"].ToString());
                    }

                    i_row++;
                    i_column = 1;
                    // The subject name cell spans i_row to i_row + 18, the 19 rows this block
                    // writes; it must change together with the number of rows below.
                    range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row + 18, 1]);
                    range.Merge(0);
                    range.Value2 = dt_subject.Rows[i_subject]["SubjectName"].ToString();
                    

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "科任";
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = bll1.ExameSubjectTeacherName(exame_id, Convert.ToInt32(dt_subject.Rows[i_subject]["Subject_id"].ToString()), dt_class.Rows[i_class]["ClassNUM"].ToString());
                    }

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "总分";
                    double st_total_all = 0; //该科所有班合计
                    double st_total = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        // Running per-class total across subjects, read by the total block after
                        // the loop.
                        sum_all_total[i_class] += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString());
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_sum"].ToString();

                    }
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    // The grade cells of the count rows are written as doubles while the class
                    // cells are strings.
                    range.Value2 = st_total_all;
                    st_total = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "平均分";
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_avg"].ToString();
                    }
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    // Grade subject average over the grade headcount, formatted to two decimals.
                    range.Value2 = (st_total / student_sum_total).ToString("0.00");

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    // Band labels from fen100: with fen100 = 120 they read 60分以下, 60-72分, 72-84分,
                    // 84-96分, 96-108分 and 108-120分.
                    range.Value2 = (0.5 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "分以下";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_no50"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_no50"].ToString();

                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (0.5 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "-" + (0.6 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "分";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_50_60"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_50_60"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (0.6 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "-" + (0.7 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "分";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60_70"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_60_70"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (0.7 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "-" + (0.8 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "分";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_70_80"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_70_80"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (0.8 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "-" + (0.9 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "分";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80_90"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_80_90"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (0.9 * Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString())).ToString() + "-" + Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString()).ToString() + "分";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "低分人数";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "合格人数";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "优秀人数";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "高分人数";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString();
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = st_total_all;

                    double[] fensu_model = new double[iclass_count];
                    double fensu_model_total = 0;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "低分率";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString());

                        // Class low rate as a percentage of Student_Sum; fensu_model starts at 100
                        // minus it.
                        double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_30n"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());

                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = ddd.ToString("0.00")+"%";
                        fensu_model[i_class] = 100 - ddd;
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (100 * st_total_all / student_sum_total).ToString("0.00")+"%";
                    fensu_model_total = 100 - 100 * st_total_all / student_sum_total;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "合格率";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString());
                        double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_60uz"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());

                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = ddd.ToString("0.00")+"%";
                        fensu_model[i_class] += ddd;
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (100 * st_total_all / student_sum_total).ToString("0.00")+"%";
                    fensu_model_total += 100 * st_total_all / student_sum_total;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "优秀率";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString());
                        double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_80uz"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());

                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = ddd.ToString("0.00")+"%";
                        fensu_model[i_class] += ddd;
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (100 * st_total_all / student_sum_total).ToString("0.00")+"%";
                    fensu_model_total += 100 * st_total_all / student_sum_total;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "高分率";
                    st_total_all = 0;
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        st_total_all += Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString());
                        double ddd = 100 * Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_90_100"].ToString()) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());

                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = ddd.ToString("0.00")+"%";
                        fensu_model[i_class] += ddd;
                    }

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = (100 * st_total_all / student_sum_total).ToString("0.00")+"%";
                    fensu_model_total += 100 * st_total_all / student_sum_total;

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "四率和";
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        range.Value2 = fensu_model[i_class].ToString("0.00");
                    }
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = fensu_model_total.ToString("0.00");

                    i_row++;
                    i_column = 2;

                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = "四率一分";
                    for (int i_class = 0; i_class < iclass_count; i_class++)
                    {
                        i_column++;
                        range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                        // 四率一分 per class: (four-rate sum + class subject average) / 5.
                        range.Value2 = ((fensu_model[i_class] + Convert.ToDouble(dt_subject_count[i_class].Rows[0]["fensu_avg"].ToString())) / 5).ToString("0.00");
                    }
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = ((fensu_model_total + st_total / student_sum_total) / 5).ToString("0.00");

                }
   //------------------------------全科总和--------------------------------------
                
                int fen100_sum = 0;
                // Summed fen100 over all subjects, the base of the total block's thresholds.
                for (int i_subject = 0; i_subject < dt_subject.Rows.Count; i_subject++)
                {
                    fen100_sum += Convert.ToInt32(dt_subject.Rows[i_subject]["fen100"].ToString());
                }
                double sum_all = 0;
                int[] fensu_30n = new int[iclass_count];
                int[] fensu_60uz = new int[iclass_count];
                int[] fensu_80uz = new int[iclass_count];
                int[] fensu_90_100 = new int[iclass_count];


                // Progress is set to 70 before the total block.
                Session["State"] = 70;
                Session["RunName"] = "各科合计统计...";


                
                i_row++;
                i_column = 1;

                // The total cell spans i_row to i_row + 16, the 17 rows written below, and
                // Merge(0) makes it one vertical cell.
                range = wSheet.get_Range(wSheet.Cells[i_row, 1], wSheet.Cells[i_row + 16, 1]);
                range.Merge(0);
                range.Value2 = "总分";
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "平均分";

                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    sum_all += sum_all_total[i_class];
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    // Average summed score per class: its accumulated subject sums over its
                    // Student_Sum.
                    range.Value2 = (sum_all_total[i_class] / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString())).ToString("0.00");
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (sum_all / student_sum_total).ToString("0.00");


                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (0.5 * fen100_sum).ToString()+"分以下";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    // Count of students below half of the summed fen100 for each class; the limits
                    // go through Convert.ToInt32 rounding as in the HTML versions.
                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.5 * fen100_sum), "=", "");
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (0.5 * fen100_sum) + "-" + (0.6 * fen100_sum);
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.5 * fen100_sum), Convert.ToInt32(0.6 * fen100_sum), "=", "");
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();
                
                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (0.6 * fen100_sum) + "-" + (0.7 * fen100_sum);
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * fen100_sum), Convert.ToInt32(0.7 * fen100_sum), "=", "");
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (0.7 * fen100_sum) + "-" + (0.8 * fen100_sum);
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.7 * fen100_sum), Convert.ToInt32(0.8 * fen100_sum), "=", "");
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (0.8 * fen100_sum) + "-" + (0.9 * fen100_sum);
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * fen100_sum), Convert.ToInt32(0.9 * fen100_sum), "=", "");
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (0.9 * fen100_sum) + "-" + fen100_sum;
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * fen100_sum), fen100_sum, "=", "=");
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "低分人数";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    // Low count at 30% of the summed fen100, also stored for the low-rate row.
                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), 0, Convert.ToInt32(0.3 * fen100_sum), "=", "");
                    fensu_30n[i_class] += dd;
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "合格人数";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    // Pass, excellent and high counts run to the full sum with "=" twice and are
                    // each stored for the rate rows.
                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.6 * fen100_sum), fen100_sum, "=", "=");
                    fensu_60uz[i_class] += dd;
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "优秀人数";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.8 * fen100_sum), fen100_sum, "=", "=");
                    fensu_80uz[i_class] += dd;
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "高分人数";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    int dd = bll1.Class_downup_num_YN(exame_id, dt_class.Rows[i_class]["ClassNUM"].ToString(), Convert.ToInt32(0.9 * fen100_sum), fen100_sum, "=", "=");
                    fensu_90_100[i_class] += dd;
                    sum_all += dd;
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = dd.ToString();

                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = sum_all.ToString();

                // Progress is set to 90 before the rate rows and the save.
                Session["State"] = 90;
                Session["RunName"] = "生成Excel...";
                {
                // These braces scope fensu_model and fensu_model_total apart from the same names
                // inside the subject loop.
                double[] fensu_model = new double[iclass_count];
                double fensu_model_total = 0;

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "低分率";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {

                    // Rates from the stored counts over Student_Sum; the grade value uses
                    // student_sum_total.
                    double ddd = 100 * Convert.ToDouble(fensu_30n[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    sum_all += fensu_30n[i_class];

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = ddd.ToString("0.00")+"%";
                    fensu_model[i_class] = 100 - ddd;
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (100 * sum_all / student_sum_total).ToString("0.00")+"%";

                fensu_model_total = 100 - 100 * sum_all / student_sum_total;

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "合格率";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    double ddd = 100 * Convert.ToDouble(fensu_60uz[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    sum_all += fensu_60uz[i_class];

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = ddd.ToString("0.00")+"%";
                    fensu_model[i_class] += ddd;
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (100 * sum_all / student_sum_total).ToString("0.00")+"%";
                
                fensu_model_total += 100 * sum_all / student_sum_total;

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "优秀率";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    double ddd = 100 * Convert.ToDouble(fensu_80uz[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    sum_all += fensu_80uz[i_class];

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = ddd.ToString("0.00")+"%";
                    fensu_model[i_class] += ddd;
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (100 * sum_all / student_sum_total).ToString("0.00")+"%";
                
                
                fensu_model_total += 100 * sum_all / student_sum_total;

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "高分率";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    double ddd = 100 * Convert.ToDouble(fensu_90_100[i_class]) / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString());
                    sum_all += fensu_90_100[i_class];

                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = ddd.ToString("0.00")+"%";
                    fensu_model[i_class] += ddd;
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = (100 * sum_all / student_sum_total).ToString("0.00")+"%";
                fensu_model_total += 100 * sum_all / student_sum_total;

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "四率和";
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    range.Value2 = fensu_model[i_class].ToString("0.00");
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = fensu_model_total.ToString("0.00");

                i_row++;
                i_column = 2;

                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = "一分四率";
                sum_all = 0;
                for (int i_class = 0; i_class < iclass_count; i_class++)
                {
                    sum_all += sum_all_total[i_class];
                    i_column++;
                    range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                    // 一分四率 per class: four-rate sum plus average summed score, divided by 5.
                    range.Value2 = ((fensu_model[i_class] + sum_all_total[i_class] / Convert.ToDouble(dt_class.Rows[i_class]["Student_Sum"].ToString())) / 5).ToString("0.00");
                }
                i_column++;
                range = wSheet.Cells[i_row, i_column] as Microsoft.Office.Interop.Excel.Range;
                range.Value2 = ((fensu_model_total + sum_all / student_sum_total) / 5).ToString("0.00");
                }


                // The physical root captured on the request thread plus the relative file path.
                string result_excelPath = Session["Mydir"].ToString() + result_excelURL;
                if (File.Exists(result_excelPath))
                {
                    // Any earlier export of the same exam is deleted first so SaveAs creates the
                    // file at that path afresh.
                    File.Delete(result_excelPath);
                }

                // Saved in the xlWorkbookNormal format with exclusive access mode; the remaining
                // arguments are left at their defaults with Missing.Value.
                wBook.SaveAs(result_excelPath, Microsoft.Office.Interop.Excel.XlFileFormat.xlWorkbookNormal, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlExclusive, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
            }
            catch (Exception ex)
            {
                // The error text becomes the status and the method returns without recording a URL
                // or setting State to 100; the finally block still runs.
                Session["RunName"] = ex.Message;
                return;
            }
            finally
            {
                // Closed without saving because SaveAs has already written the file; Quit then
                // ends the Excel process this method started.
                wBook.Close(false, Missing.Value, Missing.Value);
                app.Quit();
                try
                {
                    // The COM references are released explicitly so Excel is not kept alive by the
                    // runtime callable wrappers.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wBook);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wSheet);
                }
                catch (ArgumentException)
                {
                    // Mono releases only its own COM proxies: the workbook objects are then left to GC.Collect
                }
                wBook = null;
                app = null;
                wSheet = null;
                // Dropping the references and forcing a collection lets any remaining wrappers be
                // finalized, so the Excel process can exit.
                GC.Collect();
            }

                // Reached only when the try block completed; the URL is stored with a "../" prefix
                // and State 100 tells the progress dialog that the export has finished.
                bll.Edit_Exame_ResultExcelURL(exame_id, "../" + result_excelURL);
                Session["State"] = 100;
        }
    }
}
