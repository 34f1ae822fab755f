<%@ Page Language="C#" AutoEventWireup="true" EnableEventValidation="false" Inherits="VELDATIX.Manage.AdminLogs" %>
<%@ Register Assembly="Wuqi.Webdiyer.AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head><title>管理日志</title>
<script type="text/javascript" src="SelectID.js"></script>
</head>
<body>
<form id="form1" runat="server">
<table border="1" cellspacing="0">
<tr><td>选择</td><td>用户</td><td>操作</td><td>IP</td><td>时间</td><td>删除</td></tr>
<asp:Repeater ID="RpServiceUser" runat="server" OnItemCommand="RpPowerUser_ItemCommand">
<ItemTemplate>
<tr><td><input type="checkbox" name="chk" value="<%# Eval("ID") %>" /></td><td><%# Eval("User_Name") %></td><td><%# Eval("User_Action") %></td><td><%# Eval("User_IP") %></td><td><%# Eval("Do_Time") %></td>
<td><asp:LinkButton ID="LBDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("ID") %>' OnClientClick="return confirm('确定删除吗？');">删除</asp:LinkButton></td></tr>
</ItemTemplate>
</asp:Repeater>
</table>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
<asp:HiddenField ID="HSelectID" runat="server" />
<asp:Button ID="BtnAllDel" runat="server" Text="删除所选" OnClick="BtnAllDel_Click" OnClientClick="if (!fillSel()) { alert('请选择要删除的记录'); return false; } return confirm('确定删除吗？');" />
</form>
</body>
</html>
