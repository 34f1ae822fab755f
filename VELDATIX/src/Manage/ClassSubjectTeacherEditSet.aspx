<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.ClassSubjectTeacherEditSet" %>
<html>
<head><title>设置任课教师</title></head>
<body>
<form id="form1" runat="server">
<a href="ClassSubjectTeacher.aspx">返回</a>
</form>
</body>
</html>
