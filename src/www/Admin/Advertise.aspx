<%@ Page Language="C#" AutoEventWireup="true" CodeFile="Advertise.aspx.cs" Inherits="www.Admin.Advertise" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Quảng cáo</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Quảng cáo</h2>
        <asp:Panel ID="pnviews" runat="server">
            <p>
                Vị trí: <asp:DropDownList ID="ddlgroups" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
                Ngôn ngữ: <asp:DropDownList ID="ddlLanguage1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlLanguage_SelectedIndexChanged" />
            </p>
            <p>
                <asp:LinkButton ID="lbtinsert" runat="server" OnClick="lbtinsert_Click">Thêm mới</asp:LinkButton> |
                <asp:LinkButton ID="lbtdel" runat="server" OnClick="lbtdel_Click" OnClientClick="return confirm('Xóa các bản ghi đã chọn?');">Xóa</asp:LinkButton> |
                <asp:LinkButton ID="lbtrefresh" runat="server" OnClick="lbtrefresh_Click">Làm mới</asp:LinkButton>
            </p>
            <asp:GridView ID="grid_advertise" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnPageIndexChanging="grid_advertise_PageIndexChanging" OnRowCommand="grid_advertise_RowCommand" EmptyDataText="Không có quảng cáo nào.">
                <Columns>
                    <asp:TemplateField HeaderText="Chọn">
                        <ItemTemplate>
                            <asp:CheckBox ID="chkselect" runat="server" />
                            <asp:Label ID="lblid" runat="server" Text='<%# Eval("Id") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Tên" />
                    <asp:TemplateField HeaderText="Ảnh">
                        <ItemTemplate><img src='<%# ResolveUrl("~/" + Eval("Image")) %>' alt="" width="80" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Link" HeaderText="Liên kết" />
                    <asp:BoundField DataField="Target" HeaderText="Mở" />
                    <asp:BoundField DataField="Ord" HeaderText="Thứ tự" />
                    <asp:BoundField DataField="Price" HeaderText="Giá" DataFormatString="{0:#,##0}" />
                    <asp:BoundField DataField="FromDate" HeaderText="Từ ngày" DataFormatString="{0:dd/MM/yyyy}" />
                    <asp:BoundField DataField="ToDate" HeaderText="Đến ngày" DataFormatString="{0:dd/MM/yyyy}" />
                    <asp:TemplateField HeaderText="Kích hoạt">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>'><%# Convert.ToInt32(Eval("Active")) == 1 ? "Có" : "Không" %></asp:LinkButton>
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Eval("Id") %>'>Sửa</asp:LinkButton>
                            <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") %>' OnClientClick="return confirm('Xóa quảng cáo này?');">Xóa</asp:LinkButton>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:Panel ID="pncontrols" runat="server" Visible="false">
            <p>Tên: <input type="text" id="txtname" runat="server" /></p>
            <p>Ảnh: <input type="file" id="fuadvertise" runat="server" /></p>
            <p>Liên kết: <input type="text" id="txtlink" runat="server" />
                Mở: <select id="ddltype_link" runat="server"></select></p>
            <p>Vị trí: <select id="ddltype_advertise" runat="server"></select>
                Thứ tự: <input type="text" id="txtord" runat="server" /></p>
            <p>Giá: <input type="text" id="txtprice" runat="server" /></p>
            <p>Từ ngày: <asp:TextBox ID="txtDateBegin" runat="server" />
                <ajaxToolkit:CalendarExtender ID="calDateBegin" runat="server" TargetControlID="txtDateBegin" />
                Đến ngày: <asp:TextBox ID="txtDateEnd" runat="server" />
                <ajaxToolkit:CalendarExtender ID="calDateEnd" runat="server" TargetControlID="txtDateEnd" /></p>
            <p>Mô tả:<br /><textarea id="txtdecription" runat="server" rows="4" cols="60"></textarea></p>
            <p>Ngôn ngữ: <select id="ddlLanguage" runat="server"></select>
                <asp:CheckBox ID="chkactive" runat="server" Text="Kích hoạt" /></p>
            <p>
                <asp:LinkButton ID="lbtsave" runat="server" OnClick="lbtsave_Click">Lưu</asp:LinkButton> |
                <asp:LinkButton ID="lbtdonew" runat="server" OnClick="lbtdonew_Click">Nhập lại</asp:LinkButton> |
                <asp:LinkButton ID="lbtback" runat="server" OnClick="lbtback_Click">Quay lại</asp:LinkButton>
            </p>
        </asp:Panel>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
