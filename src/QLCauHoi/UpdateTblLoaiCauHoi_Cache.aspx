<%@ Page Language="C#" Inherits="QLCauHoi_UpdateTblLoaiCauHoi_Cache" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Cập nhật bảng loại câu hỏi</title></head>
<body>
    <form id="form1" runat="server">
        <dx:ASPxButton ID="btnUpdate" runat="server" Text="Cập nhật" OnClick="btnUpdate_Click" />
        <dx:ASPxLabel ID="lblThongBao" runat="server" />
        <p><a href="../Default.aspx">Trang chủ</a></p>
    </form>
</body>
</html>
