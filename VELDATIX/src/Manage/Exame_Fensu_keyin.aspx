<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.Exame_Fensu_keyin" EnableEventValidation="false" %>
<html>
<head id="Head1" runat="server"><title>成绩录入</title></head>
<body>
<script type="text/javascript">
function chooseOne(c) {
    var a = document.getElementsByName('CheckMes');
    for (var i = 0; i < a.length; i++) { if (a[i] != c) a[i].checked = false; }
    document.getElementById('HSelectID').value = c.checked ? c.value : '';
}
function copyFens() {
    var f = document.getElementsByName('fen'), s = document.getElementsByName('StudentNUM'), a = [], b = [];
    for (var i = 0; i < f.length; i++) { a.push(f[i].value); b.push(s[i].value); }
    document.getElementById('fens').value = a.join(',');
    document.getElementById('StudentNUMs').value = b.join(',');
}
</script>
<form id="form1" runat="server">
<p>考试：<%= getExameName(int.Parse("0" + Exameidtemp.Text)) %>（编号 <asp:Label ID="Exameidtemp" runat="server" />）
当前科目：<asp:Label ID="SubjectLabel" runat="server" /><asp:Label ID="Subject_idLabel" runat="server" Visible="false" /></p>
<p>科目：<asp:Repeater ID="RpPowerUser" runat="server"><ItemTemplate><%# Subjectcheckedradio(Convert.ToInt32(Eval("Subject_id")), Eval("SubjectName").ToString()) %><%# SubjectFont(Convert.ToInt32(Eval("Subject_id")), Eval("SubjectName").ToString()) %> </ItemTemplate></asp:Repeater>
<asp:HiddenField ID="HSelectID" runat="server" /></p>
<p>考号从 <asp:TextBox ID="TextBox1" runat="server" Columns="6" /> 到 <asp:TextBox ID="TextBox2" runat="server" Columns="6" />
<asp:Button ID="BtnAllAction1" runat="server" Text="列出学生" OnClick="Button1_Click" OnClientClick="if(document.getElementById('HSelectID').value==''){alert('请选择科目！');return false;}" /></p>
<table border="1" cellspacing="0" cellpadding="3">
<tr><th>考号</th><th>学号</th><th>姓名</th><th>班级</th><th>分数</th></tr>
<asp:Repeater ID="Repeater2" runat="server"><ItemTemplate>
<tr><td><%# Eval("ExameNUM") %></td><td><%# Eval("StudentNUM") %></td><td><%# Eval("StudentName") %></td><td><%# GetClassNameByEIDClassNUM(Convert.ToInt32(Eval("exam_id")), Eval("ClassNUM").ToString()) %></td><td><%# GetFensuTextBox(Convert.ToInt32(Eval("exam_id")), Eval("StudentNUM").ToString(), Convert.ToInt32(Subject_idLabel.Text)) %></td></tr>
</ItemTemplate></asp:Repeater>
</table>
<asp:HiddenField ID="fens" runat="server" /><asp:HiddenField ID="StudentNUMs" runat="server" />
<asp:Button ID="Fensukeyin" runat="server" Text="保存成绩" Visible="false" OnClick="Button1_Click1" OnClientClick="copyFens();" />
</form>
</body>
</html>
