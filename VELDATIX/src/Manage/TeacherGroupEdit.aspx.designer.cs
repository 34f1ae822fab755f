namespace VELDATIX.Manage
{
    public partial class TeacherGroupEdit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txtPowerName;
        protected global::System.Web.UI.WebControls.CheckBox a_a;
        protected global::System.Web.UI.WebControls.CheckBox a_f;
        protected global::System.Web.UI.WebControls.CheckBox a_b;
        protected global::System.Web.UI.WebControls.CheckBox a_c;
        protected global::System.Web.UI.WebControls.CheckBox a_d;
        protected global::System.Web.UI.WebControls.CheckBox a_e;
        protected global::System.Web.UI.WebControls.CheckBox b_a;
        protected global::System.Web.UI.WebControls.CheckBox b_b;
        protected global::System.Web.UI.WebControls.CheckBox b_c;
        protected global::System.Web.UI.WebControls.CheckBox b_d;
        protected global::System.Web.UI.WebControls.CheckBox b_e;
        protected global::System.Web.UI.WebControls.CheckBox b_f;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea txtRemark;
        protected global::System.Web.UI.WebControls.Button BtnSavePowerInfo;
    }
}
