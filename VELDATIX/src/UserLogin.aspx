<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.UserLogin" %>
<html>
<head><title>用户登录</title></head>
<body>
<form id="form2" runat="server">
<table align="center">
<tr><td colspan="2" align="center">学业评价系统</td></tr>
<tr><td>用户名：</td><td><asp:TextBox ID="TxtUserName" runat="server" /></td></tr>
<tr><td>密　码：</td><td><asp:TextBox ID="TxtUserPwd" runat="server" TextMode="Password" /></td></tr>
<tr><td colspan="2" align="center"><asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="Images/login.gif" AlternateText="登录" ToolTip="登录" Width="60px" Height="24px" BorderWidth="1px" OnClick="ImageButton1_Click1" /></td></tr>
</table>
</form>
</body>
</html>
