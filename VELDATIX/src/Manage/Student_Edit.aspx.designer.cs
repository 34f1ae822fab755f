namespace VELDATIX.Manage
{
    public partial class Student_Edit
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText StudentNUM;
        protected global::System.Web.UI.HtmlControls.HtmlInputText StudentName;
        protected global::System.Web.UI.WebControls.DropDownList ClassNUM;
        protected global::System.Web.UI.WebControls.Button Btn_Edit;
    }
}
