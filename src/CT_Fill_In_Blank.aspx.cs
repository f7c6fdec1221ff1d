/*
 * Edits one fill-in-the-blank question together with its single answer record. LoadData fills the
 * form on the first request from the question named by the Id query value, or resets it to
 * new-question defaults when loading fails before a question Id is known. btnCapNhat_Click loads
 * or creates the question, copies the form into it with IdCachHoi fixed to clsCachHoi.FILL_BLANK
 * and saves it, then does the same for the answer whose Id and content travel in hdIdTraLoi and
 * hdResponse. btnInsertMedia_Click stores an uploaded audio or video file and appends a tagged
 * reference to the question HTML.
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
using DRAVATRO.Library.Common;
using DRAVATRO.Model;
using DRAVATRO.Bean;

public partial class Fill_In_BlankCTiet : BasePage
{
    private Utils ut = new Utils();
    /// <summary>
    /// The DirFileUpload app setting must exist, since ToString on the null a missing key returns
    /// throws when the page is created.
    /// </summary>
    private string DirFileUpload = ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadData();
            // View=1 in the query string hides the save button, which makes the page view-only.
            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                btnCapNhat.Visible = false;
            }
        }
        ClientScript.RegisterStartupScript(GetType(), "Javascript", "javascript:getQuestionView();", true);
        htmlNoiDungCauHoi.SettingsImageUpload.UploadImageFolder = DirFileUpload;
    }
    private void LoadData()
    {
        // Each type name gets one asterisk fewer than its code length, so a type whose Ma has 5
        // characters shows as "****" followed by its name.
        string sql = @"SELECT     ID, { fn REPEAT('*', LEN(Ma) - 1) } + CAST(Ten AS nvarchar(400)) AS Expr1 FROM  tblLoaiCauHoi_Cache ORDER BY Ma";
        ut.LoadComboBox(cboLoaiCauHoi, sql,false);

        // Lists questions whose IdCauHoiCha equals clsThuocCauHoi.BAI_DOC; the two fixed entries
        // inserted next go ahead of them at positions 0 and 1, so IdCauHoiCha can name either
        // fixed value or one of these questions.
        sql = string.Format("SELECT Id,Ten FROM tblCauHoi WHERE IdCauHoiCha={0}", clsThuocCauHoi.BAI_DOC);
        ut.LoadComboBox(cboThuocCauHoi, sql);
        cboThuocCauHoi.Items.Insert(0, new DevExpress.Web.ASPxEditors.ListEditItem("Bài đọc", clsThuocCauHoi.BAI_DOC));
        cboThuocCauHoi.Items.Insert(1, new DevExpress.Web.ASPxEditors.ListEditItem("Độc lập", clsThuocCauHoi.DOC_LAP));

        try
        {
            // A missing Id gives 0 through Convert.ToInt32, while a non-numeric Id throws and goes
            // straight to the catch block.
            int Id_int = System.Convert.ToInt32(Request.QueryString["Id"]);
            CauHoiBean entity = CauHoiModel.Instance.LoadCauHoi(Id_int);
            hdId.Value = entity.Id.ToString();
            ut.SetValueForComboBox(cboLoaiCauHoi, entity.IdLoaiCauHoi);
            ut.SetValueForComboBox(cboThuocCauHoi, entity.IdCauHoiCha);
            txtTen.Text = ut.fView(entity.Ten);
            htmlNoiDungCauHoi.Html = ut.fView(entity.NoiDungCauHoi);
            txtGhiChu.Text = ut.fView(entity.GhiChu);

            // Only the answer with the lowest Id is used, and its Id and content go into hidden
            // fields so that the save handler updates that same record.
            sql = string.Format("SELECT Id FROM tblTraLoi WHERE IdCauHoi={0} ORDER BY Id", entity.Id);
            DataTable dt = ut.getDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                TraLoiBean traLoi = TraLoiModel.Instance.LoadTraLoi(ut.getInt(dt.Rows[0][0]));
                hdIdTraLoi.Value = traLoi.Id.ToString();
                txtDiem.Text = traLoi.Diem.ToString();
                hdResponse.Value = ut.fView(traLoi.NoiDungTraLoi);
            }
        }
        catch
        {
            // A question that was found but failed to load is not turned into a new one.
            if (clsUtils.IntValue(hdId.Value) != 0) throw;
            // New-question defaults: parent clsThuocCauHoi.DOC_LAP, empty texts, no answer record
            // and score 0, with the type taken from the IdLoaiCauHoi query value.
            hdId.Value = "0";
            ut.SetValueForComboBox(cboThuocCauHoi, clsThuocCauHoi.DOC_LAP);
            txtTen.Text = "";
            txtGhiChu.Text = "";
            htmlNoiDungCauHoi.Html = "";
            hdIdTraLoi.Value = "0";
            hdResponse.Value = "";
            txtDiem.Text = "0";
            ut.SetValueForComboBox(cboLoaiCauHoi, ut.getInt(Request.QueryString["IdLoaiCauHoi"]));
        }
    }
    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        CauHoiBean entity = new CauHoiBean();
        if (clsUtils.IntValue(hdId.Value) != 0)
        {
            entity = CauHoiModel.Instance.LoadCauHoi(clsUtils.IntValue(hdId.Value));
        }
        entity.IdLoaiCauHoi = ut.getInt(ut.getValueComboBox(cboLoaiCauHoi));
        entity.IdCauHoiCha = ut.getInt(ut.getValueComboBox(cboThuocCauHoi));
        entity.Ten = ut.fStore(txtTen.Text);
        entity.NoiDungCauHoi = ut.fStore(htmlNoiDungCauHoi.Html);
        entity.IdCachHoi = clsCachHoi.FILL_BLANK;
        entity.GhiChu = ut.fStore(txtGhiChu.Text);
        bool isUpdate = false;
        if (entity.Id != 0)
        {
            CauHoiModel.Instance.UpdateCauHoi(entity);
            isUpdate = true;
        }
        else
        {
            entity.Id = CauHoiModel.Instance.InsertCauHoi(entity);
        }
        TraLoiBean tl = new TraLoiBean();
        tl.Id = 0;
        if (clsUtils.IntValue(hdIdTraLoi.Value) != 0)
        {
            tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdIdTraLoi.Value));
        }
        tl.IdCauHoi = entity.Id;
        tl.NoiDungTraLoi = ut.fStore(hdResponse.Value);
        tl.Diem = ut.getInt(txtDiem.Text);

        if (tl.Id != 0)
        {
            TraLoiModel.Instance.UpdateTraLoi(tl);
        }
        else 
        {
            hdIdTraLoi.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString(); 
        }   
        // An update returns to QLCauHoi.aspx. An insert stays on the page and rebuilds the form
        // through LoadData from the page's query string, since hdId is never set to the new
        // question Id.
        if (isUpdate) //Update
        {
            Response.Redirect("QLCauHoi.aspx");
        }
        else //Insert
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
        HttpPostedFile myFile = UploadFile.PostedFile;

        if (myFile.FileName == "")
        {
            return;
        }
        int intFile = 0;
        // Extensions are matched as substrings of these lists, so "song.MP3" gives ".mp3", which
        // is found in audioExts and sets intFile to 1; 2 means video and 0 means the file is
        // ignored.
        string audioExts = ".mp3;.wav;.wma";
        string videoExts = ".avi;.mov;.wmv";
        string fileName = ut.File_GetFileName(myFile.FileName);

        // Only the last four characters are checked, as in ".mp3". A file name shorter than four
        // characters is neither.
        if (fileName.Length >= 4 && audioExts.IndexOf(fileName.Substring(fileName.Length - 4).ToLower()) >= 0)
        {
            intFile = 1;
        }
        else if (fileName.Length >= 4 && videoExts.IndexOf(fileName.Substring(fileName.Length - 4).ToLower()) >= 0)
        {
            intFile = 2;
        }

        if (intFile == 0) return;

        string stringDirPath = Server.MapPath(Utils.DirFileMedia) + "/";

        if (myFile != null)
        {
            // A file already stored under the same name is not overwritten; the existing file is
            // referenced instead.
            if (!System.IO.File.Exists(stringDirPath + fileName))
            {
                UploadFile.PostedFile.SaveAs(stringDirPath + fileName);
            }

            string fileNameLoad = Utils.DirFileMedia + "/" + fileName;
            // For "song.mp3" with Utils.DirFileMedia as D this gives "[Audio]D/song.mp3[/Audio]",
            // which is appended to the end of the editor HTML.
            string contentFile = string.Format("[{1}]{0}[/{1}]", fileNameLoad, intFile == 1 ? "Audio" : "Video");

            htmlNoiDungCauHoi.Html = htmlNoiDungCauHoi.Html + contentFile;
        }
    }
}
