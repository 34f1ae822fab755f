using System.Web.UI;

//DialogBox使用的嵌入资源
[assembly: WebResource("Com.LorveNo.Www.TreeControl.js.TreeControlsDialogBox.js", "text/javascript")]
[assembly: WebResource("Com.LorveNo.Www.TreeControl.App_Themes.tit_dialog.gif", "image/gif")]
[assembly: WebResource("Com.LorveNo.Www.TreeControl.App_Themes.delete.gif", "image/gif")]
[assembly: WebResource("Com.LorveNo.Www.TreeControl.App_Themes.bg_dialog.gif", "image/gif")]
[assembly: WebResource("Com.LorveNo.Www.TreeControl.App_Themes.icon_big_info.gif", "image/gif")]
