<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.TeacherGroupEdit" %>
<html>
<head><title>角色信息</title></head>
<body>
<form id="form1" runat="server">
<table border="1">
<tr><td>角色名称</td><td><input type="text" id="txtPowerName" runat="server" /></td></tr>
<tr><td>权限</td><td>
<asp:CheckBox ID="a_a" runat="server" Text="学生管理" />
<asp:CheckBox ID="a_b" runat="server" Text="学科管理" />
<asp:CheckBox ID="a_c" runat="server" Text="学科教师" />
<asp:CheckBox ID="a_d" runat="server" Text="教师管理" />
<asp:CheckBox ID="a_e" runat="server" Text="权限管理" />
<asp:CheckBox ID="a_f" runat="server" Text="班主任" /><br />
<asp:CheckBox ID="b_a" runat="server" Text="添加考试" />
<asp:CheckBox ID="b_b" runat="server" Text="成绩导入" />
<asp:CheckBox ID="b_c" runat="server" Text="成绩录入" />
<asp:CheckBox ID="b_d" runat="server" Text="成绩统计" />
<asp:CheckBox ID="b_e" runat="server" Text="修改考试" />
<asp:CheckBox ID="b_f" runat="server" Text="删除考试" />
</td></tr>
<tr><td>备注</td><td><textarea id="txtRemark" runat="server" rows="3" cols="40"></textarea></td></tr>
<tr><td></td><td><asp:Button ID="BtnSavePowerInfo" runat="server" Text="保存" OnClick="BtnSaveUserInfo_Click" />
<a href="TeacherGroupManage.aspx">返回</a></td></tr>
</table>
</form>
</body>
</html>
