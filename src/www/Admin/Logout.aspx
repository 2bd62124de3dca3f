<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Logout.aspx.cs" Inherits="www.Admin.Logout" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Đăng xuất</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
