<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Student_Edit" %>
<html>
<head id="Head1" runat="server"><title>学生信息</title></head>
<body>
<form id="form1" runat="server">
<table border="1">
<tr><td>学号</td><td><input type="text" id="StudentNUM" runat="server" /></td></tr>
<tr><td>姓名</td><td><input type="text" id="StudentName" runat="server" /></td></tr>
<tr><td>班级</td><td><asp:DropDownList ID="ClassNUM" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="Btn_Edit" runat="server" Text="保存" OnClick="Btn_Edit_Click" />
<a href="ClassList.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
