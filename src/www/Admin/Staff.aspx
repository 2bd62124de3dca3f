<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Staff.aspx.cs" Inherits="www.Admin.Staff" %>
<%@ Register Src="~/Admin/ucControl/Banners.ascx" TagPrefix="uc" TagName="Banners" %>
<%@ Register Src="~/Admin/ucControl/Menus.ascx" TagPrefix="uc" TagName="Menus" %>
<%@ Register Src="~/Admin/ucControl/Sidebars.ascx" TagPrefix="uc" TagName="Sidebars" %>
<%@ Register Src="~/Admin/ucControl/Footers.ascx" TagPrefix="uc" TagName="Footers" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Nhân viên</title></head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
    <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    <uc:Banners ID="Banners1" runat="server" />
    <uc:Menus ID="Menus1" runat="server" />
    <uc:Sidebars ID="Sidebars1" runat="server" />
    <div class="content">
        <h2>Nhân viên</h2>

        <div id="pnview" runat="server">
            <p>
                <asp:LinkButton ID="lbtinsert1" runat="server" Text="Thêm mới" OnClick="lbtinsert_Click" /> |
                <asp:LinkButton ID="lbtdel1" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Xóa các nhân viên đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefresh1" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
            <asp:GridView ID="grid_staff" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnPageIndexChanging="grid_staff_PageIndexChanging" OnRowCommand="grid_staff_RowCommand" EmptyDataText="Chưa có nhân viên nào.">
                <Columns>
                    <asp:TemplateField HeaderText="Chọn">
                        <ItemTemplate>
                            <asp:CheckBox ID="chkselect" runat="server" />
                            <asp:Label ID="lblid" runat="server" Text='<%# Eval("Id") %>' Visible="false" />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Name" HeaderText="Họ tên" />
                    <asp:TemplateField HeaderText="Ảnh">
                        <ItemTemplate><img src='<%# ResolveUrl("~/" + Eval("Image")) %>' alt="" width="60" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Birthday" HeaderText="Ngày sinh" DataFormatString="{0:dd/MM/yyyy}" />
                    <asp:TemplateField HeaderText="Giới tính">
                        <ItemTemplate><%# Convert.ToInt32(Eval("Gender")) == 1 ? "Nam" : "Nữ" %></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="Tel" HeaderText="Điện thoại" />
                    <asp:BoundField DataField="Email" HeaderText="Email" />
                    <asp:BoundField DataField="Ministry" HeaderText="Bộ phận" />
                    <asp:BoundField DataField="UserName" HeaderText="Tên đăng nhập" />
                    <asp:TemplateField HeaderText="Kích hoạt">
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtactive" runat="server" CommandName="cmd_active" CommandArgument='<%# Eval("Id") %>'
                                Text='<%# Convert.ToInt32(Eval("Active")) == 1 ? "Có" : "Không" %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField>
                        <ItemTemplate>
                            <asp:LinkButton ID="lbtdetail" runat="server" CommandName="cmd_detail" CommandArgument='<%# Eval("Id") %>' Text="Chi tiết" />
                            <asp:LinkButton ID="lbtedit" runat="server" CommandName="cmd_edit" CommandArgument='<%# Eval("Id") %>' Text="Sửa" />
                            <asp:LinkButton ID="lbtdelete" runat="server" CommandName="cmd_delete" CommandArgument='<%# Eval("Id") %>' Text="Xóa"
                                OnClientClick="return confirm('Xóa nhân viên này?');" />
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <p>
                <asp:LinkButton ID="lbtinsert2" runat="server" Text="Thêm mới" OnClick="lbtinsert_Click" /> |
                <asp:LinkButton ID="lbtdel2" runat="server" Text="Xóa" OnClick="lbtdel_Click" OnClientClick="return confirm('Xóa các nhân viên đã chọn?');" /> |
                <asp:LinkButton ID="lbtrefress2" runat="server" Text="Làm mới" OnClick="lbtrefresh_Click" />
            </p>
        </div>

        <div id="pncontrol" runat="server" visible="false">
            <p>
                <asp:LinkButton ID="lbtsave1" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdonew1" runat="server" Text="Nhập lại" OnClick="lbtdonew_Click" /> |
                <asp:LinkButton ID="lbtback1" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
            <p>Họ tên (*): <input type="text" id="txtname" runat="server" /></p>
            <p>Ngày sinh (*): <asp:TextBox ID="txtbirthday" runat="server" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtbirthday" /></p>
            <p>Giới tính (*):
                <asp:DropDownList ID="ddlgender" runat="server">
                    <asp:ListItem Value="" Text="--Chọn--" />
                    <asp:ListItem Value="1" Text="Nam" />
                    <asp:ListItem Value="0" Text="Nữ" />
                </asp:DropDownList></p>
            <p>Ảnh (*): <input type="file" id="fustaff" runat="server" /> <img id="img_upload" runat="server" alt="" visible="false" /></p>
            <p>Số CMND (*): <input type="text" id="txtidentification" runat="server" /></p>
            <p>Điện thoại (*): <input type="text" id="txttel" runat="server" /></p>
            <p>Trình độ: <input type="text" id="txtdegree" runat="server" /></p>
            <p>Bộ phận: <input type="text" id="txtministry" runat="server" /></p>
            <p>Hệ số lương: <input type="text" id="txtsalaryratio" runat="server" /></p>
            <p>Lương: <input type="text" id="txtsalary" runat="server" /></p>
            <p>Phụ cấp: <input type="text" id="txtallowance" runat="server" /></p>
            <p>Quê quán: <input type="text" id="txthometown" runat="server" /></p>
            <p>Ngày bắt đầu: <asp:TextBox ID="txtdatebegin" runat="server" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender2" runat="server" TargetControlID="txtdatebegin" /></p>
            <p>Ngày kết thúc: <asp:TextBox ID="txtdateend" runat="server" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender3" runat="server" TargetControlID="txtdateend" /></p>
            <p>Email: <input type="text" id="txtemail" runat="server" /></p>
            <p><input type="checkbox" id="chkactive" runat="server" /> Kích hoạt</p>
            <h3>Tài khoản đăng nhập</h3>
            <p>Tên đăng nhập: <input type="text" id="txtusername" runat="server" /></p>
            <p>Mật khẩu: <input type="password" id="txtpassword" runat="server" /></p>
            <p>Nhập lại mật khẩu: <input type="password" id="txtrepassword" runat="server" /></p>
            <p>Quyền:
                <select id="ddlRole" runat="server">
                    <option value="2">Nhân viên</option>
                    <option value="1">Quản trị</option>
                </select></p>
            <p>
                <asp:LinkButton ID="lbtsave2" runat="server" Text="Lưu" OnClick="lbtsave_Click" /> |
                <asp:LinkButton ID="lbtdonew2" runat="server" Text="Nhập lại" OnClick="lbtdonew_Click" /> |
                <asp:LinkButton ID="lbtback2" runat="server" Text="Quay lại" OnClick="lbtback_Click" />
            </p>
        </div>

        <div id="pndetaistaff" runat="server" visible="false">
            <p><asp:LinkButton ID="lbtback3" runat="server" Text="Quay lại" OnClick="lbtback_Click" /></p>
            <asp:FormView ID="frvstaff" runat="server">
                <ItemTemplate>
                    <p><img src='<%# ResolveUrl("~/" + Eval("Image")) %>' alt="" width="120" /></p>
                    <p>Họ tên: <%# Eval("Name") %></p>
                    <p>Ngày sinh: <%# Eval("Birthday", "{0:dd/MM/yyyy}") %></p>
                    <p>Giới tính: <%# Convert.ToInt32(Eval("Gender")) == 1 ? "Nam" : "Nữ" %></p>
                    <p>Số CMND: <%# Eval("Identification") %></p>
                    <p>Điện thoại: <%# Eval("Tel") %></p>
                    <p>Trình độ: <%# Eval("Degree") %></p>
                    <p>Bộ phận: <%# Eval("Ministry") %></p>
                    <p>Hệ số lương: <%# Eval("SalaryRatio", "{0:0.##}") %></p>
                    <p>Lương: <%# Eval("Salary", "{0:0.##}") %></p>
                    <p>Phụ cấp: <%# Eval("Allowance", "{0:0.##}") %></p>
                    <p>Quê quán: <%# Eval("Hometown") %></p>
                    <p>Ngày bắt đầu: <%# Eval("DateBegin", "{0:dd/MM/yyyy}") %></p>
                    <p>Ngày kết thúc: <%# Eval("DateEnd", "{0:dd/MM/yyyy}") %></p>
                    <p>Email: <%# Eval("Email") %></p>
                    <p>Kích hoạt: <%# Convert.ToInt32(Eval("Active")) == 1 ? "Có" : "Không" %></p>
                </ItemTemplate>
            </asp:FormView>
            <p><asp:LinkButton ID="lbtback4" runat="server" Text="Quay lại" OnClick="lbtback_Click" /></p>
        </div>
    </div>
    <uc:Footers ID="Footers1" runat="server" />
</form>
</body>
</html>
