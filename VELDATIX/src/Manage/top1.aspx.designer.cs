namespace VELDATIX.Manage
{
    public partial class top1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label Label1;
    }
}
