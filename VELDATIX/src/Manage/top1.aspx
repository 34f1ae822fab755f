<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.top1" %>
<html>
<head><title>学业评价系统</title></head>
<body><form id="form1" runat="server"><asp:Label ID="Label1" runat="server" /></form></body>
</html>
