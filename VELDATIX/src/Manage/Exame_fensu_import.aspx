<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Exame_fensu_import" EnableEventValidation="false" %>
<%@ Register Assembly="Com.LorveNo.Www.TreeControl" Namespace="Com.LorveNo.Www.TreeControl" TagPrefix="tc" %>
<html>
<head runat="server"><title>成绩导入导出</title></head>
<body>
<script type="text/javascript" src="SelectID.js"></script>
<form id="form1" runat="server">
<tc:BackGround ID="backGround1" runat="server" />
<tc:DialogBox ID="dBox" runat="server" OnOnSelect="dBox_OnSelect" />
<p>考试：<%= getExameName(int.Parse("0" + Exameidtemp.Text)) %>（编号 <asp:Label ID="Exameidtemp" runat="server" />）</p>
<h3>导出原始成绩</h3>
<p>科目：<asp:Repeater ID="RpPowerUser" runat="server"><ItemTemplate><input type="checkbox" name="chk" value='<%# Eval("ID") %>' /><%# Eval("SubjectName") %> </ItemTemplate></asp:Repeater></p>
<p>附加列：<asp:CheckBox ID="CheckBox1" runat="server" Text="班级" /> <asp:CheckBox ID="CheckBox2" runat="server" Text="学号" /> <asp:CheckBox ID="CheckBox3" runat="server" Text="考号" />
<asp:HiddenField ID="HSelectID" runat="server" />
<asp:Button ID="Button1" runat="server" Text="导出Excel" OnClick="Button1_Click" OnClientClick="fillSel();" /></p>
<h3>从Excel导入成绩</h3>
<p>Sheet1：第一列学号或考号，第二列姓名，其后各列为科目：<asp:Repeater ID="Repeater1" runat="server"><ItemTemplate><%# Eval("SubjectName") %> </ItemTemplate></asp:Repeater></p>
<p><asp:FileUpload ID="fileId" runat="server" /> <asp:Button ID="BtnAllAction2" runat="server" Text="导入" OnClick="Button2_Click" /></p>
</form>
</body>
</html>
