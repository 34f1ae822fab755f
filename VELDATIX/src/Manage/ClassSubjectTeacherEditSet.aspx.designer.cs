namespace VELDATIX.Manage
{
    public partial class ClassSubjectTeacherEditSet
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
