namespace VELDATIX.Manage
{
    public partial class SubjectEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText SubjectName;
        protected global::System.Web.UI.WebControls.Button BtnSavePowerInfo;
    }
}
