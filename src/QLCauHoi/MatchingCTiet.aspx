<%@ Page Language="C#" Inherits="MatchingCTiet" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Câu hỏi ghép đôi</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Câu hỏi ghép đôi</h2>
        <asp:HiddenField ID="hdId" runat="server" />
        <asp:HiddenField ID="hdIdTraLoi" runat="server" />
        <table>
            <tr><td>Loại câu hỏi</td><td><dx:ASPxComboBox ID="cboLoaiCauHoi" runat="server" /></td></tr>
            <tr><td>Thuộc câu hỏi</td><td><dx:ASPxComboBox ID="cboThuocCauHoi" runat="server" /></td></tr>
            <tr><td>Tên</td><td><dx:ASPxTextBox ID="txtTen" runat="server" /></td></tr>
            <tr><td>Âm thanh, phim</td><td><asp:FileUpload ID="UploadFile" runat="server" /> <dx:ASPxButton ID="btnInsertMedia" runat="server" Text="Chèn" OnClick="btnInsertMedia_Click" /></td></tr>
            <tr><td>Nội dung</td><td><dx:ASPxHtmlEditor ID="htmlNoiDungCauHoi" runat="server" /></td></tr>
            <tr><td>Điểm</td><td><dx:ASPxTextBox ID="txtDiem" runat="server" /></td></tr>
            <tr><td>Cặp 1</td><td><dx:ASPxHtmlEditor ID="htmlMatchingAnswer1" runat="server" /> <dx:ASPxHtmlEditor ID="htmlMatchingAnswerA" runat="server" /></td></tr>
            <tr><td>Cặp 2</td><td><dx:ASPxHtmlEditor ID="htmlMatchingAnswer2" runat="server" /> <dx:ASPxHtmlEditor ID="htmlMatchingAnswerB" runat="server" /></td></tr>
            <tr><td>Cặp 3</td><td><dx:ASPxHtmlEditor ID="htmlMatchingAnswer3" runat="server" /> <dx:ASPxHtmlEditor ID="htmlMatchingAnswerC" runat="server" /></td></tr>
            <tr><td>Cặp 4</td><td><dx:ASPxHtmlEditor ID="htmlMatchingAnswer4" runat="server" /> <dx:ASPxHtmlEditor ID="htmlMatchingAnswerD" runat="server" /></td></tr>
            <tr><td>Cặp 5</td><td><dx:ASPxHtmlEditor ID="htmlMatchingAnswer5" runat="server" /> <dx:ASPxHtmlEditor ID="htmlMatchingAnswerE" runat="server" /></td></tr>
            <tr><td>Cặp 6</td><td><dx:ASPxHtmlEditor ID="htmlMatchingAnswer6" runat="server" /> <dx:ASPxHtmlEditor ID="htmlMatchingAnswerF" runat="server" /></td></tr>
            <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
        </table>
        <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
        <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
    </form>
</body>
</html>
