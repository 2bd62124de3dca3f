<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Menu.aspx.cs" Inherits="www.Admin.Menu" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<%@ Import Namespace="Core.Contract.DataContract" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Quản lý menu</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Quản lý menu</h2>

        <div id="pnwrapView" runat="server">
            <p>Loại menu:
                <asp:DropDownList ID="ddlTypeMenu" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTypeMenu_SelectedIndexChanged">
                    <asp:ListItem Value="1" Text="Menu chính" />
                    <asp:ListItem Value="2" Text="Menu phụ" Selected="True" />
                </asp:DropDownList>
            </p>

            <div id="pnview" runat="server">
                <p>
                    <asp:LinkButton ID="lbtinsert1" runat="server" Text="Thêm mới" OnClick="lbtInsert_Click" /> |
                    <asp:LinkButton ID="lbtord1" runat="server" Text="Sắp xếp" OnClick="lbtOrder_Click" /> |
                    <asp:LinkButton ID="lbtrefresh1" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
                </p>
                <asp:GridView ID="grid_menu" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                    OnPageIndexChanging="grid_menu_PageIndexChanging" OnRowCommand="grid_menu_RowCommand" OnRowDataBound="grid_menu_RowDataBound">
                    <Columns>
                        <asp:BoundField DataField="Id" HeaderText="Mã" />
                        <asp:BoundField DataField="Name" HeaderText="Tên" />
                        <asp:BoundField DataField="Link" HeaderText="Liên kết" />
                        <asp:BoundField DataField="Target" HeaderText="Target" />
                        <asp:BoundField DataField="Ord" HeaderText="Thứ tự" />
                        <asp:TemplateField HeaderText="Menu cha">
                            <ItemTemplate>
                                <asp:Label ID="lblParent" runat="server" Text='<%# Eval("Parent") %>' Visible="false" />
                                <asp:Label ID="lblParentDisplay" runat="server" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Danh mục">
                            <ItemTemplate>
                                <asp:Label ID="lblCategoryId" runat="server" Text='<%# Eval("CategoryId") %>' Visible="false" />
                                <asp:Label ID="lblCategoryName" runat="server" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Kích hoạt">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>'
                                    Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Đang hiện" : "Đang ẩn" %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Sửa">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Eval("Id") %>' Text="Sửa" />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p>
                    <asp:LinkButton ID="lbtInsert2" runat="server" Text="Thêm mới" OnClick="lbtInsert_Click" /> |
                    <asp:LinkButton ID="lbtord2" runat="server" Text="Sắp xếp" OnClick="lbtOrder_Click" /> |
                    <asp:LinkButton ID="lbtrefress2" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
                </p>
            </div>

            <div id="pnposition" runat="server" visible="false">
                <p>
                    <asp:LinkButton ID="lbtsave3" runat="server" Text="Lưu thứ tự" OnClick="lbtSave_Click" /> |
                    <asp:LinkButton ID="lbtback3" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
                </p>
                <p>Chọn loại menu ở trên để nạp danh sách menu.</p>
                <p>Menu: <select id="ddlmenu" runat="server"></select></p>
                <p>Thứ tự mới: <input type="text" id="txtord2" runat="server" /></p>
                <p>
                    <asp:LinkButton ID="lbtsave4" runat="server" Text="Lưu thứ tự" OnClick="lbtSave_Click" /> |
                    <asp:LinkButton ID="lbtback4" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
                </p>
            </div>
        </div>

        <div id="pnControl" runat="server" visible="false">
            <p>
                <asp:LinkButton ID="lbtSave5" runat="server" Text="Lưu" OnClick="lbtSaveMenu_Click" /> |
                <asp:LinkButton ID="lbtdonew1" runat="server" Text="Nhập lại" OnClick="lbtDonew_Click" /> |
                <asp:LinkButton ID="lbtback5" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
            <ajaxToolkit:TabContainer ID="TabContainer1" runat="server">
                <ajaxToolkit:TabPanel ID="tabmmenuinfo" runat="server" HeaderText="Thông tin menu">
                    <ContentTemplate>
                        <p>Danh mục: <asp:DropDownList ID="ddlCategory" runat="server" /></p>
                        <p>Loại menu:
                            <asp:DropDownList ID="ddlType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlType_SelectedIndexChanged">
                                <asp:ListItem Value="1" Text="Menu chính" />
                                <asp:ListItem Value="2" Text="Menu phụ" Selected="True" />
                            </asp:DropDownList>
                        </p>
                        <p>Tên: <input type="text" id="txtName" runat="server" /></p>
                        <p>Menu cha: <asp:DropDownList ID="ddlParent" runat="server" Enabled="false" /></p>
                        <p>Liên kết: <input type="text" id="txtLink" runat="server" /></p>
                        <p>Target:
                            <asp:DropDownList ID="ddlTarget" runat="server">
                                <asp:ListItem Value="_self" Text="_self" />
                                <asp:ListItem Value="_blank" Text="_blank" />
                                <asp:ListItem Value="_parent" Text="_parent" />
                                <asp:ListItem Value="_top" Text="_top" />
                            </asp:DropDownList>
                        </p>
                        <p>Từ khóa: <input type="text" id="txtKeyword" runat="server" /></p>
                        <p>Mô tả: <textarea id="txtDecription" runat="server" rows="3" cols="50"></textarea></p>
                        <p>Thứ tự: <input type="text" id="txtOrd" runat="server" /></p>
                        <p><input type="checkbox" id="chkActive" runat="server" /> Kích hoạt</p>
                    </ContentTemplate>
                </ajaxToolkit:TabPanel>
                <ajaxToolkit:TabPanel ID="tabLanguageOther" runat="server" HeaderText="Ngôn ngữ khác">
                    <ContentTemplate>
                        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                            <ContentTemplate>
                                <p>Ngôn ngữ: <asp:DropDownList ID="ddlLanguage" runat="server" /></p>
                                <p>Tên: <input type="text" id="txtNameValue" runat="server" /></p>
                                <p>Từ khóa: <input type="text" id="txtKeywordValue" runat="server" /></p>
                                <p>Mô tả: <textarea id="txtDecriptionValue" runat="server" rows="3" cols="50"></textarea></p>
                                <p><input type="button" id="btnThem" runat="server" value="Thêm ngôn ngữ" onserverclick="btnThemValue_Click" /></p>
                                <%-- RelaxMenuDataContract has only fields (no properties), so BoundField/Eval cannot be used --%>
                                <asp:GridView ID="grvNgonngu" runat="server" AutoGenerateColumns="false" OnRowCommand="grvNgonngu_RowCommand">
                                    <Columns>
                                        <asp:TemplateField HeaderText="Ngôn ngữ">
                                            <ItemTemplate><%# ((RelaxMenuDataContract)Container.DataItem).Languagecode %></ItemTemplate>
                                        </asp:TemplateField>
                                        <asp:TemplateField HeaderText="Tên">
                                            <ItemTemplate><%# Server.HtmlEncode(((RelaxMenuDataContract)Container.DataItem).Name) %></ItemTemplate>
                                        </asp:TemplateField>
                                        <asp:TemplateField HeaderText="Từ khóa">
                                            <ItemTemplate><%# Server.HtmlEncode(((RelaxMenuDataContract)Container.DataItem).Keyword) %></ItemTemplate>
                                        </asp:TemplateField>
                                        <asp:TemplateField HeaderText="Mô tả">
                                            <ItemTemplate><%# Server.HtmlEncode(((RelaxMenuDataContract)Container.DataItem).Decription) %></ItemTemplate>
                                        </asp:TemplateField>
                                        <asp:TemplateField HeaderText="Sửa">
                                            <ItemTemplate>
                                                <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# ((RelaxMenuDataContract)Container.DataItem).Languagecode %>' Text="Sửa" />
                                            </ItemTemplate>
                                        </asp:TemplateField>
                                        <asp:TemplateField HeaderText="Xóa">
                                            <ItemTemplate>
                                                <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# ((RelaxMenuDataContract)Container.DataItem).Languagecode %>' Text="Xóa"
                                                    OnClientClick="return confirm('Bạn có chắc muốn xóa ngôn ngữ này?');" />
                                            </ItemTemplate>
                                        </asp:TemplateField>
                                    </Columns>
                                </asp:GridView>
                            </ContentTemplate>
                        </asp:UpdatePanel>
                    </ContentTemplate>
                </ajaxToolkit:TabPanel>
            </ajaxToolkit:TabContainer>
            <p>
                <asp:LinkButton ID="lbtSave6" runat="server" Text="Lưu" OnClick="lbtSaveMenu_Click" /> |
                <asp:LinkButton ID="lbtdonew2" runat="server" Text="Nhập lại" OnClick="lbtDonew_Click" /> |
                <asp:LinkButton ID="lbtback6" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
