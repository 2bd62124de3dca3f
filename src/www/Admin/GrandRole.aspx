<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GrandRole.aspx.cs" Inherits="www.Admin.GrandRole" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Cấp quyền menu</title></head>
<body>
<form id="form1" runat="server">
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Cấp quyền menu</h2>
        <p><a href="ManagerUser.aspx">Quay lại danh sách nhân viên</a></p>

        <h3>Menu đã cấp</h3>
        <asp:GridView ID="grvExists" runat="server" AutoGenerateColumns="false"
            OnRowCommand="grvExists_RowCommand" OnRowDataBound="grvExists_RowDataBound" EmptyDataText="Chưa cấp menu nào.">
            <Columns>
                <asp:ButtonField CommandName="Select" Text="Chọn" />
                <asp:BoundField DataField="Name" HeaderText="Menu" />
                <asp:TemplateField HeaderText="Kích hoạt">
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_Active" CommandArgument='<%# Eval("Id") %>'
                            Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Có" : "Không" %>' />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_Delete" CommandArgument='<%# Eval("Id") %>' Text="Hủy quyền" />
                        <asp:GridView ID="grvSubExists" runat="server" AutoGenerateColumns="false" OnRowCommand="grvSubExists_RowCommand">
                            <Columns>
                                <asp:BoundField DataField="Name" HeaderText="Menu con" />
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <asp:LinkButton ID="lbtdeletesub" runat="server" CommandName="cmd_DeleteSub" CommandArgument='<%# Eval("Id") %>' Text="Hủy quyền" />
                                    </ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>

        <h3>Menu chưa cấp</h3>
        <asp:GridView ID="grvnotmap" runat="server" AutoGenerateColumns="false"
            OnRowCommand="grvnotmap_RowCommand" OnRowDataBound="grvnotmap_RowDataBound" EmptyDataText="Không còn menu nào để cấp.">
            <Columns>
                <asp:ButtonField CommandName="Select" Text="Chọn" />
                <asp:BoundField DataField="Name" HeaderText="Menu" />
                <asp:BoundField DataField="Link" HeaderText="Liên kết" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lbtinsert" runat="server" CommandName="cmd_insert" CommandArgument='<%# Eval("Id") %>' Text="Cấp quyền" />
                        <asp:GridView ID="grvnotmapSub" runat="server" AutoGenerateColumns="false" Visible="false" OnRowCommand="grvnotmap_RowCommand">
                            <Columns>
                                <asp:BoundField DataField="Name" HeaderText="Menu con" />
                                <asp:TemplateField>
                                    <ItemTemplate>
                                        <asp:LinkButton ID="lbtinsertsub" runat="server" CommandName="cmd_insert" CommandArgument='<%# Eval("Id") %>' Text="Cấp quyền" />
                                    </ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
