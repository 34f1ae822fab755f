<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.TeacherInfo" EnableEventValidation="false" %>
<%@ Register Assembly="Wuqi.Webdiyer.AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head><title>教师管理</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<script type="text/javascript" src="SelectID.js"></script>
<a href="TeacherEdit.aspx">添加教师</a>
<table border="1">
<tr><th>选择</th><th>登录名</th><th>姓名</th><th>角色</th><th>学科</th><th>状态</th><th>登录次数</th><th>最后登录IP</th><th>操作</th></tr>
<asp:Repeater ID="RpServiceUser" runat="server" OnItemCommand="RpPowerUser_ItemCommand">
<ItemTemplate>
<tr>
<td><input type="checkbox" name="chk" value='<%# Eval("id") %>' /></td>
<td><%# Eval("UID") %></td>
<td><%# Eval("TeacherName") %></td>
<td><%# TeacherGroupGetName(Convert.ToInt32(Eval("TeacherGroupID"))) %></td>
<td><%# SubjectGetName(Convert.ToInt32(Eval("SubjectID"))) %></td>
<td><%# Convert.ToString(Eval("UserState")) == "1" ? "停用" : "正常" %></td>
<td><%# Eval("LoginCount") %></td>
<td><%# Eval("LastLoginIP") %></td>
<td><a href='TeacherEdit.aspx?id=<%# Eval("id") %>'>编辑</a>
<asp:LinkButton ID="LbDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("id") %>'>删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
<asp:HiddenField ID="HSelectID" runat="server" />
<asp:Button ID="BtnAllDel" runat="server" Text="删除选中" OnClientClick="fillSel()" OnClick="BtnAllDel_Click" />
<br />
<asp:ListBox ID="ListBox1" runat="server" Rows="5" />
<asp:Button ID="cp1" runat="server" Text="设置选中教师的学科" OnClientClick="fillSel()" OnClick="cp1_Click" />
<asp:ListBox ID="ListBox2" runat="server" Rows="5" />
<asp:Button ID="Button2" runat="server" Text="设置选中教师的角色" OnClientClick="fillSel()" OnClick="Button2_Click" />
<br />
Excel导入(Sheet1：登录名,姓名,密码,角色ID,学科ID)：
<asp:FileUpload ID="fileId" runat="server" />
<asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
</form>
</body>
</html>
