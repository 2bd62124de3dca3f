<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ExportLink.aspx.cs" Inherits="www.Admin.ExportLink" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Xuất link</title></head>
<body>
<form id="form1" runat="server">
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Xuất link</h2>
        <div id="pnviews" runat="server">
            <p>Danh mục:
                <asp:DropDownList ID="ddlCategory1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
                Ngôn ngữ:
                <asp:DropDownList ID="ddlLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
            </p>
            <p><asp:LinkButton ID="lblPrint" runat="server" Text="Xuất Excel" OnClick="lbtPrint_Click" /></p>
            <asp:GridView ID="grid_PostConfide" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="50"
                OnPageIndexChanging="grid_PostConfide_PageIndexChanging" EmptyDataText="Không có link nào.">
                <Columns>
                    <asp:BoundField DataField="Link" HeaderText="Link" />
                </Columns>
            </asp:GridView>
            <p><asp:LinkButton ID="lblPrint1" runat="server" Text="Xuất Excel" OnClick="lbtPrint_Click" /></p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
