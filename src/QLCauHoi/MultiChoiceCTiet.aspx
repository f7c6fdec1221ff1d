<%@ Page Language="C#" Inherits="MultiChoiceCTiet" ValidateRequest="false" EnableEventValidation="false" %>
<%-- Mono validates the radio group of the options even when none of them is checked, and then
     refuses the postback: event validation is off on this page. --%>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Câu hỏi trắc nghiệm</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Câu hỏi trắc nghiệm</h2>
        <asp:HiddenField ID="hdId" runat="server" />
        <asp:HiddenField ID="hdSoPA" runat="server" />
        <table>
            <tr><td>Loại câu hỏi</td><td><dx:ASPxComboBox ID="cboLoaiCauHoi" runat="server" /></td></tr>
            <tr><td>Thuộc câu hỏi</td><td><dx:ASPxComboBox ID="cboThuocCauHoi" runat="server" /></td></tr>
            <tr><td>Tên</td><td><dx:ASPxTextBox ID="txtTen" runat="server" /></td></tr>
            <tr><td>Âm thanh, phim</td><td><asp:FileUpload ID="UploadFile" runat="server" /> <dx:ASPxButton ID="btnInsertMedia" runat="server" Text="Chèn" OnClick="btnInsertMedia_Click" /></td></tr>
            <tr><td>Nội dung</td><td><dx:ASPxHtmlEditor ID="htmlNoiDungCauHoi" runat="server" /></td></tr>
            <tr><td>Điểm</td><td><dx:ASPxTextBox ID="txtDiem" runat="server" /></td></tr>
            <tr><td></td><td><asp:CheckBox ID="chkMultiAnswer" runat="server" Text="Nhiều đáp án đúng" /> <asp:CheckBox ID="chkDaoPhuongAn" runat="server" Text="Đảo phương án" /></td></tr>
            <tr><td>Phương án 1</td><td><asp:HiddenField ID="hdId1" runat="server" /><asp:RadioButton ID="optPA1" runat="server" GroupName="PA" /><asp:CheckBox ID="chkPA1" runat="server" /><dx:ASPxHtmlEditor ID="htmlPhuongAn1" runat="server" /></td></tr>
            <tr><td>Phương án 2</td><td><asp:HiddenField ID="hdId2" runat="server" /><asp:RadioButton ID="optPA2" runat="server" GroupName="PA" /><asp:CheckBox ID="chkPA2" runat="server" /><dx:ASPxHtmlEditor ID="htmlPhuongAn2" runat="server" /></td></tr>
            <tr><td>Phương án 3</td><td><asp:HiddenField ID="hdId3" runat="server" /><asp:RadioButton ID="optPA3" runat="server" GroupName="PA" /><asp:CheckBox ID="chkPA3" runat="server" /><dx:ASPxHtmlEditor ID="htmlPhuongAn3" runat="server" /></td></tr>
            <tr><td>Phương án 4</td><td><asp:HiddenField ID="hdId4" runat="server" /><asp:RadioButton ID="optPA4" runat="server" GroupName="PA" /><asp:CheckBox ID="chkPA4" runat="server" /><dx:ASPxHtmlEditor ID="htmlPhuongAn4" runat="server" /></td></tr>
            <tr><td>Phương án 5</td><td><asp:HiddenField ID="hdId5" runat="server" /><asp:RadioButton ID="optPA5" runat="server" GroupName="PA" /><asp:CheckBox ID="chkPA5" runat="server" /><dx:ASPxHtmlEditor ID="htmlPhuongAn5" runat="server" /></td></tr>
            <tr><td>Phương án 6</td><td><asp:HiddenField ID="hdId6" runat="server" /><asp:RadioButton ID="optPA6" runat="server" GroupName="PA" /><asp:CheckBox ID="chkPA6" runat="server" /><dx:ASPxHtmlEditor ID="htmlPhuongAn6" runat="server" /></td></tr>
            <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
        </table>
        <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
        <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
    </form>
</body>
</html>
