/*
 * Shows and saves one question category (tblLoaiCauHoi) in a tree identified by dotted codes such
 * as "001.002". The parent is chosen in a combo. On save, a new category gets the next free code
 * under its parent. An existing one that changed parent gets a new code, and every descendant code
 * is rewritten to match. After each change, tblLoaiCauHoi_Cache is refreshed through ut.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxHtmlEditor;
using DRAVATRO.Model;
using DRAVATRO.Bean;
using System.Data;
using DRAVATRO.Library.Common;

public class LoaiCauHoiCTiet : BasePage
{
    #region Controls
    protected ASPxComboBox cboLoaiCauHoiCha;
    protected ASPxTextBox txtTen;
    protected ASPxHtmlEditor htmlNoiDungCauHoi;
    protected ASPxMemo txtGhiChu;
    protected HiddenField txtId;
    protected ASPxButton btnCapNhat;
    protected ASPxButton btnThoat;
    protected HiddenField txtIdLoaiCha;
    #endregion

    #region Property
    private Utils ut = new Utils();
    #endregion

    #region Page load event
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadData();
            // A View=1 query string hides the save button and leaves the page read-only.
            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                btnCapNhat.Visible = false;
            }
        }
    }
    #endregion

    #region Private Member
    private void LoadData()
    {
        try
        {
            string sql = "SELECT Id,Ten FROM tblLoaiCauHoi_Cache ORDER BY Ma";
            ut.LoadComboBox(cboLoaiCauHoiCha, sql, 0, "Gốc", true,false);

            // The parent comes from the MaLoaiCauHoiCha code in the query string. Its Id is kept
            // in txtIdLoaiCha so a save can tell whether the user moved the category.
            sql = string.Format("SELECT ID FROM tblLoaiCauHoi WHERE Ma='{0}'",(Request.QueryString["MaLoaiCauHoiCha"] ?? "").Replace("'", "''"));
            int IdLoaiCha = ut.fGetID_sql(sql);
            txtIdLoaiCha.Value = IdLoaiCha.ToString();
            ut.SetValueForComboBox(cboLoaiCauHoiCha, IdLoaiCha);

            int Id = System.Convert.ToInt32(Request.QueryString["Id"]);
            LoaiCauHoiBean bean = LoaiCauHoiModel.Instance.LoadLoaiCauHoi(Id);
            txtId.Value = bean.Id.ToString();
            htmlNoiDungCauHoi.Html = ut.fView(bean.NoiDung);
            txtTen.Text = ut.fView(bean.Ten);
            txtGhiChu.Text = ut.fView(bean.GhiChu);
        }
        catch
        {
            // Any failure loading the record leaves the form empty rather than stopping the page.
            txtTen.Text = "";
            txtGhiChu.Text = "";
            htmlNoiDungCauHoi.Html = "";
        }
    }

    /// <summary>
    /// Returns the next child code under MaLoaiCauHoiCha by taking the highest existing child and
    /// adding 1 to its last three digits. For example, parent "001" with highest child "001.004"
    /// gives "001.005". An empty parent with highest root "003" gives "004". With no children the
    /// result is "001" or parent + ".001".
    /// </summary>
    private string getMaLoaiCauHoi(string MaLoaiCauHoiCha)
    {
        string sql = string.Format(
            "SELECT Ma FROM tblLoaiCauHoi WHERE case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end='{0}' ORDER BY Ma DESC",
            (MaLoaiCauHoiCha ?? "").Replace("'", "''")
            );

        DataTable dt = ut.getDataTable(sql);
        if (dt.Rows.Count == 0)
        {
            return string.IsNullOrEmpty(MaLoaiCauHoiCha) ? "001" : MaLoaiCauHoiCha + ".001";
        }
        else
        {
            if (MaLoaiCauHoiCha != "")
                return string.Format("{0}.{1,3:000}"
                    ,MaLoaiCauHoiCha
                    ,ut.getInt(dt.Rows[0]["Ma"].ToString().Substring(MaLoaiCauHoiCha.Length + 1, 3)) + 1
                );
            else
                return string.Format("{0,3:000}"
                    ,ut.getInt(dt.Rows[0]["Ma"].ToString())+1
                );
        }
    }

    #endregion

    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        LoaiCauHoiBean bean = new LoaiCauHoiBean();
        // A nonzero txtId means an existing record is edited, so its stored fields such as Ma are
        // kept.
        if (clsUtils.IntValue(txtId.Value) != 0)
        {
            bean = LoaiCauHoiModel.Instance.LoadLoaiCauHoi(clsUtils.IntValue(txtId.Value));
        }

        bean.Ten = ut.fStore(txtTen.Text);
        bean.NoiDung = ut.fStore(htmlNoiDungCauHoi.Html);
        bean.GhiChu = ut.fStore(txtGhiChu.Text);

        LoaiCauHoiBean beanLoaiCha = LoaiCauHoiModel.Instance.LoadLoaiCauHoi(ut.getInt(ut.getValueComboBox(cboLoaiCauHoiCha)));
        string MaLoaiCha = beanLoaiCha==null?"":beanLoaiCha.Ma;

        if (bean.Id != 0)
        {
            // The parent changed, so this category gets a new code. Every code starting with the
            // old code and "." gets its prefix swapped, so moving "001.002" to "003.001" turns
            // "001.002.005" into "003.001.005".
            if (ut.getInt(ut.getValueComboBox(cboLoaiCauHoiCha)) != ut.getInt(txtIdLoaiCha.Value))
            {
                string OldMa = bean.Ma;
                bean.Ma = getMaLoaiCauHoi(MaLoaiCha);
                string sql = string.Format(
                    "update tblLoaiCauHoi Set Ma='{0}' + substring(Ma,len('{1}')+1,255) where Ma like '{1}.%'",
                    (bean.Ma ?? "").Replace("'", "''"),
                    (OldMa ?? "").Replace("'", "''")
                    );
                ut.ExecuteSQL(sql);
            }

            LoaiCauHoiModel.Instance.UpdateLoaiCauHoi(bean);
            // Each write is followed by a cache refresh, because the parent combo reads
            // tblLoaiCauHoi_Cache.
            ut.fUpdate_tblLoaiCauHoi_Cache();

            Response.Redirect("~/QLCauHoi/LoaiCauHoi.aspx");
        }
        else
        {
            bean.Ma = getMaLoaiCauHoi(MaLoaiCha);

            LoaiCauHoiModel.Instance.InsertLoaiCauHoi(bean);
            ut.fUpdate_tblLoaiCauHoi_Cache();
            // After an insert the page stays open and the form is reloaded from the query string.
            LoadData();
        }
        
        
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("~/QLCauHoi/LoaiCauHoi.aspx");
    }


    #region Default Member
    protected DefaultProfile Profile
    {
        get { return ((DefaultProfile)(Context.Profile)); }

    }

    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(Context.ApplicationInstance));
        }
    }
    #endregion
}
