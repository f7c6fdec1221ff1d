/*
 * Edits one question of the sorting kind together with its single answer row, whose content is up
 * to six HTML items kept as one '|'-separated string. When the query-string Id loads, the form is
 * filled from the question and its first answer row by Id. When it fails to load, the form is
 * blank, with the category taken from IdLoaiCauHoi. View=1 hides the update button. Saving writes
 * the question first, because the answer needs its Id, and then the answer. An edit then returns
 * to QLCauHoi.aspx, while a new question reloads the form.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxHtmlEditor;
using DRAVATRO.Library.Common;
using System.IO;
using DRAVATRO.Bean;
using DRAVATRO.Model;

public partial class SortingCTiet : BasePage
{
    Utils ut = new Utils();
    /// <summary>
    /// Read per page instance, and ToString on a missing app setting throws, so the page needs the
    /// DirFileUpload key.
    /// </summary>
    string DirFileUpload = System.Configuration.ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadData();
            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                btnCapNhat.Visible = false;
            }
        }
        // The image upload folders are set on every request, postbacks included.
        htmlNoiDungCauHoi.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlSorting1.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlSorting2.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlSorting3.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlSorting4.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlSorting5.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlSorting6.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        txtTen.Focus();
    }

    private void LoadData()
    {
        // Each name is prefixed by LEN(Ma)-1 asterisks, and rows come in Ma order so children
        // follow their parent. A four-character code gets three asterisks and an eight-character
        // one gets seven.
        string sSQL = "SELECT     ID, { fn REPEAT('*', LEN(Ma) - 1) } + CAST(Ten AS nvarchar(400)) AS Expr1 FROM  tblLoaiCauHoi_Cache ORDER BY Ma";
        ut.LoadComboBox(cboLoaiCauHoi, sSQL, false);

        sSQL = string.Format("SELECT Id,Ten FROM tblCauHoi WHERE IdCauHoiCha={0}", clsThuocCauHoi.BAI_DOC);
        ut.LoadComboBox(cboThuocCauHoi, sSQL, clsThuocCauHoi.BAI_DOC, "B\u00e0i đ\u1ecdc", false);
        // This extra item carries clsThuocCauHoi.DOC_LAP, which the blank form selects.
        cboThuocCauHoi.Items.Add(new ListEditItem("Độc lập", clsThuocCauHoi.DOC_LAP.ToString()));
        try
        {
            // Non-numeric text makes Convert.ToInt32 throw, which sends control to the catch.
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            CauHoiBean m_CauHoiBean = CauHoiModel.Instance.LoadCauHoi(Id);
            hdId.Value = m_CauHoiBean.Id.ToString();

            ut.SetValueForComboBox(cboLoaiCauHoi, m_CauHoiBean.IdLoaiCauHoi);
            ut.SetValueForComboBox(cboThuocCauHoi, m_CauHoiBean.IdCauHoiCha);            
           
            txtTen.Text = ut.fView(m_CauHoiBean.Ten);
            htmlNoiDungCauHoi.Html = ut.fView(m_CauHoiBean.NoiDungCauHoi);
            txtGhiChu.Text = ut.fView(m_CauHoiBean.GhiChu);
            // Only the first answer row by Id is used, and a question with no answer row leaves
            // the answer fields untouched.
            sSQL = string.Format("SELECT Id FROM tblTraLoi WHERE IdCauHoi={0} ORDER BY Id", m_CauHoiBean.Id);
            DataTable dt = ut.getDataTable(sSQL);
            if (dt.Rows.Count > 0)
            {
                TraLoiBean m_TraLoiBean = TraLoiModel.Instance.LoadTraLoi(ut.getInt(dt.Rows[0][0]));
                hdIdTraLoi.Value = m_TraLoiBean.Id.ToString();
                txtDiem.Text = m_TraLoiBean.Diem.ToString();
                LoadNoiDungTraLoiFromDB(ut.fView(m_TraLoiBean.NoiDungTraLoi));
            }
        }
        catch
        {
            // A question that was found but failed to load is not turned into a new one.
            if (clsUtils.IntValue(hdId.Value) != 0) throw;
            hdId.Value = "0";
            ut.SetValueForComboBox(cboThuocCauHoi, clsThuocCauHoi.DOC_LAP);
            txtTen.Text = "";
            txtGhiChu.Text = "";
            htmlNoiDungCauHoi.Html = "";

            hdIdTraLoi.Value = "0";
            txtDiem.Text = "0";            
            htmlSorting1.Html = htmlSorting2.Html = htmlSorting3.Html = htmlSorting4.Html = htmlSorting5.Html = htmlSorting6.Html = "";
            ut.SetValueForComboBox(cboLoaiCauHoi,ut.getInt(Request.QueryString["IdLoaiCauHoi"]));

        }
    }

   private void LoadNoiDungTraLoiFromDB(string NoiDungTraLoi)
   {
       // Trimming '|' from both ends drops the trailing separator before the split. "A|C|" becomes
       // ["A","C"], filling editors 1 and 2 and leaving 3 to 6 untouched. Items past the sixth are
       // ignored, and an empty string yields one empty item, so only the first editor is cleared.
       string s1 = NoiDungTraLoi.Trim('|');
       string[] arr;
       arr = s1.Split('|');
       if (arr.Length >= 1)
           htmlSorting1.Html = arr[0];
       if (arr.Length >= 2)
           htmlSorting2.Html = arr[1];
       if (arr.Length >= 3)
           htmlSorting3.Html = arr[2];
       if (arr.Length >= 4)
           htmlSorting4.Html = arr[3];
       if (arr.Length >= 5)
           htmlSorting5.Html = arr[4];
       if (arr.Length >= 6)
           htmlSorting6.Html = arr[5];
       

   }
    private string getFomatNoiDungTraLoiSaveDB()
    {
        // Each non-blank editor adds its trimmed HTML plus '|', and blank editors are skipped, so
        // gaps close up. Editors "A", "", "C" give "A|C|", which reloads as "A" and "C" in editors
        // 1 and 2. If all are blank, the result is an empty string.
        string s1 = "";
        if (htmlSorting1.Html.Trim() != "")
            s1 = s1 + htmlSorting1.Html.Trim() + "|";
        if (htmlSorting2.Html.Trim() != "")
            s1 = s1 + htmlSorting2.Html.Trim() + "|";
        if (htmlSorting3.Html.Trim() != "")
            s1 = s1 + htmlSorting3.Html.Trim() + "|";
        if (htmlSorting4.Html.Trim() != "")
            s1 = s1 + htmlSorting4.Html.Trim() + "|";
        if (htmlSorting5.Html.Trim() != "")
            s1 = s1 + htmlSorting5.Html.Trim() + "|";
        if (htmlSorting6.Html.Trim() != "")
            s1 = s1 + htmlSorting6.Html.Trim() + "|";       
        return s1;
    }
    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        CauHoiBean m_CauHoiBean = new CauHoiBean();
        // An existing question is loaded first so that fields this form does not edit keep their
        // stored values.
        if (clsUtils.IntValue(hdId.Value) != 0)
            m_CauHoiBean = CauHoiModel.Instance.LoadCauHoi(clsUtils.IntValue(hdId.Value));
        m_CauHoiBean.IdLoaiCauHoi = ut.getInt(ut.getValueComboBox(cboLoaiCauHoi));
        m_CauHoiBean.IdCauHoiCha = ut.getInt(ut.getValueComboBox(cboThuocCauHoi));        
        m_CauHoiBean.Ten = ut.fStore(txtTen.Text);
        m_CauHoiBean.NoiDungCauHoi = ut.fStore( htmlNoiDungCauHoi.Html);
        m_CauHoiBean.IdCachHoi = clsCachHoi.SORTING;
        m_CauHoiBean.GhiChu = ut.fStore(txtGhiChu.Text);

        // InsertNew is fixed before the insert assigns an Id, and it later chooses between
        // redirecting and reloading.
        bool InsertNew = false;
        if (m_CauHoiBean.Id == 0)
            InsertNew = true;
        if (m_CauHoiBean.Id != 0)
        {
            CauHoiModel.Instance.UpdateCauHoi(m_CauHoiBean);
        }
        else
        {
            m_CauHoiBean.Id = CauHoiModel.Instance.InsertCauHoi(m_CauHoiBean);
        }
        TraLoiBean m_TraLoiBean = new TraLoiBean();
        m_TraLoiBean.Id = 0;
        if (clsUtils.IntValue(hdIdTraLoi.Value) != 0)
            m_TraLoiBean = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdIdTraLoi.Value));
        // The answer is linked to the question Id, which is the new one after an insert.
        m_TraLoiBean.IdCauHoi = m_CauHoiBean.Id;
        m_TraLoiBean.Diem = ut.getInt(txtDiem.Text);
        m_TraLoiBean.NoiDungTraLoi = ut.fStore(getFomatNoiDungTraLoiSaveDB());

        if (m_TraLoiBean.Id != 0)
        {
            TraLoiModel.Instance.UpdateTraLoi(m_TraLoiBean);
        }
        else
        {
            // The new answer Id is stored back, so hdIdTraLoi now selects an update.
            hdIdTraLoi.Value = TraLoiModel.Instance.InsertTraLoi(m_TraLoiBean).ToString();
            
        }

        if (!InsertNew)
        {
            Response.Redirect("QLCauHoi.aspx");
        }
        else
        {
            LoadData();
        }
    }

    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("QLCauHoi.aspx");
    }
    
    protected void btnInsertMedia_Click(object sender, EventArgs e)
    {
        HttpPostedFile objFile = UploadFile.PostedFile;

        if (objFile.FileName == "") return;
        int TypeFile = 0;
        string audiofiles = ".mp3;.wav;.wma";
        string videofiles = ".avi;.mov;.wmv";

        string sFileName = Path.GetFileName(ut.File_GetFileName(objFile.FileName));

        // The type comes from the last four characters, lower-cased and searched in the extension
        // lists. "song.MP3" gives ".mp3" and audio, while "clip.mpeg" gives "mpeg", matches
        // neither list and is dropped.
        if (sFileName.Length >= 4 && audiofiles.IndexOf(sFileName.Substring(sFileName.Length - 4).ToLower()) >= 0)
        {
            TypeFile = 1;
        }
        else if (sFileName.Length >= 4 && videofiles.IndexOf(sFileName.Substring(sFileName.Length - 4).ToLower()) >= 0)
        {
            TypeFile = 2;
        }
        if (TypeFile == 0)
            return;
        string TargetPath = Server.MapPath(Utils.DirFileMedia) + "/";
        // The resolved path must lie inside the media folder, otherwise nothing is saved.
        string sFullPath = Path.GetFullPath(Path.Combine(TargetPath, sFileName));
        if (!sFullPath.StartsWith(Path.GetFullPath(TargetPath), StringComparison.OrdinalIgnoreCase))
            return;
        if (objFile != null)
        {

            // An existing file of the same name is not overwritten, yet the tag below still points
            // to it.
            if (!File.Exists(sFullPath))
            {
                UploadFile.PostedFile.SaveAs(sFullPath);
            }
            string sURL = Utils.DirFileMedia + "/" + sFileName;
            // Example: clip.wmv appends "[Video]", the media URL and "[/Video]" to the question
            // HTML.
            string item = string.Format("[{1}]{0}[/{1}]", sURL, TypeFile == 1 ? "Audio" : "Video");
            htmlNoiDungCauHoi.Html += item;
        }
    }
}
