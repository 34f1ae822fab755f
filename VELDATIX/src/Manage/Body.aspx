<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Body" %>
<html>
<head><title>学业评价系统</title></head>
<body><form id="form1" runat="server">欢迎使用学业评价系统</form></body>
</html>
