<%@ Page Language="C#" Inherits="QLCauTrucDeThi" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Cấu trúc đề thi</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Cấu trúc đề thi</h2>
        <table>
            <tr>
                <td valign="top">
                    <dx:ASPxListBox ID="lstCauTrucDe" runat="server" AutoPostBack="true" OnSelectedIndexChanged="lstCauTrucDe_SelectedIndexChanged" />
                </td>
                <td valign="top">
                    <table>
                        <tr><td>Môn thi</td><td><dx:ASPxComboBox ID="cboMonThi" runat="server" /></td></tr>
                        <tr><td>Thời gian làm bài</td><td><dx:ASPxTextBox ID="txtThoiGianLamBai" runat="server" /></td></tr>
                        <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
                    </table>
                    <dx:ASPxLabel ID="lbNhan" runat="server" />
                    <dx:ASPxGridView ID="gvListData" runat="server" OnCustomColumnDisplayText="gvListData_CustomColumnDisplayText">
                        <Columns>
                            <dx:GridViewDataTextColumn Name="colTT" Caption="TT" />
                            <dx:GridViewDataTextColumn FieldName="TenLoaiCauHoi" Caption="Loại câu hỏi" />
                            <dx:GridViewDataTextColumn Name="SoCau" FieldName="SoCauHoi" Caption="Số câu" />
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
