<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Class_Edit" %>
<html>
<head id="Head1" runat="server"><title>班级信息</title></head>
<body>
<form id="form1" runat="server">
<table border="1">
<tr><td>班级编号</td><td><input type="text" id="ClassNUM" runat="server" />(数字)</td></tr>
<tr><td>班级名称</td><td><input type="text" id="ClassName" runat="server" /></td></tr>
<tr><td>班主任</td><td><asp:DropDownList ID="TeacherUID" runat="server" /></td></tr>
<tr><td></td><td><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Btn_Edit_Click" />
<a href="ClassList.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
