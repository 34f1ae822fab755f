/*
 * Imports exam scores from an uploaded .xls sheet and exports stored scores to a workbook for one
 * exam. On first load the exam id comes from the query string and is kept in Session, in a field
 * and in the Exameidtemp label. An upload is saved under ~/filetemp/, its Sheet1 is read through
 * Jet OLE DB, and a confirm dialog summarises the subjects and the row count. On confirm, the
 * saved path comes back from a cookie and must lie inside the upload folder; a background thread
 * then writes each score and records progress in Session["State"] and Session["RunName"]. Export
 * fills a copied template through Excel interop and redirects the browser to that file.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Collections;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using Excel=Microsoft.Office.Interop.Excel;

namespace VELDATIX.Manage
{
    public partial class Exame_fensu_import : System.Web.UI.Page
    {
        /// <summary>
        /// Business-layer object used by every handler; all exam, subject, student and score
        /// lookups and writes go through it.
        /// </summary>
        BLL.ExameBLL bll = new BLL.ExameBLL();
        /// <summary>
        /// Exam id for the page markup; it is set only during a first load that has an exam_id
        /// query value, so on postbacks it stays 0.
        /// </summary>
        public int htm_exame_id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // The login check runs first, so an expired session goes to the login page before the
            // permission test.
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // The power list is stored encrypted in a cookie; the page needs the substring "b_b"
            // in its decrypted form, and otherwise ends with a message and a redirect to
            // Body.aspx.
            string powers = Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6);
            if (powers.IndexOf("b_b") < 0)
            {
                Common.MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else if (!IsPostBack)
            {
                LoadData();
            }
            // The postback call is emitted before the button is disabled, so the submit still
            // happens while a second click is blocked and the caption shows it is busy.
            BtnAllAction2.Attributes.Add("onclick", ClientScript.GetPostBackEventReference(BtnAllAction2, "Click") + ";this.disabled=true; this.value='提交中...';");
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // Without exam_id nothing is bound, and the Session exam id keeps whatever value it
            // had before.
            if (!string.IsNullOrEmpty(Common.GetMes.GetRequestQuery(Request, "exame_id")))
            {
                int exame_id= Convert.ToInt32(Common.GetMes.GetRequestQuery(Request, "exame_id"));
                // DataSetOperator and the import thread read the Session copy later; export reads
                // the label copy, which survives postbacks in view state.
                Session["Myexame_id"] = exame_id;
                this.htm_exame_id = exame_id;
                Exameidtemp.Text = exame_id.ToString();
                // Both repeaters are bound from separate calls to the same subject query for this
                // exam.
                RpPowerUser.DataSource = bll.ExameSubjectByEID(exame_id);
                RpPowerUser.DataBind();
                Repeater1.DataSource = bll.ExameSubjectByEID(exame_id);
                Repeater1.DataBind();
            }
        }

        /// <summary>
        /// 返回当前考试的考试名称
        /// </summary>
        /// <returns></returns>
        public string getExameName(int exame_id)
        {
            return bll.ExameGetName(exame_id);
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Only the extension is checked; a file ending in .xlsx, or with no extension, gets
            // the alert instead.
            if (fileId.PostedFile != null && Path.GetExtension(fileId.PostedFile.FileName).ToLower() == ".xls")

            {
                // GetFileName drops any client-side directory part, so the file lands directly in
                // filetemp.
                string fileName = Path.GetFileName(fileId.FileName);

                string savePath = Server.MapPath("~/filetemp/");

                // An older copy with the same name is cleared first, so SaveAs writes a fresh
                // file.
                FileOperatpr(fileName, savePath);

                this.fileId.SaveAs(savePath + fileName);

                // Nothing is imported yet; DataOperator only reads the sheet and asks for
                // confirmation.
                DataOperator(fileName, savePath);
            }
            else

            {
                Response.Write("<script>alert('请选择正确的文件！')</script>");
            }

        }

        /// <summary>
        /// 读取Excel数据并赋值到数据集
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="savePath"></param>
        private void DataOperator(string fileName, string savePath)
        {
            // Only the worksheet named Sheet1 is read, both here and again in AddExame.
            string odbcConnStr = ExcelConnectionString(savePath + fileName);

            OleDbConnection odbcConn = new OleDbConnection(odbcConnStr);

            DataSet ds = new DataSet();

            try
            {
                odbcConn.Open();

                OleDbDataAdapter da = new OleDbDataAdapter("select * from [Sheet1$]", odbcConn);

                da.Fill(ds);
            }
            finally
            {
                // Closing in finally releases the file handle even when Fill throws, before the
                // exception leaves the method.
                odbcConn.Close();
            }

            // The full saved path is passed on so the confirm step can remember where the file is.
            DataSetOperator(ds, savePath + fileName);

        }


        /// <summary>
        /// 处理数据源信息
        /// </summary>
        /// <param name="ds"></param>
        private void DataSetOperator(DataSet ds,string filePath)
        {

            // An empty first table stops here with an alert, before the path cookie is set, so no
            // confirmation is offered.
            if (ds.Tables[0].Rows.Count < 1)
            {
                Response.Write("<script>alert('没有数据！')</script>");
                return;
            }

            try
            {
                string strSubjectName = "";
                DataTable ddd = ds.Tables[0];
                DataRow[] DSSs = ddd.Select();
                int k = 0;
                int kkk = ddd.Columns.Count;
                // Columns 0 and 1 are skipped; from index 2 on, each column caption is looked up
                // as a subject of the current exam.
                for (k = 2; k < kkk; k++)
                {
                    //判断是否属于此次考试的学科

                    string m = "";
                    // A lookup result of 0 marks a caption that is not a subject of this exam; it
                    // is still listed, but tagged so the user sees it will be skipped.
                    if (bll.GetExameSubjectID(Convert.ToInt32(Session["Myexame_id"].ToString()), ddd.Columns[k].Caption.ToString()) == 0) m = "(无此学科不作导入)";

                    // Names are joined with "、" except after the last one; e.g. captions 语文 and
                    // 数学, with 数学 unknown, give "语文、数学(无此学科不作导入)".
                    if (k == kkk - 1)
                    {

                        strSubjectName += ddd.Columns[k].Caption.ToString() + m;
                        continue;
                    }
                    else
                        strSubjectName += ddd.Columns[k].Caption.ToString() + m + "、";

                }
                DataTable dt = ds.Tables[0];
                // The saved path reaches the confirm handler through this cookie, which is why
                // dBox_OnSelect checks it again before use.
                Common.SetMes.CreatCookies("excelfilePath", 10, filePath, "");
                dBox.Title = "确认导入信息";
                dBox.DialogType = Com.LorveNo.Www.TreeControl.EDialogBoxType.Confirm;
                // The summary shows the first column's caption as the matching key, then the
                // subject list and the row count.
                dBox.ShowDialog("按" + ddd.Columns[0].Caption.ToString() + "导入。<br>学科：" + strSubjectName + "。<br>导入人数："+ dt.Rows.Count+"人。", true);
            }
            catch (System.Exception error)
            {
                Response.Write("发生异常,数据已回滚\n信息\n" + error.Message);
            }



        }
        #region 过程显示
        protected void dBox_OnSelect(object sender, EventArgs e)
        {
            // Only a Confirm click on a non-Alert dialog starts the import; any other click leaves
            // the saved file unused.
            if (dBox.DialogType != Com.LorveNo.Www.TreeControl.EDialogBoxType.Alert && dBox.ClickType == Com.LorveNo.Www.TreeControl.EClickType.Confirm)
            {
                string excelPath = Common.GetMes.GetCookies("excelfilePath");
                // The cookie value comes back from the browser, so its path must resolve inside
                // ~/filetemp/ before it is opened.
                if (!IsInUploadFolder(excelPath))
                {
                    Response.Write("<script>alert('请选择正确的文件！')</script>");
                    return;
                }
                // The thread reads the path and the exam id from Session rather than taking
                // parameters, so both must be set before Start.
                Session["Mydir"] = excelPath;
                System.Threading.Thread CompThread = new System.Threading.Thread(
                           new System.Threading.ThreadStart(this.AddExame));
                // The import runs off the request thread; this handler returns at once while
                // AddExame keeps writing scores.
                CompThread.Start();
                // Progress starts at 1, so a reader sees a running import before the thread's
                // first update.
                Session["State"] = 1;
                OpenProgressBar(this.Page);
            }
        }
        /// <summary>
        /// 导入成绩
        /// </summary>
        private void AddExame()
        {
            // The workbook is read again here because only its path, not the DataSet, was kept
            // between requests.
            int exameID = Convert.ToInt32(Session["Myexame_id"].ToString());

            string filePath = Session["Mydir"].ToString();
            string odbcConnStr = ExcelConnectionString(filePath);

            OleDbConnection odbcConn = new OleDbConnection(odbcConnStr);

            DataSet ds = new DataSet();

            try
            {
                odbcConn.Open();

                OleDbDataAdapter da = new OleDbDataAdapter("select * from [Sheet1$]", odbcConn);

                da.Fill(ds);
            }
            finally
            {
                odbcConn.Close();
            }

            string strSubjectName = "";
            DataTable ddd = ds.Tables[0];
            DataRow[] DSSs = ddd.Select();
            int k = 0;
            int kkk = ddd.Columns.Count;
            int bad = 0;//分数或考号不正确、没有导入的格数
            // Columns that are not subjects of this exam are skipped and do not update progress.
            for (k = 2; k < kkk; k++)
            {
                if (bll.GetExameSubjectID(exameID, ddd.Columns[k].Caption.ToString()) > 0)
                {
                    // Progress uses integer arithmetic and stays below 100 here; e.g. with 5
                    // columns, column 2 reports 38 and column 4 reports 76, and 100 is set only
                    // after the loop.
                    Session["State"] = 95 * k / kkk;
                    Session["RunName"] = ddd.Columns[k].Caption.ToString();
                    // A first column captioned 学号 is used as the student number as it stands; any
                    // other caption is taken as an exam number and mapped to a student number.
                    if (ddd.Columns[0].Caption.ToString() == "学号")
                    {
                        for (int kk = 0; kk < ddd.Rows.Count; kk++)
                        {
                            double fen;
                            // An empty cell becomes -1, the stored value for "no score", so a
                            // blank clears a score instead of being skipped; only text that does
                            // not parse counts as bad.
                            if (!Double.TryParse(ddd.Rows[kk][k].ToString() == "" ? "-1" : ddd.Rows[kk][k].ToString(), out fen)) { bad++; continue; }//空格为未录分，分数不正确的不导入
                            // The subject id is looked up again for every row, and each cell is
                            // written as soon as it parses.
                            bll.SetFensuByEIDStNUMSid(exameID, ddd.Rows[kk][0].ToString(), bll.GetExameSubjectID(exameID, ddd.Columns[k].Caption.ToString()), fen);
                        }
                    }
                    else
                    {
                        for (int kk = 0; kk < ddd.Rows.Count; kk++)
                        {
                            double fen;
                            int exameNUM;
                            // Here a row also counts as bad when column 0 is not an integer; bad
                            // counts cells, so one bad exam number across three subject columns
                            // adds 3.
                            if (!Double.TryParse(ddd.Rows[kk][k].ToString() == "" ? "-1" : ddd.Rows[kk][k].ToString(), out fen) || !int.TryParse(ddd.Rows[kk][0].ToString(), out exameNUM)) { bad++; continue; }//空格为未录分，分数或考号不正确的不导入
                            bll.SetFensuByEIDStNUMSid(exameID, bll.GetStudentNUMByExameNUM(exameID, exameNUM), bll.GetExameSubjectID(exameID, ddd.Columns[k].Caption.ToString()), fen);
                        }
                    }
                }

            }
            // The bad-cell count is left in RunName as the final message, or RunName is cleared
            // when every cell was stored.
            Session["RunName"] = bad > 0 ? bad + "个分数或考号不正确，没有导入" : "";
            // 100 is the finished signal and is set only after every column has been processed.
            Session["State"] = 100;
        }
        /// <summary>
        /// Registers a script that opens Progress.aspx in a modal dialog; when the dialog returns
        /// the string 'true', the browser moves to exame_manage.aspx.
        /// </summary>
        public static void OpenProgressBar(Page Page)
        {
            StringBuilder st = new StringBuilder();
            st.Append("<script language='JavaScript' type='text/javascript'>\n");
            st.Append("<!--\n");
            st.Append("var returnValue =window.showModalDialog('../CommonWeb/Progress.aspx','','dialogHeight: 120px; dialogWidth: 420px; edge: Raised; center: Yes; help: No; resizable: No; status: No;scroll:No;unadorned:No;');if(returnValue == 'true'){window.location.href='exame_manage.aspx';}\n");
            st.Append("// -->\n");
            st.Append("</script>\n");
            Page.RegisterClientScriptBlock("OpenProgressBar", st.ToString());
        }
        #endregion

        protected void Button2_ClickXXXXXXXXXXXXXXXXXXXXXXXXXX(object sender, EventArgs e)
        {


            //获取条件是学号还是考号
            int numberType = 0;

            if (numberType == 0)
            {
                Response.Write("<script>alert('请选择条件学号还是考号!')</script>");
                return;
            }




            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] allsubid = HSelectID.Value.Trim().Split(',');
                int[] SubjectIDd = new int[allsubid.Length];
                string[] SubjectNam = new string[allsubid.Length];
                for (int i = 0; i < allsubid.Length; i++)
                {
                    SqlDataReader rs1 = bll.ExameSubjectByID(Convert.ToInt32(allsubid[i]));
                    if (rs1.Read())
                    {
                        SubjectIDd[i] = (int)rs1["Subject_id"];
                        SubjectNam[i] = rs1["SubjectName"].ToString();
                    }
                    rs1.Close();

                }

                string fileName = Path.GetFileName(fileId.FileName);

                string savePath = Server.MapPath("../HTMLPage/");

                FileOperatpr(fileName, savePath);

                this.fileId.SaveAs(savePath + fileName);
                //获取excel表的SheetName
                string sheetName = GetSheetName(savePath + fileName);
                //打开excel文件
                string odbcConnStr = ExcelConnectionString(savePath + fileName);

                OleDbConnection odbcConn = new OleDbConnection(odbcConnStr);

                odbcConn.Open();

                DataSet ds = new DataSet();

                OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + sheetName + "$]", odbcConn);

                da.Fill(ds);

                odbcConn.Close();

                System.IO.File.Delete(savePath + fileName);//删除文件
                int exameid = 0;
                //判断数据
                if (ds.Tables[0].Rows.Count < 1)
                {
                    Response.Write("<script>alert('没有数据！')</script>");
                    return;
                }

                if (numberType == 1 && ds.Tables[0].Columns[0].ColumnName != "学号")
                {
                    Response.Write("<script>alert('你选择的导入条件与Excel的不同！')</script>");
                    return;
                }

                if (numberType == 2 && ds.Tables[0].Columns[0].ColumnName != "考号")
                {
                    Response.Write("<script>alert('你选择的导入条件与Excel的不同！')</script>");
                    return;
                }



                try
                {


                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        for (int j = 0; j < allsubid.Length; j++)
                        {
                            string temp = ds.Tables[0].Rows[i][2 + j].ToString();
                            double doubl = 0;
                            if (temp != "" && Double.TryParse(temp, out doubl))
                            {
                                if (numberType == 1)
                                {
                                    bll.SetFensuByEIDStNUMSid(Convert.ToInt32(Exameidtemp.Text), ds.Tables[0].Rows[i][0].ToString(), SubjectIDd[j], Convert.ToDouble(temp));
                                }
                                else
                                {
                                    bll.SetFensuByEIDStNUMSid(Convert.ToInt32(Exameidtemp.Text), bll.GetStudentNUMByExameNUM(Convert.ToInt32(Exameidtemp.Text), Convert.ToInt32(ds.Tables[0].Rows[i][0].ToString())), SubjectIDd[j], Convert.ToDouble(temp));
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Response.Write("发生异常,数据已回滚\n信息\n" + ex.Message);
                }
                finally
                {
                    Response.Write("<script>alert('录入成功!')</script>");
                }
                LoadData();
            }
        }


        protected void Button1_Click(object sender, EventArgs e)
        {
            // HSelectID holds comma-separated exam subject ids; with none selected, nothing is
            // exported.
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
            {
                string[] allsubid = HSelectID.Value.Trim().Split(',');
                int[] SubjectIDd = new int[allsubid.Length];
                string[] SubjectNam = new string[allsubid.Length];

                string sid = "", sid1 = "";
                object missing = System.Reflection.Missing.Value;

                // The blank template is copied over any earlier export for this exam, so each
                // export starts from an empty sheet.
                System.IO.File.Copy(Server.MapPath("../FileModel/ExcelBlank.xls"), Server.MapPath("../filetemp/导出的学生原始成绩" + Exameidtemp.Text + ".xls"), true);
                //创建应用程序变量
                Excel.ApplicationClass excelApp = new Excel.ApplicationClass();

                //设置是否可见
                excelApp.Visible = false;
                Excel.Workbook sheet = excelApp.Workbooks.Open(Server.MapPath("../filetemp/导出的学生原始成绩" + Exameidtemp.Text + ".xls"), missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                SqlDataReader rsss = null;
                bool ok = true;//出错时不下载，显示错误信息
                try
                {

                    //打开模板
                    object sheetName = "Sheet1";

                    Excel.Worksheet wst = (Excel.Worksheet)sheet.Worksheets[sheetName];
                    int intt = 0;
                    if (CheckBox1.Checked == true)
                    {
                        // Header cells go left to right from A in row 1: the optional class,
                        // student number and exam number columns, then name, then one column per
                        // selected subject. intt is the running column index, so 0 gives A and 1
                        // gives B.
                        wst.get_Range(Convert.ToChar(65 + intt) + (1).ToString(), missing).Value2 = "班级";
                        intt++;
                    }
                    if (CheckBox2.Checked == true)
                    {
                        wst.get_Range(Convert.ToChar(65 + intt) + (1).ToString(), missing).Value2 = "学号";
                        intt++;
                    }
                    if (CheckBox3.Checked == true)
                    {
                        wst.get_Range(Convert.ToChar(65 + intt) + (1).ToString(), missing).Value2 = "考号";
                        intt++;
                    }
                    wst.get_Range(Convert.ToChar(65 + intt) + (1).ToString(), missing).Value2 = "姓名";
                    intt++;
                    for (int i = 0; i < allsubid.Length; i++)
                    {
                        // Each selected id is resolved to its subject id and name; the ids are
                        // kept in SubjectIDd for the score lookups below.
                        SqlDataReader rs1 = bll.ExameSubjectByID(Convert.ToInt32(allsubid[i]));
                        if (rs1.Read())
                        {
                            SubjectIDd[i] = (int)rs1["Subject_id"];
                            SubjectNam[i] = rs1["SubjectName"].ToString();
                        }
                        wst.get_Range(Convert.ToChar(65 + intt) + (1).ToString(), missing).Value2 = SubjectNam[i];
                        intt++;
                        rs1.Close();
                    }

                    sid += "\n";
                    rsss = bll.ExameClassStudentByEID(Convert.ToInt32(Exameidtemp.Text), "");

                    // Data rows start at row 2; i counts students, so student i goes to row 2 + i.
                    for (int i = 0; rsss.Read(); i++)//考试班级信息表LIST
                    {
                        //对Excel表格做操作


                        string numid = rsss["StudentNUM"].ToString();
                        // intt restarts at 0 so each row's cells line up with the header columns
                        // chosen by the same checkboxes.
                        intt = 0;
                        if (CheckBox1.Checked == true)
                        {

                            wst.get_Range(Convert.ToChar(65 + intt) + (2 + i).ToString(), missing).Value2 = bll.GetClassNameByEIDClassNUM(Convert.ToInt32(Exameidtemp.Text), rsss["ClassNUM"].ToString());
                            intt++;
                        }
                        if (CheckBox2.Checked == true)
                        {
                            wst.get_Range(Convert.ToChar(65 + intt) + (2 + i).ToString(), missing).Value2 = numid;
                            intt++;
                        }
                        if (CheckBox3.Checked == true)
                        {
                            wst.get_Range(Convert.ToChar(65 + intt) + (2 + i).ToString(), missing).Value2 = ((int)rsss["ExameNUM"]).ToString();
                            intt++;
                        }
                        wst.get_Range(Convert.ToChar(65 + intt) + (2 + i).ToString(), missing).Value2 = rsss["StudentName"].ToString();
                        intt++;
                        for (int j = 0; j < allsubid.Length; j++)
                        {
                            string pdfsf = bll.GetFensuByEIDStNUMSid(Convert.ToInt32(Exameidtemp.Text), numid, SubjectIDd[j]).ToString();
                            // -1 is the stored value for a missing score and is written as an
                            // empty cell, which matches how the import turns blanks into -1.
                            if (pdfsf == "-1")//未录分
                            {
                                pdfsf = "";
                            }
                            wst.get_Range(Convert.ToChar(65 + intt) + (2 + i).ToString(), missing).Value2 = pdfsf;
                            intt++;
                        }
                        sid1 += "\n";
                    }
                    rsss.Close();
                }
                catch (Exception ex)
                {
                    // On failure the reader and the workbook are closed here and ok is cleared, so
                    // finally neither closes them a second time nor redirects to the file.
                    if (rsss != null) rsss.Close();
                    ok = false;
                    sheet.Save();
                    sheet.Close(missing, missing, missing);
                    excelApp.Quit();
                    Response.Write("发生异常,数据已回滚<br>信息<br>" + ex.Message);
                }
                finally
                {
                    if (ok)//出错时已在catch中关闭
                    {
                        sheet.Save();
                        sheet.Close(missing, missing, missing);
                        excelApp.Quit();
                    }
                    try
                    {
                        // Both COM references are released after Quit; the redirect comes last
                        // because Response.Redirect ends the request.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(sheet);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(excelApp);
                    }
                    catch (ArgumentException)
                    {
                        // Mono releases only its own COM proxies: the workbook objects are then left to the GC
                    }
                    if (ok)
                        Response.Redirect("../filetemp/导出的学生原始成绩" + Exameidtemp.Text + ".xls");
                }

                this.EnableViewState = false;
            }
        }
        /// <summary>
        /// 下载excel
        /// </summary>
        /// <param name="dt"></param>
        public void CreateExcel(DataTable dt, string typeid, string FileName)
        {
            // Writes straight to the response and ends it, so nothing after this call runs on the
            // current request.
            HttpResponse resp = this.Page.Response;
            // The body is GB2312 text sent under an Excel content type, and the download name is
            // URL-encoded as UTF-8 for the header.
            resp.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            resp.ContentType = "application/ms-excel";
            resp.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlEncode(FileName, System.Text.Encoding.UTF8) + ".xls");
            this.EnableViewState = false;

            string colHeaders = "", ls_item = "";
            int i = 0;
            DataRow[] myRow = dt.Select("");
            if (typeid == "1")
            {
                for (i = 0; i < dt.Columns.Count; i++)
                {
                    colHeaders += "语文" + "\t";
                }
                colHeaders += "\n";
                resp.Write(colHeaders);

                foreach (DataRow row in myRow)
                {
                    for (i = 0; i <= dt.Columns.Count - 1; i++)
                    {
                        ls_item += row[i].ToString() + "\t";
                    }
                    ls_item += "\n";
                    resp.Write(ls_item);
                    ls_item = "";
                }

            }
            else if (typeid == "2")
            {
                // Writes the XML of the DataSet that owns dt, so dt must belong to a DataSet.
                resp.Write(dt.DataSet.GetXml());
            }
            resp.End();
        }

        /// <summary>
        /// 目录不存在则创建，文件已存在则删除
        /// </summary>
        /// <param name="fileName"></param>
        private void FileOperatpr(string fileName, string savePath)
        {
            //确定文件的目录是否存在，不存在则创建

            if (!System.IO.Directory.Exists(savePath))
            {
                System.IO.Directory.CreateDirectory(savePath);
            }

            //确定文件是否存在，存在删除

            if (System.IO.File.Exists(savePath + fileName))
            {

                System.IO.File.Delete(savePath + fileName);
            }
        }
        /// <summary>
        /// Null or empty paths, and paths that GetFullPath rejects, return false; otherwise the
        /// resolved path must start with the filetemp folder.
        /// </summary>
        private bool IsInUploadFolder(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;
            string baseDir = Path.GetFullPath(Server.MapPath("~/filetemp/"));
            // The trailing separator makes the test match whole folder names: with base
            // C:\site\filetemp\, the path C:\site\filetemp2\a.xls fails while
            // C:\site\filetemp\a.xls passes.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseDir += Path.DirectorySeparatorChar;
            string fullPath;
            try
            {
                // GetFullPath resolves ".." segments first, so a path that climbs out of filetemp
                // fails the prefix test.
                fullPath = Path.GetFullPath(filePath);
            }
            catch (Exception)
            {
                return false;
            }
            // The comparison ignores case, so a path that differs from the folder only in letter
            // case still passes.
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds a Jet 4.0 connection for the .xls format; the builder quotes values that need it,
        /// so paths with spaces or semicolons stay intact.
        /// </summary>
        private static string ExcelConnectionString(string filePath)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Provider = "Microsoft.Jet.OLEDB.4.0";
            builder.DataSource = filePath;
            builder["Extended Properties"] = "Excel 8.0";
            return builder.ConnectionString;
        }

        /// <summary>
        /// 获取excel表的SheetName
        /// </summary>
        /// <param name="filePath">excel表在服务器上的路径</param>
        /// <returns></returns>
        private static string GetSheetName(string filePath)
        {
            // Reads the whole file into memory and searches it for a fixed byte pattern. If the
            // pattern is found, the name is taken from a fixed offset after the match up to the
            // next zero byte and decoded with the system default code page. Returns "" when the
            // pattern is absent.
            string SheetName = "";
            FileStream fs = File.OpenRead(filePath);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            byte[] FindTarget = { Convert.ToByte(11), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(11), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(0), Convert.ToByte(30), Convert.ToByte(16), Convert.ToByte(0), Convert.ToByte(0) };
            // GetSheetIndex searches from the end, so this is the match nearest the end of the
            // file.
            int SheetIndex = GetSheetIndex(buffer, FindTarget);
            if (SheetIndex > -1)
            {
                SheetIndex += 28;
                ArrayList SheetNameByteList = new ArrayList();
                // Collection stops at the first zero byte, or one byte before the end of the
                // buffer.
                for (int i = SheetIndex; i < (buffer.Length - 1); i++)
                {
                    byte b = buffer[i];
                    if (b == Convert.ToByte(0))
                        break;
                    else
                        SheetNameByteList.Add(b);

                }
                byte[] SheetNamebyte = new byte[SheetNameByteList.Count];
                for (int i = 0; i < SheetNameByteList.Count; i++)
                {
                    SheetNamebyte[i] = Convert.ToByte(SheetNameByteList[i]);
                }
                SheetName = System.Text.Encoding.Default.GetString(SheetNamebyte);
            }
            return SheetName;

        }
        /// <summary>
        /// 获取搜寻目标的下标
        /// </summary>
        /// <param name="FindTarget">找到的数组</param>
        /// <param name="FindItem">目标元素</param>
        /// <returns>目标元素的下标，如果没有找到则返回-1</returns>
        private static int GetSheetIndex(byte[] FindTarget, byte[] FindItem)
        {
            // The first parameter is the data searched and the second is the pattern. The method
            // returns -1 for an empty pattern, or for a buffer that is not longer than the
            // pattern.
            int RetVal = -1;
            int FindItemLength = FindItem.Length;

            if (FindItemLength < 1)
                return -1;
            int TargetLength = FindTarget.Length;
            if ((TargetLength - 1) < FindItemLength)
                return -1;
            // Scanning starts at TargetLength - FindItemLength - 1 and moves toward 0, so the
            // first full match is the one nearest the end; e.g. a buffer of 10 and a pattern of 3
            // start at index 6, covering bytes 6 to 8.
            int i = TargetLength - FindItemLength - 1;
            while (i > -1)
            {
                ArrayList FindIndex = new ArrayList();
                int ii = 0;
                // Every byte of the window is compared with no early exit; a match means all
                // FindItemLength bytes agreed.
                for (int j = 0; j < FindItemLength; j++)
                {
                    if (FindTarget[i + j] == FindItem[j])
                        ii = ii + 1;
                }
                if (ii == FindItemLength)
                {
                    RetVal = i;
                    break;
                }
                i = i - 1;
            }
            return RetVal;

        }
    }
}
