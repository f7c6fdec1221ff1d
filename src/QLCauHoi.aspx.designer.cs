public partial class QLCauHoi
{
    protected global::System.Web.UI.WebControls.CheckBox chkDienKhuyet;
    protected global::System.Web.UI.WebControls.CheckBox chkGhepDoi;
    protected global::System.Web.UI.WebControls.CheckBox chkShortAnswer;
    protected global::System.Web.UI.WebControls.CheckBox chkSorting;
    protected global::System.Web.UI.WebControls.CheckBox chkTracNghiem;
    protected global::System.Web.UI.WebControls.CheckBox chkWritting;
    protected global::DevExpress.Web.ASPxGridView.ASPxGridView gvListData;
    protected global::System.Web.UI.WebControls.HiddenField hdIdLoaiCauHoi;
    protected global::DevExpress.Web.ASPxEditors.ASPxLabel lbNhan;
    protected global::DevExpress.Web.ASPxTreeList.ASPxTreeList treeLoai;
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtTen;
}
