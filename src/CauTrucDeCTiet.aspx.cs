/*
 * Edits an exam structure: its header fields plus an ordered list of question types, each with a
 * number of questions. The list lives in Session["lstLoaiCauHoi"] across postbacks. PageLoad
 * fetches it into lstLoaiCauHoi on every request and binds the grid to it, while the add, remove
 * and move handlers change the list and rebind. The type tree sets hdIdLoaiCauHoi and the
 * available count lbTongSoCau, which btnAdd_Click checks against. btnCapNhat_Click saves the
 * header, upserts each list entry with STT taken from its position, then deletes this structure's
 * stored entries that are no longer in the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DRAVATRO.Library.Common;
using DRAVATRO.Model;
using DRAVATRO.Bean;
using System.Collections.Generic;

public partial class CauTrucDeCTiet : BasePage
{
    private Utils ut = new Utils();
    private List<LoaiCauHoiTemp> lstLoaiCauHoi;

    protected override void PageLoad(object sender, EventArgs e)
    {
        // A type's parent code is its Ma minus the last four characters, so "00010002" sits under
        // "0001", and a code of four characters or fewer gets '' and becomes a root.
        string sql = "SELECT Id,Ma,Ten,case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end AS MaCha FROM tblLoaiCauHoi_Cache";
        DataTable dt = ut.getDataTable(sql);
        ut.LoadTreeList(treeLoai, dt, "Ma", "MaCha");

        if (Session["lstLoaiCauHoi"] != null)
            lstLoaiCauHoi = (List<LoaiCauHoiTemp>)Session["lstLoaiCauHoi"];
        else
        {
            lstLoaiCauHoi = new List<LoaiCauHoiTemp>();
            Session["lstLoaiCauHoi"] = lstLoaiCauHoi;
        }

        if (!IsPostBack)
        {
            // Every first load replaces the session list: LoadData either clears and refills it
            // or, in its catch block, stores a new empty one, so entries left from an earlier
            // visit are dropped.
            LoadData();

            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                btnCapNhat.Visible = false;
            }
            // Run once so that hdIdLoaiCauHoi and lbTongSoCau match the node that is focused when
            // the page opens.
            treeLoai_FocusedNodeChanged(sender, e);
        }

        gvListData.DataSource = lstLoaiCauHoi;
        gvListData.KeyFieldName = "Id";
        gvListData.DataBind();
    }

    private void LoadData()
    {
        string sql = "SELECT ID, Ten FROM tblMonThi";
        ut.LoadComboBox(cboMonThi, sql);
        try
        {
            int Id_int = System.Convert.ToInt32(Request.QueryString["Id"]);
            CauTrucDeThiBean entity = CauTrucDeThiModel.Instance.LoadCauTrucDeThi(Id_int);
            txtId.Value = entity.Id.ToString();
            txtTen.Text = ut.fView(entity.Ten);
            txtGhiChu.Text = ut.fView(entity.GhiChu);
            txtThoiGianLamBai.Text = entity.ThoiGianLamBai.ToString();
            ut.SetValueForComboBox(cboMonThi, entity.IdMonThi);

            sql = string.Format(@"SELECT tblLoaiCauHoi_CauTrucDeThi.ID, tblLoaiCauHoi.ID AS IDLoaiCauHoi, tblLoaiCauHoi.Ten As TenLoaiCauHoi, tblLoaiCauHoi_CauTrucDeThi.SoCauHoi,tblLoaiCauHoi_CauTrucDeThi.STT
            FROM         tblLoaiCauHoi INNER JOIN
                                  tblLoaiCauHoi_CauTrucDeThi ON tblLoaiCauHoi.ID = tblLoaiCauHoi_CauTrucDeThi.IDLoaiCauHoi
            WHERE     (tblLoaiCauHoi_CauTrucDeThi.IDCauTrucDe = {0})
            ORDER BY tblLoaiCauHoi_CauTrucDeThi.STT", Id_int);
            DataTable dtLoaiCauHoi = ut.getDataTable(sql);
            ut.fView(dtLoaiCauHoi, new string[] { "TenLoaiCauHoi"});
            lstLoaiCauHoi.Clear();
            for (int i = 0; i < dtLoaiCauHoi.Rows.Count; i++)
            {
                LoaiCauHoiTemp lc = new LoaiCauHoiTemp();
                // Id is the link row's ID, not the question type's; a nonzero value tells the save
                // handler to update that row instead of inserting one.
                lc.Id = ut.getInt(dtLoaiCauHoi.Rows[i]["ID"]);
                lc.IdLoaiCauHoi = ut.getInt(dtLoaiCauHoi.Rows[i]["IDLoaiCauHoi"]);
                lc.SoCauHoi = ut.getInt(dtLoaiCauHoi.Rows[i]["SoCauHoi"]);
                lc.ThuTu = ut.getInt(dtLoaiCauHoi.Rows[i]["STT"]);
                lc.TenLoaiCauHoi = dtLoaiCauHoi.Rows[i]["TenLoaiCauHoi"].ToString();
                lstLoaiCauHoi.Add(lc);
            }
            Session["lstLoaiCauHoi"] = lstLoaiCauHoi;

        }
        catch
        {
            txtTen.Text = "";
            txtGhiChu.Text = "";
            txtThoiGianLamBai.Text = "";
            lstLoaiCauHoi = new List<LoaiCauHoiTemp>();
            Session["lstLoaiCauHoi"] = lstLoaiCauHoi;
        }
    }
    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        CauTrucDeThiBean entity = new CauTrucDeThiBean();
        if (clsUtils.IntValue(txtId.Value) != 0)
        {
            entity = CauTrucDeThiModel.Instance.LoadCauTrucDeThi(clsUtils.IntValue(txtId.Value));
        }
        entity.Ten = ut.fStore(txtTen.Text);
        entity.GhiChu = ut.fStore(txtGhiChu.Text);
        entity.IdMonThi = ut.getInt(ut.getValueComboBox(cboMonThi));
        entity.ThoiGianLamBai =ut.getInt( txtThoiGianLamBai.Text);
        bool isUpdate = false;
        if (entity.Id != 0)
        {
            CauTrucDeThiModel.Instance.UpdateCauTrucDeThi(entity);
            isUpdate = true;
        }
        else
        {
            entity.Id = CauTrucDeThiModel.Instance.InsertCauTrucDeThi(entity);
        }

        // Starts as "0" so the IN list is never empty; with stored rows 5 and 8 kept and one new
        // row given 12, it ends as "0,5,8,12".
        String lstId = "0";
        LoaiCauHoi_CauTrucDeThiBean cauTrucDeThiChiTiet;
        foreach (LoaiCauHoiTemp lcht in lstLoaiCauHoi)
        {
            cauTrucDeThiChiTiet = new LoaiCauHoi_CauTrucDeThiBean();
            if (lcht.Id != 0)
            {
                cauTrucDeThiChiTiet = LoaiCauHoi_CauTrucDeThiModel.Instance.LoadLoaiCauHoi_CauTrucDeThi(lcht.Id);
            }
            cauTrucDeThiChiTiet.IdCauTrucDe = entity.Id;
            cauTrucDeThiChiTiet.IdLoaiCauHoi = lcht.IdLoaiCauHoi;
            cauTrucDeThiChiTiet.SoCauHoi = lcht.SoCauHoi;
            // STT is the entry's position in the list, so the order set by DiChuyen is what gets
            // stored; ThuTu itself is not written.
            cauTrucDeThiChiTiet.STT = lstLoaiCauHoi.IndexOf(lcht);
            if (cauTrucDeThiChiTiet.Id != 0)
            {
                LoaiCauHoi_CauTrucDeThiModel.Instance.UpdateLoaiCauHoi_CauTrucDeThi(cauTrucDeThiChiTiet);
            }
            else
            {
                // The new Id is written back into the session entry, which keeps the row out of
                // the delete below and makes a later save update it.
                lcht.Id = LoaiCauHoi_CauTrucDeThiModel.Instance.InsertLoaiCauHoi_CauTrucDeThi(cauTrucDeThiChiTiet);
            }
            lstId += "," + lcht.Id.ToString();
        }

        // Runs after the loop so that every kept row is in lstId; rows taken out with
        // btnRemove_Click are deleted from the table here.
        string sqlDel = string.Format("DELETE FROM tblLoaiCauHoi_CauTrucDeThi WHERE IDCauTrucDe={0} and Id Not IN ({1})", entity.Id,lstId);
        ut.ExecuteSQL(sqlDel);
        if (isUpdate) //Update
        {
            Response.Redirect("~/QLCauHoi/QLCauTrucDeThi.aspx");
        }
        else   //Insert
        {            
            // After an insert the form and the list are emptied for the next structure; txtId is
            // not set to the new Id, so another save inserts again.
            lbThongBao.Text = "Cấu trúc đề đã được thêm!";
            txtTen.Text = "";
            txtGhiChu.Text = "";
            txtThoiGianLamBai.Text = "";
            lstLoaiCauHoi = new List<LoaiCauHoiTemp>();
            Session["lstLoaiCauHoi"] = lstLoaiCauHoi;
            gvListData.DataSource = lstLoaiCauHoi;
            gvListData.KeyFieldName = "Id";
            gvListData.DataBind();
            txtTen.Focus();

        }        
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/QLCauHoi/QLCauTrucDeThi.aspx");
    }
    protected void treeLoai_FocusedNodeChanged(object sender, EventArgs e)
    {
        string ma = ut.GetValueTreeList(treeLoai);
        // Quotes are doubled before the code goes into both queries. When GetValueTreeList gives
        // null the code becomes empty, so the LIKE pattern is '%' and every type is counted.
        string maSql = (ma ?? "").Replace("'", "''");
        string sql = string.Format("Select Id from tblLoaiCauHoi Where Ma='{0}'", maSql);
        int idLoaiCauHoi = ut.fGetID_sql(sql);
        hdIdLoaiCauHoi.Value = idLoaiCauHoi.ToString();
        // Counts questions whose IDCauHoiCha is 0 or less in any type whose Ma begins with the
        // chosen code, so a parent type's total includes its subtypes; COUNT returns one row even
        // when nothing matches.
        sql = string.Format(@"SELECT     COUNT(ID) AS SL
                        FROM         tblCauHoi
                        WHERE     (IDCauHoiCha <= 0) AND (IDLoaiCauHoi IN
                                  (SELECT     ID FROM tblLoaiCauHoi WHERE  (Ma LIKE N'{0}%')))", maSql);
        DataTable dt = ut.getDataTable(sql);
        lbTongSoCau.Text = dt.Rows[0]["SL"].ToString();

    }
    /// <summary>
    /// Besides testing, it overwrites the matching entry's SoCauHoi with txtSoCauHoi, so adding a
    /// type already in the list changes its count instead of adding a second entry.
    /// </summary>
    private bool isExistLoaiCauHoi()
    {
        foreach (LoaiCauHoiTemp obj in lstLoaiCauHoi)
        {
            if (obj.IdLoaiCauHoi == ut.getInt(hdIdLoaiCauHoi.Value))
            {
                obj.SoCauHoi = ut.getInt(txtSoCauHoi.Text);
                return true;
            }
        }
        return false;
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (ut.getInt(hdIdLoaiCauHoi.Value) == 0) return;
        // The count must be from 1 to lbTongSoCau; with 12 available, entering 0 or 15 makes the
        // click do nothing.
        if (ut.getInt(txtSoCauHoi.Text) > ut.getInt(lbTongSoCau.Text) || ut.getInt(txtSoCauHoi.Text) <= 0) return;
        if (!isExistLoaiCauHoi())
        {
            LoaiCauHoiTemp lc = new LoaiCauHoiTemp();
            lc.Id = 0;
            lc.IdLoaiCauHoi = ut.getInt(hdIdLoaiCauHoi.Value);
            lc.SoCauHoi = ut.getInt(txtSoCauHoi.Text);
            lc.ThuTu = lstLoaiCauHoi.Count;
            LoaiCauHoiBean lch = LoaiCauHoiModel.Instance.LoadLoaiCauHoi(lc.IdLoaiCauHoi);
            lc.TenLoaiCauHoi = ut.fView(lch.Ten);
            lstLoaiCauHoi.Add(lc);
        }
        Session["lstLoaiCauHoi"] = lstLoaiCauHoi;
        gvListData.DataSource = lstLoaiCauHoi;
        gvListData.KeyFieldName = "Id";
        gvListData.DataBind();
    }
    protected void btnRemove_Click(object sender, EventArgs e)
    {
        try
        {
            // Entries are matched by IdLoaiCauHoi rather than the grid key Id, because every
            // unsaved entry has Id 0, while btnAdd_Click keeps one entry per type.
            List<object> lstfieldValues = gvListData.GetSelectedFieldValues(new string[] { "IdLoaiCauHoi" });
            foreach (object keyValue in lstfieldValues)
            {
                LoaiCauHoiTemp obj = lstLoaiCauHoi.Find(ele => ele.IdLoaiCauHoi == ut.getInt(keyValue));
                lstLoaiCauHoi.Remove(obj);
            }
            Session["lstLoaiCauHoi"] = lstLoaiCauHoi;
            gvListData.DataSource = lstLoaiCauHoi;
            gvListData.KeyFieldName = "Id";
            gvListData.DataBind();
        }
        catch
        { }
    }
    /// <summary>
    /// Swaps the item at vt with its neighbour, and their ThuTu values with them.
    /// </summary>
    private void DiChuyen(int vt, bool Up)
    {
        if (Up) //Di chuyển lên
        {
            if (vt <= 0) return; //Ở dòng đầu tiên - Không thể lên nữa
            int thuTu = lstLoaiCauHoi[vt].ThuTu;
            lstLoaiCauHoi[vt].ThuTu = lstLoaiCauHoi[vt - 1].ThuTu;
            lstLoaiCauHoi[vt - 1].ThuTu = thuTu;
            LoaiCauHoiTemp tmp = lstLoaiCauHoi[vt];
            lstLoaiCauHoi[vt] = lstLoaiCauHoi[vt - 1];
            lstLoaiCauHoi[vt - 1] = tmp;
        }
        else //Di chuyển xuống
        {
            if (vt < 0 || vt >= lstLoaiCauHoi.Count - 1) return; //Ở dòng cuối cùng - Không thể xuống tiếp
            int thuTu = lstLoaiCauHoi[vt].ThuTu;
            lstLoaiCauHoi[vt].ThuTu = lstLoaiCauHoi[vt + 1].ThuTu;
            lstLoaiCauHoi[vt + 1].ThuTu = thuTu;
            LoaiCauHoiTemp tmp = lstLoaiCauHoi[vt];
            lstLoaiCauHoi[vt] = lstLoaiCauHoi[vt + 1];
            lstLoaiCauHoi[vt + 1] = tmp;
        }
        Session["lstLoaiCauHoi"] = lstLoaiCauHoi;
        gvListData.DataSource = lstLoaiCauHoi;
        gvListData.KeyFieldName = "Id";
        gvListData.DataBind();
        // Focus follows the moved entry: moving down from index 1 in a three-entry list swaps it
        // with index 2 and focuses row 2.
        gvListData.FocusedRowIndex = Up ? (vt - 1) : (vt + 1);
    }
    protected void btnUp_Click(object sender, EventArgs e)
    {
        int vt = gvListData.FocusedRowIndex;
        DiChuyen(vt, true);
    }
    protected void btnDown_Click(object sender, EventArgs e)
    {
        int vt = gvListData.FocusedRowIndex;
        DiChuyen(vt, false);
    }
    protected void gvListData_DataBound(object sender, EventArgs e)
    {
        // Runs after each DataBind and sums SoCauHoi over the list; entries of 5 and 10 questions
        // give the SoCau column the caption "Số câu: 15".
        int sumQuestion = 0;

        foreach (LoaiCauHoiTemp obj in lstLoaiCauHoi)
        {
            sumQuestion += obj.SoCauHoi;
        }
        gvListData.Columns["SoCau"].Caption = "Số câu: " + sumQuestion;
    }
    protected void gvListData_PreRender(object sender, EventArgs e)
    {
    }
}
