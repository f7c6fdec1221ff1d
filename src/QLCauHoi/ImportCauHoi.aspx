<%@ Page Language="C#" Inherits="ImportCauHoi" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Nhập câu hỏi từ Word</title></head>
<body>
    <form id="form1" runat="server">
        <h2>Nhập câu hỏi từ Word</h2>
        <asp:HiddenField ID="hdIdCauHoi1" runat="server" />
        <asp:HiddenField ID="hdIdCauHoi2" runat="server" />
        <asp:HiddenField ID="hdIdCauHoiDuocChon" runat="server" />
        <p>
            <asp:FileUpload ID="UploadFile" runat="server" />
            <dx:ASPxButton ID="btnUploadFile" runat="server" Text="Tải lên" OnClick="btnUploadFile_Click" />
            <dx:ASPxHyperLink ID="ASPxHyperLink1" runat="server" NavigateUrl="~/Default.aspx" Text="Trang chủ" />
        </p>
        <table>
            <tr>
                <td valign="top">
                    Loại <dx:ASPxComboBox ID="cboLoaiCauHoi" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cboLoaiCauHoi_SelectedIndexChanged" />
                    <dx:ASPxButton ID="btnChon" runat="server" Text="Chọn" OnClick="btnChon_Click" />
                    Chưa phân loại <dx:ASPxLabel ID="lbSoCau1" runat="server" />
                    <div onclick="ghiIdChon('lstChuaPhanLoai', 'hdIdCauHoi1')">
                        <dx:ASPxListBox ID="lstChuaPhanLoai" runat="server" SelectionMode="CheckColumn" />
                    </div>
                    <dx:ASPxButton ID="btnCheckAll1" runat="server" Text="Chọn hết" AutoPostBack="false" ClientSideEvents-Click="function (s, e) { chonHet('lstChuaPhanLoai', 'hdIdCauHoi1', true); }" />
                    <dx:ASPxButton ID="btnUnCheckAll1" runat="server" Text="Bỏ chọn" AutoPostBack="false" ClientSideEvents-Click="function (s, e) { chonHet('lstChuaPhanLoai', 'hdIdCauHoi1', false); }" />
                    <dx:ASPxButton ID="btnXoa" runat="server" Text="Xóa" OnClick="btnXoa_Click" />
                </td>
                <td valign="top">
                    <dx:ASPxButton ID="btnAdd" runat="server" Text="&gt;&gt;" OnClick="btnAdd_Click" /><br />
                    <dx:ASPxButton ID="btnRemove" runat="server" Text="&lt;&lt;" OnClick="btnRemove_Click" />
                </td>
                <td valign="top">
                    Đã chọn <dx:ASPxLabel ID="lbSoCau2" runat="server" />
                    <div onclick="ghiIdChon('lstChon', 'hdIdCauHoi2')">
                        <dx:ASPxListBox ID="lstChon" runat="server" SelectionMode="CheckColumn" />
                    </div>
                    <dx:ASPxButton ID="btnCheckAll2" runat="server" Text="Chọn hết" AutoPostBack="false" ClientSideEvents-Click="function (s, e) { chonHet('lstChon', 'hdIdCauHoi2', true); }" />
                    <dx:ASPxButton ID="btnUnCheckAll2" runat="server" Text="Bỏ chọn" AutoPostBack="false" ClientSideEvents-Click="function (s, e) { chonHet('lstChon', 'hdIdCauHoi2', false); }" />
                </td>
                <td valign="top">
                    Đưa vào loại
                    <dx:ASPxTreeList ID="treeLoai" runat="server">
                        <Columns><dx:TreeListDataColumn FieldName="Ten" Caption="Loại câu hỏi" /></Columns>
                    </dx:ASPxTreeList>
                    Điểm <dx:ASPxTextBox ID="txtDiem" runat="server" />
                    <dx:ASPxButton ID="btnCapNhat" runat="server" Text="Cập nhật" OnClick="btnCapNhat_Click" />
                    <dx:ASPxButton ID="btnThoat" runat="server" Text="Thoát" OnClick="btnThoat_Click" />
                </td>
            </tr>
        </table>
        <script type="text/javascript">
            // Writes the ids of the checked questions of a list into its hidden field, comma separated.
            function ghiIdChon(list, hidden) {
                var ids = [], boxes = document.getElementById(list).getElementsByTagName('input');
                for (var i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].value);
                document.getElementById(hidden).value = ids.join(',');
            }
            // Checks or unchecks a whole list.
            function chonHet(list, hidden, checked) {
                var boxes = document.getElementById(list).getElementsByTagName('input');
                for (var i = 0; i < boxes.length; i++) boxes[i].checked = checked;
                ghiIdChon(list, hidden);
            }
        </script>
    </form>
</body>
</html>
