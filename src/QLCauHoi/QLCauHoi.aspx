<%@ Page Language="C#" Inherits="QLCauHoi" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Câu hỏi</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Câu hỏi</h2>
        <asp:HiddenField ID="hdIdLoaiCauHoi" runat="server" />
        <table>
            <tr>
                <td valign="top">
                    <dx:ASPxTreeList ID="treeLoai" runat="server" OnFocusedNodeChanged="treeLoai_FocusedNodeChanged">
                        <Columns><dx:TreeListDataColumn FieldName="Ten" Caption="Loại câu hỏi" /></Columns>
                    </dx:ASPxTreeList>
                </td>
                <td valign="top">
                    <dx:ASPxLabel ID="lbNhan" runat="server" /><br />
                    <asp:CheckBox ID="chkTracNghiem" runat="server" Checked="true" Text="Trắc nghiệm" />
                    <asp:CheckBox ID="chkDienKhuyet" runat="server" Checked="true" Text="Điền khuyết" />
                    <asp:CheckBox ID="chkGhepDoi" runat="server" Checked="true" Text="Ghép đôi" />
                    <asp:CheckBox ID="chkShortAnswer" runat="server" Checked="true" Text="Trả lời ngắn" />
                    <asp:CheckBox ID="chkWritting" runat="server" Checked="true" Text="Tự luận" />
                    <asp:CheckBox ID="chkSorting" runat="server" Checked="true" Text="Sắp xếp" /><br />
                    Tên <dx:ASPxTextBox ID="txtTen" runat="server" /> <dx:ASPxButton ID="btnLoc" runat="server" Text="Lọc" OnClick="btnLoc_Click" />
                    <dx:ASPxGridView ID="gvListData" runat="server" OnCustomColumnDisplayText="gvListData_CustomColumnDisplayText">
                        <Columns>
                            <dx:GridViewDataTextColumn Name="colTT" Caption="TT" />
                            <dx:GridViewDataTextColumn FieldName="Ten" Caption="Câu hỏi" />
                            <dx:GridViewDataTextColumn FieldName="TenCachHoi" Caption="Loại" />
                        </Columns>
                    </dx:ASPxGridView>
                    <dx:ASPxButton ID="btnSua" runat="server" Text="Sửa" OnClick="btnSua_Click" /> <dx:ASPxButton ID="btnChiTiet" runat="server" Text="Xem" OnClick="btnChiTiet_Click" /> <dx:ASPxButton ID="btnXoa" runat="server" Text="Xóa" OnClick="btnXoa_Click" />
                    <dx:ASPxButton ID="btnAddMultiChoice" runat="server" Text="Thêm trắc nghiệm" OnClick="btnAddMultiChoice_Click" /> <dx:ASPxButton ID="btnAddFill_In_Blank" runat="server" Text="Thêm điền khuyết" OnClick="btnAddFill_In_Blank_Click" /> <dx:ASPxButton ID="btnAddMatching" runat="server" Text="Thêm ghép đôi" OnClick="btnAddMatching_Click" />
                    <dx:ASPxButton ID="btnShortAnswer" runat="server" Text="Thêm trả lời ngắn" OnClick="btnShortAnswer_Click" /> <dx:ASPxButton ID="btnWritting" runat="server" Text="Thêm tự luận" OnClick="btnWritting_Click" /> <dx:ASPxButton ID="btnSorting" runat="server" Text="Thêm sắp xếp" OnClick="btnSorting_Click" />
                    <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
                </td>
            </tr>
        </table>
    </form>
</body>
</html>
