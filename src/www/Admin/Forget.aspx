<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Forget.aspx.cs" Inherits="www.Admin.Forget" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Quên mật khẩu</title></head>
<body>
<form id="form1" runat="server">
    <h2>Lấy lại mật khẩu</h2>
    <p>Tên đăng nhập: <input type="text" id="txtUsername" runat="server" /></p>
    <p>Email: <input type="text" id="txtEmail" runat="server" /></p>
    <p><input type="submit" id="btnlogin" runat="server" value="Gửi yêu cầu" onserverclick="Reset" /> <a href="LoginAdmin.aspx">Đăng nhập</a></p>
</form>
</body>
</html>
