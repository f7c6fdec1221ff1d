<%@ Page Language="C#" Inherits="WrittingCTiet" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Câu hỏi tự luận</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Câu hỏi tự luận</h2>
        <asp:HiddenField ID="hdId" runat="server" />
        <asp:HiddenField ID="hdIdTraLoi" runat="server" />
        <asp:HiddenField ID="hdSoPA" runat="server" />
        <table>
            <tr><td>Loại câu hỏi</td><td><dx:ASPxComboBox ID="cboLoaiCauHoi" runat="server" /></td></tr>
            <tr><td>Thuộc câu hỏi</td><td><dx:ASPxComboBox ID="cboThuocCauHoi" runat="server" /></td></tr>
            <tr><td>Tên</td><td><dx:ASPxTextBox ID="txtTen" runat="server" /></td></tr>
            <tr><td>Âm thanh, phim</td><td><asp:FileUpload ID="UploadFile" runat="server" /> <dx:ASPxButton ID="btnInsertMedia" runat="server" Text="Chèn" OnClick="btnInsertMedia_Click" /></td></tr>
            <tr><td>Nội dung</td><td><dx:ASPxHtmlEditor ID="htmlNoiDungCauHoi" runat="server" /></td></tr>
            <tr><td>Điểm</td><td><dx:ASPxTextBox ID="txtDiem" runat="server" /></td></tr>
            <tr><td>Ý 1</td><td><asp:HiddenField ID="hdId1" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon1" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc1" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY1" runat="server" /></td></tr>
            <tr><td>Ý 2</td><td><asp:HiddenField ID="hdId2" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon2" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc2" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY2" runat="server" /></td></tr>
            <tr><td>Ý 3</td><td><asp:HiddenField ID="hdId3" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon3" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc3" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY3" runat="server" /></td></tr>
            <tr><td>Ý 4</td><td><asp:HiddenField ID="hdId4" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon4" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc4" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY4" runat="server" /></td></tr>
            <tr><td>Ý 5</td><td><asp:HiddenField ID="hdId5" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon5" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc5" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY5" runat="server" /></td></tr>
            <tr><td>Ý 6</td><td><asp:HiddenField ID="hdId6" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon6" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc6" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY6" runat="server" /></td></tr>
            <tr><td>Ý 7</td><td><asp:HiddenField ID="hdId7" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon7" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc7" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY7" runat="server" /></td></tr>
            <tr><td>Ý 8</td><td><asp:HiddenField ID="hdId8" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon8" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc8" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY8" runat="server" /></td></tr>
            <tr><td>Ý 9</td><td><asp:HiddenField ID="hdId9" runat="server" />Điểm <dx:ASPxTextBox ID="txtDiemCon9" runat="server" /> Mức <dx:ASPxComboBox ID="cboMuc9" runat="server" SelectedIndex="0"><Items><dx:ListEditItem Text="1" Value="1" /><dx:ListEditItem Text="2" Value="2" /><dx:ListEditItem Text="3" Value="3" /></Items></dx:ASPxComboBox><dx:ASPxHtmlEditor ID="htmlNoiDungY9" runat="server" /></td></tr>
            <tr><td>Ghi chú</td><td><dx:ASPxMemo ID="txtGhiChu" runat="server" /></td></tr>
        </table>
        <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
        <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
    </form>
</body>
</html>
