/*
 * Lists the AdminLogs table one page at a time and deletes rows, either one row from a repeater
 * command or many at once from the ids held in a hidden field. Page_Load checks the login state
 * and the decrypted permission cookie, then binds data on the first load only. Every later action
 * rebinds through LoadData, so the pager count and the visible rows stay in step with the table.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BLL;
using Common;
using Wuqi.Webdiyer;

namespace VELDATIX.Manage
{
	public class AdminLogs : Page
	{
		protected HtmlForm form1;
		protected Repeater RpServiceUser;
		protected AspNetPager AspNetPager1;
		protected Button BtnAllDel;
		protected HiddenField HSelectID;
		AdminLogsBLL bll = new AdminLogsBLL();
		protected void Page_Load(object sender, EventArgs e)
		{
			CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
			// Access needs the token a_e to appear anywhere in the decrypted permission string.
			if (EncryptString.DeMyEnncrypt(GetMes.GetCookies("T_PowerMes"), 6).IndexOf("a_e") < 0)
			{
				MessageBox.ShowEnd(this.Page, "你没有权限...", "Body.aspx");
			}
			if (!IsPostBack)
			{
				LoadData();
			}
		}
		private void LoadData()//分页绑定数据
		{
			CommonBLL commonBll = new CommonBLL();
			// The record count is set before the page is fetched so the pager can size its page
			// range, and rows come back sorted by ID with the highest first.
			AspNetPager1.RecordCount = commonBll.GetDataCount("AdminLogs", "");
			RpServiceUser.DataSource = commonBll.GetPageTable(AspNetPager1.PageSize, AspNetPager1.CurrentPageIndex, "", "AdminLogs", "ID", "ID desc");
			RpServiceUser.DataBind();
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
					// A result above zero counts as success; zero or less shows the error and
					// leaves the list unbound.
					if (bll.AdminLogsDeleteInId(e.CommandArgument.ToString()) > 0)
					{
						LoadData();
					}
					else
					{
						MessageBox.Show(this.Page, "删除失败，请重试或联系技术人员..", "error");
					}
				}
			}
		}
		protected void BtnAllDel_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(this.HSelectID.Value.Trim()))
			{
				bll.AdminLogsDeleteInId(this.HSelectID.Value.Trim());
				LoadData();
			}
		}
	}
}
