<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Student_Excel_in" EnableEventValidation="false" %>
<html>
<head id="Head1" runat="server"><title>Excel导入学生</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
Excel文件(Sheet1：班级编号,姓名,学号)：
<asp:FileUpload ID="fileId" runat="server" />
<asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
<a href="ClassList.aspx">返回</a>
</form>
</body>
</html>
