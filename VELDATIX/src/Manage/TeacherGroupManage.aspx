<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.TeacherGroupManage" %>
<html>
<head><title>权限管理</title></head>
<body>
<form id="form1" runat="server">
<a href="TeacherGroupEdit.aspx">添加角色</a>
<table border="1">
<tr><th>编号</th><th>角色名称</th><th>权限</th><th>备注</th><th>操作</th></tr>
<asp:Repeater ID="RpPowerUser" runat="server" OnItemCommand="RpPowerUser_ItemCommand">
<ItemTemplate>
<tr>
<td><%# Eval("ID") %></td>
<td><%# Eval("GroupName") %></td>
<td><%# Eval("T_PowerMes") %></td>
<td><%# Eval("T_Remark") %></td>
<td><a href='TeacherGroupEdit.aspx?PID=<%# Eval("ID") %>'>编辑</a>
<asp:LinkButton ID="LbDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
</form>
</body>
</html>
