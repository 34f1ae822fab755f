<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.exame_Add_B" %>
<%@ Register Assembly="Com.LorveNo.Www.TreeControl" Namespace="Com.LorveNo.Www.TreeControl" TagPrefix="tc" %>
<html>
<head id="Head1" runat="server"><title>导入考试</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<tc:BackGround ID="backGround1" runat="server" />
<tc:DialogBox ID="dBox" runat="server" OnOnSelect="dBox_OnSelect" />
<table border="1" cellspacing="0" cellpadding="3">
<tr><td>考试名称</td><td><asp:TextBox ID="TextBox1" runat="server" /></td></tr>
<tr><td>Excel文件(.xls)</td><td><asp:FileUpload ID="fileId" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="Button2" runat="server" Text="导入" OnClick="Button2_Click" /></td></tr>
</table>
</form>
</body>
</html>
