<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.SubjectInfo" %>
<html>
<head><title>学科管理</title></head>
<body>
<form id="form1" runat="server">
<a href="SubjectEdit.aspx">添加学科</a> <a href="ClassSubjectTeacher.aspx">学科教师</a>
<table border="1">
<tr><th>编号</th><th>学科名称</th><th>操作</th></tr>
<asp:Repeater ID="RpPowerUser" runat="server" OnItemCommand="RpPowerUser_ItemCommand">
<ItemTemplate>
<tr>
<td><%# Eval("ID") %></td>
<td><%# HttpUtility.HtmlEncode(Convert.ToString(Eval("SubjectName"))) %></td>
<td><a href='SubjectEdit.aspx?PID=<%# Eval("ID") %>'>编辑</a>
<asp:LinkButton ID="LbDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
</form>
</body>
</html>
