namespace VELDATIX.Manage
{
    public partial class Exame_Fensu_keyin
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Exameidtemp;
        protected global::System.Web.UI.WebControls.Label Subject_idLabel;
        protected global::System.Web.UI.WebControls.Label SubjectLabel;
        protected global::System.Web.UI.WebControls.Repeater RpPowerUser;
        protected global::System.Web.UI.WebControls.HiddenField HSelectID;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.TextBox TextBox2;
        protected global::System.Web.UI.WebControls.Button BtnAllAction1;
        protected global::System.Web.UI.WebControls.Repeater Repeater2;
        protected global::System.Web.UI.WebControls.HiddenField fens;
        protected global::System.Web.UI.WebControls.HiddenField StudentNUMs;
        protected global::System.Web.UI.WebControls.Button Fensukeyin;
    }
}
