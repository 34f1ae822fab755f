<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.TeacherEdit" %>
<html>
<head><title>教师信息</title></head>
<body>
<form id="form1" runat="server">
<table border="1">
<tr><td>登录名</td><td><input type="text" id="txtPerson" runat="server" /></td></tr>
<tr><td>姓名</td><td><input type="text" id="TeacherName" runat="server" /></td></tr>
<tr><td>密码</td><td><asp:TextBox ID="txtPassWord" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码</td><td><asp:TextBox ID="txtCheckPass" runat="server" TextMode="Password" /></td></tr>
<tr><td>角色</td><td><asp:DropDownList ID="DDLPower" runat="server" /></td></tr>
<tr><td>学科</td><td><asp:DropDownList ID="SubjectID" runat="server" /></td></tr>
<tr><td>状态</td><td><asp:DropDownList ID="DDLState" runat="server">
<asp:ListItem Value="0">正常</asp:ListItem>
<asp:ListItem Value="1">停用</asp:ListItem>
</asp:DropDownList></td></tr>
<tr><td></td><td><asp:Button ID="BtnSaveUserMes" runat="server" Text="保存" OnClick="BtnSaveUserInfo_Click" />
<a href="TeacherInfo.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
