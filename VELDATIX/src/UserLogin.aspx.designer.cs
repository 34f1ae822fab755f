namespace VELDATIX
{
    public partial class UserLogin
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form2;
        protected global::System.Web.UI.WebControls.TextBox TxtUserName;
        protected global::System.Web.UI.WebControls.TextBox TxtUserPwd;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    }
}
