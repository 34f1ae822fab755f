<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Updata" %>
<html>
<head><title>数据库升级</title></head>
<body><form id="form1" runat="server">数据库升级完成</form></body>
</html>
