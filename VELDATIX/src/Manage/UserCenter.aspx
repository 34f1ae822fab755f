<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.UserCenter" %>
<html>
<head id="Head1" runat="server"><title>学业评价系统</title></head>
<frameset rows="60,*">
<frame name="topFrame" src="top.aspx" scrolling="no" />
<frameset cols="180,*">
<frame name="menu" src="Menu.aspx" />
<frame name="main" src="Body.aspx" />
</frameset>
</frameset>
</html>
