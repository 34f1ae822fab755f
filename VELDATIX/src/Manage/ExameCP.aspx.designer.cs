namespace VELDATIX.Manage
{
    public partial class ExameCP
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
