namespace VELDATIX
{
    public partial class Updata
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
