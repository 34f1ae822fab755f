<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX._Default" %>
<html>
<head><title>学业评价系统</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
