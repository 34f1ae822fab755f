<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ExameClassStudentAdd" %>
<html>
<head id="Head1" runat="server"><title>考生管理</title></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="ClassNUM1" runat="server" />
<asp:HiddenField ID="exam_id1" runat="server" />
<h3><%= getExameName(exam_id) %> 考生管理</h3>
<p><a href="exame_manage.aspx">返回考试列表</a></p>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>班级</th><th>考生人数</th><th>班级人数</th><th>删除</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr><td><a href='ExameClassStudentAdd.aspx?exam_id=<%# Eval("exam_id") %>&ClassNUM=<%# Eval("ClassNUM") %>'><%# ClassNUMFont(Eval("ClassNUM").ToString(), Eval("ClassName").ToString()) %></a></td>
<td><%# Eval("Student_Sum") %>人</td>
<td><%# StudentCount(Eval("ClassNUM").ToString()) %></td>
<td><asp:LinkButton ID="LinkButton1" runat="server" CommandName="Del" CommandArgument='<%# Eval("exam_id") + "," + Eval("ClassNUM") %>' OnClientClick="return confirm('确定从考试中删除整个班级吗？');">删除</asp:LinkButton></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<h4><%= ClassNUM == "" ? "请点击班级" : GetClassNameByEIDClassNUM(exam_id, ClassNUM) + " 考生" %></h4>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>考号</th><th>学号</th><th>姓名</th><th>状态</th><th>删除</th></tr>
<asp:Repeater ID="Repeater2" runat="server" OnItemCommand="Repeater2_ItemCommand">
<ItemTemplate>
<tr><td><%# Eval("ExameNUM") %></td>
<td><%# Eval("StudentNUM") %></td>
<td><%# Eval("StudentName") %></td>
<td><%# Student_AttributeGetName(Eval("StudentNUM").ToString()) %></td>
<td><asp:LinkButton ID="LinkButton2" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") + "," + Eval("exam_id") + "," + Eval("ClassNUM") + "," + Eval("StudentNUM") %>' OnClientClick="return confirm('确定删除此考生吗？');">删除</asp:LinkButton></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<h4>未参加考试的学生</h4>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>学号</th><th>姓名</th><th>状态</th><th>添加</th></tr>
<asp:Repeater ID="Repeater3" runat="server" OnItemCommand="Repeater3_ItemCommand">
<ItemTemplate>
<tr><td><%# Eval("StudentNUM") %></td>
<td><%# Eval("StudentName") %></td>
<td><%# Student_AttributeGetName(Eval("StudentNUM").ToString()) %></td>
<td><asp:LinkButton ID="LinkButton3" runat="server" CommandName="Add" CommandArgument='<%# Eval("StudentNUM") %>'>添加</asp:LinkButton></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
</form>
</body>
</html>
