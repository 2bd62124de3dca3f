<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RageComic.aspx.cs" Inherits="www.Admin.RageComic" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Ảnh chế - Meme</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Ảnh chế - Meme</h2>
        <div id="pnviews" runat="server">
            <p>Loại:
                <asp:DropDownList ID="ddlTypes" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTypes_SelectedIndexChanged">
                    <asp:ListItem Value="0" Text="Ảnh chế" />
                    <asp:ListItem Value="1" Text="Meme" />
                </asp:DropDownList>
            </p>
            <p>
                <asp:LinkButton ID="lbtinsert1" runat="server" Text="Thêm mới" OnClick="lbtinsert_Click" /> |
                <asp:LinkButton ID="lbtdel1" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các bản ghi đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefresh1" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
            <asp:GridView ID="grid_Ragecomic" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowCommand="grid_Ragecomic_RowCommand" OnPageIndexChanging="grid_Ragecomic_PageIndexChanging" EmptyDataText="Không có bản ghi nào.">
                <Columns>
                    <asp:TemplateField HeaderText="Chọn">
                        <ItemTemplate><asp:CheckBox ID="chkselect" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Mã">
                        <ItemTemplate><asp:Label ID="lblId" runat="server" Text='<%# Eval("Id") %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Ảnh">
                        <ItemTemplate><img src='<%# ResolveUrl("~/" + Eval("Image")) %>' alt='<%# Eval("Image") %>' width="120" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Type" HeaderText="Loại" />
                    <asp:TemplateField HeaderText="Hiển thị">
                        <ItemTemplate><asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>'
                            Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Đang hiển thị" : "Đang ẩn" %>' /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Eval("Id") %>' Text="Sửa" />
                            <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") %>' Text="Xóa"
                                OnClientClick="return confirm('Bạn có chắc muốn xóa?');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <p>
                <asp:LinkButton ID="lbtinsert2" runat="server" Text="Thêm mới" OnClick="lbtinsert_Click" /> |
                <asp:LinkButton ID="lbtdel2" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các bản ghi đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefress2" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
        </div>
        <div id="pncontrols" runat="server" visible="false">
            <p>
                <asp:LinkButton ID="lbtsave1" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdonew1" runat="server" Text="Làm lại" OnClick="lbtdonew_Click" /> |
                <asp:LinkButton ID="lbtback1" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
            <p>Ảnh: <input type="file" id="fufile" runat="server" accept="image/*" /></p>
            <p>Loại:
                <select id="ddlType" runat="server">
                    <option value="0">Ảnh chế</option>
                    <option value="1">Meme</option>
                </select>
            </p>
            <p><input type="checkbox" id="chkactive" runat="server" /> Hiển thị</p>
            <p>
                <asp:LinkButton ID="lbtsave2" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdonew2" runat="server" Text="Làm lại" OnClick="lbtdonew_Click" /> |
                <asp:LinkButton ID="lbtback2" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
