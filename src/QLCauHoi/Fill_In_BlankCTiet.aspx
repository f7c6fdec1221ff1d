<%@ Page Language="C#" Inherits="Fill_In_BlankCTiet" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Câu hỏi điền khuyết</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Câu hỏi điền khuyết</h2>
        <asp:HiddenField ID="hdId" runat="server" />
        <asp:HiddenField ID="hdIdTraLoi" runat="server" />
        <table>
            <tr><td>Loại câu hỏi</td><td><dx:ASPxComboBox ID="cboLoaiCauHoi" runat="server" /></td></tr>
            <tr><td>Thuộc câu hỏi</td><td><dx:ASPxComboBox ID="cboThuocCauHoi" runat="server" /></td></tr>
            <tr><td>Tên</td><td><dx:ASPxTextBox ID="txtTen" runat="server" /></td></tr>
            <tr><td>Âm thanh, phim</td><td><asp:FileUpload ID="UploadFile" runat="server" /> <dx:ASPxButton ID="btnInsertMedia" runat="server" Text="Chèn" OnClick="btnInsertMedia_Click" /></td></tr>
            <tr><td>Nội dung</td><td><dx:ASPxHtmlEditor ID="htmlNoiDungCauHoi" runat="server" /></td></tr>
            <tr><td>Điểm</td><td><dx:ASPxTextBox ID="txtDiem" runat="server" /></td></tr>
            <tr><td>Đáp án</td><td><asp:HiddenField ID="hdResponse" runat="server" /><input type="text" id="txtResponse" onchange="document.getElementById('hdResponse').value = this.value;" /></td></tr>
            <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
        </table>
        <script type="text/javascript">
            // Shows the answer held in hdResponse; editing it writes it back there.
            function getQuestionView() {
                document.getElementById('txtResponse').value = document.getElementById('hdResponse').value;
            }
        </script>
        <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
        <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
    </form>
</body>
</html>
