public partial class LoaiCauHoi
{
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView gvListData;
    protected global::System.Web.UI.WebControls.HiddenField hdMaLoaiCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxLabel lbNhan;
    protected global::DevExpress.Web.ASPxTreeList.ASPxTreeList treeLoai;
}
