<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Student_Fensu_All" %>
<%@ Register Assembly="Wuqi.Webdiyer.AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head id="Head1" runat="server"><title>学生历次成绩</title></head>
<body>
<form id="form1" runat="server">
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>考试</th><th>班级</th><th>考号</th><th>各科成绩</th><th>总分</th><th>平均分</th><th>班排名</th><th>级排名</th></tr>
<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate>
<tr><td><%# exam_idtoName(Convert.ToInt32(Eval("exam_id"))) %></td><td><%# ClassNUMtoName(Eval("ClassNUM").ToString()) %></td><td><%# Eval("ExameNUM") %></td><td><%# exam_idtoSubject(Convert.ToInt32(Eval("exam_id"))) %></td><td><%# Eval("SumTotal") %></td><td><%# Eval("fensu_average") %></td><td><%# Eval("Class_PM") %></td><td><%# Eval("Grade_PM") %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
<%= htmstr %>
</form>
</body>
</html>
