/*
 * Creates an exam from one of two sources: classes and subjects picked in two list boxes, or an
 * uploaded .xls sheet. It then fills in the exam's class, subject-teacher, student and score rows.
 * Both routes end the same way: Session["State"] is set to 1, a background thread writes the rows
 * while raising State toward 100 and setting Session["RunName"], and a modal progress dialog
 * opens. The list route starts ExameAddThread directly from Button1_Click. The sheet route takes
 * two postbacks: Button2_Click saves the file, shows a summary in a confirm dialog and stores the
 * path in a cookie, then dBox_OnSelect checks that path and starts AddExame.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Data.OleDb;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Common;
using BLL;
using Model;

namespace VELDATIX.Manage
{
    public class exame_Add : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox TextBox1;
        protected Button Button1;
        protected ListBox ListBox1;
        protected CheckBox CheckBox1;
        protected ListBox ListBox2;
        protected TextBox TextBox2;
        protected FileUpload fileId;
        protected Button Button2;
        protected Com.LorveNo.Www.TreeControl.BackGround backGround1;
        /// <summary>
        /// Confirm dialog that DataSetOperator fills with the sheet summary and dBox_OnSelect reads
        /// back.
        /// </summary>
        protected Com.LorveNo.Www.TreeControl.DialogBox dBox;

        protected void Page_Load(object sender, EventArgs e)
        {
            ExameBLL bll = new ExameBLL();
            // The exam count is checked before the login check; a count of 30 or more brings up
            // the message.
            if (bll.GetExameCount()>=30)
            {
                MessageBox.Show(this.Page, "对不起，免费版本只能添加30个考试，解除此限制请联系QQ:100000001", "Body.aspx", "BACK");
            }
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            string T_Power = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            // Only a decrypted T_PowerMes containing "b_a" lets the page bind its list boxes.
            if (T_Power.IndexOf("b_a") < 0)
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else
            {
                // Binding only on the first request keeps the user's selections, which postbacks
                // restore from view state.
                if (!IsPostBack)
                {
                        PageDataBind();
                }
            }
            // Button1 posts back through the script event reference before it disables itself. The
            // server therefore still raises its Click event even though a disabled button sends no
            // value. Disabling the button stops a second click from starting another import
            // thread.
            Button1.Attributes.Add("onclick"
                                       , Page.ClientScript.GetPostBackEventReference(Button1, "Click")
                                       + ";this.disabled=true; this.value='提交中...';");
        }

        /// <summary>
        /// Fills ListBox1 with classes (text ClassName, value ClassNUM) and ListBox2 with subjects
        /// (text SubjectName, value ID). Each box is sized to show every item, and each reader is
        /// closed whether or not it had rows.
        /// </summary>
        public void PageDataBind()
        {
            StudentClassBLL bll = new StudentClassBLL();
            SqlDataReader classDr = bll.ClassGetByNUM();
            if (classDr.HasRows)
            {
                ListBox1.DataSource = classDr;
                ListBox1.DataTextField = "ClassName";
                ListBox1.DataValueField = "ClassNUM";
                ListBox1.DataBind();
                ListBox1.Rows = ListBox1.Items.Count;
            }
            classDr.Close();
            SubjectBLL Subjectbll = new SubjectBLL();
            SqlDataReader SubjetDr = Subjectbll.SubjectGetByID();
            if (SubjetDr.HasRows)
            {
                ListBox2.DataSource = SubjetDr;
                ListBox2.DataTextField = "SubjectName";
                ListBox2.DataValueField = "ID";
                ListBox2.DataBind();
                ListBox2.Rows = ListBox2.Items.Count;
            }
            SubjetDr.Close();
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // CheckSuccess stays 1 only when a title, a class and a subject are all given. The
            // checks stop at the first missing one, so at most one alert is written.
            int CheckSuccess = 1;
            if (TextBox1.Text=="")
            {
                Response.Write("<script>alert('请输入标题！')</script>");
                CheckSuccess = 0;
            }
            else if (ListBox1.SelectedIndex == -1)
            {
                Response.Write("<script>alert('请选择班级！')</script>");
                CheckSuccess = 0;
            }
            else if (ListBox2.SelectedIndex == -1)
            {
                Response.Write("<script>alert('请选择学科！')</script>");
                CheckSuccess = 0;
            }
            if (CheckSuccess==1)
            {
                // State 1 marks the work as started before the worker thread writes anything; the
                // worker finishes by setting it to 100.
                Session["Mydir"] = HttpContext.Current.Server.MapPath("../");
                Session["State"] = 1;
                // The worker reads this page's list box selections and Session while it runs, and
                // the request returns at once with the progress dialog script.
                Thread thread = new Thread(new ThreadStart(ExameAddThread));
                thread.Start();
                OpenProgressBar(this.Page);
            }
        }

        /// <summary>
        /// Writes one exam from the list selections. It adds the exam row, then handles each
        /// selected class: a class row, and for each selected subject a subject-teacher row plus a
        /// score row per student, then a class-student row per student. Finally it adds one
        /// exam-subject row per selected subject. If ExameAdd returns 0 or less, no further rows
        /// are written.
        /// </summary>
        private void ExameAddThread()
        {
            ExameBLL bll = new ExameBLL();
            TeacherBLL Teabll = new TeacherBLL();
            StudentClassBLL Classbll = new StudentClassBLL();
            SubjectBLL Subjectbll = new SubjectBLL();

            string Create_UID = Session["User_ID"].ToString();
            string Create_UName = Teabll.TeacherGetName(Session["User_ID"].ToString());
            int exam_id=bll.ExameAdd(TextBox1.Text, Create_UID, Create_UName);
            if (exam_id>0)//成功添加考试
            {
                for (int i = 0; i < ListBox1.Items.Count; i++)
                {
                    // Progress counts every list item, selected or not, and stays below 95 until
                    // the final 100: with 4 items, i = 3 gives 95*3/4 = 71 by integer division.
                    Session["State"] = 95 * i / ListBox1.Items.Count;
                    Session["RunName"] = "";
                    if (ListBox1.Items[i].Selected)
                    {
                        #region  班级 
                        string ClassNUM = ListBox1.Items[i].Value.ToString();
                        string ClassName = ListBox1.Items[i].Text;
                        string TeacherUID = Classbll.ClassTeacherGetUID(ClassNUM);
                        string TeacherName = Teabll.TeacherGetName(TeacherUID);
                        int StudentCount = Classbll.GetStudentCount(ClassNUM);
                        // With CheckBox1 ticked, the head count and both student readers use the
                        // _AID0 variants, so the count on the class row and the student rows come
                        // from the same variant.
                        if(CheckBox1.Checked)
                        {
                            StudentCount = Classbll.GetStudentCount_AID0(ClassNUM);
                        }
                        bll.ExameClassAdd(exam_id, StudentCount, ClassNUM, ClassName, TeacherUID, TeacherName);
                        #endregion

                        #region  任课教师
                        for (int j = 0; j < ListBox2.Items.Count; j++)
                        {
                            if (ListBox2.Items[j].Selected)
                            {
                                int SubjetcID = Convert.ToInt32(ListBox2.Items[j].Value.ToString());
                                // The subject's teacher is looked up per class, so each class gets
                                // its own subject-teacher row.
                                string SubjectTeacherUID = Subjectbll.SubjectGetTeacher(ClassNUM, SubjetcID);
                                string SubjectTeacherName = Teabll.TeacherGetName(SubjectTeacherUID);
                                bll.ExameSbClass_teacherAdd(exam_id, SubjetcID, ClassNUM, SubjectTeacherUID, SubjectTeacherName);

                                #region  学生分数
                                int fensu_i = 0;
                                SqlDataReader StuDr = Classbll.GetClassStudentByClassNUM(ClassNUM);
                                if (CheckBox1.Checked)
                                {
                                    // The first reader is closed before the variable is replaced;
                                    // otherwise it would stay open.
                                    StuDr.Close();
                                    StuDr = Classbll.GetClassStudentByClassNUM_AID0(ClassNUM);
                                }
                                while (StuDr.Read())
                                {
                                    Session["RunName"] = ClassNUM + "学生分数初始化(" + fensu_i + ")...";
                                    // Adds a score row for this student and subject without a
                                    // score; the sheet route uses the overload that also takes
                                    // one.
                                    bll.ExameFensuStudentAdd(exam_id, SubjetcID, StuDr["StudentNUM"].ToString());
                                    fensu_i++;
                                }
                                StuDr.Close();
                                StuDr.Dispose();
                                #endregion
                            }
                        }
                        #endregion

                        #region  学生
                        int StuDrcount = 0;
                        // A new reader is opened because the score readers were read to the end
                        // and closed inside the subject loop.
                        SqlDataReader StuDr1 = Classbll.GetClassStudentByClassNUM(ClassNUM);
                        if (CheckBox1.Checked)
                        {
                            StuDr1.Close();
                            StuDr1 = Classbll.GetClassStudentByClassNUM_AID0(ClassNUM);
                        }
                        while (StuDr1.Read())
                        {
                            Session["RunName"] = ClassNUM + "学生录入(" + StuDrcount + ")...";
                            bll.ExameClassStudentAdd(exam_id, ClassNUM, StuDr1["StudentNUM"].ToString(), StuDr1["StudentName"].ToString());
                            StuDrcount++;
                        }
                        StuDr1.Close();
                        StuDr1.Dispose();
                        #endregion
                    }
                }

                #region 科目加载
                // Exam-subject rows are written once per exam after all classes, not once per
                // class.
                for (int i = 0; i < ListBox2.Items.Count; i++)
                {
                    if (ListBox2.Items[i].Selected)
                    {
                        int SubjetcID = Convert.ToInt32(ListBox2.Items[i].Value.ToString());
                        string SName = ListBox2.Items[i].Text;
                        bll.ExameSubjectAdd(exam_id, SubjetcID, SName);
                    }
                }
                #endregion
            }
            // This is written whether or not ExameAdd succeeded, so 100 is the last value set.
            Session["State"] = 100;//加载完成
        }

        /// <summary>
        /// Registers a script under the key "OpenProgressBar" that opens ../CommonWeb/Progress.aspx
        /// as a 420 by 120 pixel modal dialog. When the dialog returns the string 'true', the
        /// script moves the browser to exame_manage.aspx. The method is static, so both routes call
        /// it with the current page.
        /// </summary>
        public static void OpenProgressBar(Page Page)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language='JavaScript' type='text/javascript'>\n");
            sb.Append("<!--\n");
            sb.Append("var returnValue =window.showModalDialog('../CommonWeb/Progress.aspx','','dialogHeight: 120px; dialogWidth: 420px; edge: Raised; center: Yes; help: No; resizable: No; status: No;scroll:No;unadorned:No;');if(returnValue == 'true'){window.location.href='exame_manage.aspx';}\n");
            sb.Append("// -->\n");
            sb.Append("</script>\n");
            Page.RegisterClientScriptBlock("OpenProgressBar", sb.ToString());
        }

        /// <summary>
        /// Sheet import, run on its own thread after the user confirms. It reads Sheet1$ again from
        /// the path in Session["Mydir"] and groups the rows by the class name in column 0. For each
        /// class it writes the class row, then for each subject column a subject-teacher row and a
        /// score per student, then the class-student rows. Exam-subject rows follow once all
        /// classes are done.
        /// </summary>
        private void AddExame()
        {
            string path = Session["Mydir"].ToString();
            #region 数据库的连接  
            string strCon = ExcelConnectionString(path);
            OleDbConnection myConn = new OleDbConnection(strCon);
            myConn.Open();
            DataSet myDataSet = new DataSet();
            // The whole first sheet is loaded at once, and the connection is closed right after
            // Fill because everything later works on the DataSet.
            OleDbDataAdapter myCommand = new OleDbDataAdapter(" select * from [Sheet1$]", myConn);
            myCommand.Fill(myDataSet);
            myConn.Close(); 
            #endregion

            #region  数据集数据查看，统计信息
            string info="";
            DataTable dbtable = myDataSet.Tables[0];//excel工作表名
            DataRow[] Dr = dbtable.Select(); 
            int i = 0;
            int ColumnCount = dbtable.Columns.Count;
            for (i = 4; i < ColumnCount; i++)
            {
                if (i == ColumnCount - 1)
                {
                    info += dbtable.Columns[i].Caption.ToString();
                }
                else
                {
                    info += dbtable.Columns[i].Caption.ToString() + "、";
                }
            }
            DataTable myTable = myDataSet.Tables[0];
            DataView myDataView = new DataView(myTable);
            string 班级了 = dbtable.Columns[0].Caption.ToString();
            string 班级人数 = "";
            string[] list = { 班级了 };
            // ToTable with distinct set to true keeps one row per class name in column 0: sheet
            // rows for classes A, A, B give two rows, A and B. From here on, myTable holds class
            // names, not students.
            myTable = myDataView.ToTable(true, list);
            for (int i1 = 0; i1 < myTable.Rows.Count; i1++)
            {
                DataRow[] Dr1 = dbtable.Select(班级了 + "='" + myTable.Rows[i1][0].ToString().Replace("'", "''") + "'");
                if (i1 == myTable.Rows.Count - 1)
                    班级人数 += myTable.Rows[i1][0].ToString() + "(共" + Dr1.Count().ToString() + "人)";
                else
                    班级人数 += myTable.Rows[i1][0].ToString() + "(共" + Dr1.Count().ToString() + "人)、";
            }
            #endregion

            #region exceltodb
            ExameBLL bll = new ExameBLL();
            TeacherBLL Teabll = new TeacherBLL();
            StudentClassBLL Classbll = new StudentClassBLL();
            SubjectBLL Subjectbll = new SubjectBLL();
            string Create_UID = Session["User_ID"].ToString();
            string Create_UName = Teabll.TeacherGetName(Create_UID);
            int exam_id = bll.ExameAdd(TextBox2.Text, Create_UID, Create_UName);
            if (exam_id > 0)//成功添加考试
            {
                for (i = 0; i < myTable.Rows.Count; i++)
                {
                    // Progress is spread over the classes: with 3 classes, the second one (i = 1)
                    // sets 95*1/3 = 31.
                    Session["State"] = 95 * i / myTable.Rows.Count;
                    Session["RunName"] = "";
                    #region  班级 
                    string ClassName = myTable.Rows[i][0].ToString();
                    // A class name with no match comes back as "无". The class then gets a number
                    // made from the current time as yyyyMMddHHmmss with the loop index appended,
                    // so index 2 adds a trailing "2" and classes numbered in the same second still
                    // differ.
                    string ClassNUM = Classbll.ClassGetNUM(ClassName);
                    if (ClassNUM == "无")
                    {
                        ClassNUM = DateTime.Now.ToString("yyyyMMddHHmmss") + i.ToString();
                    }
                    string TeacherUID = Classbll.ClassTeacherGetUID(ClassNUM);
                    string TeacherName = Teabll.TeacherGetName(TeacherUID);
                    // These are this class's rows, selected with single quotes in the name
                    // doubled; their count becomes the class head count.
                    DataRow[] Dr2 = dbtable.Select(班级了 + "='" + myTable.Rows[i][0].ToString().Replace("'", "''") + "'");
                    bll.ExameClassAdd(exam_id, Dr2.Count(), ClassNUM, ClassName, TeacherUID, TeacherName);
                    #endregion

                    #region  任课教师，学生分数
                    // Column 0 holds the class name, column 1 the student number and column 3 the
                    // student name; every column from index 4 on is a subject whose caption is its
                    // name.
                    for (int k = 4; k < ColumnCount; k++)
                    {
                        string SubjetcName=dbtable.Columns[k].Caption.ToString();
                        int SubjetcID = Subjectbll.SubjectGetID(SubjetcName);
                        if (SubjetcID == 0)//库中没有此科目则添加
                        {
                            Subjectbll.SubjectAdd(SubjetcName);
                            // The ID is read again after SubjectAdd to get the ID the new subject
                            // received.
                            SubjetcID = Subjectbll.SubjectGetID(SubjetcName);
                        }
                        string SubjectTeacherUID = Subjectbll.SubjectGetTeacher(ClassNUM, SubjetcID);
                        string SubjectTeacherName = Teabll.TeacherGetName(SubjectTeacherUID);
                        bll.ExameSbClass_teacherAdd(exam_id, SubjetcID, ClassNUM, SubjectTeacherUID, SubjectTeacherName);
                        for (int j = 0; j < Dr2.Count(); j++)
                        {
                            #region  学生分数
                            Session["RunName"] = ClassNUM + "学生分数导入(" + j + "/" + Dr2.Count() + ")...";
                            // The student number in column 1 is the key of each score row.
                            string StudentNUM = Dr2[j][1].ToString();
                            double stufen;
                            if (!double.TryParse(Dr2[j][k].ToString(), out stufen)) { stufen = -1; }//空白或非数字记为未录入
                            bll.ExameFensuStudentAdd(exam_id,SubjetcID,StudentNUM,stufen);
                            #endregion
                        } 
                    }
                    #endregion

                    #region  学生
                    for (int j = 0; j < Dr2.Count(); j++)
                    {
                        Session["RunName"] = ClassNUM + "学生导入(" + j + "/" + Dr2.Count() + ")...";
                        bll.ExameClassStudentAdd(exam_id, ClassNUM, Dr2[j][1].ToString(), Dr2[j][3].ToString()); 
                    }
                    #endregion
                }

                #region 科目加载
                for (int k = 4; k < ColumnCount; k++)
                {
                    string SName = dbtable.Columns[k].Caption.ToString();
                    int SubjetcID = Subjectbll.SubjectGetID(SName);
                    if (SubjetcID == 0)
                    {
                        // If the lookup still gives 0, an ID is made by appending the column index
                        // to the exam ID as text: exam 12 with column 5 gives "125", so 125. A
                        // result too long for Int32 makes Convert.ToInt32 throw.
                        SubjetcID = Convert.ToInt32(exam_id.ToString() + k.ToString());
                    }
                    bll.ExameSubjectAdd(exam_id, SubjetcID, SName);
                }
                #endregion
            }
            #endregion

            // As in ExameAddThread, 100 is written even when ExameAdd returned 0 or less.
            Session["State"] = 100;//加载完成
        }

        /// <summary>
        /// First step of the sheet route: checks the file and the title, saves the upload to
        /// ~/filetemp/ in place of any file with the same name, then reads it to build the confirm
        /// dialog.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (!(fileId.PostedFile == null))
            {
                // Only the .xls extension passes, compared in lower case, so "Scores.XLS" is
                // accepted and ".xlsx" is not; this matches the Excel 8.0 setting in
                // ExcelConnectionString.
                if (Path.GetExtension(fileId.PostedFile.FileName).ToLower() != ".xls")
                {
                    Response.Write("<script>alert('请选择正确的文件名！')</script>");
                    return;
                }
                else
                {
                    if (TextBox2.Text == "")
                    {
                        Response.Write("<script>alert('请输入标题！')</script>");
                        return;
                    }
                    //得到上传文件的文件名
                    string fileName = Path.GetFileName(fileId.FileName);
                    //获得上传文件的保存路径  
                    string savePath = Server.MapPath("~/filetemp/");
                    // Makes sure the folder exists and deletes an older file with the same name
                    // before SaveAs writes the new one.
                    FileOperatpr(fileName, savePath);
                    //将文件保存到指定位置path=savePath+fileName 
                    fileId.SaveAs(savePath + fileName);
                    DataOperator(fileName, savePath);
                }
            }
            else
            {
                Response.Write("<script>alert('请选择正确的文件名！')</script>");
            }
        }

        /// <summary>
        /// Loads Sheet1$ of the saved workbook into a DataSet and passes it on with the full file
        /// path, which DataSetOperator keeps for the confirm step.
        /// </summary>
        private void DataOperator(string fileName, string savePath)
        {
            #region  读excel
            string strCon = ExcelConnectionString(savePath + fileName);
            OleDbConnection myConn = new OleDbConnection(strCon);
            myConn.Open();
            DataSet myDataSet = new DataSet();
            OleDbDataAdapter oda = new OleDbDataAdapter(" select * from [Sheet1$]", myConn);

            oda.Fill(myDataSet);
            myConn.Close();               
            #endregion       

            DataSetOperator(myDataSet, savePath + fileName);
        }

        /// <summary>
        /// Builds the confirm text from the sheet without writing any exam rows. The subject list
        /// comes from the captions of columns 4 onward, and each distinct class in column 0 is
        /// listed with its row count. The file path is then saved in the "excelfilePath" cookie for
        /// dBox_OnSelect. An empty sheet or an empty title ends with an alert instead.
        /// </summary>
        private void DataSetOperator(DataSet ds, string filePath)
        {
            int DataRowCount = 0;
            if (ds.Tables[0].Rows.Count >= 1)
            {
                    if (TextBox2.Text == "")
                    {
                        Response.Write("<script>alert('请输入标题！')</script>");
                    }
                    else
                    {
                        try
                        {
                            #region  数据集数据查看，统计信息
                            string info = "";
                            DataTable dbtable = ds.Tables[0];//excel工作表名
                            DataRow[] Dr = dbtable.Select();
                            int i = 0;
                            int ColumnCount = dbtable.Columns.Count;
                            // Captions are joined with "、" with none after the last, so subject
                            // columns Math, Physics, Art give "Math、Physics、Art".
                            for (i = 4; i < ColumnCount; i++)
                            {
                                if (i == ColumnCount - 1)
                                {
                                    info += dbtable.Columns[i].Caption.ToString();
                                }
                                else
                                {
                                    info += dbtable.Columns[i].Caption.ToString() + "、";
                                }
                            }
                            DataTable myTable = ds.Tables[0];
                            DataView myDataView = new DataView(myTable);
                            string 班级了 = dbtable.Columns[0].Caption.ToString();
                            string 班级人数 = "";
                            string[] list = { 班级了 };
                            // One row per distinct class name, as in AddExame.
                            myTable = myDataView.ToTable(true, list);
                            for (int i1 = 0; i1 < myTable.Rows.Count; i1++)
                            {
                                DataRow[] Dr1 = dbtable.Select(班级了 + "='" + myTable.Rows[i1][0].ToString().Replace("'", "''") + "'");
                                DataRowCount++;
                                // Each class appears as its name followed by "(共N人)", separated by
                                // "、": rows for A, A, B give "A(共2人)、B(共1人)".
                                if (i1 == myTable.Rows.Count - 1)
                                    班级人数 += myTable.Rows[i1][0].ToString() + "(共" + Dr1.Count().ToString() + "人)";
                                else
                                    班级人数 += myTable.Rows[i1][0].ToString() + "(共" + Dr1.Count().ToString() + "人)、";
                            }
                            #endregion

                            // The path reaches the confirm postback through this cookie, and
                            // dBox_OnSelect checks that it lies in ~/filetemp/ before using it.
                            SetMes.CreatCookies("excelfilePath", 10, filePath, "");
                            dBox.Title = "确认导入信息";
                            dBox.DialogType = Com.LorveNo.Www.TreeControl.EDialogBoxType.Confirm;
                            // The total shown is the number of data rows in the sheet, which
                            // equals the sum of the per-class counts.
                            dBox.ShowDialog("学科：" + info + "。<br>全级"+ds.Tables[0].Rows.Count+"人："+班级人数+"。", true);
                        }
                        catch (Exception Err)
                        {
                            Response.Write("发生异常,数据已回滚\n" +
                            "信息\n" + Err.Message);
                        }
                    }
            }
            else
            {
                Response.Write("<script>alert('没有数据！')</script>");
            }
        }

        /// <summary>
        /// Builds the connection string for reading a .xls workbook through the Jet OLE DB provider
        /// with "Excel 8.0" extended properties; the builder handles quoting of the path.
        /// </summary>
        private static string ExcelConnectionString(string dataSource)
        {
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Provider = "Microsoft.Jet.OLEDB.4.0";
            builder.DataSource = dataSource;
            builder["Extended Properties"] = "Excel 8.0";
            return builder.ConnectionString;
        }

        /// <summary>
        /// Returns the full path only when it resolves inside ~/filetemp/, and null otherwise. Null
        /// or empty input, or a path that GetFullPath rejects, also gives null. GetFullPath
        /// resolves ".." segments first, so a path like filetemp\..\web.config ends up outside the
        /// folder and is refused.
        /// </summary>
        private string ExcelPathInTemp(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }
            string baseDir = Path.GetFullPath(Server.MapPath("~/filetemp/"));
            // The trailing separator makes the prefix test exact; without it, a sibling folder
            // such as "filetemp2" would also start with the base path.
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            string fullPath;
            try
            {
                fullPath = Path.GetFullPath(filePath);
            }
            catch (Exception)
            {
                return null;
            }
            // Case is ignored because the server's file paths compare without regard to case.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return fullPath;
        }

        private void FileOperatpr(string fileName, string savePath)
        {
            if (!Directory.Exists(savePath))//首先判断是否有此文件夹，若没有则创建该文件夹
            {
                Directory.CreateDirectory(savePath);
            }
            if (File.Exists(savePath + fileName))//如果此路径下存在此文件
            {
                File.Delete(savePath + fileName);//删除该文件
            }
        }


        /// <summary>
        /// Second step of the sheet route: the import runs only when a non-Alert dialog was
        /// answered with Confirm. The cookie path comes back from the browser, so it is checked
        /// again against ~/filetemp/. If it passes, it becomes Session["Mydir"] for AddExame.
        /// </summary>
        protected void dBox_OnSelect(object sender, EventArgs e)
        {
            if (dBox.DialogType != Com.LorveNo.Www.TreeControl.EDialogBoxType.Alert)
            {
                if (dBox.ClickType == Com.LorveNo.Www.TreeControl.EClickType.Confirm)
                {
                    if (dBox.DialogType != Com.LorveNo.Www.TreeControl.EDialogBoxType.Alert)
                    {
                        string excelPath = ExcelPathInTemp(GetMes.GetCookies("excelfilePath"));
                        if (excelPath == null)
                        {
                            Response.Write("<script>alert('请选择正确的文件名！')</script>");
                            return;
                        }
                        // Unlike the list route, Mydir here holds the workbook path itself, which
                        // AddExame opens.
                        Session["Mydir"] = excelPath;
                        Session["State"] = 1;
                        Thread thread = new Thread(new ThreadStart(AddExame));
                        thread.Start();
                        OpenProgressBar(this.Page);
                    }
                }
            }
        }

    }
}
