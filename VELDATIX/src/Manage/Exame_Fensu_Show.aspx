<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Exame_Fensu_Show" %>
<html>
<head><title>考试成绩</title></head>
<body>
<form id="form1" runat="server">
<p>考试：<%= getExameName(htm_exame_id) %></p>
<%= htmlstr %>
</form>
</body>
</html>
