<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ChangePass.aspx.cs" Inherits="www.Admin.ChangePass" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Đổi mật khẩu</title></head>
<body>
<form id="form1" runat="server">
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Đổi mật khẩu</h2>
        <p>Mật khẩu hiện tại: <input type="password" id="txtPassOld" runat="server" /></p>
        <p>Mật khẩu mới: <input type="password" id="txtPassword" runat="server" /></p>
        <p>Nhập lại mật khẩu mới: <input type="password" id="txtRePassword" runat="server" /></p>
        <p><input type="submit" id="btnlogin" runat="server" value="Đổi mật khẩu" onserverclick="Changed" /></p>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
