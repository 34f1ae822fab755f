namespace VELDATIX.Manage
{
    public partial class Exame_fensu_import
    {
        protected global::Com.LorveNo.Www.TreeControl.DialogBox dBox;
        protected global::System.Web.UI.WebControls.Label Exameidtemp;
        protected global::System.Web.UI.WebControls.Repeater RpPowerUser;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox1;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox2;
        protected global::System.Web.UI.WebControls.CheckBox CheckBox3;
        protected global::System.Web.UI.WebControls.HiddenField HSelectID;
        protected global::System.Web.UI.WebControls.Repeater Repeater1;
        protected global::System.Web.UI.WebControls.FileUpload fileId;
        protected global::System.Web.UI.WebControls.Button BtnAllAction2;
    }
}
