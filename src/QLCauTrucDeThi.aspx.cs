/*
 * Manages exam structures. A list box holds them newest first, and selecting one fills its answer
 * time, notes and subject. It also fills a grid of the question categories the structure draws
 * from, with their question counts totalled in a column caption. Before each transfer to the
 * detail page, the selected ID is kept in a one-day cookie so the next first load reselects it.
 * The exit button expires that cookie. Deleting removes the structure's category links, then the
 * structure itself, and then reloads the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DRAVATRO.Library.Common;
using DRAVATRO.Model;
using DRAVATRO.Bean;
public partial class QLCauTrucDeThi : BasePage
{
    Utils ut = new Utils();
    string CookieName = "QLCauTrucDeThi";
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Order matters: the list must be filled before the cookie can reselect an item, and
            // the details are shown only after that. With no cookie and no selection, the handler
            // returns early and the form stays empty.
            LoadData();
            sLoadCookies();
            lstCauTrucDe_SelectedIndexChanged(sender, e);
        }
    }
    private void sSaveCookies()
    {
        HttpCookie cookie = Request.Cookies.Get(CookieName);
        if (cookie == null)
        {
            cookie = new HttpCookie(CookieName);
            Response.Cookies.Add(cookie);
        }
        cookie.Expires = DateTime.Now.AddDays(1);
        // The list box value is stored as text, which sLoadCookies passes back to
        // SetValueForListBox.
        cookie["IdCauTrucDe"] = ut.getValueListBox(lstCauTrucDe).ToString();
                
        Response.Cookies.Set(cookie);
    }
    private void sLoadCookies()
    {
        HttpCookie cookie = Request.Cookies.Get(CookieName);
        if (cookie != null)
        {
            ut.SetValueForListBox(lstCauTrucDe, cookie["IdCauTrucDe"]);

        }
    }
    private void sDeleteCookies()
    {
        HttpCookie cookie = Request.Cookies.Get(this.CookieName);
        if (cookie != null)
        {
            cookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Set(cookie);
        }
    }
    private void LoadData()
    {
        string sSQL = "SELECT ID, Ten FROM tblCauTrucDeThi ORDER BY ID DESC";
        ut.LoadListBox(lstCauTrucDe, sSQL);

        sSQL = "SELECT ID, Ten FROM tblMonThi";
        ut.LoadComboBox(cboMonThi, sSQL);
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        sDeleteCookies();
        Response.Redirect(Utils.HomeURL);
    }
    protected void btnThem_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        // No Id is passed here, unlike the edit and detail buttons.
        string sURL = "~/QLCauHoi/CauTrucDeCTiet.aspx";
        Server.Transfer(sURL);
    }
    protected void btnSua_Click(object sender, EventArgs e)
    {
        // Server.Transfer ends the request with a ThreadAbortException, which ASP.NET rethrows
        // after the empty catch, so the catch does not stop the transfer. Other errors end the
        // click with no message.
        try
        {
            if (lstCauTrucDe.SelectedIndex<0)
                return;
            int Id = ut.getInt(ut.getValueListBox(lstCauTrucDe));

            sSaveCookies();
            string sURL = string.Format("~/QLCauHoi/CauTrucDeCTiet.aspx?Id={0}", Id);
            Server.Transfer(sURL);
        }
        catch
        {
        }
    }
    protected void btnChiTiet_Click(object sender, EventArgs e)
    {
        try
        {
            if (lstCauTrucDe.SelectedIndex < 0)
                return;
            int Id = ut.getInt(ut.getValueListBox(lstCauTrucDe));

            sSaveCookies();
            // View=1 is the only difference from the edit button.
            string sURL = string.Format("~/QLCauHoi/CauTrucDeCTiet.aspx?View=1&Id={0}",  Id);
            Server.Transfer(sURL);
        }
        catch
        {
        }
    }

    protected void btnXoa_Click(object sender, EventArgs e)
    {
        try
        {
            if (lstCauTrucDe.SelectedIndex < 0)
                return;
            int IdCauTrucDe = ut.getInt(ut.getValueListBox(lstCauTrucDe));
            // The category links are removed before the structure row itself. A failure in this
            // sequence is reported above the list, which is reloaded anyway.
            string sSQL = string.Format("DELETE FROM tblLoaiCauHoi_CauTrucDeThi WHERE IDCauTrucDe={0}", IdCauTrucDe);
            ut.ExecuteSQL(sSQL);
            CauTrucDeThiModel.Instance.DeleteCauTrucDeThi(IdCauTrucDe);
        }
        catch
        {
            lbNhan.Text = "Không xóa được cấu trúc đề thi!";
        }
        // The list is rebound whether or not the delete succeeded, and the details are then
        // refreshed for whatever item is still selected.
        LoadData();
        lstCauTrucDe_SelectedIndexChanged(sender, e);
    }
    protected void lstCauTrucDe_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (lstCauTrucDe.SelectedIndex < 0)
            return;
        int IdCauTrucDeThi = ut.getInt(ut.getValueListBox(lstCauTrucDe));
        CauTrucDeThiBean m_CauTrucDeThiBean = CauTrucDeThiModel.Instance.LoadCauTrucDeThi(IdCauTrucDeThi);
        txtThoiGianLamBai.Text = m_CauTrucDeThiBean.ThoiGianLamBai.ToString();
        txtGhiChu.Text = ut.fView(m_CauTrucDeThiBean.GhiChu);
        ut.SetValueForComboBox(cboMonThi, m_CauTrucDeThiBean.IdMonThi);

        // Categories come in the structure's STT order and are keyed by the category ID.
        string sSQL = string.Format(@"SELECT tblLoaiCauHoi.ID, tblLoaiCauHoi.Ten As TenLoaiCauHoi, tblLoaiCauHoi_CauTrucDeThi.SoCauHoi
            FROM         tblLoaiCauHoi INNER JOIN
                                  tblLoaiCauHoi_CauTrucDeThi ON tblLoaiCauHoi.ID = tblLoaiCauHoi_CauTrucDeThi.IDLoaiCauHoi
            WHERE     (tblLoaiCauHoi_CauTrucDeThi.IDCauTrucDe = {0})
            ORDER BY tblLoaiCauHoi_CauTrucDeThi.STT",IdCauTrucDeThi);
        DataTable dtSource = ut.getDataTable(sSQL);
        ut.fView(dtSource, new string[] { "TenLoaiCauHoi"});
        ut.LoadGridView(gvListData, dtSource, "ID");
        lbNhan.Text = "Danh sách loại câu hỏi thuộc cấu trúc đề: " + ut.getTextListBox(lstCauTrucDe);

        // Sums SoCauHoi over the rows. For counts 10, 5 and 15 the caption ends in "30", and an
        // empty grid gives 0.
        int TongSoCau = 0;
        foreach (DataRow row in dtSource.Rows)
        {
            TongSoCau += ut.getInt(row["SoCauHoi"]);
        }
        gvListData.Columns["SoCau"].Caption = "Số câu: " + TongSoCau.ToString();
    }
    protected void gvListData_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.Name == "colTT")
        {
            // Shows a 1-based row number, so visible row 0 displays "1".
            e.DisplayText = (e.VisibleRowIndex + 1).ToString();
        }
    }
}
