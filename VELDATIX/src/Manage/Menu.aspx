<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Menu" %>
<html>
<head><title>菜单</title></head>
<body>
<form id="form1" runat="server">
<table width="100%">
<tr align="center"><td height="20"><%= ManageMenu1 %></td></tr>
<%= ManageMenu2 %>
<tr align="center"><td height="20"><a href="UpdatePass.aspx" target="main">修改密码</a> | <a href="AdminLogs.aspx" target="main">管理日志</a></td></tr>
</table>
</form>
</body>
</html>
