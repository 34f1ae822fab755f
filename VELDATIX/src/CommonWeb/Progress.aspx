<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.CommonWeb.Progress" %>
<html>
<head id="Head1" runat="server"><title>处理进度</title><base target="_self" /></head>
<body>
<form id="Form1" runat="server">
<asp:Label ID="lblMessages" runat="server" /><br />
<asp:Panel ID="panelBarSide" runat="server" Width="300px" BorderWidth="1px" BorderColor="Black">
<asp:Panel ID="panelProgress" runat="server" Height="16px" BackColor="Blue" />
</asp:Panel>
<asp:Label ID="lblPercent" runat="server" />
</form>
</body>
</html>
