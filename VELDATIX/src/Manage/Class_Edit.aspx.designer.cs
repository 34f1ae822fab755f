namespace VELDATIX.Manage
{
    public partial class Class_Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText ClassNUM;
        protected global::System.Web.UI.HtmlControls.HtmlInputText ClassName;
        protected global::System.Web.UI.WebControls.DropDownList TeacherUID;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
