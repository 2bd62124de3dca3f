<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="BrowerPhoto.aspx.cs" Inherits="www.Admin.BrowerPhoto" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Duyệt ảnh</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Duyệt ảnh</h2>
        <div id="pnLink" runat="server" visible="false">
            <div id="lblMessageLink" runat="server"></div>
        </div>

        <div id="pnviews" runat="server">
            <p>Danh mục:
                <asp:DropDownList ID="ddlCategory1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
                Ngôn ngữ:
                <asp:DropDownList ID="ddlLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
            </p>
            <p>
                <asp:LinkButton ID="lbtdel1" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các ảnh đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefresh1" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
            <asp:GridView ID="grid_PostConfide" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnPageIndexChanging="grid_PostConfide_PageIndexChanging" OnRowCommand="grid_PostConfide_RowCommand"
                OnRowDataBound="grid_PostConfide_RowDataBound" EmptyDataText="Không có ảnh nào chờ duyệt.">
                <Columns>
                    <asp:TemplateField HeaderText="Chọn">
                        <ItemTemplate>
                            <asp:CheckBox ID="chkselect" runat="server" />
                            <asp:Label ID="lblId" runat="server" Text='<%# Eval("Id") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Id" HeaderText="Mã" />
                    <asp:BoundField DataField="Name" HeaderText="Tên" />
                    <asp:BoundField DataField="Image" HeaderText="Ảnh" />
                    <asp:BoundField DataField="Date" HeaderText="Ngày" />
                    <asp:TemplateField HeaderText="Người gửi">
                        <ItemTemplate>
                            <asp:Label ID="lblUserId" runat="server" Text='<%# Eval("Userid") %>' Visible="false" />
                            <asp:Label ID="lblUserName" runat="server" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Thao tác">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtdetail" runat="server" CommandName="cmd_Detail" CommandArgument='<%# Eval("Id") + "_" + Eval("Languagecode") %>' Text="Chi tiết" />
                            <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") + "_" + Eval("Languagecode") %>' Text="Xóa"
                                OnClientClick="return confirm('Bạn có chắc muốn xóa ảnh này?');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <p>
                <asp:LinkButton ID="lbtdel2" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các ảnh đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefress2" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
        </div>

        <div id="pncontrols" runat="server" visible="false">
            <p>
                <asp:LinkButton ID="lbtsave1" runat="server" Text="Duyệt" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtback1" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
            <asp:FormView ID="frmDetail" runat="server">
                <ItemTemplate>
                    <p>Mã: <%# Eval("Id") %></p>
                    <p>Tên: <%# HttpUtility.HtmlEncode(Eval("Name")) %></p>
                    <p>Danh mục: <%# Eval("CategoryId") %></p>
                    <p>Ảnh: <%# HttpUtility.HtmlEncode(Eval("Image")) %></p>
                    <p>Nội dung: <%# HttpUtility.HtmlDecode(Convert.ToString(Eval("Detail"))) %></p>
                    <p>Ngày gửi: <%# Eval("Date") %></p>
                </ItemTemplate>
            </asp:FormView>
            <p>
                <asp:LinkButton ID="lbtsave2" runat="server" Text="Duyệt" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtback2" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
