<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ClassSubjectTeacher" %>
<html>
<head id="Head1" runat="server"><title>学科教师</title></head>
<body>
<form id="form1" runat="server">
<a href="SubjectEdit.aspx">添加学科</a>
<table border="1">
<%= strHtml %>
</table>
</form>
</body>
</html>
