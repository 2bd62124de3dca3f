<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ManagerUser.aspx.cs" Inherits="www.Admin.ManagerUser" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Phân quyền nhân viên</title></head>
<body>
<form id="form1" runat="server">
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Phân quyền nhân viên</h2>
        <asp:GridView ID="grid_ManagerUser" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
            OnPageIndexChanging="grid_ManagerUser_PageIndexChanging" OnRowCommand="grid_ManagerUser_RowCommand" EmptyDataText="Chưa có nhân viên nào.">
            <Columns>
                <asp:BoundField DataField="Id" HeaderText="Mã" />
                <asp:BoundField DataField="Name" HeaderText="Họ tên" />
                <asp:TemplateField HeaderText="Ảnh">
                    <ItemTemplate><img src='<%# ResolveUrl("~/" + Eval("Image")) %>' alt="" width="60" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Birthday" HeaderText="Ngày sinh" DataFormatString="{0:dd/MM/yyyy}" />
                <asp:TemplateField HeaderText="Giới tính">
                    <ItemTemplate><%# Convert.ToInt32(Eval("Gender")) == 1 ? "Nam" : "Nữ" %></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Identification" HeaderText="Số CMND" />
                <asp:BoundField DataField="Tel" HeaderText="Điện thoại" />
                <asp:BoundField DataField="Ministry" HeaderText="Bộ phận" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtgrandrole" runat="server" CommandName="cmd_grandrole" CommandArgument='<%# Eval("Id") %>' Text="Phân quyền" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
