public partial class MatchingCTiet
{
    protected global::System.Web.UI.WebControls.FileUpload UploadFile;
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnCapNhat;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboLoaiCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboThuocCauHoi;
    protected global::System.Web.UI.WebControls.HiddenField hdId;
    protected global::System.Web.UI.WebControls.HiddenField hdIdTraLoi;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswer1;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswer2;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswer3;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswer4;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswer5;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswer6;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswerA;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswerB;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswerC;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswerD;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswerE;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlMatchingAnswerF;
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiem;
    protected global::DevExpress.Web.ASPxEditors.ASPxMemo txtGhiChu;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtTen;
}
