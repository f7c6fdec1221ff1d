<%@ Page Language="C#" Inherits="CauTrucDeCTiet" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Cấu trúc đề thi</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Cấu trúc đề thi</h2>
        <asp:HiddenField ID="txtId" runat="server" />
        <asp:HiddenField ID="hdIdLoaiCauHoi" runat="server" />
        <dx:ASPxLabel ID="lbThongBao" runat="server" />
        <table>
            <tr><td>Tên</td><td><dx:ASPxTextBox ID="txtTen" runat="server" /></td></tr>
            <tr><td>Môn thi</td><td><dx:ASPxComboBox ID="cboMonThi" runat="server" /></td></tr>
            <tr><td>Thời gian làm bài</td><td><dx:ASPxTextBox ID="txtThoiGianLamBai" runat="server" /></td></tr>
            <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
        </table>
        <table>
            <tr>
                <td valign="top">
                    <dx:ASPxTreeList ID="treeLoai" runat="server" OnFocusedNodeChanged="treeLoai_FocusedNodeChanged">
                        <Columns><dx:TreeListDataColumn FieldName="Ten" Caption="Loại câu hỏi" /></Columns>
                    </dx:ASPxTreeList>
                    Số câu hỏi: <dx:ASPxLabel ID="lbTongSoCau" runat="server" /><br />
                    Lấy <dx:ASPxTextBox ID="txtSoCauHoi" runat="server" />
                    <dx:ASPxButton ID="btnAdd" runat="server" Text="Thêm &gt;&gt;" OnClick="btnAdd_Click" />
                </td>
                <td valign="top">
                    <dx:ASPxGridView ID="gvListData" runat="server" OnDataBound="gvListData_DataBound" OnPreRender="gvListData_PreRender">
                        <Columns>
                            <dx:GridViewDataTextColumn FieldName="TenLoaiCauHoi" Caption="Loại câu hỏi" />
                            <dx:GridViewDataTextColumn Name="SoCau" FieldName="SoCauHoi" Caption="Số câu" />
                        </Columns>
                    </dx:ASPxGridView>
                    <dx:ASPxButton ID="btnRemove" runat="server" Text="Bỏ" OnClick="btnRemove_Click" />
                    <dx:ASPxButton ID="btnUp" runat="server" Text="Lên" OnClick="btnUp_Click" />
                    <dx:ASPxButton ID="btnDown" runat="server" Text="Xuống" OnClick="btnDown_Click" />
                </td>
            </tr>
        </table>
        <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
        <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
    </form>
</body>
</html>
