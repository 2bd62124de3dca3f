<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoginAdmin.aspx.cs" Inherits="www.Admin.LoginAdmin" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Đăng nhập quản trị</title></head>
<body>
<form id="form1" runat="server">
    <h2>Đăng nhập</h2>
    <p>Tên đăng nhập: <input type="text" id="txtUsername" runat="server" /></p>
    <p>Mật khẩu: <input type="password" id="txtPassword" runat="server" /></p>
    <p><input type="submit" id="btnlogin" runat="server" value="Đăng nhập" onserverclick="Logon" /> <a href="Forget.aspx">Quên mật khẩu?</a></p>
</form>
</body>
</html>
