<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ExameResultView" %>
<html>
<head id="Head1" runat="server"><title>考试结果</title></head>
<body>
<form id="form1" runat="server">
<p>考试：<%= getExameName(htm_exame_id) %>（编号 <asp:Label ID="Exameidtemp" runat="server" />） 科目：<%= showSubjecttitle(htm_exame_id) %></p>
<asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound"><ItemTemplate>
<p><%# Eval("ClassName") %>（<%# Eval("ClassNUM") %>） 班主任：<%# Eval("TeacherName") %> 人数：<%# Eval("Student_Sum") %></p>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>学号</th><th>姓名</th><th>考号</th><th>总分</th><th>平均分</th><th>班排名</th><th>级排名</th></tr>
<asp:Repeater ID="Repeater2" runat="server"><ItemTemplate>
<tr><td><%# Eval("StudentNUM") %></td><td><%# Eval("StudentName") %></td><td><%# Eval("ExameNUM") %></td><td><%# Eval("SumTotal") %></td><td><%# Eval("fensu_average") %></td><td><%# Eval("Class_PM") %></td><td><%# Eval("Grade_PM") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
</ItemTemplate></asp:Repeater>
</form>
</body>
</html>
