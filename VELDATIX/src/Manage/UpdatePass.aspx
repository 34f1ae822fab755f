<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.UpdatePass" %>
<html>
<head id="Head1" runat="server"><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
<table>
<tr><td>原密码：</td><td><asp:TextBox ID="txtOldPass" runat="server" TextMode="Password" /></td></tr>
<tr><td>新密码：</td><td><asp:TextBox ID="txtPassWord" runat="server" TextMode="Password" /></td></tr>
<tr><td>确认密码：</td><td><asp:TextBox ID="txtCheckPass" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2"><asp:Button ID="BtnUpdateUserPass" runat="server" Text="修改" OnClick="BtnSaveUserInfo_Click" /></td></tr>
</table>
</form>
</body>
</html>
