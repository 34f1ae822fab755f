namespace VELDATIX.Manage
{
    public partial class TeacherGroupManage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Repeater RpPowerUser;
    }
}
