<%@ Page Language="C#" Inherits="LoaiCauHoiCTiet" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Loại câu hỏi</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Loại câu hỏi</h2>
        <asp:HiddenField ID="txtId" runat="server" />
        <asp:HiddenField ID="txtIdLoaiCha" runat="server" />
        <table>
            <tr><td>Thuộc loại</td><td><dx:ASPxComboBox ID="cboLoaiCauHoiCha" runat="server" /></td></tr>
            <tr><td>Tên</td><td><dx:ASPxTextBox ID="txtTen" runat="server" /></td></tr>
            <tr><td>Nội dung</td><td><dx:ASPxHtmlEditor ID="htmlNoiDungCauHoi" runat="server" /></td></tr>
            <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
        </table>
        <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
        <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
    </form>
</body>
</html>
