<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ExameResultShow" %>
<html>
<head id="Head1" runat="server"><title>成绩统计</title></head>
<body>
<form id="form1" runat="server">
<p>考试：<%= getExameName(htm_exame_id) %>（编号 <asp:Label ID="Exameidtemp" runat="server" />）</p>
<%= htmlstr %>
</form>
</body>
</html>
