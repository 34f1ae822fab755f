<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ExameClassAdd" %>
<html>
<head id="Head1" runat="server"><title>添加班级</title></head>
<body>
<form id="form1" runat="server">
<h3><%= getExameName(htm_exame_id) %> 添加班级</h3>
<p><a href='Exame_Edit.aspx?id=<%= htm_exame_id %>'>返回</a></p>
</form>
</body>
</html>
