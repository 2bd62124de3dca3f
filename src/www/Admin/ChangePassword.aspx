<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangePassword.aspx.cs" Inherits="www.Admin.ChangePassword" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Đặt lại mật khẩu</title></head>
<body>
<form id="form1" runat="server">
    <h2>Đặt mật khẩu mới</h2>
    <p>Mật khẩu mới: <input type="password" id="txtpassword" runat="server" /></p>
    <p>Nhập lại mật khẩu: <input type="password" id="txtRePassword" runat="server" /></p>
    <p><input type="submit" id="btnlogin" runat="server" value="Đổi mật khẩu" onserverclick="Changed" /></p>
</form>
</body>
</html>
