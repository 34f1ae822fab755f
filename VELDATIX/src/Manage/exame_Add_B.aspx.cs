/*
 * Imports an exam's scores from an uploaded .xls sheet in two requests. Button2_Click saves the
 * upload under a GUID name in ~/filetemp/. It then reads Sheet1 through Jet OLE DB, and
 * DataSetOperator shows a confirm dialog that summarises the subjects and per-class head counts,
 * keeping the file path in Session. On confirm, dBox_OnSelect calls AddExame, which rereads that
 * file and writes the exam, its classes, class-subject teacher slots, scores, class students and
 * subject list. Column 0 holds the class, column 1 a student key, column 3 a second student value,
 * and each column from 4 on is a subject named by its header.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.IO;
using Common;
using BLL;
using Model;
using Com.LorveNo.Www.TreeControl;


namespace VELDATIX.Manage
{
    public partial class exame_Add_B : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            // The decrypted permission cookie must contain b_a, or the denial message is shown.
            if (EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6).IndexOf("b_a") < 0)
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
        }
        private void AddExame(string excelfilePath)
        {
            // Jet's Excel 8.0 driver treats the first row as headers, and those captions become
            // the class, student and subject names used below.
            string connectionString = "Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source =  " + excelfilePath + ";Extended Properties=Excel 8.0";
            OleDbConnection connection = new OleDbConnection(connectionString);
            connection.Open();//打开连接

            DataSet ds = new DataSet();
            // Only the sheet named Sheet1 is read; a workbook without it makes Fill throw.
            OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [Sheet1$]", connection);//不用设置主键
            adapter.Fill(ds);
            connection.Close();
            string kssubject_list = "";
            DataTable tab = ds.Tables[0];
            DataRow[] dataRows = tab.Select();
            int k = 0;
            int ColSum = tab.Columns.Count;
            
            //建立科目列表
            for (k = 4; k < ColSum; k++)
            {
                if (k == (ColSum - 1))
                { kssubject_list = kssubject_list + tab.Columns[k].Caption.ToString(); }
                else
                { kssubject_list = kssubject_list + tab.Columns[k].Caption.ToString() + "、"; }
            }


            //班级列表
            DataTable tab2 = ds.Tables[0];
            DataView dataView1 = new DataView(tab2);
            string str01 = tab.Columns[0].Caption.ToString();//班级名称字段
            string kssub_list2 = "";
            string[] strarry2 = new string[] { str01 };
            // ToTable(true, ...) yields the distinct class names; for example, rows for classes A,
            // A, B give two rows, A and B.
            tab2 = dataView1.ToTable(true, strarry2);

            for (int i = 0; i < tab2.Rows.Count; i++)
            {
                // Single quotes are doubled so that a class name containing an apostrophe keeps
                // the filter expression valid.
                DataRow[] dataRows01 = tab.Select(str01 + "='" + tab2.Rows[i][0].ToString().Replace("'", "''") + "'");
                Response.Write(tab2.Rows[i][0].ToString());
                Response.Write( dataRows01.Count().ToString());
                if (i == tab2.Rows.Count - 1) { kssub_list2 = kssub_list2 + tab2.Rows[i][0].ToString() + "(共" + dataRows01.Count().ToString() + "人)"; }
                else { kssub_list2 = kssub_list2 + tab2.Rows[i][0].ToString() + "(共" + dataRows01.Count().ToString() + "人)、"; }


            }           

            //写入数据库

            ExameBLL bll=new ExameBLL ();
            TeacherBLL bll3= new TeacherBLL();
            SubjectBLL bll4 = new SubjectBLL();
            string User_id = GetMes.GetCookies("User_ID");
            string name_teacher = bll3.TeacherGetName(GetMes.GetCookies("User_ID"));

            // The exam is recorded under the logged-in user's ID and teacher name; a non-positive
            // eid skips every write below.
            int eid = bll.ExameAdd(TextBox1.Text, User_id, name_teacher);
            if (eid > 0)
            {
                for (int i = 0; i < tab2.Rows.Count; i++)
                {
                    // The current time, formatted to the second, is joined with the class index,
                    // giving each class in one import a distinct key that links its class,
                    // teacher-slot and student rows.
                    string sbid = DateTime.Now.ToString("yyyyMMddHHmmss") + i.ToString();
                    string class_string01 = tab2.Rows[i][0].ToString();
                    string Teacher_id = "0";
                    string TeacherName = "无";
                    DataRow[] dataRows01 = tab.Select(str01 + "='" + tab2.Rows[i][0].ToString().Replace("'", "''") + "'");
                    // Each class starts with teacher ID "0" and name 无, and its head count is its
                    // number of sheet rows.
                    bll.ExameClassAdd(eid, dataRows01.Count(), sbid, class_string01, Teacher_id, TeacherName);//创建班级记录

                    for (Int32 j = 4; j < ColSum; j++)//学科记录....分数录入
                    {
                        int Subject_id = bll4.SubjectGetID(tab.Columns[j].Caption.ToString());
                        // A header not yet in the subject table is added and looked up again so
                        // that scores are stored under its new ID.
                        if (Subject_id == 0) { bll4.SubjectAdd(tab.Columns[j].Caption.ToString()); Subject_id = bll4.SubjectGetID(tab.Columns[j].Caption.ToString()); }//库中没有此科目则添加
                        string Teacher_id_02 = "0";
                        string TeacherName_02 = "无";
                        // One teacher slot per class and subject, starting unassigned with ID "0".
                        bll.ExameSbClass_teacherAdd ( eid, Subject_id, sbid, Teacher_id_02, TeacherName_02);//班级学科教师记录
                        for (Int32 m = 0; m < dataRows01.Count(); m++)
                        {
                            double fensu;
                            // Example: "87.5" stores 87.5, while an empty or text cell stores -1.
                            if (!double.TryParse(dataRows01[m][j].ToString(), out fensu)) { fensu = -1; }//空白或非数字记为未录入
                            bll.ExameFensuStudentAdd(eid, Subject_id, dataRows01[m][1].ToString(), fensu);//学生分数
                        }
                    }
                    // Class-student rows are written after every subject's scores for that class.
                    for (Int32 m = 0; m < dataRows01.Count(); m++)
                        {
                            bll.ExameClassStudentAdd(eid,sbid,dataRows01[m][1].ToString(), dataRows01[m][3].ToString());//班级学生记录
                        }

                }
                //添加科目记录
                for (Int32 j = 4; j < ColSum; j++)
                {
                    // Written once per exam after all classes, reusing the subject IDs resolved
                    // inside the class loop.
                    int Subject_id = bll4.SubjectGetID(tab.Columns[j].Caption.ToString());
                    string SubjectName = tab.Columns[j].Caption.ToString();
                    bll.ExameSubjectAdd(eid, Subject_id, SubjectName);//科目记录
                    
                }
            }
        }

        protected void Button2_Click(object sender, EventArgs e)
        {

            // A 32-digit hex GUID makes a clash with an earlier upload practically impossible, so
            // FileOperatpr rarely finds anything to delete.
            string fileName = Guid.NewGuid().ToString("N") + ".xls";		//另起文件名，不用客户端给的文件名	
            string savePath = Server.MapPath("~/filetemp/");//保存在项目filetemp目录下

            // Must run before SaveAs, because it creates the folder that SaveAs writes into.
            FileOperatpr(fileName, savePath);//避免重名  把文件保存在磁盘上
            fileId.SaveAs(savePath + fileName);
            DataOperator(fileName, savePath);//把excel的数据保存在数据库上	

        }
        //连接Excel，对数据进行操作
        private void DataOperator(string fileName, string savePath)
        {

            // Same connection and query as AddExame, so the preview and the import read identical
            // data from one file.
            string connectionString = "Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source =  " + savePath + fileName + ";Extended Properties=Excel 8.0";
            OleDbConnection connection = new OleDbConnection(connectionString);
            connection.Open();//打开连接

            DataSet ds = new DataSet();
            OleDbDataAdapter adapter = new OleDbDataAdapter("select * from [Sheet1$]", connection);//不用设置主键
            adapter.Fill(ds);
            connection.Close();
            // The full path is passed on so it can be kept for the confirm step.
            DataSetOperator(ds, savePath + fileName);
        }

        //操作DataSet里的内容，从而操作数据库
        private void DataSetOperator(DataSet ds, string  filePath)
        {
            int flag = 0;
            // A sheet with only a header row has zero rows and gets the no-data alert.
            if (ds.Tables[0].Rows.Count >= 1)
            {
                // The title is required, but this check comes after the upload has already been
                // saved and read.
                if (TextBox1.Text == "") { Response.Write("<script>alert('请输入标题！')</script>"); return; }
                try
                {
                        //检查科目列表
                    string kssubject_list = "";
                    DataTable tab = ds.Tables[0];
                    DataRow[] dataRows = tab.Select();
                    int k = 0;
                    int ColSum = tab.Columns.Count;
                    //建立科目列表
                    for (k = 4; k < ColSum; k++)
                    {
                        if (k == (ColSum - 1))
                        {kssubject_list = kssubject_list + tab.Columns[k].Caption.ToString();}
                        else
                        {kssubject_list = kssubject_list + tab.Columns[k].Caption.ToString() + "、";}
                    }

                    //班级列表
                    DataTable tab2 = ds.Tables[0];
                    DataView dataView1 = new DataView(tab2);
                    string str01 = tab.Columns[0].Caption.ToString();//班级名称字段
                    string kssub_list2 = "";
                    string[] strarry2 = new string[] { str01 };
                    tab2 = dataView1.ToTable(true, strarry2);

                    for (int i = 0; i < tab2.Rows.Count; i++)
                    {
                        DataRow[] dataRows01 = tab.Select(str01 + "='" + tab2.Rows[i][0].ToString().Replace("'", "''") + "'");
                        flag += 1;
                        // Each class adds name(共N人), for example 一班(共45人)、二班(共44人).
                        if (i == tab2.Rows.Count - 1) { kssub_list2 = kssub_list2 + tab2.Rows[i][0].ToString() + "(共" + dataRows01.Count().ToString() + "人)"; }
                        else { kssub_list2 = kssub_list2 + tab2.Rows[i][0].ToString() + "(共" + dataRows01.Count().ToString() + "人)、"; }

                    }
                    // Kept in Session because the import runs in a later request, when the
                    // dialog's confirm posts back.
                    Session["excelfilePath"] = filePath;
                    dBox.Title = "确认导入信息"; 
                    dBox.DialogType = EDialogBoxType.Confirm;
                    // The total row count serves as the grade head count, shown next to the
                    // per-class list.
                    dBox.ShowDialog("学科：" + kssubject_list + "。<br>全级" + ds.Tables[0].Rows.Count + "人：" + kssub_list2 + "。", true);
                }
                catch (Exception exp)
                {Response.Write("发生异常,数据已回滚\n信息\n" + exp.Message);return;}
                finally{}

            }
            else
            { Response.Write("<script>alert('没有数据！')</script>"); return; }

        }

        //避免文件重名，删除相同的文件
        private void FileOperatpr(string fileName, string savePath)
        {
            //判断路径下的文件夹是否存在，，存在则执行删除，不存在则创建文件夹
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            //判断当前保存的文件名和服务器上的文件名是否想通过，相同则执行删除操作
            if (File.Exists(savePath + fileName))
            {
                // Removes any file with the same name so SaveAs writes a fresh file.
                File.Delete(savePath + fileName);
            }




        }
        //弹出提示窗口时间
        protected void dBox_OnSelect(object sender, EventArgs e)
        {
            // A Prompt answer is echoed back in an alert and starts no import.
            if (dBox.DialogType == EDialogBoxType.Prompt)
            {
                dBox.DialogType = EDialogBoxType.Alert;
                dBox.ShowDialog("欢迎您：" + dBox.PromptText, false);
            }
            else
            {
                // Only a Confirm click on a non-Alert dialog starts the import, so cancelling the
                // summary writes nothing.
                if (dBox.ClickType == EClickType.Confirm)
                {
                    if (dBox.DialogType != EDialogBoxType.Alert)
                    {
                        // Convert.ToString turns a missing Session entry into an empty string
                        // instead of null.
                        AddExame(Convert.ToString(Session["excelfilePath"]));
                    }
                }
            }
            
        }

    }
}
