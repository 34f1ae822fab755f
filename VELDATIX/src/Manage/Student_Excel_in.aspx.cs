/*
 * Imports students into existing classes from an uploaded Excel workbook. The upload is saved
 * under a random name in ~/filetemp and read through the Jet OLE DB provider from the sheet Sheet1
 * into a DataSet. The rows are then checked one by one, and a student is added when the class
 * exists and the student number is not already taken. The temporary file is deleted once
 * processing ends, including when reading the workbook fails.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BLL;
using Common;
namespace VELDATIX.Manage
{
	public class Student_Excel_in : Page
	{
		protected HtmlHead Head1;
		protected HtmlForm form1;
		protected FileUpload fileId;
		protected Button Button1;
		protected void Page_Load(object sender, EventArgs e)
		{
			CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
			string T_PowerMes = EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6);
			if (T_PowerMes.IndexOf("a_a") < 0)
			{
				MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
			}
			// The script starts the postback first and then disables the button, so the first
			// click submits and later clicks do nothing.
			Button1.Attributes.Add("onclick", Page.ClientScript.GetPostBackEventReference(Button1, "Click") + ";this.disabled=true; this.value='提交中...';");
		}
		protected void Button1_Click(object sender, EventArgs e)
		{
			if (!fileId.HasFile)
			{
				MessageBox.Show(this.Page, "请选择正确的文件名！", "NoFile");
				return;
			}
			// A fresh GUID for each upload keeps file names unique, so two imports never share a
			// file.
			string fileName = Guid.NewGuid().ToString("N") + ".xls";
			string fileSavePath = Server.MapPath("~/filetemp/");
			FileOperatpr(fileName, fileSavePath);
			fileId.SaveAs(fileSavePath + fileName);
			DataOperator(fileName, fileSavePath);
		}
		/// <summary>
		/// 从Exl中取数据，并存入DATSET
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="savePath"></param>
		private void DataOperator(string fileName, string savePath)
		{
			// Jet with Excel 8.0 reads the .xls format, and the data source is the full path of
			// the saved file.
			string connString = "Provider = Microsoft.Jet.OLEDB.4.0 ; Data Source =  " + savePath + fileName + ";Extended Properties=Excel 8.0";
			System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connString);
			DataSet ds = new DataSet();
			try
			{
				conn.Open();
				// The sheet must be named Sheet1; if it is not, reading fails and the catch below
				// deletes the file and rethrows.
				System.Data.OleDb.OleDbDataAdapter sda = new System.Data.OleDb.OleDbDataAdapter("select * from [Sheet1$]", conn);
				sda.Fill(ds);
			}
			catch
			{
				System.IO.File.Delete(savePath + fileName);
				throw;
			}
			finally
			{
				conn.Close();
			}
			DataSetOperator(ds, savePath + fileName);
		}
		/// <summary>
		/// 检查表格中的值对于数据库是否有该班级或者班主任不存在，直接跳过
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="filePath"></param>
		private void DataSetOperator(DataSet ds, string filePath)
		{
			int TrueCount = 0, FalseCount = 0;
			if (ds.Tables[0].Rows.Count < 1)
			{
				MessageBox.Show(this.Page, "没有数据！", "ClassList.aspx", "Suess2");
				System.IO.File.Delete(filePath);
			}
			else
			{
				try
				{
					for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
					{
						StudentClassBLL bllval = new StudentClassBLL();

						// Column 0 holds the class number and column 2 the student number. An
						// unknown class stops the whole import, and rows already added stay in
						// place; a stop at row 5 after 4 successes reports 4 imported.
						if (bllval.CheckClassNUM(ds.Tables[0].Rows[i][0].ToString()) == 0)
						{
							MessageBox.Show(this.Page, "没有对应的班级，强制退出，成功导入" + TrueCount + "条，失败" + FalseCount + "条。", "ClassList.aspx", "Suess2");
							break;
						}
						else if (bllval.CheckStudentNUM(ds.Tables[0].Rows[i][2].ToString()) > 0)
						{
							FalseCount = FalseCount + 1;
							continue;
						}
						else if (bllval.ADD_Student(ds.Tables[0].Rows[i][0].ToString(), ds.Tables[0].Rows[i][1].ToString(), ds.Tables[0].Rows[i][2].ToString()) == 1)
						{
							TrueCount = TrueCount + 1;
							continue;
						}
						else
						{
							// An add that returns anything other than 1 is skipped and is not
							// counted in either total.
							continue;
						}
					}
				}
				catch (Exception)
				{
					MessageBox.Show(this.Page, "发生异常", "ClassList.aspx", "Suess2");
				}
				finally
				{
					// The summary mentions duplicate student numbers only when at least one row
					// failed for that reason.
					if (FalseCount > 0)
					{
						MessageBox.Show(this.Page, "成功导入" + TrueCount + "条，失败" + FalseCount + "条，因为系统已经存在相同的学号！", "ClassList.aspx", "Suess2");
					}
					else
					{
						MessageBox.Show(this.Page, "成功导入" + TrueCount + "条", "ClassList.aspx", "Suess2");
					}
					System.IO.File.Delete(filePath);
				}
			}

		}

		/// <summary>
		///异物理操作（包括自动新建目录，查看是否有相同文件，有则先删除）
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="savePath"></param>
		private void FileOperatpr(string fileName, string savePath)
		{
			// Creates the temp folder when needed and removes any file with the same name before
			// the save.
			if (System.IO.Directory.Exists(savePath) == false)
				System.IO.Directory.CreateDirectory(savePath);
			if (System.IO.File.Exists(savePath + fileName))
			{
				System.IO.File.Delete(savePath + fileName);
			}
		}
	}
}
