<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ClassList" %>
<%@ Register Assembly="Wuqi.Webdiyer.AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head id="Head1" runat="server"><title>班级管理</title></head>
<body>
<form id="form1" runat="server">
<% if (T_PowerMes.IndexOf("a_a") >= 0) { %><a href="Class_Edit.aspx">添加班级</a> <a href="Student_Excel_in.aspx">Excel导入学生</a> <% } %><%= htm1 %>
<table border="1">
<tr><th>班级编号</th><th>班级名称</th><th>班主任</th><th>人数</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><%# Eval("ClassNUM") %></td>
<td><a href='Class_Student.aspx?ClassNUM=<%# Eval("ClassNUM") %>'><%# Eval("ClassName") %></a></td>
<td><%# TeacherUIDtoName(Convert.ToString(Eval("TeacherUID"))) %></td>
<td><%# StudentCount(Convert.ToString(Eval("ClassNUM"))) %></td>
<td><a href='Class_Student.aspx?ClassNUM=<%# Eval("ClassNUM") %>'>学生</a>
<a href='Student_Edit.aspx?ClassNUM=<%# Eval("ClassNUM") %>'>添加学生</a>
<% if (T_PowerMes.IndexOf("a_a") >= 0) { %><a href='Class_Edit.aspx?id=<%# Eval("id") %>'>编辑</a>
<asp:LinkButton ID="LbDel" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ClassNUM") %>'>删除</asp:LinkButton><% } %></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
</form>
</body>
</html>
