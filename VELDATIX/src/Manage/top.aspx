<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.top" %>
<html>
<head id="Head1" runat="server"><title>学业评价系统</title></head>
<body>
<form id="form1" runat="server">
<table width="100%">
<tr><td>学业评价系统</td><td><%= info %></td><td align="right"><asp:LinkButton ID="LBQuit" runat="server" OnClick="LBQuit_Click">退出</asp:LinkButton></td></tr>
</table>
</form>
</body>
</html>
