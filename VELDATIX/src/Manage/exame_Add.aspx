<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.exame_Add" EnableEventValidation="false" %>
<%@ Register Assembly="Com.LorveNo.Www.TreeControl" Namespace="Com.LorveNo.Www.TreeControl" TagPrefix="tc" %>
<html>
<head id="Head1" runat="server"><title>添加考试</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<tc:BackGround ID="backGround1" runat="server" />
<tc:DialogBox ID="dBox" runat="server" OnOnSelect="dBox_OnSelect" />
<h3>添加考试</h3>
<table border="1" cellspacing="0" cellpadding="3">
<tr><td>考试名称</td><td><asp:TextBox ID="TextBox1" runat="server" /></td></tr>
<tr><td>班级</td><td><asp:ListBox ID="ListBox1" runat="server" SelectionMode="Multiple" /><br /><asp:CheckBox ID="CheckBox1" runat="server" Text="只加在校学生" /></td></tr>
<tr><td>学科</td><td><asp:ListBox ID="ListBox2" runat="server" SelectionMode="Multiple" /></td></tr>
<tr><td></td><td><asp:Button ID="Button1" runat="server" Text="添加考试" OnClick="Button1_Click" /></td></tr>
</table>
<h3>从Excel成绩表添加考试</h3>
<table border="1" cellspacing="0" cellpadding="3">
<tr><td>考试名称</td><td><asp:TextBox ID="TextBox2" runat="server" /></td></tr>
<tr><td>Excel文件(.xls)</td><td><asp:FileUpload ID="fileId" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="Button2" runat="server" Text="导入" OnClick="Button2_Click" /></td></tr>
</table>
</form>
</body>
</html>
