namespace VELDATIX.Manage
{
    public partial class ExameResultShow
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Exameidtemp;
    }
}
