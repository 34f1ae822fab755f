<%@ Page Language="C#" AutoEventWireup="true" Inherits="VELDATIX.Manage.left1" %>
<html>
<head><title>学业评价系统</title></head>
<body></body>
</html>
