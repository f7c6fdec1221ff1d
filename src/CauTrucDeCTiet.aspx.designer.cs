public partial class CauTrucDeCTiet
{
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnCapNhat;
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMonThi;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView gvListData;
    protected global::System.Web.UI.WebControls.HiddenField hdIdLoaiCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxLabel lbThongBao;
    protected global::DevExpress.Web.ASPxEditors.ASPxLabel lbTongSoCau;
    protected global::DevExpress.Web.ASPxTreeList.ASPxTreeList treeLoai;
    protected global::DevExpress.Web.ASPxEditors.ASPxMemo txtGhiChu;
    protected global::System.Web.UI.WebControls.HiddenField txtId;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtSoCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtTen;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtThoiGianLamBai;
}
