/*
 * Edits one matching-type question: a prompt, a score and up to six pairs of HTML editors (1–6 on
 * the left, A–F on the right). On the first request LoadData fills the two combo boxes, then loads
 * the question named by the Id query string and its first answer row. If loading fails and no
 * question was shown, it resets to a blank new question. btnCapNhat_Click writes the question
 * first and then the answer, because the answer needs the question's Id. The pairs are stored as
 * one '|'-separated string, which getFomatNoiDungTraLoiSaveDB builds and LoadNoiDungTraLoiFromDB
 * reads back.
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
using DRAVATRO.Bean;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxEditors;


public partial class MatchingCTiet : BasePage
{
    /// <summary>
    /// Shared helper for data access, combo boxes and the fView/fStore conversions used when values
    /// are read from and written to the database.
    /// </summary>
    DRAVATRO.Library.Common.Utils ut = new DRAVATRO.Library.Common.Utils();
    string DirFileUpload = System.Configuration.ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadData();
            // View=1 is what QLCauHoi's detail button sends, so the page opens without its save
            // button.
            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                this.btnCapNhat.Visible = false;
            }
        }
        // These upload folders are set on every request, postbacks included, not only on the first
        // load.
        htmlNoiDungCauHoi.SettingsImageUpload.UploadImageFolder = DirFileUpload;

        htmlMatchingAnswer1.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswer2.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswer3.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswer4.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswer5.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswer6.SettingsImageUpload.UploadImageFolder = DirFileUpload;

        htmlMatchingAnswerA.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswerB.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswerC.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswerD.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswerE.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        htmlMatchingAnswerF.SettingsImageUpload.UploadImageFolder = DirFileUpload;

        txtTen.Focus();
    }
    private void LoadData()
    {
        // Each category name gets LEN(Ma)-1 leading asterisks, so a Ma of 4 characters gives
        // "***Name"; ordering by Ma puts each child after its parent.
        String sql = "SELECT     ID, { fn REPEAT('*', LEN(Ma) - 1) } + CAST(Ten AS nvarchar(400)) AS Expr1 FROM  tblLoaiCauHoi_Cache ORDER BY Ma";
        ut.LoadComboBox(cboLoaiCauHoi, sql, false);

        // The parent list holds only questions whose IdCauHoiCha is BAI_DOC, plus the BAI_DOC
        // entry labelled "Bài đọc". The "Độc lập" (DOC_LAP) item is added after them.
        sql = string.Format("SELECT Id,Ten FROM tblCauHoi WHERE IdCauHoiCha={0}", DRAVATRO.Library.Common.clsThuocCauHoi.BAI_DOC);
        ut.LoadComboBox(cboThuocCauHoi, sql, DRAVATRO.Library.Common.clsThuocCauHoi.BAI_DOC, "Bài đọc", false);
        cboThuocCauHoi.Items.Add(new ListEditItem("Độc lập", DRAVATRO.Library.Common.clsThuocCauHoi.DOC_LAP.ToString()));

        try
        {
            // A missing Id converts to 0; what LoadCauHoi does with that decides whether the catch
            // block below runs.
            int Id = System.Convert.ToInt32(Request.QueryString["Id"]);
            DRAVATRO.Bean.CauHoiBean tBean = DRAVATRO.Model.CauHoiModel.Instance.LoadCauHoi(Id);
            hdId.Value = tBean.Id.ToString();

            ut.SetValueForComboBox(cboLoaiCauHoi, tBean.IdLoaiCauHoi);

            ut.SetValueForComboBox(cboThuocCauHoi, tBean.IdCauHoiCha);
            txtTen.Text = ut.fView(tBean.Ten);
            htmlNoiDungCauHoi.Html = ut.fView(tBean.NoiDungCauHoi);
            txtGhiChu.Text = ut.fView(tBean.GhiChu);

            // Only the answer row with the lowest Id is read; a matching question keeps all its
            // pairs in that single row.
            sql = string.Format("SELECT Id FROM tblTraLoi WHERE IdCauHoi={0} ORDER BY Id", tBean.Id);
            DataTable ds1 = ut.getDataTable(sql);
            if (ds1.Rows.Count > 0)
            {
                DRAVATRO.Bean.TraLoiBean tTraLoi = DRAVATRO.Model.TraLoiModel.Instance.LoadTraLoi(ut.getInt(ds1.Rows[0][0]));
                hdIdTraLoi.Value = tTraLoi.Id.ToString();
                txtDiem.Text = tTraLoi.Diem.ToString();
                LoadNoiDungTraLoiFromDB(ut.fView(tTraLoi.NoiDungTraLoi));
            }
        }
        catch
        {
            // A question that was found but failed to load is not turned into a new one.
            if (clsUtils.IntValue(hdId.Value) != 0) throw;
            // Blank-form state: Id 0 for both the question and its answer, so btnCapNhat_Click
            // inserts instead of updating.
            hdId.Value = "0";
            ut.SetValueForComboBox(cboThuocCauHoi, clsThuocCauHoi.DOC_LAP);

            txtTen.Text = "";
            txtGhiChu.Text = "";
            htmlNoiDungCauHoi.Html = "";


            hdIdTraLoi.Value = "0";
            txtDiem.Text = "0";
            htmlMatchingAnswer1.Html = htmlMatchingAnswer2.Html = htmlMatchingAnswer3.Html = htmlMatchingAnswer4.Html = htmlMatchingAnswer5.Html = htmlMatchingAnswer6.Html = "";
            htmlMatchingAnswerA.Html = htmlMatchingAnswerB.Html = htmlMatchingAnswerC.Html = htmlMatchingAnswerD.Html = htmlMatchingAnswerE.Html = htmlMatchingAnswerF.Html = "";

            // The category comes from the IdLoaiCauHoi value that QLCauHoi's add buttons pass.
            ut.SetValueForComboBox(cboLoaiCauHoi, ut.getInt(Request.QueryString["IdLoaiCauHoi"]));
        }
    }

    /// <summary>
    /// Fills the editor pairs from the stored string. Surrounding pipes are trimmed first, so
    /// "a|1|b|2|" splits into 4 parts and fills rows 1/A and 2/B. An odd last part and anything
    /// past 12 parts are ignored. Editors with no part are left as they were.
    /// </summary>
    void LoadNoiDungTraLoiFromDB(string NoiDungTraLoi)
    {
        string strTraLoi = NoiDungTraLoi.Trim(new char[] { '|' });
        string[] arrTraLoi = strTraLoi.Split(new char[] { '|' });

        if (arrTraLoi.Length >= 2)
        {
            htmlMatchingAnswer1.Html = arrTraLoi[0];
            htmlMatchingAnswerA.Html = arrTraLoi[1];
        }
        if (arrTraLoi.Length >= 4)
        {
            htmlMatchingAnswer2.Html = arrTraLoi[2];
            htmlMatchingAnswerB.Html = arrTraLoi[3];
        }
        if (arrTraLoi.Length >= 6)
        {
            htmlMatchingAnswer3.Html = arrTraLoi[4];
            htmlMatchingAnswerC.Html = arrTraLoi[5];
        }
        if (arrTraLoi.Length >= 8)
        {
            htmlMatchingAnswer4.Html = arrTraLoi[6];
            htmlMatchingAnswerD.Html = arrTraLoi[7];
        }
        if (arrTraLoi.Length >= 10)
        {
            htmlMatchingAnswer5.Html = arrTraLoi[8];
            htmlMatchingAnswerE.Html = arrTraLoi[9];
        }
        if (arrTraLoi.Length >= 12)
        {
            htmlMatchingAnswer6.Html = arrTraLoi[10];
            htmlMatchingAnswerF.Html = arrTraLoi[11];
        }
    }

    /// <summary>
    /// Builds "left|right|" for each row whose two sides are both non-blank, in row order. Rows
    /// with a blank side are dropped, so filled row 3 after an empty row 2 is saved as the second
    /// pair and comes back in row 2/B. If no row is complete, it returns an empty string.
    /// </summary>
    private string getFomatNoiDungTraLoiSaveDB()
    {
        string result = "";
        if (htmlMatchingAnswer1.Html.Trim() != "" && htmlMatchingAnswerA.Html.Trim() != "")
        {
            result += htmlMatchingAnswer1.Html.Trim() + "|" + htmlMatchingAnswerA.Html.Trim() + "|";
        }
        if (htmlMatchingAnswer2.Html.Trim() != "" && htmlMatchingAnswerB.Html.Trim() != "")
        {
            result += htmlMatchingAnswer2.Html.Trim() + "|" + htmlMatchingAnswerB.Html.Trim() + "|";
        }
        if (htmlMatchingAnswer3.Html.Trim() != "" && htmlMatchingAnswerC.Html.Trim() != "")
        {
            result += htmlMatchingAnswer3.Html.Trim() + "|" + htmlMatchingAnswerC.Html.Trim() + "|";
        }
        if (htmlMatchingAnswer4.Html.Trim() != "" && htmlMatchingAnswerD.Html.Trim() != "")
        {
            result += htmlMatchingAnswer4.Html.Trim() + "|" + htmlMatchingAnswerD.Html.Trim() + "|";
        }
        if (htmlMatchingAnswer5.Html.Trim() != "" && htmlMatchingAnswerE.Html.Trim() != "")
        {
            result += htmlMatchingAnswer5.Html.Trim() + "|" + htmlMatchingAnswerE.Html.Trim() + "|";
        }
        if (htmlMatchingAnswer6.Html.Trim() != "" && htmlMatchingAnswerF.Html.Trim() != "")
        {
            result += htmlMatchingAnswer6.Html.Trim() + "|" + htmlMatchingAnswerF.Html.Trim() + "|";
        }
        return result;
    }

    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        DRAVATRO.Bean.CauHoiBean tCauHoi = new DRAVATRO.Bean.CauHoiBean();
        // An existing question is loaded first, so columns this form does not edit keep their
        // stored values.
        if (DRAVATRO.Library.Common.clsUtils.IntValue(this.hdId.Value) != 0)
        {
            tCauHoi = DRAVATRO.Model.CauHoiModel.Instance.LoadCauHoi(DRAVATRO.Library.Common.clsUtils.IntValue(this.hdId.Value));
        }
        tCauHoi.IdLoaiCauHoi = ut.getInt(ut.getValueComboBox(cboLoaiCauHoi));
        tCauHoi.IdCauHoiCha = ut.getInt(ut.getValueComboBox(cboThuocCauHoi));
        tCauHoi.Ten = ut.fStore(txtTen.Text);
        tCauHoi.NoiDungCauHoi = ut.fStore(htmlNoiDungCauHoi.Html);
        // Every question saved here is forced to the MATCHING type, whatever it was before.
        tCauHoi.IdCachHoi = DRAVATRO.Library.Common.clsCachHoi.MATCHING;
        tCauHoi.GhiChu = ut.fStore(txtGhiChu.Text);

        // Taken before the insert, because InsertCauHoi gives tCauHoi a non-zero Id.
        bool kt = (tCauHoi.Id != 0);

        if (tCauHoi.Id != 0)
        {
            DRAVATRO.Model.CauHoiModel.Instance.UpdateCauHoi(tCauHoi);
        }
        else
        {
            tCauHoi.Id = DRAVATRO.Model.CauHoiModel.Instance.InsertCauHoi(tCauHoi);
        }

        DRAVATRO.Bean.TraLoiBean tTraLoi = new DRAVATRO.Bean.TraLoiBean();
        tTraLoi.Id = 0;
        if (DRAVATRO.Library.Common.clsUtils.IntValue(this.hdIdTraLoi.Value) != 0)
        {
            tTraLoi = DRAVATRO.Model.TraLoiModel.Instance.LoadTraLoi(DRAVATRO.Library.Common.clsUtils.IntValue(this.hdIdTraLoi.Value));
        }

        // Done after the question is saved, so a new question's Id from InsertCauHoi is available
        // for the link.
        tTraLoi.IdCauHoi = tCauHoi.Id;
        tTraLoi.Diem = ut.getInt(txtDiem.Text);
        tTraLoi.NoiDungTraLoi = ut.fStore(this.getFomatNoiDungTraLoiSaveDB());

        if (tTraLoi.Id != 0)
        {
            DRAVATRO.Model.TraLoiModel.Instance.UpdateTraLoi(tTraLoi);
        }
        else
        {
            hdIdTraLoi.Value = DRAVATRO.Model.TraLoiModel.Instance.InsertTraLoi(tTraLoi).ToString();
        }

        // After an edit it goes back to the list. After an insert LoadData runs again; the query
        // string still has no Id, so the form can reset for the next question.
        if (kt)
            Response.Redirect("QLCauHoi.aspx");
        else LoadData();
    }
    /// <summary>
    /// Leaves without saving.
    /// </summary>
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("QLCauHoi.aspx");
    }
    /// <summary>
    /// Saves an uploaded audio or video file and appends a media tag to the question HTML. The type
    /// is decided by the last four characters, lowercased, being found in a filter list. "song.MP3"
    /// gives ".mp3" and becomes Audio; any other extension returns without saving.
    /// </summary>
    protected void btnInsertMedia_Click(object sender, EventArgs e)
    {
        HttpPostedFile myFile = UploadFile.PostedFile;
        if (myFile.FileName == "") return;
        int lnTyeMedia = 0;//0. nothing, 1 Audio, 2 Video
        string FilterAudio = ".mp3;.wav;.wma";
        string FilterVideo = ".avi;.mov;.wmv";
        string FileName = ut.File_GetFileName(myFile.FileName);

        if (FileName.Length >= 4 && FilterAudio.IndexOf(FileName.Substring(FileName.Length - 4).ToLower()) >= 0) lnTyeMedia = 1;
        else if (FileName.Length >= 4 && FilterVideo.IndexOf(FileName.Substring(FileName.Length - 4).ToLower()) >= 0) lnTyeMedia = 2;
        if (lnTyeMedia == 0) return;

        string lcPathFile = Server.MapPath(Utils.DirFileMedia) + "/";

        if (myFile != null)
        {
            // A file with the same name already on disk is not overwritten; the tag then points to
            // the existing file.
            if (!System.IO.File.Exists(lcPathFile + FileName))
            {
                UploadFile.PostedFile.SaveAs(lcPathFile + FileName);
            }
            string urlFile = Utils.DirFileMedia + "/" + FileName;
            // Produces "[Audio]url[/Audio]" or "[Video]url[/Video]", with url taken from
            // Utils.DirFileMedia and the file name.
            string strMedia = string.Format("[{1}]{0}[/{1}]", urlFile, lnTyeMedia == 1 ? "Audio" : "Video");
            htmlNoiDungCauHoi.Html += strMedia;
        }
    }
}
