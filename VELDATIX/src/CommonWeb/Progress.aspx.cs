/*
 * Shows a progress page driven by Session["State"]. While the value is below 100, the page redraws
 * the bar and posts itself back after 100 ms. Once the value reaches 100, it hides the bar and
 * closes the window. The page only reads the value, except that it writes 0 when the key is
 * absent.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace VELDATIX.CommonWeb
{
    public class Progress : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm Form1;
        protected Label lblMessages;
        protected Panel panelBarSide;
        protected Panel panelProgress;
        protected Label lblPercent;

        private int state = 0;
        private string RunName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["State"] != null)
            {
                state = Convert.ToInt32(Session["State"].ToString());
            }
            else
            {
                Session["State"] = 0;
            }
            if (Session["RunName"] != null && Session["RunName"] != "")
            {
                RunName = "正在处理：" +Session["RunName"].ToString(); ;
            }

            if (state < 100)
            {
                lblMessages.Text = "数据处理中，请不要关闭该页面!";
                // The bar is three pixels per percent, so state 50 gives Unit.Parse("150"), a
                // 150-pixel width, and state 100 would give 300.
                panelProgress.Width = System.Web.UI.WebControls.Unit.Parse((state * 3).ToString());
                lblPercent.Text = "总进度：" + state.ToString() + "%；" + RunName;
                // Submitting Form1 reloads the page, so Page_Load runs again and rereads the
                // session value; this loop is what moves the bar forward.
                this.Page.RegisterStartupScript("", "<script>window.setTimeout('window.Form1.submit()',100);</script>");
            }
            if (state >= 100)
            {
                panelProgress.Visible = false;
                panelBarSide.Visible = false;
                lblMessages.Text = "处理完成!";
                // Sets returnValue to 'true' for the window that opened this page as a dialog,
                // then closes this window.
                this.Page.RegisterStartupScript("", "<script>window.returnValue='true';window.close();</script>");
            }
        }
    }
}
