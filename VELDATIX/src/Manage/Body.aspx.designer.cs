namespace VELDATIX.Manage
{
    public partial class Body
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
