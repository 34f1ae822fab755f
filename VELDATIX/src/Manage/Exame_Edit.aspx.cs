/*
 * Edits one exam, named by the "id" query value, through three repeaters that list its subjects
 * with editable full marks, its classes and its examinees. Handlers change full marks, delete one
 * examinee or a whole class, shuffle exam numbers, import exam numbers from an uploaded .xls sheet
 * and export student lists as .xls files. Access needs the User_ID login state and "b_e" in the
 * decrypted permission cookie. Each command handler ends by calling LoadData to rebind all three
 * repeaters. The exam id is also carried in the Exameidtemp label, which the import and export
 * paths read after postbacks.
 */
using BLL;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

namespace VELDATIX.Manage
{
    public partial class Exame_Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Shared by every handler and by the public helper methods below.
        /// </summary>
        ExameBLL bll = new ExameBLL();
        /// <summary>
        /// A new page instance is built per request, so this is 0 until LoadData has run with an id
        /// in the query string.
        /// </summary>
        public int htm_exame_id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");

            string T_power = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
            if (T_power.IndexOf("b_e") < 0)
            {
                MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
                    LoadData();
                }
            }
            // The postback reference is emitted before the button disables itself, so the click
            // still posts back while a second click during the request is blocked.
            Button1.Attributes.Add("onclick", ClientScript.GetPostBackEventReference(Button1, "Click") + ";this.disabled=true; this.value='提交中...';");
        }
        private void LoadData()
        {
            // Without an id nothing is bound, and Exameidtemp keeps whatever text it already had.
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "id")))
            {
                int exam_id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "id"));
                htm_exame_id = exam_id;
                Exameidtemp.Text = exam_id.ToString();
                RpPowerUser.DataSource = bll.ExameSubjectByEID(exam_id);
                RpPowerUser.DataBind();
                Repeater1.DataSource = bll.ExameClassByEID(exam_id);
                Repeater1.DataBind();

                // Here ClassNUM is passed as "", while Repeater1_ItemCommand passes a specific
                // class number to the same call.
                Repeater2.DataSource = bll.ExameClassStudentByEID(exam_id,"");
                Repeater2.DataBind();
            }
        }
        /// <summary>
        /// CommandArgument is the subject row id, and the loop finds the repeater item whose
        /// TextBox1Save button carries the same id so that row's TextBox1 is read.
        /// </summary>
        protected void RpPowerUser_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Save")
            {
                int _ID = Convert.ToInt32(e.CommandArgument);

                for (int i = 0; i < RpPowerUser.Items.Count; i++)
                {
                    if (_ID == Convert.ToInt32(((ImageButton)RpPowerUser.Items[i].FindControl("TextBox1Save")).CommandArgument))
                    {
                        int Fen100;
                        // A non-integer entry alerts and breaks out of the loop without saving.
                        if (!int.TryParse(((TextBox)RpPowerUser.Items[i].FindControl("TextBox1")).Text, out Fen100))
                        { Response.Write("<script>alert('满分输入不正确！')</script>"); break; }

                        bll.ExameSubjectFen100Edit(_ID, Fen100);
                        Response.Write("<script>alert('修改成功')</script>");
                    }
                }
                // Rebinding reloads every row from the BLL, so edits typed into other rows and not
                // saved are replaced.
                LoadData();
            }
        }
        protected void Repeater2_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Del")
            {
                // The argument has the form "id,exam_id,ClassNUM"; for example, "15,3,A1" deletes
                // examinee 15 of exam 3 in class "A1".
                string[] s = e.CommandArgument.ToString().Split(',');
                int id = Convert.ToInt32(s[0]);
                int exam_id = Convert.ToInt32(s[1]);
                string ClassNUM = s[2];
                bll.ExameStudentDelByID(id);//删除考生
                // After the delete, the class's examinee count is recounted and written back, and
                // the alert shows the new count in front of the message.
                int mes = bll.GetExameStudentCount(exam_id, ClassNUM);
                bll.SetExameStudentCount(exam_id, ClassNUM, mes);
                Response.Write("<script>alert('" + mes + "删除成功')</script>");
            }
            // Runs for any command name, not only "Del".
            LoadData();
        }
        protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Del")
            {
                // The argument has the form "exame_id,ClassNUM".
                string[] s = e.CommandArgument.ToString().Split(',');
                int exame_id = Convert.ToInt32(s[0]);
                string ClassNUM = s[1];//班级ID

                // For each examinee of this exam and class, scores are removed before the examinee
                // record; the class count and class entry are removed only after the reader is
                // exhausted.
                SqlDataReader dr = bll.ExameClassStudentByEID(exame_id,ClassNUM);//该试卷，该班级的考试学生信息
                while (dr.Read())
                {
                    bll.ExameFensuStudentDelbyStudentNUM(exame_id, dr["StudentNUM"].ToString());//删除分数
                    bll.ExameStudentDelByEIDSTNUM(exame_id, dr["StudentNUM"].ToString());//删除考生
                }
                dr.Close();

                bll.ExameCountDelbyexam_id(exame_id, ClassNUM);
                bll.ExameClassDelbyexam_id(exame_id, ClassNUM);//删除考试班级

                Response.Write("<script>alert('整个班级删除成功')</script>");
            }
            LoadData();
        }
        /// <summary>
        /// Formats the count with the suffix "人", so 42 becomes "42人"; this local bll hides the
        /// ExameBLL field.
        /// </summary>
        public string StudentCount(string ClassNUM)
        {
            StudentClassBLL bll = new StudentClassBLL();
            string s = bll.GetStudentCount(ClassNUM).ToString() + "人";
            return s;
        }
        public string getExameName(int exame_id)
        {
            return bll.ExameGetName(exame_id);
        }
        public string GetClassNameByEIDClassNUM(int exam_id,string ClassNUM)
        {           
            return bll.GetClassNameByEIDClassNUM(exam_id, ClassNUM);          
        }
        /// <summary>
        /// Assigns exam numbers in random order. The single-argument SetExameStudentExameNUM runs
        /// first, then every examinee row gets one entry of the array.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(GetMes.GetRequestQuery(Request, "id")))
            {
                int exam_id = Convert.ToInt32(GetMes.GetRequestQuery(Request, "id"));
                bll.SetExameStudentExameNUM(exam_id);
                CommonBLL commonbll = new CommonBLL();

                int j = bll.GetExameStudentCount(exam_id);
                int[] map = new int[j];
                // map is indexed in reader order, so it must hold at least as many entries as the
                // reader returns rows. If it returned {2,3,1}, the first row read would get 2, the
                // second 3 and the third 1.
                map = commonbll.GetRandomUnrepeatArray(1, j, j);
                                
                SqlDataReader dr = bll.ExameClassStudentByEID(exam_id,"");
                int i=0;
                while (dr.Read())
                {
                    // The "id" column must hold an int for this cast to succeed.
                    bll.SetExameStudentExameNUM((int)dr["id"], map[i]);
                    i++;
                }
                dr.Close();
            }
            LoadData();
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            // The "N" format gives 32 hex digits with no dashes, so each upload gets its own file
            // name.
            string fileName = Guid.NewGuid().ToString("N") + ".xls";//服务器端生成文件名称（Excel 8.0 格式）
            string savePath = Server.MapPath("~/filetemp/");//获取上传到服务器文件夹的路径
            // The folder must exist before SaveAs writes into it, so FileOperatpr runs first.
            FileOperatpr(fileName, savePath);
            fileId.SaveAs(savePath + fileName);
            DataOperator(fileName, savePath);
        }
        /// <summary>
        /// Excel数据处理
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="savePath"></param>
        private void DataOperator(string fileName,string savePath)
        {
            // Jet 4.0 with Excel 8.0 reads .xls files. By default it treats row 1 as column names,
            // so the header row is not imported and only Sheet1 is read.
            string connString = "Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source =  " + savePath + fileName + ";Extended Properties=Excel 8.0";
            OleDbConnection conn = new OleDbConnection(connString);
            DataSet ds = new System.Data.DataSet();
            try
            {
                conn.Open();
                OleDbDataAdapter cmd = new OleDbDataAdapter("select * from [Sheet1$]", conn);
                cmd.Fill(ds);
            }
            finally
            {
                conn.Close();
                // The upload is deleted whether or not the read succeeded. File.Delete does not
                // throw for a missing file, so the later delete in DataSetOperator finds nothing
                // to remove.
                System.IO.File.Delete(savePath + fileName);//读完即删除上传的文件
            }
            DataSetOperator(ds, savePath + fileName);
        }
        /// <summary>
        /// 数据库操作
        /// </summary>
        /// <param name="ds"></param>
        /// <param name="filePath"></param>
        private void DataSetOperator(DataSet ds,string filePath)
        {
            int count = 0;
            if (ds.Tables[0].Rows.Count < 1)
            {
                Response.Write("<script>alert('没有数据！')</script>");
            }
            else
            {
                try
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        // Column 0 is the student number and column 1 the exam number, applied to
                        // the exam id in Exameidtemp. For example, a row "S01", "17" counts only
                        // if the BLL returns 1 for it.
                        if (bll.SetExameStudentExameNUMbySTNUM(Convert.ToInt32(Exameidtemp.Text), ds.Tables[0].Rows[i][0].ToString(), Convert.ToInt32(ds.Tables[0].Rows[i][1].ToString())) == 1)
                        {
                            count++;
                        }
                    }
                    
                }
                catch (System.Exception se)
                {
                    // A non-numeric exam number or a BLL exception stops the loop here, and rows
                    // already applied remain.
                    Response.Write("发生异常,数据已回滚\n" + "信息\n" + se.Message);
                }
                finally
                {
                    // Runs even after an exception, so the alert reports the rows applied before
                    // the failure.
                    Response.Write("<script>alert('成功导入" + count + "条信息！')</script>");
                    System.IO.File.Delete(filePath);
                }
                // Rebinds only when the sheet had rows.
                LoadData();
            }
        }
        /// <summary>
        /// 文件操作
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="savePath"></param>
        private void FileOperatpr(string fileName,string savePath)
        {
            //判断上传文件夹是否存在，如果不存在则创建该文件夹
            if (System.IO.Directory.Exists(savePath) == false)
            {
                // The GUID names make a clash unlikely; the delete below leaves the name free for
                // SaveAs.
                System.IO.Directory.CreateDirectory(savePath);
            }

            //如果文件夹中存在名称相同的文件，则删除该文件
            if (System.IO.File.Exists(savePath + fileName) == true)
            {
                System.IO.File.Delete(savePath + fileName);
            } 
        }
        /// <summary>
        /// Exports student number, exam number and name for every examinee of the exam. The blank
        /// template is copied with overwrite on, so each export of the same exam reuses one file
        /// name.
        /// </summary>
        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            //1、创建一个Execl文件
            System.IO.File.Copy(Server.MapPath("../FileModel/ExcelBlank.xls"), Server.MapPath("../filetemp/学生考号导入模板" + Exameidtemp.Text + ".xls"), true);
            //2、打开Execl文件
            object Nothing = System.Reflection.Missing.Value;
            Microsoft.Office.Interop.Excel.Application Excel = new Microsoft.Office.Interop.Excel.Application();
            Excel.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook wb = Excel.Workbooks.Open(Server.MapPath("../filetemp/学生考号导入模板" + Exameidtemp.Text + ".xls"),
                Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing,
                Nothing, Nothing);
            SqlDataReader DR = null;
            bool ok = true;//出错时不下载，显示错误信息
            try
            {
                //3、操作数据
                object objWorkSheet = "Sheet1";
                Microsoft.Office.Interop.Excel.Worksheet WorkSheetData = (Microsoft.Office.Interop.Excel.Worksheet)wb.Worksheets[objWorkSheet];
                // Convert.ToChar(65) is 'A', so this addresses cell "A1". Data rows start at row
                // 2, giving "A2", "B2" and "C2" when i is 0.
                WorkSheetData.get_Range(Convert.ToChar(65) + 1.ToString(), Nothing).Value2 = "学号";
                WorkSheetData.get_Range(Convert.ToChar(66) + 1.ToString(), Nothing).Value2 = "考号";
                WorkSheetData.get_Range(Convert.ToChar(67) + 1.ToString(), Nothing).Value2 = "姓名";

                DR = bll.ExameClassStudentByEID(Convert.ToInt32(Exameidtemp.Text),"");
                int i = 0;
                while (DR.Read())
                {
                    string StudentNUM= DR["StudentNUM"].ToString();
                    WorkSheetData.get_Range(Convert.ToChar(65) + (2 + i).ToString(), Nothing).Value2 = StudentNUM;
                    // An examinee with a null ExameNUM makes this cast throw, which sends control
                    // to the catch block.
                    WorkSheetData.get_Range(Convert.ToChar(66) + (2 + i).ToString(), Nothing).Value2 = ((int)DR["ExameNUM"]).ToString();
                    WorkSheetData.get_Range(Convert.ToChar(67) + (2 + i).ToString(), Nothing).Value2 = DR["StudentName"].ToString();
                    i++;
                }
                DR.Close();
            }
            catch (Exception se)
            {
                if (DR != null) DR.Close();
                ok = false;
                // On failure the workbook is saved and closed and Excel quits here. ok is false,
                // so the finally block skips a second close and the redirect.
                wb.Save();
                wb.Close(Nothing, Nothing, Nothing);
                Excel.Quit();
                Response.Write("发生异常,数据已回滚\n" + "信息\n" + se.Message);
            }
            finally
            {
                //4、关闭Execl（出错时已在catch中关闭）
                if (ok)
                {
                    wb.Save();
                    wb.Close(Nothing, Nothing, Nothing);
                    Excel.Quit();
                }
                try
                {
                    // Releasing both COM references lets the Excel process end once this request
                    // is done.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wb);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Excel);
                }
                catch (ArgumentException)
                {
                    // Mono releases only its own COM proxies: the workbook objects are then left to the GC
                }
                //5、下载Execl
                if (ok)
                    Response.Redirect("../filetemp/学生考号导入模板" + Exameidtemp.Text + ".xls");
            }
            // Response.Redirect(url) ends the response, so this line is reached only when ok is
            // false.
            this.EnableViewState = false;
        }
        /// <summary>
        /// Same flow as LinkButton1_Click, with a fourth column for the class name and a different
        /// file prefix, so both exports of one exam can exist side by side.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            //1、创建一个Execl文件
            System.IO.File.Copy(Server.MapPath("../FileModel/ExcelBlank.xls"), Server.MapPath("../filetemp/考生信息" + Exameidtemp.Text + ".xls"), true);
            //2、打开Execl文件
            object Nothing = System.Reflection.Missing.Value;
            Microsoft.Office.Interop.Excel.Application Excel = new Microsoft.Office.Interop.Excel.Application();
            Excel.Visible = false;
            Microsoft.Office.Interop.Excel.Workbook wb = Excel.Workbooks.Open(Server.MapPath("../filetemp/考生信息" + Exameidtemp.Text + ".xls"),
                Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing,
                Nothing, Nothing);
            SqlDataReader DR = null;
            bool ok = true;//出错时不下载，显示错误信息
            try
            {
                //3、操作数据
                object objWorkSheet = "Sheet1";
                Microsoft.Office.Interop.Excel.Worksheet WorkSheetData = (Microsoft.Office.Interop.Excel.Worksheet)wb.Worksheets[objWorkSheet];
                WorkSheetData.get_Range(Convert.ToChar(65) + 1.ToString(), Nothing).Value2 = "学号";
                WorkSheetData.get_Range(Convert.ToChar(66) + 1.ToString(), Nothing).Value2 = "考号";
                WorkSheetData.get_Range(Convert.ToChar(67) + 1.ToString(), Nothing).Value2 = "姓名";
                WorkSheetData.get_Range(Convert.ToChar(68) + 1.ToString(), Nothing).Value2 = "所在班级";
                DR = bll.ExameClassStudentByEID(Convert.ToInt32(Exameidtemp.Text), "");
                int i = 0;
                while (DR.Read())
                {
                    string StudentNUM = DR["StudentNUM"].ToString();
                    WorkSheetData.get_Range(Convert.ToChar(65) + (2 + i).ToString(), Nothing).Value2 = StudentNUM;
                    WorkSheetData.get_Range(Convert.ToChar(66) + (2 + i).ToString(), Nothing).Value2 = ((int)DR["ExameNUM"]).ToString();
                    WorkSheetData.get_Range(Convert.ToChar(67) + (2 + i).ToString(), Nothing).Value2 = DR["StudentName"].ToString();
                    // One BLL lookup per examinee fills column D.
                    WorkSheetData.get_Range(Convert.ToChar(68) + (2 + i).ToString(), Nothing).Value2 = GetClassNameByEIDClassNUM(Convert.ToInt32(Exameidtemp.Text),DR["ClassNUM"].ToString());
                    i++;
                }
                DR.Close();
            }
            catch (Exception se)
            {
                if (DR != null) DR.Close();
                ok = false;
                wb.Save();
                wb.Close(Nothing, Nothing, Nothing);
                Excel.Quit();
                Response.Write("发生异常,数据已回滚\n" + "信息\n" + se.Message);
            }
            finally
            {
                //4、关闭Execl（出错时已在catch中关闭）
                if (ok)
                {
                    wb.Save();
                    wb.Close(Nothing, Nothing, Nothing);
                    Excel.Quit();
                }
                try
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(wb);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Excel);
                }
                catch (ArgumentException)
                {
                    // Mono releases only its own COM proxies: the workbook objects are then left to the GC
                }
                //5、下载Execl
                if (ok)
                    Response.Redirect("../filetemp/考生信息" + Exameidtemp.Text + ".xls");
            }
            this.EnableViewState = false;
        }
    }
}
