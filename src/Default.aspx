<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Ngân hàng câu hỏi</title></head>
<body>
    <h1>Ngân hàng câu hỏi</h1>
    <ul>
        <li><a href="QLCauHoi/QLCauHoi.aspx">Câu hỏi</a></li>
        <li><a href="QLCauHoi/LoaiCauHoi.aspx">Loại câu hỏi</a></li>
        <li><a href="QLCauHoi/QLCauTrucDeThi.aspx">Cấu trúc đề thi</a></li>
        <li><a href="QLCauHoi/ImportCauHoi.aspx">Nhập câu hỏi từ Word</a></li>
        <li><a href="QLCauHoi/UpdateTblLoaiCauHoi_Cache.aspx">Cập nhật bảng loại câu hỏi</a></li>
    </ul>
</body>
</html>
