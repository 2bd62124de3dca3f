<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Contact.aspx.cs" Inherits="www.Admin.Contact" %>
<%@ Import Namespace="Core.Contract.DataContract" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<%@ Register Assembly="FredCK.FCKeditorV2" Namespace="FredCK.FCKeditorV2" TagPrefix="FCKeditorV2" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Liên hệ</title></head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
    <asp:UpdatePanel ID="UpdatePanel2" runat="server"><ContentTemplate>
    <ajaxToolkit:TabContainer ID="TabContainer1" runat="server" ActiveTabIndex="0">
        <ajaxToolkit:TabPanel ID="TabPanel1" runat="server" HeaderText="Thư liên hệ"><ContentTemplate>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
            <div id="pnview" runat="server">
                <p>
                    <asp:LinkButton ID="lbtdel1" runat="server" OnClick="lbtdel_Click">Xóa</asp:LinkButton> |
                    <asp:LinkButton ID="lbtrefresh1" runat="server" OnClick="lbtrefresh_Click">Làm mới</asp:LinkButton>
                </p>
                <asp:GridView ID="grid_contact" runat="server" AutoGenerateColumns="false" OnRowCommand="grid_contact_RowCommand" EmptyDataText="Không có thư liên hệ nào.">
                    <Columns>
                        <asp:TemplateField HeaderText="Chọn">
                            <ItemTemplate>
                                <asp:CheckBox ID="chkselect" runat="server" />
                                <asp:Label ID="lblid" runat="server" Text='<%# Eval("Id") %>' Visible="false" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="Name" HeaderText="Người gửi" />
                        <asp:BoundField DataField="Email" HeaderText="Email" />
                        <asp:BoundField DataField="Title" HeaderText="Tiêu đề" />
                        <asp:BoundField DataField="Date" HeaderText="Ngày gửi" DataFormatString="{0:d}" />
                        <asp:TemplateField HeaderText="Trả lời">
                            <ItemTemplate><%# Convert.ToInt32(Eval("IsAnswer")) == 1 ? "Đã trả lời" : "Chưa trả lời" %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Kích hoạt">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>' Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Có" : "Không" %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Thao tác">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtdetail" runat="server" CommandName="cmd_detail" CommandArgument='<%# Eval("Id") %>'>Chi tiết</asp:LinkButton>
                                <asp:LinkButton ID="lbtanswer" runat="server" CommandName="cmd_answer" CommandArgument='<%# Eval("Id") %>'>Trả lời</asp:LinkButton>
                                <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") %>'>Xóa</asp:LinkButton>
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p>
                    <asp:LinkButton ID="lbtdel2" runat="server" OnClick="lbtdel_Click">Xóa</asp:LinkButton> |
                    <asp:LinkButton ID="lbtrefress2" runat="server" OnClick="lbtrefresh_Click">Làm mới</asp:LinkButton>
                </p>
            </div>
            <div id="pndetail" runat="server" visible="false">
                <p><asp:LinkButton ID="lbtback1" runat="server" OnClick="lbtback_Click">Quay lại</asp:LinkButton></p>
                <asp:FormView ID="frvcontact" runat="server">
                    <ItemTemplate>
                        <p>Người gửi: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Name) %></p>
                        <p>Công ty: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Company) %></p>
                        <p>Địa chỉ: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Address) %></p>
                        <p>Điện thoại: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Tel) %></p>
                        <p>Email: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Email) %></p>
                        <p>Tiêu đề: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Title) %></p>
                        <p>Mô tả: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Decription) %></p>
                        <p>Nội dung: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Detail) %></p>
                        <p>Ngày gửi: <%# ((RelaxContactDataContract)Container.DataItem).Date.ToShortDateString() %></p>
                        <p>Trả lời: <%# ((RelaxContactDataContract)Container.DataItem).IsAnswer == 1 ? "Đã trả lời" : "Chưa trả lời" %></p>
                    </ItemTemplate>
                </asp:FormView>
                <p><asp:LinkButton ID="lbtback2" runat="server" OnClick="lbtback_Click">Quay lại</asp:LinkButton></p>
            </div>
            <div id="pnfeedback" runat="server" visible="false">
                <p>
                    <asp:LinkButton ID="lbtsend1" runat="server" OnClick="lbtsend_Click">Gửi</asp:LinkButton> |
                    <asp:LinkButton ID="lbthuy1" runat="server" OnClick="lbthuy_Click">Hủy</asp:LinkButton> |
                    <asp:LinkButton ID="lbtback3" runat="server" OnClick="lbtback_Click">Quay lại</asp:LinkButton>
                </p>
                <p>Gửi tới: <input type="text" id="txtmailto" runat="server" /></p>
                <p>Mail gửi: <input type="text" id="txtmailfrom" runat="server" /></p>
                <p>Mật khẩu mail: <input type="password" id="txtpassword" runat="server" /></p>
                <p>Tiêu đề: <input type="text" id="txtname" runat="server" /></p>
                <p>Nội dung:<br /><FCKeditorV2:FCKeditor ID="txtdetail1" runat="server" /></p>
                <p>
                    <asp:LinkButton ID="lbtsend2" runat="server" OnClick="lbtsend_Click">Gửi</asp:LinkButton> |
                    <asp:LinkButton ID="lbthuy2" runat="server" OnClick="lbthuy_Click">Hủy</asp:LinkButton> |
                    <asp:LinkButton ID="lbtback4" runat="server" OnClick="lbtback_Click">Quay lại</asp:LinkButton>
                </p>
            </div>
            <div id="pnMessage" runat="server" visible="false"><span id="lblMessage" runat="server"></span></div>
        </ContentTemplate></asp:UpdatePanel>
        </ContentTemplate></ajaxToolkit:TabPanel>
        <ajaxToolkit:TabPanel ID="TabPanel2" runat="server" HeaderText="Thông tin liên hệ"><ContentTemplate>
            <div id="pnviewinfo" runat="server">
                <p>
                    <asp:LinkButton ID="lbtinsertinfo1" runat="server" OnClick="lbtinsertinfo_Click">Thêm mới</asp:LinkButton> |
                    <asp:LinkButton ID="lbtdeleteinfo1" runat="server" OnClick="lbtdeleteinfo_Click">Xóa</asp:LinkButton> |
                    <asp:LinkButton ID="lbtrefressinfo1" runat="server" OnClick="lbtrefressinfo_Click">Làm mới</asp:LinkButton>
                </p>
                <asp:GridView ID="grid_info" runat="server" AutoGenerateColumns="false" OnRowCommand="grid_info_RowCommand" EmptyDataText="Chưa có thông tin liên hệ.">
                    <Columns>
                        <asp:TemplateField HeaderText="Chọn">
                            <ItemTemplate>
                                <asp:CheckBox ID="chkselect" runat="server" />
                                <asp:Label ID="lblid" runat="server" Text='<%# Eval("Id") %>' Visible="false" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="Title" HeaderText="Tiêu đề" />
                        <asp:BoundField DataField="Company" HeaderText="Công ty" />
                        <asp:BoundField DataField="Date" HeaderText="Ngày" DataFormatString="{0:d}" />
                        <asp:TemplateField HeaderText="Kích hoạt">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>' Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Có" : "Không" %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Thao tác">
                            <ItemTemplate>
                                <asp:LinkButton ID="lbtdetail" runat="server" CommandName="cmd_detail" CommandArgument='<%# Eval("Id") %>'>Chi tiết</asp:LinkButton>
                                <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Eval("Id") %>'>Sửa</asp:LinkButton>
                                <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") %>'>Xóa</asp:LinkButton>
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p>
                    <asp:LinkButton ID="lbtinsertinfo2" runat="server" OnClick="lbtinsertinfo_Click">Thêm mới</asp:LinkButton> |
                    <asp:LinkButton ID="lbtdeleteinfo2" runat="server" OnClick="lbtdeleteinfo_Click">Xóa</asp:LinkButton> |
                    <asp:LinkButton ID="lbtrefressinfo2" runat="server" OnClick="lbtrefressinfo_Click">Làm mới</asp:LinkButton>
                </p>
            </div>
            <div id="pncontrolinfo" runat="server" visible="false">
                <p>
                    <asp:LinkButton ID="lbtsaveinfo1" runat="server" OnClick="lbtsaveinfo_Click">Lưu</asp:LinkButton> |
                    <asp:LinkButton ID="lbtdonewinfo1" runat="server" OnClick="lbtdonewinfo_Click">Nhập lại</asp:LinkButton> |
                    <asp:LinkButton ID="lbtbackinfo1" runat="server" OnClick="lbtbackinfo_Click">Quay lại</asp:LinkButton>
                </p>
                <p>Tiêu đề: <input type="text" id="txttitleinfo" runat="server" /></p>
                <p>Công ty: <input type="text" id="txtcompanyinfo" runat="server" /></p>
                <p>Ngày: <asp:TextBox ID="txtdateinfo" runat="server" />
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtdateinfo" /></p>
                <p>Nội dung:<br /><FCKeditorV2:FCKeditor ID="txtdetailContact" runat="server" /></p>
                <p><input type="checkbox" id="chkactiveinfo" runat="server" /> Kích hoạt</p>
                <p>
                    <asp:LinkButton ID="lbtsaveinfo2" runat="server" OnClick="lbtsaveinfo_Click">Lưu</asp:LinkButton> |
                    <asp:LinkButton ID="lbtdonewinfo2" runat="server" OnClick="lbtdonewinfo_Click">Nhập lại</asp:LinkButton> |
                    <asp:LinkButton ID="lbtbackinfo2" runat="server" OnClick="lbtbackinfo_Click">Quay lại</asp:LinkButton>
                </p>
            </div>
            <div id="pndetaiinfo" runat="server" visible="false">
                <p><asp:LinkButton ID="lbtbackinfo3" runat="server" OnClick="lbtbackinfo_Click">Quay lại</asp:LinkButton></p>
                <asp:FormView ID="frv_detailinfo" runat="server">
                    <ItemTemplate>
                        <p>Tiêu đề: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Title) %></p>
                        <p>Công ty: <%# HttpUtility.HtmlEncode(((RelaxContactDataContract)Container.DataItem).Company) %></p>
                        <p>Ngày: <%# ((RelaxContactDataContract)Container.DataItem).Date.ToShortDateString() %></p>
                        <p>Kích hoạt: <%# ((RelaxContactDataContract)Container.DataItem).Active == 1 ? "Có" : "Không" %></p>
                        <div><%# HttpUtility.HtmlDecode(((RelaxContactDataContract)Container.DataItem).Detail) %></div>
                    </ItemTemplate>
                </asp:FormView>
                <p><asp:LinkButton ID="lbtbackinfo4" runat="server" OnClick="lbtbackinfo_Click">Quay lại</asp:LinkButton></p>
            </div>
            <div id="pnMesageInfo" runat="server" visible="false"><span id="lblMessageInfo" runat="server"></span></div>
        </ContentTemplate></ajaxToolkit:TabPanel>
    </ajaxToolkit:TabContainer>
    </ContentTemplate></asp:UpdatePanel>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
