<%@ Page Language="C#" AutoEventWireup="true" CodeFile="BrowerConfideAdmin.aspx.cs" Inherits="www.Admin.BrowerConfideAdmin" %>
<%@ Register Assembly="FredCK.FCKeditorV2" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Tin đã duyệt</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Tin đã duyệt</h2>
        <div id="pnviews" runat="server">
            <p>Nhân viên:
                <asp:DropDownList ID="ddlStaff" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlStaff_SelectedIndexChanged" />
                Danh mục:
                <asp:DropDownList ID="ddlCategory1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
                Ngôn ngữ:
                <asp:DropDownList ID="ddlLanguage" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlgroups_SelectedIndexChanged" />
            </p>
            <p>
                <asp:LinkButton ID="lbtdel1" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các bài đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefresh1" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
            <asp:GridView ID="grid_PostConfide" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnPageIndexChanging="grid_PostConfide_PageIndexChanging" OnRowCommand="grid_PostConfide_RowCommand" OnRowDataBound="grid_PostConfide_RowDataBound" EmptyDataText="Không có bài nào.">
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
                    <asp:BoundField DataField="Keyword" HeaderText="Từ khóa" />
                    <asp:BoundField DataField="Decription" HeaderText="Mô tả" />
                    <asp:BoundField DataField="Priority" HeaderText="Thứ tự" />
                    <asp:BoundField DataField="Date" HeaderText="Ngày" />
                    <asp:TemplateField HeaderText="Người duyệt">
                        <ItemTemplate>
                            <asp:Label ID="lblUserId" runat="server" Text='<%# Eval("UserBrower") %>' Visible="false" />
                            <asp:Label ID="lblUserName" runat="server" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Kích hoạt">
                        <ItemTemplate><%# Convert.ToInt32(Eval("Active")) == 1 ? "Đang hiện" : "Đang ẩn" %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Thao tác">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtdetail" runat="server" CommandName="cmd_Detail" CommandArgument='<%# Eval("Id") + "_" + Eval("Languagecode") %>' Text="Chi tiết" />
                            <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") + "_" + Eval("Languagecode") %>' Text="Xóa"
                                OnClientClick="return confirm('Bạn có chắc muốn xóa bài này?');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <p>
                <asp:LinkButton ID="lbtdel2" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa các bài đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefress2" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
        </div>

        <div id="pncontrols" runat="server" visible="false">
            <p>
                <asp:LinkButton ID="lbtsave1" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdel3" runat="server" Text="Xóa" OnClick="lbtdel2_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa bài này?');" /> |
                <asp:LinkButton ID="lbtback1" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
            <p>Danh mục (*): <select id="ddlCategory" runat="server"></select></p>
            <p>Tên (*): <input type="text" id="txtname" runat="server" /></p>
            <p>Ảnh: <input type="file" id="fuUpload" runat="server" /></p>
            <p>Từ khóa (*): <input type="text" id="txtKeyword" runat="server" /></p>
            <p>Mô tả (*): <textarea id="txtdecription" runat="server" rows="3" cols="50"></textarea></p>
            <p>Nội dung (*):<br /><FCKeditorV2:FCKeditor ID="txtDetail" runat="server" /></p>
            <p>Thứ tự (*): <input type="text" id="txtord" runat="server" /></p>
            <p><input type="checkbox" id="chkactive" runat="server" /> Kích hoạt</p>
            <p>
                <asp:LinkButton ID="lbtsave2" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdel4" runat="server" Text="Xóa" OnClick="lbtdel2_Click" OnClientClick="return confirm('Bạn có chắc muốn xóa bài này?');" /> |
                <asp:LinkButton ID="lbtback2" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
