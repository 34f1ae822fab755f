namespace VELDATIX.Manage
{
    public partial class Class_Student
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.Repeater Repeater1;

        protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

        protected global::System.Web.UI.WebControls.Button BtnAllDel;

        protected global::System.Web.UI.WebControls.HiddenField HSelectID;

        protected global::System.Web.UI.WebControls.ListBox ListBox1;

        protected global::System.Web.UI.WebControls.Button BT1;

        protected global::System.Web.UI.WebControls.TextBox TextBox1;

        protected global::System.Web.UI.WebControls.Button BT2;

        protected global::System.Web.UI.WebControls.ListBox ListBox2;

        protected global::System.Web.UI.WebControls.Button BT3;
    }
}
