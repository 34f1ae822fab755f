namespace VELDATIX.Manage
{
    public partial class exame_Add_B
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.FileUpload fileId;
        protected global::System.Web.UI.WebControls.Button Button2;
        protected global::Com.LorveNo.Www.TreeControl.BackGround backGround1;
        protected global::Com.LorveNo.Www.TreeControl.DialogBox dBox;
    }
}
