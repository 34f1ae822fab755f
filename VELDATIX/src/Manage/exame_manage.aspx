<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.exame_manage" EnableEventValidation="false" %>
<%@ Register Assembly="Wuqi.Webdiyer.AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<html>
<head id="Head1" runat="server"><title>成绩管理</title></head>
<body>
<form id="form1" runat="server">
<script type="text/javascript" src="SelectID.js"></script>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>选择</th><th>考试名称</th><th>创建人</th><th>考试</th><th>成绩</th><th>统计</th><th>删除</th></tr>
<asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
<ItemTemplate>
<tr>
<td><input type="checkbox" name="chk" value='<%# Eval("ID") %>' /></td>
<td><%# getExameName(Convert.ToInt32(Eval("ID"))) %></td>
<td><%# Eval("build_TeacherName") %></td>
<td><a href='Exame_Edit.aspx?id=<%# Eval("ID") %>'>编辑</a>
 <a href='ExameClassStudentAdd.aspx?exam_id=<%# Eval("ID") %>'>考生</a></td>
<td><a href='Exame_Fensu_keyin.aspx?exame_id=<%# Eval("ID") %>'>录入</a>
 <a href='Exame_fensu_import.aspx?exame_id=<%# Eval("ID") %>'>导入导出</a>
 <a href='Exame_Fensu_Show.aspx?exame_id=<%# Eval("ID") %>'>查看</a></td>
<td><asp:LinkButton ID="LinkButton1" runat="server" CommandName="ResultCount" CommandArgument='<%# Eval("ID") %>'>统计</asp:LinkButton>
 <asp:LinkButton ID="LinkButton2" runat="server" CommandName="ResultToHtml" CommandArgument='<%# Eval("ID") %>' Visible='<%# ShowBTResultToHtmlExcel(Eval("CountOrLock").ToString(), "1") == "1" %>'>生成网页</asp:LinkButton>
 <asp:LinkButton ID="LinkButton3" runat="server" CommandName="ResultToExcel" CommandArgument='<%# Eval("ID") %>' Visible='<%# ShowBTResultToHtmlExcel(Eval("CountOrLock").ToString(), "1") == "1" %>'>生成Excel</asp:LinkButton>
 <%# ShowBTResultToHtmlExcel(Eval("CountOrLock").ToString(), "<a href='ExameResultShow.aspx?exame_id=" + Eval("ID") + "'>统计结果</a> <a href='ExameResultView.aspx?exame_id=" + Eval("ID") + "'>名次</a>") %>
 <%# ShowHtmlLink(Eval("ShowHtmlURL").ToString()) %>
 <%# ResultExcelLink(Eval("ResultExcelURL").ToString()) %></td>
<td><asp:LinkButton ID="LinkButton4" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ID") %>' OnClientClick="return confirm('确定删除此考试及其全部成绩吗？');">删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
<asp:HiddenField ID="HSelectID" runat="server" />
<asp:Button ID="BtnAllDel" runat="server" Text="删除选中" OnClick="BtnAllDel_Click" OnClientClick="if (!fillSel()) { alert('请选择考试！'); return false; } return confirm('确定删除选中的考试吗？');" />
<asp:Button ID="cp1" runat="server" Text="比较平均分" OnClick="cp1_Click" OnClientClick="if (!fillSel()) { alert('请选择考试！'); return false; }" />
<asp:Button ID="cp2" runat="server" Text="比较一分四率" OnClick="cp2_Click" OnClientClick="if (!fillSel()) { alert('请选择考试！'); return false; }" />
</form>
</body>
</html>
