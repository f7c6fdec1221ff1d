/*
 * Browses a tree of question categories in which each row's parent code is its Ma minus the last
 * four characters, or empty when Ma has four or fewer. Focusing a tree node lists that node's
 * direct children in the grid, and the root button lists rows whose Ma is shorter than four
 * characters. The current choice, a code or "Root", lives in hdMaLoaiCauHoi and is written to a
 * one-day cookie before each Server.Transfer to the detail page. The first load of this page reads
 * that cookie back and shows the same list again.
 */
using System;
using System.Data;
using System.Web;
using System.Collections.Generic;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DRAVATRO.Library.Common;
using DRAVATRO.Bean;
using DRAVATRO.Model;
public partial class LoaiCauHoi : BasePage 
{
    Utils ut = new Utils();
    string CookieName = "LoaiCauHoi";
    protected override void PageLoad(object sender, EventArgs e)
    {
        // The tree is bound on every request, postbacks included, before any handler reads
        // treeLoai. MaCha example: Ma "00010002" gives "0001", while Ma "0001" gives '' and so
        // sits at the top of the tree.
        string sSQL = "SELECT Id,Ma,Ten,case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end AS MaCha FROM tblLoaiCauHoi_Cache";
        DataTable dt = ut.getDataTable(sSQL);
        ut.LoadTreeList(treeLoai, dt, "Ma", "MaCha");
        if (!IsPostBack)
        {
            LoadData();
            sLoadCookies();
            if (hdMaLoaiCauHoi.Value == "Root")
            {
                btnRoot_Click(sender, e);
            }
            else
            {
                if (hdMaLoaiCauHoi.Value != "")            
                    ut.SetValueForTreeList(treeLoai, hdMaLoaiCauHoi.Value);
                treeLoai_FocusedNodeChanged(sender, e);
            }
        }

        
    }
    
    /// <summary>
    /// Stores the current code under the key hdMaLoaiCauHoi, and each save pushes the expiry one
    /// day past now.
    /// </summary>
    private void sSaveCookies()
    {
        HttpCookie cookie = Request.Cookies.Get(CookieName);
        if (cookie == null)
        {
            cookie = new HttpCookie(CookieName);
            Response.Cookies.Add(cookie);
        }
        cookie.Expires = DateTime.Now.AddDays(1);
        cookie["hdMaLoaiCauHoi"] = hdMaLoaiCauHoi.Value;        
        Response.Cookies.Set(cookie);
    }
    private void sLoadCookies()
    {
        HttpCookie cookie = Request.Cookies.Get(CookieName);
        if (cookie != null)
        {
            hdMaLoaiCauHoi.Value = cookie["hdMaLoaiCauHoi"];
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
        // Rebinds the tree, so a category deleted on this postback leaves it.
        ut.LoadTreeList(treeLoai, ut.getDataTable("SELECT Id,Ma,Ten,case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end AS MaCha FROM tblLoaiCauHoi_Cache"), "Ma", "MaCha");
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect(Utils.HomeURL);
    }
    protected void btnThem_Click(object sender, EventArgs e)
    {
        // The cookie is written first so that, when this page is next loaded, PageLoad reopens the
        // same node or root list.
        sSaveCookies();
        string sURL = "~/QLCauHoi/LoaiCauHoiCTiet.aspx?MaLoaiCauHoiCha=" + (hdMaLoaiCauHoi.Value == "Root" ? "0" : hdMaLoaiCauHoi.Value);
        Server.Transfer(sURL);
    }
   
    protected void treeLoai_FocusedNodeChanged(object sender, EventArgs e)
    {
        // Lists the direct children of the focused node by recomputing each row's parent code in
        // SQL, with quotes in the code doubled before it is embedded. Example: focusing "0001"
        // lists "00010001" and "00010002" in Ma order. A null code becomes '', which lists the
        // rows of four characters or fewer.
        string Ma = ut.GetValueTreeList(treeLoai);
        lbNhan.Text = "Danh sách loại câu hỏi thuộc loại: " + (treeLoai.FocusedNode == null ? "" : treeLoai.FocusedNode.GetValue("Ten").ToString());
        hdMaLoaiCauHoi.Value = Ma;
        string sSQL = string.Format("SELECT ID,Ma,Ten,GhiChu FROM tblLoaiCauHoi WHERE case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end='{0}' Order by Ma", (Ma ?? "").Replace("'", "''"));
        DataTable dtSource = ut.getDataTable(sSQL);
        ut.fView(dtSource, new string[] { "Ten", "GhiChu"});
        ut.LoadGridView(gvListData, dtSource, "ID");
    }
    protected void btnSua_Click(object sender, EventArgs e)
    {
        try
        {
            // Acts on the focused row. FocusedRowIndex is negative when no row is focused, and
            // then nothing happens.
            if (gvListData.FocusedRowIndex < 0)
                return;
            int Id = Convert.ToInt32(gvListData.GetRowValues(gvListData.FocusedRowIndex, "ID"));
            LoaiCauHoiModel.Instance.LoadLoaiCauHoi(Id);
            sSaveCookies();
            string sURL = string.Format("~/QLCauHoi/LoaiCauHoiCTiet.aspx?MaLoaiCauHoiCha={0}&Id={1}", hdMaLoaiCauHoi.Value, Id);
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
            if (gvListData.FocusedRowIndex < 0)
                return;
            int Id = Convert.ToInt32(gvListData.GetRowValues(gvListData.FocusedRowIndex, "ID"));
            LoaiCauHoiModel.Instance.LoadLoaiCauHoi(Id);
            sSaveCookies();
            string sURL = string.Format("~/QLCauHoi/LoaiCauHoiCTiet.aspx?View=1&MaLoaiCauHoiCha={0}&Id={1}", hdMaLoaiCauHoi.Value, Id);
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
            // Delete acts on the check-box selection, not on the focused row. Each ID must be a
            // boxed int for the cast, and the cache table is refreshed after every single delete.
            // An exception stops the remaining deletes, but the tree and list below are still
            // reloaded.
            List<object> selValues = gvListData.GetSelectedFieldValues("ID");
            foreach (object id in selValues)
            {
                LoaiCauHoiModel.Instance.DeleteLoaiCauHoi((int)id);
                ut.fUpdate_tblLoaiCauHoi_Cache();
            }            
        }
        catch
        {
        }
        LoadData();
        // The list shown before the delete is reloaded, the top level or the current node's
        // children, so deleted rows disappear.
        if (hdMaLoaiCauHoi.Value == "Root")
            btnRoot_Click(sender, e);
        else
            treeLoai_FocusedNodeChanged(sender, e);
    }
    protected void btnRoot_Click(object sender, EventArgs e)
    {
        // Marks the root list as the current choice, which the cookie and btnThem then pass on.
        hdMaLoaiCauHoi.Value = "Root";
        lbNhan.Text = "Danh sách loại câu hỏi gốc";
        string sSQL = string.Format("SELECT ID,Ma,Ten,GhiChu FROM tblLoaiCauHoi WHERE Len(Ma)<4");
        DataTable dtSource = ut.getDataTable(sSQL);
        ut.fView(dtSource, new string[] { "Ten", "GhiChu" });
        ut.LoadGridView(gvListData, dtSource, "ID");
    }
    protected void gvListData_CustomColumnDisplayText(object sender, ASPxGridViewColumnDisplayTextEventArgs e)
    {
        // Shows a 1-based row number, so visible row 0 displays "1".
        if (e.Column.Name == "colTT")
        {
            e.DisplayText = (e.VisibleRowIndex + 1).ToString();
        }
    }
}
