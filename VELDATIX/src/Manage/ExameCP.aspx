<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ExameCP" %>
<html>
<head><title>考试对比</title></head>
<body>
<form id="form1" runat="server">
<%= htmstr %>
</form>
</body>
</html>
