<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.SubjectEdit" %>
<html>
<head><title>学科信息</title></head>
<body>
<form id="form1" runat="server">
学科名称：<input type="text" id="SubjectName" runat="server" />
<asp:Button ID="BtnSavePowerInfo" runat="server" Text="保存" OnClick="BtnSaveUserInfo_Click" />
<a href="SubjectInfo.aspx">返回</a>
</form>
</body>
</html>
