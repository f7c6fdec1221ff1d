<%@ Page Language="C#" Inherits="LoaiCauHoi" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Loại câu hỏi</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Loại câu hỏi</h2>
        <table>
            <tr>
                <td valign="top">
                    <dx:ASPxButton ID="btnRoot" runat="server" Text="Root" OnClick="btnRoot_Click" />
                    <dx:ASPxTreeList ID="treeLoai" runat="server" OnFocusedNodeChanged="treeLoai_FocusedNodeChanged">
                        <Columns><dx:TreeListDataColumn FieldName="Ten" Caption="Loại câu hỏi" /></Columns>
                    </dx:ASPxTreeList>
                </td>
                <td valign="top">
                    <dx:ASPxLabel ID="lbNhan" runat="server" />
                    <asp:HiddenField ID="hdMaLoaiCauHoi" runat="server" />
                    <dx:ASPxGridView ID="gvListData" runat="server" OnCustomColumnDisplayText="gvListData_CustomColumnDisplayText">
                        <Columns>
                            <dx:GridViewDataTextColumn Name="colTT" Caption="TT" />
                            <dx:GridViewDataTextColumn FieldName="Ma" Caption="Mã" />
                            <dx:GridViewDataTextColumn FieldName="Ten" Caption="Tên" />
                            <dx:GridViewDataTextColumn FieldName="GhiChu" Caption="Ghi chú" />
                        </Columns>
                    </dx:ASPxGridView>
                    <dx:ASPxButton ID="btnThem" runat="server" Text="Thêm" OnClick="btnThem_Click" />
                    <dx:ASPxButton ID="btnSua" runat="server" Text="Sửa" OnClick="btnSua_Click" />
                    <dx:ASPxButton ID="btnChiTiet" runat="server" Text="Xem" OnClick="btnChiTiet_Click" />
                    <dx:ASPxButton ID="btnXoa" runat="server" Text="Xóa" OnClick="btnXoa_Click" />
                    <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
                </td>
            </tr>
        </table>
    </form>
</body>
</html>
