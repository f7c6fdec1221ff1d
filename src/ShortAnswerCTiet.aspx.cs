/*
 * Edits one short-answer question and its single stored answer. On first load LoadData fills the
 * type and parent combos, then loads the question named by the Id query value and the lowest-Id
 * answer row for it, or resets the form to a blank question if that load fails before an id is
 * set. The hidden fields hdId and hdIdTraLoi carry both record ids across postbacks. Saving writes
 * the question first, because the answer needs the question's Id. The media button uploads an
 * audio or video file and appends a tag for it to the question HTML.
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
using System.IO;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxHtmlEditor;
using DRAVATRO.Model;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;
using Microsoft.Office.Interop.Word;

public partial class ShortAnswerCTiet : BasePage
{
    protected ASPxComboBox cboLoaiCauHoi;
    protected ASPxComboBox cboThuocCauHoi;
    protected ASPxTextBox txtTen;
    protected FileUpload UploadFile;
    protected ASPxButton btnInsertMedia;
    protected ASPxHtmlEditor htmlNoiDungCauHoi;
    protected ASPxTextBox txtDiem;
    protected ASPxMemo txtGhiChu;
    protected ASPxMemo txtDapAn;
    protected HiddenField hdId;
    protected HiddenField hdIdTraLoi;
    protected ASPxButton btnCapNhat;
    protected ASPxButton btnThoat;

    Utils ut = new Utils();
    /// <summary>
    /// Read when the page object is built; if the key is missing, ToString on null throws before
    /// any handler runs.
    /// </summary>
    string DirFileUpload = System.Configuration.ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadData();

            // View=1 opens the form read-only by hiding the save button.
            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                btnCapNhat.Visible = false;
            }
        }
        // Set on every request, postbacks included, not only on first load.
        htmlNoiDungCauHoi.SettingsImageUpload.UploadImageFolder = DirFileUpload;
    }

    private void LoadData()
    {
        string sql;
        // One asterisk is added for each character of Ma beyond the first, so a three-character Ma
        // shows as "**Name" under its shorter parent codes.
        sql = "SELECT     ID, { fn REPEAT('*', LEN(Ma) - 1) } + CAST(Ten AS nvarchar(400)) AS Expr1 FROM  tblLoaiCauHoi_Cache ORDER BY Ma";
        ut.LoadComboBox(cboLoaiCauHoi, sql, false);

        // Parent choices are the questions under BAI_DOC, plus an extra "Độc lập" item whose value
        // is DOC_LAP.
        sql = string.Format("SELECT Id,Ten FROM tblCauHoi WHERE IdCauHoiCha={0}", clsThuocCauHoi.BAI_DOC);
        ut.LoadComboBox(cboThuocCauHoi, sql, clsThuocCauHoi.BAI_DOC, "Bài đọc", false);
        cboThuocCauHoi.Items.Add(new ListEditItem("Độc lập", clsThuocCauHoi.DOC_LAP.ToString()));

        try
        {
            int Id = Convert.ToInt32(Request.QueryString["Id"]);
            CauHoiBean objInfo = CauHoiModel.Instance.LoadCauHoi(Id);

            hdId.Value = objInfo.Id.ToString();
            ut.SetValueForComboBox(cboLoaiCauHoi, objInfo.IdLoaiCauHoi);
            ut.SetValueForComboBox(cboThuocCauHoi, objInfo.IdCauHoiCha);
            txtTen.Text = ut.fView(objInfo.Ten);
            htmlNoiDungCauHoi.Html = ut.fView(objInfo.NoiDungCauHoi);
            txtGhiChu.Text = ut.fView(objInfo.GhiChu);

            // Only the first answer by Id is shown, since a short-answer question keeps one
            // answer.
            sql = string.Format("SELECT Id FROM tblTraLoi WHERE IdCauHoi={0} ORDER BY Id", objInfo.Id);
            DataTable dt = ut.getDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                TraLoiBean objTraLoi = TraLoiModel.Instance.LoadTraLoi(ut.getInt(dt.Rows[0][0]));

                hdIdTraLoi.Value = objTraLoi.Id.ToString();
                txtDiem.Text = objTraLoi.Diem.ToString();
                txtDapAn.Text = ut.fView(objTraLoi.NoiDungTraLoi);
            }
        }
        catch
        {
            // A question that was found but failed to load is not turned into a new one.
            if (clsUtils.IntValue(hdId.Value) != 0) throw;
            // Blank new record: no ids, parent set to independent, and type taken from the
            // IdLoaiCauHoi query value.
            hdId.Value = "0";
            ut.SetValueForComboBox(cboThuocCauHoi, clsThuocCauHoi.DOC_LAP);
            txtTen.Text = "";
            txtGhiChu.Text = "";
            htmlNoiDungCauHoi.Html = "";

            hdIdTraLoi.Value = "0";
            txtDapAn.Text = "";

            ut.SetValueForComboBox(cboLoaiCauHoi, ut.getInt(Request.QueryString["IdLoaiCauHoi"]));
        }
    }

    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        bool isUpdateSuccess = false;
        // Câu hỏi
        CauHoiBean objInfo = new CauHoiBean();
        // An existing question is reloaded first so its fields not on this form keep their stored
        // values.
        if (clsUtils.IntValue(hdId.Value) != 0)
        {
            objInfo = CauHoiModel.Instance.LoadCauHoi(clsUtils.IntValue(hdId.Value));
        }
        objInfo.IdLoaiCauHoi = ut.getInt(ut.getValueComboBox(cboLoaiCauHoi));
        objInfo.IdCauHoiCha = ut.getInt(ut.getValueComboBox(cboThuocCauHoi));
        objInfo.Ten = ut.fStore(txtTen.Text);
        objInfo.NoiDungCauHoi = ut.fStore(htmlNoiDungCauHoi.Html);
        // Whatever was loaded, the record is always saved as a short-answer question.
        objInfo.IdCachHoi = clsCachHoi.SHORT_ANSWER;
        objInfo.GhiChu = ut.fStore(txtGhiChu.Text);
        
        if (objInfo.Id != 0)
        {
            // Set only on the update path, so only edits of an existing question leave the page.
            isUpdateSuccess = true;
            CauHoiModel.Instance.UpdateCauHoi(objInfo);
        }
        else
        {
            // The new Id is needed at the answer step to link the answer to this question.
            objInfo.Id = CauHoiModel.Instance.InsertCauHoi(objInfo);
        }

        // Trả lời
        TraLoiBean objTraLoi = new TraLoiBean();
        objTraLoi.Id = 0;
        if (clsUtils.IntValue(hdIdTraLoi.Value) != 0)
        {
            objTraLoi = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdIdTraLoi.Value));
        }

        objTraLoi.IdCauHoi = objInfo.Id;
        objTraLoi.Diem = ut.getInt(txtDiem.Text);
        objTraLoi.NoiDungTraLoi = ut.fStore(txtDapAn.Text.Trim());
        
        if (objTraLoi.Id != 0)
        {
            TraLoiModel.Instance.UpdateTraLoi(objTraLoi);
        }
        else
        {
            // Keeping the new answer id means a second save updates this answer instead of
            // inserting another.
            hdIdTraLoi.Value = TraLoiModel.Instance.InsertTraLoi(objTraLoi).ToString();
        }
       

        if (isUpdateSuccess)
        {
            Response.Redirect("QLCauHoi.aspx");
        }
        else
        {
            // After inserting, the page stays and reloads its data instead of redirecting.
            LoadData();
        }
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("QLCauHoi.aspx");
    }
    protected void btnInsertMedia_Click(object sender, EventArgs e)
    {
        HttpPostedFile HpPostedFile = UploadFile.PostedFile;
        // An empty file name means no file was chosen, so nothing happens.
        if (HpPostedFile.FileName == "")
        {
            return;
        }

        int FileType = 0; // 1: Audio, 2: Video
        string FileAu = ".mp3;.wav;.wma";
        string FileVi = ".avi;.mov;.wmv";
        string fileUpload = ut.File_GetFileName(HpPostedFile.FileName);
        // The extension is lower-cased so ".MP3" matches ".mp3" in the lists below.
        string fileExt = Path.GetExtension(fileUpload).ToLower();
        if (Array.IndexOf(FileAu.Split(';'), fileExt) >= 0)
        {
            FileType = 1;
        }
        else
            if (Array.IndexOf(FileVi.Split(';'), fileExt) >= 0)
            {
                FileType = 2;
            }

        // Any extension outside both lists is ignored without a message.
        if (FileType == 0)
            return;

        string DirPath = Server.MapPath(Utils.DirFileMedia) + "/";
        if (HpPostedFile != null)
        {
            // A file already on disk with the same name is not overwritten, but the tag below
            // still points to that file.
            if (!File.Exists(DirPath + fileUpload))
            {
                UploadFile.PostedFile.SaveAs(DirPath + fileUpload);
            }
            string urlFile = Utils.DirFileMedia + "/" + fileUpload;
            // For "song.mp3" this gives "[Audio]" + DirFileMedia + "/song.mp3[/Audio]".
            string htmlText = string.Format("[{1}]{0}[/{1}]", urlFile, FileType == 1 ? "Audio" : "Video");
            htmlNoiDungCauHoi.Html += htmlText;
        }
    }
}
