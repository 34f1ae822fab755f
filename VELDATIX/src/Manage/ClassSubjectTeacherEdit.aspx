<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ClassSubjectTeacherEdit" %>
<html>
<head id="Head1" runat="server"><title>设置任课教师</title></head>
<body>
<form id="form1" runat="server">
班级：<asp:Label ID="Label1" runat="server" /> 学科：<asp:Label ID="Label2" runat="server" />
<table border="1">
<%= strHtml %>
</table>
<a href="ClassSubjectTeacher.aspx">返回</a>
</form>
</body>
</html>
