/*
 * Shows the user center page once the login check passes, with no permission token required.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Common;

namespace VELDATIX.Manage
{
	public class UserCenter : Page
	{
		protected HtmlHead Head1;
		protected void Page_Load(object sender, EventArgs e)
		{
			CheckMes.CheckState("User_ID", "../UserLogin.aspx", "用户登录信息丢失，请重新登录...");
		}
	}
}
