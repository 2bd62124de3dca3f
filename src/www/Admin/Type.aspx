<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Type.aspx.cs" Inherits="www.Admin.Type" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<script runat="server">
    // grvNgonngu gets sometimes an anonymous type (properties), sometimes RelaxTypeDataContract (fields, which Eval cannot read).
    object Field(object item, string name)
    {
        var f = item.GetType().GetField(name);
        return f != null ? f.GetValue(item) : DataBinder.Eval(item, name);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Quản lý kiểu</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Quản lý kiểu</h2>

        <div id="pnviews" runat="server">
            <p>
                <asp:LinkButton ID="lbtinsert1" runat="server" Text="Thêm mới" OnClick="lbtinsert_Click" /> |
                <asp:LinkButton ID="lbtdel1" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các kiểu đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefresh1" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
            <asp:GridView ID="grid_Type" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnPageIndexChanging="grid_Type_PageIndexChanging" OnRowCommand="grid_Type_RowCommand" EmptyDataText="Không có kiểu nào.">
                <Columns>
                    <asp:TemplateField HeaderText="Chọn">
                        <ItemTemplate>
                            <asp:CheckBox ID="chkselect" runat="server" />
                            <asp:Label ID="lblid" runat="server" Text='<%# Eval("Id") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Id" HeaderText="Mã" />
                    <asp:BoundField DataField="Name" HeaderText="Tên" />
                    <asp:BoundField DataField="Decription" HeaderText="Mô tả" />
                    <asp:BoundField DataField="Ord" HeaderText="Thứ tự" />
                    <asp:TemplateField HeaderText="Kích hoạt">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>'
                                Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Đang hiện" : "Đang ẩn" %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Thao tác">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Eval("Id") %>' Text="Sửa" />
                            <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") %>' Text="Xóa"
                                OnClientClick="return confirm('Bạn có chắc muốn xóa kiểu này?');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <p>
                <asp:LinkButton ID="lbtinsert2" runat="server" Text="Thêm mới" OnClick="lbtinsert_Click" /> |
                <asp:LinkButton ID="lbtdel2" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các kiểu đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefress2" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
        </div>

        <div id="pncontrols" runat="server" visible="false">
            <p>
                <asp:LinkButton ID="lbtsave1" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdonew1" runat="server" Text="Nhập lại" OnClick="lbtdonew_Click" /> |
                <asp:LinkButton ID="lbtback1" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
            <ajaxToolkit:TabContainer ID="TabContainer2" runat="server" ActiveTabIndex="0">
                <ajaxToolkit:TabPanel ID="TabBusiness" runat="server" HeaderText="Thông tin kiểu">
                    <ContentTemplate>
                        <p>Tên (*): <input type="text" id="txtname" runat="server" /></p>
                        <p>Mô tả (*): <textarea id="txtdecription" runat="server" rows="3" cols="50"></textarea></p>
                        <p>Thứ tự (*): <input type="text" id="txtord" runat="server" /></p>
                        <p><input type="checkbox" id="chkactive" runat="server" /> Kích hoạt</p>
                    </ContentTemplate>
                </ajaxToolkit:TabPanel>
                <ajaxToolkit:TabPanel ID="TabLanguage" runat="server" HeaderText="Ngôn ngữ">
                    <ContentTemplate>
                        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                            <ContentTemplate>
                                <p>Ngôn ngữ: <select id="ddlLanguage" runat="server"></select></p>
                                <p>Tên: <input type="text" id="txtName_Value" runat="server" /></p>
                                <p>Mô tả: <textarea id="txtDecription_Value" runat="server" rows="3" cols="50"></textarea></p>
                                <p><input type="button" id="btnThemValue" runat="server" value="Thêm ngôn ngữ" onserverclick="btnThemValue_Click" /></p>
                                <asp:GridView ID="grvNgonngu" runat="server" AutoGenerateColumns="false" OnRowCommand="grvNgonngu_RowCommand">
                                    <Columns>
                                        <asp:TemplateField HeaderText="Ngôn ngữ"><ItemTemplate><%# Field(Container.DataItem, "Languagecode") %></ItemTemplate></asp:TemplateField>
                                        <asp:TemplateField HeaderText="Tên"><ItemTemplate><%# HttpUtility.HtmlEncode(Field(Container.DataItem, "Name")) %></ItemTemplate></asp:TemplateField>
                                        <asp:TemplateField HeaderText="Mô tả"><ItemTemplate><%# HttpUtility.HtmlEncode(Field(Container.DataItem, "Decription")) %></ItemTemplate></asp:TemplateField>
                                        <asp:TemplateField HeaderText="Thao tác">
                                            <ItemTemplate>
                                                <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Field(Container.DataItem, "Languagecode") %>' Text="Sửa" />
                                                <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Field(Container.DataItem, "Languagecode") %>' Text="Xóa"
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
                <asp:LinkButton ID="lbtsave2" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdonew2" runat="server" Text="Nhập lại" OnClick="lbtdonew_Click" /> |
                <asp:LinkButton ID="lbtback2" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
