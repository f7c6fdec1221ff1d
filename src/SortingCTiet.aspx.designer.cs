public partial class SortingCTiet
{
    protected global::System.Web.UI.WebControls.FileUpload UploadFile;
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnCapNhat;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboLoaiCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboThuocCauHoi;
    protected global::System.Web.UI.WebControls.HiddenField hdId;
    protected global::System.Web.UI.WebControls.HiddenField hdIdTraLoi;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungCauHoi;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlSorting1;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlSorting2;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlSorting3;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlSorting4;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlSorting5;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlSorting6;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiem;
    protected global::DevExpress.Web.ASPxEditors.ASPxMemo txtGhiChu;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtTen;
}
