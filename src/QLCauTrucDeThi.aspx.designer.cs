public partial class QLCauTrucDeThi
{
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMonThi;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView gvListData;
    protected global::DevExpress.Web.ASPxEditors.ASPxLabel lbNhan;
    protected global::DevExpress.Web.ASPxEditors.ASPxListBox lstCauTrucDe;
    protected global::DevExpress.Web.ASPxEditors.ASPxMemo txtGhiChu;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtThoiGianLamBai;
}
