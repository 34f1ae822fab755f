/*
 * Manages the teacher list for users whose decrypted T_PowerMes cookie contains "a_d". LoadData
 * binds a paged Teacher table plus the subject and group list boxes. Row commands and buttons then
 * delete teachers, or give the teachers listed in the hidden HSelectID field a new subject or
 * group, and reload the list afterwards. Button1 imports teachers from an uploaded Excel file: the
 * file is saved under ~/filetemp with a generated name, read through Jet OLE DB in DataOperator,
 * inserted row by row in DataSetOperator and then deleted.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BLL;
using Model;
using Wuqi.Webdiyer;
using System.Data.OleDb;
using System.IO;
using System.Data.SqlClient;

namespace VELDATIX.Manage
{
    public class TeacherInfo : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected FileUpload fileId;
        protected Button Button1;
        protected Repeater RpServiceUser;
        protected AspNetPager AspNetPager1;
        protected Button BtnAllDel;
        protected ListBox ListBox2;
        protected Button Button2;
        protected ListBox ListBox1;
        protected Button cp1;
        protected HiddenField HSelectID;

        private TeacherBLL bll = new TeacherBLL();

        protected void Page_Load(object sender, EventArgs e)
        {
            Common.CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
            string LoginRight = Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6);
            if (LoginRight.IndexOf("a_d") < 0)
            {
                Common.MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
            }
            else
            {
                if (!IsPostBack)
                {
                    LoadData();
                }
            }
        }
        private void LoadData()
        {
            CommonBLL bll_Common = new CommonBLL();
            // The record count and the page query use the same empty filter, so the pager's page
            // range matches the rows shown.
            AspNetPager1.RecordCount = bll_Common.GetDataCount("Teacher", "");
            RpServiceUser.DataSource = bll_Common.GetPageTable(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "", "Teacher", "id", "TeacherGroupID");
            RpServiceUser.DataBind();

            SubjectBLL bll_Subject = new SubjectBLL();
            ListBox1.DataSource = bll_Subject.SubjectGetByID();
            ListBox1.DataTextField = "SubjectName";
            ListBox1.DataValueField = "ID";
            ListBox1.DataBind();
            ListBox2.DataSource = bll.TeacherGroupGetByID();
            ListBox2.DataTextField = "GroupName";
            ListBox2.DataValueField = "ID";
            ListBox2.DataBind();
        }
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            LoadData();
        }
        protected void RpPowerUser_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            if (e.CommandName == "Del")
            {
                if (!string.IsNullOrEmpty(e.CommandArgument.ToString()))
                {
                    // Only a positive return counts as a deletion; the success message also sends
                    // the browser back to TeacherInfo.aspx.
                    if (bll.TeacherDelByID(Convert.ToInt32(e.CommandArgument.ToString())) > 0)
                    {
                        Common.MessageBox.Show(this.Page, "成功删除..", "TeacherInfo.aspx",  "suess");
                    }
                    else
                    {
                        Common.MessageBox.Show(this.Page , "删除失败，请重试或联系技术人员..", "error");
                    }

                }
            }
        
        }
        public string TeacherGroupGetName(int ID)
        {
            TeacherBLL tgbll = new TeacherBLL();
            return tgbll.TeacherGroupGetName(ID);
        }
        public string SubjectGetName(int ID)
        {
            SubjectBLL subjectbll =new SubjectBLL();
            return subjectbll.SubjectGetName(ID);
        }

        protected void BtnAllDel_Click(object sender, EventArgs e)
        {

            // The permission check is repeated at click time, before any deletion.
            string LoginRight = Common.EncryptString.DeMyEnncrypt(Common.GetMes.GetCookies("T_PowerMes"), 6);

            if (LoginRight.IndexOf("a_d") < 0)
            {
                Common.MessageBox.Show(this.Page, "你没有权限...", "Body.aspx", "BACK");
            }
            else
            {

                if (!string.IsNullOrEmpty(HSelectID.Value.Trim()))
                {
                    // HSelectID holds comma-separated teacher IDs, so "3,7,12" deletes three rows.
                    // Each piece goes to Convert.ToInt32, so an empty piece from a trailing comma,
                    // or any non-numeric text, throws after the earlier IDs in the list are
                    // already deleted.
                    string[] ps = (HSelectID.Value.Trim()).Split(',');
                    for (int i = 0; i < ps.Length; i++)
                    {
                        bll.TeacherDelByID(Convert.ToInt32(ps[i]));
                    }
                    LoadData();
                }
            }
        }
        protected void cp1_Click(object sender, EventArgs e)
        {
            // Runs only when teachers are selected and a subject is chosen in ListBox1; each
            // listed ID gets that subject through TeacherSubjectEditByUIDSid.
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()) && ListBox1.SelectedValue != "")
            {
                string[] ps = (HSelectID.Value.Trim()).Split(',');
                for (int i = 0; i < ps.Length; i++)
                {
                    bll.TeacherSubjectEditByUIDSid(Convert.ToInt32(ps[i]), Convert.ToInt32(ListBox1.SelectedValue.ToString()));
                }
                LoadData();
            }
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            // Same pattern as cp1_Click, but assigns the group chosen in ListBox2 through
            // TeacherGroupEditByUIDGid.
            if (!string.IsNullOrEmpty(HSelectID.Value.Trim()) && ListBox2.SelectedValue != "")
            {
                string[] ps = (HSelectID.Value.Trim()).Split(',');
                for (int i = 0; i < ps.Length; i++)
                {
                    bll.TeacherGroupEditByUIDGid(Convert.ToInt32(ps[i]), Convert.ToInt32(ListBox2.SelectedValue.ToString()));
                }
                LoadData();
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!fileId.HasFile)
            {
                Common.MessageBox.Show(this.Page, "请选择正确的文件名！", "NoFile");
                return;
            }

            // A new GUID name keeps uploads from overwriting each other, and the .xls extension
            // matches the Excel 8.0 format the Jet provider is told to read.
            string fileName = Guid.NewGuid().ToString("N") + ".xls";  //由服务器生成保存文件名（Excel 8.0格式）
            string savePath = Server.MapPath("~/filetemp/"); //绝对路径
            // Creates ~/filetemp if needed before SaveAs, which throws when the target directory
            // does not exist.
            FileOperatpr(fileName, savePath);
            fileId.SaveAs(savePath + fileName); //通过FileUpload控件对象fileId保存文件，SaveAs方法需要传入一个绝对路径，这里调用savePath变量
            DataOperator(fileName, savePath);
            LoadData();
        }

        private void DataOperator(string fileName, string savePath)
        {
            //1、声明连接字符串
            string strConn = "Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source =  " + savePath + fileName + ";Extended Properties=Excel 8.0";
            //2、创建一个OLEDB连接，并通过连接字符串打开连接
            OleDbConnection oldConn = new OleDbConnection(strConn);
            //3、创建一个数据集用来存放表名
            DataSet ds = new DataSet();
            try
            {
                oldConn.Open();
                //4、创建一个数据适配器
                OleDbDataAdapter oldda = new OleDbDataAdapter("select * from [Sheet1$]", oldConn);
                oldda.Fill(ds);//5、填充数据
            }
            catch
            {
                File.Delete(savePath + fileName);//读不出时删除上传的文件
                // Rethrowing stops the import after the unreadable file is removed; the finally
                // block still closes the connection.
                throw;
            }
            finally
            {
                //6、关闭连接
                oldConn.Close();
            }
            //7、对获取到的数据集进行处理
            DataSetOperator(ds, savePath + fileName);
        }

        //导入Excel表格，数据的后续处理
        private void DataSetOperator(DataSet ds, string filePath)
        {
            int sucessCnt = 0;//成功进数据库的条数
            int failCnt = 0;//导入失败的条数
            // An empty sheet shows an alert and deletes the file without touching the database.
            if (ds.Tables[0].Rows.Count < 1)
            {
                Response.Write("<script>alert('没有数据！')</script>");//客户端消息框
                File.Delete(filePath);
            }
            else
            {
                try
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        Model.Teacher model = new Model.Teacher();
                        // Columns are read by position: 0 is the login UID, 1 the name, 2 the
                        // plain password (hashed with EncryptMD5), 3 the group ID and 4 the
                        // subject ID. Imported accounts start with UserState 0.
                        model.UID = ds.Tables[0].Rows[i][0].ToString();
                        model.TeacherName = ds.Tables[0].Rows[i][1].ToString();
                        model.PWD = Common.EncryptString.EncryptMD5(ds.Tables[0].Rows[i][2].ToString());
                        model.TeacherGroupID = (Convert.ToInt32(ds.Tables[0].Rows[i][3].ToString()));
                        model.SubjectID = (Convert.ToInt32(ds.Tables[0].Rows[i][4].ToString()));
                        model.UserState = 0;
                        if (model.UID.Trim().Length < 1)
                        {
                            // Data row i is sheet row i + 2 because of the header row, so the
                            // first data row (i = 0) is reported as row 2. This return still runs
                            // the finally block, so the summary message and the file deletion
                            // follow the alert.
                            Response.Write("<script>alert('在第" + (i + 2) + "行数据数据格式出错，中途退出！成功导入" + sucessCnt + "条，失败" + failCnt + "条。')</script>");
                            return;
                        }
                        // An existing UID counts as a failure; a TeacherAdd result other than 1 is
                        // counted in neither total.
                        if (bll.CheckTeacherUID(model.UID) > 0)
                        {
                            failCnt++;
                        }
                        else
                        {
                            if (bll.TeacherAdd(model) == 1)
                            {
                                sucessCnt++;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Any conversion or database error, such as a blank group ID cell, ends the
                    // loop here; rows already inserted stay in the database.
                    Response.Write("<script>alert('发生异常')</script>");
                }
                finally
                {
                    // Always reached, so the summary appears and the temp file is deleted whether
                    // the loop finished, returned early or threw. With 10 rows, 2 existing UIDs
                    // and 8 inserts, it reports 8 imported and 2 failed.
                    if (failCnt > 0)
                    {
                        Common.MessageBox.Show(this.Page, "成功导入" + sucessCnt + "条，失败" + failCnt + "条，因为系统已经存在相同的登录账号！", "TeacherInfo.aspx", "Suess2");
                    }
                    else
                    {
                        Common.MessageBox.Show(this.Page, "成功导入" + sucessCnt + "条", "TeacherInfo.aspx", "Suess2");
                    }

                    File.Delete(filePath);
                }
            }
        }
        /// <summary>
        /// The delete branch matters only if a file with the same name is already present, which a
        /// fresh GUID name makes unlikely.
        /// </summary>
        private void FileOperatpr(string fileName, string savePath)
        {
            //1、判断文件存放路径是否存在，不存在创建路径
            if (!System.IO.Directory.Exists(savePath))
            {
                System.IO.Directory.CreateDirectory(savePath);
            }
            //2、判断上传文件是否重复，如果有，删除原先上传的文件
            if (System.IO.File.Exists(savePath + fileName))
            {
                System.IO.File.Delete(savePath + fileName);
            }
        }
    }
}
