namespace VELDATIX.Manage
{
    public partial class UpdatePass
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtOldPass;
        protected global::System.Web.UI.WebControls.TextBox txtPassWord;
        protected global::System.Web.UI.WebControls.TextBox txtCheckPass;
        protected global::System.Web.UI.WebControls.Button BtnUpdateUserPass;
    }
}
