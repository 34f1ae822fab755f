<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Exame_Edit" EnableEventValidation="false" %>
<html>
<head id="Head1" runat="server"><title>编辑考试</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<h3><%= getExameName(htm_exame_id) %>（考试编号：<asp:Label ID="Exameidtemp" runat="server" />）</h3>
<p><a href="exame_manage.aspx">返回考试列表</a>
 <a href='ExameClassStudentAdd.aspx?exam_id=<%= htm_exame_id %>'>考生</a>
 <a href='ExameClassAdd.aspx?id=<%= htm_exame_id %>'>添加班级</a>
 <a href='ExameSubjectAdd.aspx?id=<%= htm_exame_id %>'>添加学科</a></p>
<h4>学科满分</h4>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>学科</th><th>满分</th><th>保存</th></tr>
<asp:Repeater ID="RpPowerUser" runat="server" OnItemCommand="RpPowerUser_ItemCommand">
<ItemTemplate>
<tr><td><%# Eval("SubjectName") %></td>
<td><asp:TextBox ID="TextBox1" runat="server" Text='<%# Eval("fen100") %>' Width="50" /></td>
<td><asp:ImageButton ID="TextBox1Save" runat="server" CommandName="Save" CommandArgument='<%# Eval("ID") %>' ImageUrl="../Images/Edit.gif" AlternateText="保存" /></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<h4>考试班级</h4>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>班级</th><th>班主任</th><th>考生人数</th><th>班级人数</th><th>删除</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr><td><a href='ExameClassStudentAdd.aspx?exam_id=<%# Eval("exam_id") %>&ClassNUM=<%# Eval("ClassNUM") %>'><%# Eval("ClassName") %></a></td>
<td><%# Eval("TeacherName") %></td>
<td><%# Eval("Student_Sum") %>人</td>
<td><%# StudentCount(Eval("ClassNUM").ToString()) %></td>
<td><asp:LinkButton ID="LinkButton2" runat="server" CommandName="Del" CommandArgument='<%# Eval("exam_id") + "," + Eval("ClassNUM") %>' OnClientClick="return confirm('确定从考试中删除整个班级吗？');">删除</asp:LinkButton></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<h4>考号</h4>
<p><asp:Button ID="Button1" runat="server" Text="随机生成考号" OnClick="Button1_Click" />
 <asp:LinkButton ID="LinkButton1" runat="server" OnClick="LinkButton1_Click">下载考号导入模板</asp:LinkButton>
 <asp:Button ID="Button3" runat="server" Text="导出考生信息" OnClick="Button3_Click" /></p>
<p>导入考号(.xls)：<asp:FileUpload ID="fileId" runat="server" />
 <asp:Button ID="Button2" runat="server" Text="导入考号" OnClick="Button2_Click" /></p>
<h4>考生</h4>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>考号</th><th>学号</th><th>姓名</th><th>班级</th><th>删除</th></tr>
<asp:Repeater ID="Repeater2" runat="server" OnItemCommand="Repeater2_ItemCommand">
<ItemTemplate>
<tr><td><%# Eval("ExameNUM") %></td>
<td><%# Eval("StudentNUM") %></td>
<td><%# Eval("StudentName") %></td>
<td><%# GetClassNameByEIDClassNUM(Convert.ToInt32(Eval("exam_id")), Eval("ClassNUM").ToString()) %></td>
<td><asp:LinkButton ID="LinkButton3" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") + "," + Eval("exam_id") + "," + Eval("ClassNUM") %>' OnClientClick="return confirm('确定删除此考生吗？');">删除</asp:LinkButton></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
</form>
</body>
</html>
