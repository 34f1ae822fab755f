<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Class_Student" EnableEventValidation="false" %>
<%@ Register Assembly="Wuqi.Webdiyer.AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head id="Head1" runat="server"><title>班级学生</title></head>
<body>
<form id="form1" runat="server">
<script type="text/javascript" src="SelectID.js"></script>
班级编号：<asp:Label ID="Label1" runat="server" />
<a href='Student_Edit.aspx?ClassNUM=<%= HttpUtility.HtmlEncode(ClassNUM) %>'>添加学生</a> <a href="ClassList.aspx">返回</a>
<table border="1">
<tr><th>选择</th><th>学号</th><th>姓名</th><th>班级</th><th>属性</th><th>操作</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><input type="checkbox" name="chk" value='<%# Eval("id") %>' /></td>
<td><%# Eval("StudentNUM") %></td>
<td><%# Eval("StudentName") %></td>
<td><%# getClassName(Convert.ToString(Eval("ClassNUM"))) %></td>
<td><%# Student_AttributeGetName(Convert.ToInt32(Eval("Student_Attribute_ID"))) %></td>
<td><a href='Student_Edit.aspx?id=<%# Eval("id") %>&amp;ClassNUM=<%# Eval("ClassNUM") %>'>编辑</a>
<asp:LinkButton ID="LbDel" runat="server" CommandName="Delete" CommandArgument='<%# Eval("id") %>'>删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
<asp:HiddenField ID="HSelectID" runat="server" />
<asp:Button ID="BtnAllDel" runat="server" Text="删除选中" OnClientClick="fillSel()" OnClick="BtnAllDel_Click" />
<br />
<asp:ListBox ID="ListBox1" runat="server" Rows="5" />
<asp:Button ID="BT1" runat="server" Text="转到所选班级" OnClientClick="fillSel()" OnClick="BT1_Click" />
<br />
新密码：<asp:TextBox ID="TextBox1" runat="server" />
<asp:Button ID="BT2" runat="server" Text="设置密码" OnClientClick="fillSel()" OnClick="BT2_Click" />
<br />
<asp:ListBox ID="ListBox2" runat="server" Rows="2" />
<asp:Button ID="BT3" runat="server" Text="设置属性" OnClientClick="fillSel()" OnClick="BT3_Click" />
</form>
</body>
</html>
