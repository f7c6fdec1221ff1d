/*
 * Lists questions for the category chosen in a tree, filtered by question type or by name, and
 * routes to the per-type detail pages. The tree is rebuilt on every request. On the first request
 * the category saved in a cookie is restored and focused, then the filter runs. hdIdLoaiCauHoi
 * holds the current category's Id: sLocDuLieu sets it, the add buttons pass it on, and
 * sSaveCookies stores it before each transfer. That lets a detail page's return to QLCauHoi.aspx
 * reopen the same category; btnThoat_Click clears it.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxEditors;

public partial class QLCauHoi : BasePage
{
    DRAVATRO.Library.Common.Utils ut = new DRAVATRO.Library.Common.Utils();
    /// <summary>
    /// One cookie under this name holds the page's remembered state, currently only hdIdLoaiCauHoi.
    /// </summary>
    String CookieName = "QLCauHoi";
    protected override void PageLoad(object sender, EventArgs e)
    {
        // MaCha drops the last four characters of Ma, so "00010002" has parent "0001"; codes of
        // four or fewer characters get '' and become roots.
        String sql = "SELECT Id,Ma,Ten,case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end AS MaCha FROM tblLoaiCauHoi_Cache";
        DataTable dt = ut.getDataTable(sql);
        ut.LoadTreeList(treeLoai, dt, "Ma", "MaCha");
        if (!IsPostBack)
        {
            LoadData();
            sLoadCookies();
            int idLoai = ut.getInt(hdIdLoaiCauHoi.Value);
            if (idLoai > 0)
            {
                DRAVATRO.Bean.LoaiCauHoiBean tBean = DRAVATRO.Model.LoaiCauHoiModel.Instance.LoadLoaiCauHoi(idLoai);
                if (tBean != null)
                    ut.SetValueForTreeList(treeLoai, tBean.Ma);
            }
            // Runs the filter once on first load, so the grid matches the restored or default
            // focused node.
            treeLoai_FocusedNodeChanged(sender, e);
        }
    }
    /// <summary>
    /// Save Cookies
    /// </summary>
    private void sSaveCookies()
    {
        // A cookie not sent with the request is created and added to the response. The expiry is
        // pushed one day ahead on every save.
        HttpCookie cookies = Request.Cookies.Get(CookieName);
        if (cookies == null)
        {
            cookies = new HttpCookie(CookieName);
            Response.Cookies.Add(cookies);
        }

        cookies.Expires = DateTime.Now.AddDays(1);

        cookies["hdIdLoaiCauHoi"] = hdIdLoaiCauHoi.Value;

        Response.Cookies.Set(cookies);
    }
    /// <summary>
    /// Load Cookies
    /// </summary>
    private void sLoadCookies()
    {
        HttpCookie cookies = Request.Cookies.Get(CookieName);
        if (cookies != null)
        {
            // Only fills the hidden field; PageLoad then looks up that Id's Ma to focus the tree
            // node.
            hdIdLoaiCauHoi.Value = cookies["hdIdLoaiCauHoi"];
        }
    }
    /// <summary>
    /// Delete Cookies
    /// </summary>
    private void sDeleteCookies()
    {
        HttpCookie cookies = Request.Cookies.Get(CookieName);
        if (cookies != null)
        {
            // Expires the cookie a day in the past, so the browser drops it.
            cookies.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Set(cookies);
        }
    }
    void LoadData()
    {

    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        sDeleteCookies();
        Response.Redirect(DRAVATRO.Library.Common.Utils.HomeURL);
    }
    protected void btnThem_Click(object sender, EventArgs e)
    {
    }
    void sLocDuLieu()
    {
        // The filter starts with IDCauHoiCha = BAI_DOC and each checked type is ORed on, so those
        // rows appear even when no box is checked.
        String sql = string.Format("IDCauHoiCha={0}", DRAVATRO.Library.Common.clsThuocCauHoi.BAI_DOC);

        if (chkTracNghiem.Checked)
        {
            sql += string.Format(" or tblCauHoi.IDCachHoi={0}", DRAVATRO.Library.Common.clsCachHoi.MULTI_CHOICE);
        }
        if (chkDienKhuyet.Checked)
        {
            sql += string.Format(" or tblCauHoi.IDCachHoi={0}", DRAVATRO.Library.Common.clsCachHoi.FILL_BLANK);
        }
        if (chkGhepDoi.Checked)
        {
            sql += string.Format(" or tblCauHoi.IDCachHoi={0}", DRAVATRO.Library.Common.clsCachHoi.MATCHING);
        }
        if (chkShortAnswer.Checked)
        {
            sql += string.Format(" or tblCauHoi.IDCachHoi={0}", DRAVATRO.Library.Common.clsCachHoi.SHORT_ANSWER);
        }
        if (chkWritting.Checked)
        {
            sql += string.Format(" or tblCauHoi.IDCachHoi={0}", DRAVATRO.Library.Common.clsCachHoi.WRITTING);
        }
        if (chkSorting.Checked)
        {
            sql += string.Format(" or tblCauHoi.IDCachHoi={0}", DRAVATRO.Library.Common.clsCachHoi.SORTING);
        }

        // The focused node's Ma, with quotes doubled, is turned back into a category Id. That Id
        // becomes the new hdIdLoaiCauHoi used by the add buttons and cookies.
        String Gia_Tri = ut.GetValueTreeList(treeLoai);
        string sSQL = string.Format("Select Id from tblLoaiCauHoi Where Ma='{0}'", (Gia_Tri ?? "").Replace("'", "''"));
        int idLch = ut.fGetID_sql(sSQL);
        lbNhan.Text = treeLoai.FocusedNode == null ? "" : treeLoai.FocusedNode.GetValue("Ten").ToString();
        hdIdLoaiCauHoi.Value = idLch.ToString();

        // With no name entered, results are limited to the selected category. With a name, the
        // LIKE search runs across every category and the category is not applied.
        if (txtTen.Text.Trim() == "")
        {
            // The type filter sits in its own parentheses so its ORs cannot bypass the AND.
            // CauHoiCha is the row's own ID when IDCauHoiCha is -1 and the parent ID otherwise.
            // Ordering by it puts each 'Bài đọc' row directly before its child questions.
            sql = string.Format(@"SELECT     TOP (100) PERCENT tblCauHoi.ID, tblCauHoi.Ten, tblCauHoi.IDCachHoi, tblCauHoi.IDLoaiCauHoi, 
                      CASE WHEN IDCauHoiCha = - 1 THEN N'Bài đọc' WHEN IDCauHoiCha > 0 THEN tblCachHoi.Ten + N' (Bài đọc)' ELSE tblCachHoi.Ten END AS TenCachHoi, 
                      CASE WHEN IDCauHoiCha = - 1 THEN tblCauHoi.ID ELSE IDCauHoiCha END AS CauHoiCha
                FROM         tblCachHoi INNER JOIN
                      tblCauHoi ON tblCachHoi.ID = tblCauHoi.IDCachHoi
                WHERE     (tblCauHoi.IDLoaiCauHoi = {0} and ({1}))
                ORDER BY CauHoiCha, tblCauHoi.ID", idLch, sql);
        }
        else
        {
            sql = string.Format(@"SELECT     TOP (100) PERCENT tblCauHoi.ID, tblCauHoi.Ten, tblCauHoi.IDCachHoi, tblCauHoi.IDLoaiCauHoi, 
                      CASE WHEN IDCauHoiCha = - 1 THEN N'Bài đọc' WHEN IDCauHoiCha > 0 THEN tblCachHoi.Ten + N' (Bài đọc)' ELSE tblCachHoi.Ten END AS TenCachHoi, 
                      CASE WHEN IDCauHoiCha = - 1 THEN tblCauHoi.ID ELSE IDCauHoiCha END AS CauHoiCha
                FROM         tblCachHoi INNER JOIN
                      tblCauHoi ON tblCachHoi.ID = tblCauHoi.IDCachHoi
                WHERE     (tblCauHoi.Ten Like N'%{0}%' and ({1}))
                ORDER BY CauHoiCha, tblCauHoi.ID", (ut.fStore(txtTen.Text.Trim()) ?? "").Replace("'", "''"), sql);
        }
        DataTable dt = ut.getDataTable(sql);
        // The Ten column is converted with fView before binding, as the detail pages do for single
        // values.
        ut.fView(dt, "Ten");

        ut.LoadGridView(gvListData, dt, "ID");
    }
    protected void treeLoai_FocusedNodeChanged(object sender, EventArgs e)
    {
        sLocDuLieu();
    }

    /// <summary>
    /// Opens the focused question in the editor page matching its IdCachHoi; an unknown type goes
    /// back to QLCauHoi.aspx. The cookie is saved first so the list returns to the same category.
    /// </summary>
    protected void btnSua_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.gvListData.FocusedRowIndex < 0) return;
            int Id = (int)this.gvListData.GetRowValues(this.gvListData.FocusedRowIndex, "ID");

            DRAVATRO.Bean.CauHoiBean tBean = DRAVATRO.Model.CauHoiModel.Instance.LoadCauHoi(Id);
            string urlMoi = "~/QLCauHoi/";
            if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.MULTI_CHOICE)
            {
                urlMoi += "MultiChoiceCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.FILL_BLANK)
            {
                urlMoi += "Fill_In_BlankCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.MATCHING)
            {
                urlMoi += "MatchingCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.SHORT_ANSWER)
            {
                urlMoi += "ShortAnswerCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.WRITTING)
            {
                urlMoi += "WrittingCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.SORTING)
            {
                urlMoi += "SortingCTiet";
            }
            else
            {
                urlMoi += "QLCauHoi";
            }
            urlMoi += string.Format(".aspx?Id={0}", Id);

            sSaveCookies();
            Server.Transfer(urlMoi);
        }
        catch
        {
        }
    }
    /// <summary>
    /// Same routing as btnSua_Click, but adds View=1 so the detail page hides its save button.
    /// </summary>
    protected void btnChiTiet_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.gvListData.FocusedRowIndex < 0) return;
            int Id = (int)this.gvListData.GetRowValues(this.gvListData.FocusedRowIndex, "ID");

            DRAVATRO.Bean.CauHoiBean tBean = DRAVATRO.Model.CauHoiModel.Instance.LoadCauHoi(Id);
            string urlMoi = "~/QLCauHoi/";
            if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.MULTI_CHOICE)
            {
                urlMoi += "MultiChoiceCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.FILL_BLANK)
            {
                urlMoi += "Fill_In_BlankCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.MATCHING)
            {
                urlMoi += "MatchingCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.SHORT_ANSWER)
            {
                urlMoi += "ShortAnswerCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.WRITTING)
            {
                urlMoi += "WrittingCTiet";
            }
            else if (tBean.IdCachHoi == DRAVATRO.Library.Common.clsCachHoi.SORTING)
            {
                urlMoi += "SortingCTiet";
            }
            else
            {
                urlMoi += "QLCauHoi";
            }
            urlMoi += string.Format(".aspx?View=1&Id={0}", Id);

            sSaveCookies();
            Server.Transfer(urlMoi);
        }
        catch
        {
        }
    }
    /// <summary>
    /// The add buttons pass the current category as IdLoaiCauHoi, which the detail page preselects
    /// for a new question.
    /// </summary>
    protected void btnAddMultiChoice_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        string urlMoi = "~/QLCauHoi/MultiChoiceCTiet.aspx?IdLoaiCauHoi=" + this.hdIdLoaiCauHoi.Value;
        Server.Transfer(urlMoi);
    }
    protected void btnAddFill_In_Blank_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        string urlMoi = "~/QLCauHoi/Fill_In_BlankCTiet.aspx?IdLoaiCauHoi=" + this.hdIdLoaiCauHoi.Value;
        Server.Transfer(urlMoi);
    }
    protected void btnAddMatching_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        string urlMoi = "~/QLCauHoi/MatchingCTiet.aspx?IdLoaiCauHoi=" + this.hdIdLoaiCauHoi.Value;
        Server.Transfer(urlMoi);
    }
    protected void btnXoa_Click(object sender, EventArgs e)
    {
        try
        {
            // Uses the grid's selected rows (checkboxes), not the focused row that the edit
            // buttons use.
            List<object> fieldValues = this.gvListData.GetSelectedFieldValues("ID");
            foreach (object Id in fieldValues)
            {
                // Answers are deleted before their question. An exception ends the loop, and the
                // remaining selected rows are left in place.
                string sql = "DELETE FROM tblTraLoi WHERE IdCauHoi=" + Id.ToString();
                ut.ExecuteSQL(sql);

                DRAVATRO.Model.CauHoiModel.Instance.DeleteCauHoi((int)Id);
            }
        }
        catch
        {
        }
        LoadData();
        // Re-runs the filter so deleted rows disappear from the grid.
        treeLoai_FocusedNodeChanged(sender, e);
    }
    protected void gvListData_CustomColumnDisplayText(object sender, DevExpress.Web.ASPxGridView.ASPxGridViewColumnDisplayTextEventArgs e)
    {
        if (e.Column.Name == "colTT")
        {
            // Shows a 1-based row number counted over visible rows, not a stored value.
            e.DisplayText = (e.VisibleRowIndex + 1).ToString();
        }
    }
    protected void btnShortAnswer_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        string urlMoi = "~/QLCauHoi/ShortAnswerCTiet.aspx?IdLoaiCauHoi=" + this.hdIdLoaiCauHoi.Value;
        Server.Transfer(urlMoi);
    }
    /// <summary>
    /// Applies the current checkboxes and name text without changing the tree focus.
    /// </summary>
    protected void btnLoc_Click(object sender, EventArgs e)
    {
        sLocDuLieu();
    }
    protected void btnWritting_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        string urlMoi = "~/QLCauHoi/WrittingCTiet.aspx?IdLoaiCauHoi=" + this.hdIdLoaiCauHoi.Value;
        Server.Transfer(urlMoi);
    }
    protected void btnSorting_Click(object sender, EventArgs e)
    {
        sSaveCookies();
        string urlMoi = "~/QLCauHoi/SortingCTiet.aspx?IdLoaiCauHoi=" + this.hdIdLoaiCauHoi.Value;
        Server.Transfer(urlMoi);
    }
}
