/*
 * Edits one multiple-choice question and up to six answer options on a single page. On the first
 * request LoadData fills the two combo boxes, then either loads the question named by the Id query
 * value with its options (ordered by row Id) into editors 1 to 6, or calls KhoiTao for a blank
 * form. Hidden fields hdId and hdId1 to hdId6 carry row ids across the postback, and
 * btnCapNhat_Click uses them to choose update, insert or delete for the question and for each
 * option. The score typed in txtDiem is spread over the options when saving and summed back from
 * their positive scores when loading. btnInsertMedia_Click stores an uploaded audio or video file
 * and appends a tag for it to the question text.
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
using DRAVATRO.Bean;
using DRAVATRO.Model;
using System.IO;
using DRAVATRO.Library.Common;

public partial class MultiChoiceCTiet : BasePage
{
    #region Variables
    DRAVATRO.Library.Common.Utils ut = new DRAVATRO.Library.Common.Utils();
    /// <summary>
    /// Read from AppSettings when the page object is constructed, so the DirFileUpload key must
    /// exist or ToString on the missing value throws before any handler runs.
    /// </summary>
    string DirFileUpload
        = System.Configuration.ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    #endregion

    #region Properties
    /// <summary>
    /// Hides the base members with typed views of the current context's profile and application
    /// instance.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return ((System.Web.Profile.DefaultProfile)Context.Profile); }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)Context.ApplicationInstance); }
    }
    #endregion

    #region PostBack
    protected override void PageLoad(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadData();
            // View=1 opens the page read-only by hiding the save button; the form is still filled.
            if (ut.getInt(Request.QueryString["View"]) == 1)
            {
                btnCapNhat.Visible = false;
            }
            
        }

        // These assignments sit outside the IsPostBack check, so all seven editors point at the
        // upload folder on postbacks as well as on the first request.
        this.htmlNoiDungCauHoi.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        this.htmlPhuongAn1.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        this.htmlPhuongAn2.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        this.htmlPhuongAn3.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        this.htmlPhuongAn4.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        this.htmlPhuongAn5.SettingsImageUpload.UploadImageFolder = DirFileUpload;
        this.htmlPhuongAn6.SettingsImageUpload.UploadImageFolder = DirFileUpload;        
    }

    private void LoadCboThuocCauHoi()
    {
        // The list holds the questions whose IdCauHoiCha equals BAI_DOC, and the DOC_LAP entry is
        // appended after them.
        string sql = String.Format("SELECT Id,Ten FROM tblCauHoi WHERE IdCauHoiCha={0}", clsThuocCauHoi.BAI_DOC);
        ut.LoadComboBox(cboThuocCauHoi, sql, clsThuocCauHoi.BAI_DOC, "Bài đọc", false);
        cboThuocCauHoi.Items.Add(new DevExpress.Web.ASPxEditors.ListEditItem("Độc lập", clsThuocCauHoi.DOC_LAP.ToString()));
    }

    private void LoadData()
    {
        // Each name is indented by LEN(Ma)/3 - 1 spaces: a 3-character Ma gets none, a 6-character
        // Ma one, a 9-character Ma two; ordering by Ma keeps codes that share a prefix together.
        string sql = "SELECT     ID, { fn REPEAT(' ', LEN(Ma)/3 - 1) } + CAST(Ten AS nvarchar(400)) AS Expr1 FROM  tblLoaiCauHoi_Cache ORDER BY Ma";
        ut.LoadComboBox(cboLoaiCauHoi, sql, false);
        LoadCboThuocCauHoi();

        // A missing Id, an Id that won't parse, or one that no question has falls back to a blank
        // form for a new question.
        try
        {
            // Convert.ToInt32 turns a missing query value (null) into 0.
            int id = Convert.ToInt32(Request.QueryString["Id"]);

            // Load cau hoi
            CauHoiBean ch = CauHoiModel.Instance.LoadCauHoi(id);
            // hdId is set before anything else can fail, so the catch below can tell a found
            // question from a missing one.
            hdId.Value = ch.Id.ToString();
            ut.SetValueForComboBox(cboLoaiCauHoi, ch.IdLoaiCauHoi);
            ut.SetValueForComboBox(cboThuocCauHoi, ch.IdCauHoiCha);
            txtTen.Text = ut.fView(ch.Ten);
            htmlNoiDungCauHoi.Html = ut.fView(ch.NoiDungCauHoi);
            txtGhiChu.Text = ut.fView(ch.GhiChu);
            chkMultiAnswer.Checked = ch.MultiAnswer;
            chkDaoPhuongAn.Checked = ch.DaoPhuongAn;

            // Load tra loi
            sql = String.Format("SELECT Id FROM tblTraLoi WHERE IdCauHoi={0} ORDER BY Id", ch.Id);
            DataTable dt = ut.getDataTable(sql);
            // hdSoPA records every answer row, even though only the first six are shown in
            // editors.
            hdSoPA.Value = dt.Rows.Count.ToString();
            double diem = 0;
            // Rows map to editors by position in Id order, so option i+1 is the answer with the
            // (i+1)-th smallest Id.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                TraLoiBean tl = TraLoiModel.Instance.LoadTraLoi(ut.getInt(dt.Rows[i][0]));
                tl.NoiDungTraLoi = ut.fView(tl.NoiDungTraLoi);

                // Only positive scores add to the total, matching how the save spreads the score:
                // with a total of 5 and three correct options saved as 3, 1 and 1, the wrong ones
                // at -1 and the total reads back as 5.
                if (tl.Diem > 0) diem += tl.Diem;                                                                

                if (i == 0) // PA1                   
                {

                    hdId1.Value = tl.Id.ToString();
                    htmlPhuongAn1.Html = tl.NoiDungTraLoi;
                    // The multi-answer flag decides which control marks an option as correct:
                    // checkboxes when several answers count, radio buttons otherwise.
                    if (ch.MultiAnswer)
                        chkPA1.Checked = tl.Diem > 0;
                    else
                        optPA1.Checked = tl.Diem > 0;
                }
                else if (i == 1) // PA2                    
                {

                    hdId2.Value = tl.Id.ToString();
                    htmlPhuongAn2.Html = tl.NoiDungTraLoi;
                    if (ch.MultiAnswer)
                        chkPA2.Checked = tl.Diem > 0;
                    else
                        optPA2.Checked = tl.Diem > 0;
                }
                else if (i == 2) // PA3                    
                {

                    hdId3.Value = tl.Id.ToString();
                    htmlPhuongAn3.Html = tl.NoiDungTraLoi;
                    if (ch.MultiAnswer)
                        chkPA3.Checked = tl.Diem > 0;
                    else
                        optPA3.Checked = tl.Diem > 0;
                }
                else if (i == 3) // PA4                    
                {

                    hdId4.Value = tl.Id.ToString();
                    htmlPhuongAn4.Html = tl.NoiDungTraLoi;
                    if (ch.MultiAnswer)
                        chkPA4.Checked = tl.Diem > 0;
                    else
                        optPA4.Checked = tl.Diem > 0;
                }
                else if (i == 4) // PA5                    
                {

                    hdId5.Value = tl.Id.ToString();
                    htmlPhuongAn5.Html = tl.NoiDungTraLoi;
                    if (ch.MultiAnswer)
                        chkPA5.Checked = tl.Diem > 0;
                    else
                        optPA5.Checked = tl.Diem > 0;
                }
                else if (i == 5) // PA6                    
                {

                    hdId6.Value = tl.Id.ToString();
                    htmlPhuongAn6.Html = tl.NoiDungTraLoi;
                    if (ch.MultiAnswer)
                        chkPA6.Checked = tl.Diem > 0;
                    else
                        optPA6.Checked = tl.Diem > 0;
                }
            }

            // The displayed score is rebuilt from the options rather than read from the question
            // row.
            txtDiem.Text = diem.ToString();
        }
        catch
        {
            // A question that was found but failed to load is not turned into a new one.
            if (clsUtils.IntValue(hdId.Value) != 0) throw;
            // Tao moi cau hoi
            KhoiTao();

            // A new question starts with the question type passed in the IdLoaiCauHoi query value,
            // if any.
            ut.SetValueForComboBox(cboLoaiCauHoi,
                ut.getInt(Request.QueryString["IdLoaiCauHoi"]));
        }

        txtTen.Focus();
    }

    /// <summary>
    /// Resets the form to a new question: hdId and every option id set to "0" make the next save
    /// insert rows, shuffling is on, multi-answer is off and no option is marked.
    /// </summary>
    private void KhoiTao()
    {
        hdId.Value = "0";
        ut.SetValueForComboBox(cboThuocCauHoi, clsThuocCauHoi.DOC_LAP);

        // Clear noi dung cac field
        txtTen.Text = "";
        txtGhiChu.Text = "";
        txtDiem.Text = "";

        chkDaoPhuongAn.Checked = true;
        chkMultiAnswer.Checked = false;

        htmlNoiDungCauHoi.Html = "";
        htmlPhuongAn1.Html = "";
        hdId1.Value = "0";
        htmlPhuongAn2.Html = "";
        hdId2.Value = "0";
        htmlPhuongAn3.Html = "";
        hdId3.Value = "0";
        htmlPhuongAn4.Html = "";
        hdId4.Value = "0";
        htmlPhuongAn5.Html = "";
        hdId5.Value = "0";
        htmlPhuongAn6.Html = "";
        hdId6.Value = "0";
        // A new question is given all six option slots.
        hdSoPA.Value = "6";

        chkPA1.Checked = chkPA2.Checked = chkPA3.Checked =
            chkPA4.Checked = chkPA5.Checked = chkPA6.Checked = false;

        optPA1.Checked = optPA2.Checked = optPA3.Checked =
            optPA4.Checked = optPA5.Checked = optPA6.Checked = false;
    }
    #endregion

    #region Events

    /// <summary>
    /// Saves the question and then each option, then deletes options that were emptied. An existing
    /// question is loaded first so that fields this form does not edit keep their stored values.
    /// </summary>
    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        //CauHoi
        CauHoiBean ch = new CauHoiBean();

        if (clsUtils.IntValue(hdId.Value) != 0)
        {
            ch = CauHoiModel.Instance.LoadCauHoi(clsUtils.IntValue(hdId.Value));
        }

        // Values from the form overwrite the loaded ones; Ten, NoiDungCauHoi and GhiChu go through
        // fStore, the counterpart of the fView used when loading.
        ch.IdLoaiCauHoi = ut.getInt(ut.getValueComboBox(cboLoaiCauHoi));
        ch.IdCauHoiCha = ut.getInt(ut.getValueComboBox(cboThuocCauHoi));
        ch.Ten = ut.fStore(txtTen.Text);
        ch.NoiDungCauHoi = ut.fStore(htmlNoiDungCauHoi.Html);
        ch.IdCachHoi = clsCachHoi.MULTI_CHOICE;
        ch.GhiChu = ut.fStore(txtGhiChu.Text);
        ch.DaoPhuongAn = chkDaoPhuongAn.Checked;
        ch.MultiAnswer = chkMultiAnswer.Checked;
        ch.Diem = ut.getInt(txtDiem.Text);

        // Captured before the insert below replaces ch.Id, so the end of the handler still knows
        // whether this save created the question.
        bool themMoi = (ch.Id == 0);
        if (ch.Id != 0)
        {
            CauHoiModel.Instance.UpdateCauHoi(ch);
        }
        else
        {
            // The new id is needed before any option is saved, because each option stores it in
            // IdCauHoi.
            ch.Id = CauHoiModel.Instance.InsertCauHoi(ch);
        }

        // Cap nhat tra loi
        int soCauDung = 0;
        // soCauDung counts correct options only in multi-answer mode; in single-answer mode it
        // stays 0 and is not used.
        if (chkMultiAnswer.Checked)
        {
            if (chkPA1.Checked) soCauDung++;
            if (chkPA2.Checked) soCauDung++;
            if (chkPA3.Checked) soCauDung++;
            if (chkPA4.Checked) soCauDung++;
            if (chkPA5.Checked) soCauDung++;
            if (chkPA6.Checked) soCauDung++;
        }

        int diem = ut.getInt(txtDiem.Text);
        // isFirst makes the first correct option (in slot order) carry the remainder of the score.
        bool isFirst = true;
        // One bean is reused for all six slots; each slot either reloads its own row or resets Id
        // to 0, so an earlier slot's row is never updated by mistake.
        TraLoiBean tl = new TraLoiBean();
        // Phuong an 1
        if (htmlPhuongAn1.Html.Trim() != "" && htmlPhuongAn1.Visible)
        {
            // Id 0 makes this slot insert a new row when no saved row id is held for it.
            tl.Id = 0;
            if (clsUtils.IntValue(hdId1.Value) != 0)
            {                
                tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdId1.Value));
            }

            tl.IdCauHoi = ch.Id;
            tl.NoiDungTraLoi = ut.fStore(htmlPhuongAn1.Html);
            // In multi-answer mode the correct options share the score and wrong ones get -1. With
            // a total of 5 and three correct, the first correct gets 5 + 1 - 3 = 3 and the others
            // 1 each, summing to 5. In single-answer mode the marked option gets the whole score
            // and the rest 0.
            if (chkMultiAnswer.Checked)
            {
                if (chkPA1.Checked)
                {
                    if (isFirst)
                    {
                        tl.Diem = diem + 1 - soCauDung;
                        isFirst = false;
                    }
                    else tl.Diem = 1; 
                }
                else tl.Diem = -1;
            }
            else                
                tl.Diem = optPA1.Checked ? diem : 0;

            // A nonzero Id means the row was loaded from hdId1 and is updated in place.
            if (tl.Id != 0)
            {
                TraLoiModel.Instance.UpdateTraLoi(tl);
            }
            else
            {
                // The inserted row's id is kept in the hidden field, so the delete pass below and
                // any later save treat it as an existing row.
                hdId1.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString();
            }
        }

        // Phuong an 2
        if (htmlPhuongAn2.Html.Trim() != "" && htmlPhuongAn2.Visible)
        {
            // Slots 2 to 6 repeat slot 1's logic against their own editor, hidden id and check
            // controls.
            tl.Id = 0;
            if (clsUtils.IntValue(hdId2.Value) != 0)
            {
                tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdId2.Value));
            }

            tl.IdCauHoi = ch.Id;
            tl.NoiDungTraLoi = ut.fStore(htmlPhuongAn2.Html);
            if (chkMultiAnswer.Checked)
            {
                if (chkPA2.Checked)
                {
                    if (isFirst)
                    {
                        tl.Diem = diem + 1 - soCauDung;
                        isFirst = false;
                    }
                    else tl.Diem = 1; 
                }
                else tl.Diem = -1;
            }
            else                
                tl.Diem = optPA2.Checked ? diem : 0;

            if (tl.Id != 0)
            {
                TraLoiModel.Instance.UpdateTraLoi(tl);
            }
            else
            {
                hdId2.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString();
            }
        }

        // Phuong an 3
        if (htmlPhuongAn3.Html.Trim() != "" && htmlPhuongAn3.Visible)
        {
            tl.Id = 0;
            if (clsUtils.IntValue(hdId3.Value) != 0)
            {
                tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdId3.Value));
            }

            tl.IdCauHoi = ch.Id;
            tl.NoiDungTraLoi = ut.fStore(htmlPhuongAn3.Html);
            if (chkMultiAnswer.Checked)
            {
                if (chkPA3.Checked)
                {
                    if (isFirst)
                    {
                        tl.Diem = diem + 1 - soCauDung;
                        isFirst = false;
                    }
                    else tl.Diem = 1; 
                }
                else tl.Diem = -1;
            }
            else
                tl.Diem = optPA3.Checked ? diem : 0;

            if (tl.Id != 0)
            {
                TraLoiModel.Instance.UpdateTraLoi(tl);
            }
            else
            {
                hdId3.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString();
            }
        }

        // Phuong an 4
        if (htmlPhuongAn4.Html.Trim() != "" && htmlPhuongAn4.Visible)
        {
            tl.Id = 0;
            if (clsUtils.IntValue(hdId4.Value) != 0)
            {
                tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdId4.Value));
            }

            tl.IdCauHoi = ch.Id;
            tl.NoiDungTraLoi = ut.fStore(htmlPhuongAn4.Html);
            if (chkMultiAnswer.Checked)
            {
                if (chkPA4.Checked)
                {
                    if (isFirst)
                    {
                        tl.Diem = diem + 1 - soCauDung;
                        isFirst = false;
                    }
                    else tl.Diem = 1; 
                }
                else tl.Diem = -1;
            }
            else
                tl.Diem = optPA4.Checked ? diem : 0;

            if (tl.Id != 0)
            {
                TraLoiModel.Instance.UpdateTraLoi(tl);
            }
            else
            {
                hdId4.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString();
            }
        }
        // Phuong an 5
        if (htmlPhuongAn5.Html.Trim() != "" && htmlPhuongAn5.Visible)
        {
            tl.Id = 0;
            if (clsUtils.IntValue(hdId5.Value) != 0)
            {
                tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdId5.Value));
            }

            tl.IdCauHoi = ch.Id;
            tl.NoiDungTraLoi = ut.fStore(htmlPhuongAn5.Html);
            if (chkMultiAnswer.Checked)
            {
                if (chkPA5.Checked)
                {
                    if (isFirst)
                    {
                        tl.Diem = diem + 1 - soCauDung;
                        isFirst = false;
                    }
                    else tl.Diem = 1; 
                }
                else tl.Diem = -1;
            }
            else
                tl.Diem = optPA5.Checked ? diem : 0;

            if (tl.Id != 0)
            {
                TraLoiModel.Instance.UpdateTraLoi(tl);
            }
            else
            {
                hdId5.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString();
            }
        }
        // Phuong an 6
        if (htmlPhuongAn6.Html.Trim() != "" && htmlPhuongAn6.Visible)
        {
            tl.Id = 0;
            if (clsUtils.IntValue(hdId6.Value) != 0)
            {
                tl = TraLoiModel.Instance.LoadTraLoi(clsUtils.IntValue(hdId6.Value));
            }

            tl.IdCauHoi = ch.Id;
            tl.NoiDungTraLoi = ut.fStore(htmlPhuongAn6.Html);
            if (chkMultiAnswer.Checked)
            {
                if (chkPA6.Checked)
                {
                    if (isFirst)
                    {
                        tl.Diem = diem + 1 - soCauDung;
                        isFirst = false;
                    }
                    else tl.Diem = 1; 
                }
                else tl.Diem = -1;
            }
            else
                tl.Diem = optPA6.Checked ? diem : 0;

            if (tl.Id != 0)
            {
                TraLoiModel.Instance.UpdateTraLoi(tl);
            }
            else
            {
                hdId6.Value = TraLoiModel.Instance.InsertTraLoi(tl).ToString();
            }
        }

        // An option whose editor is now empty but still has a saved row is deleted. Hidden editors
        // are skipped here just as they are skipped when saving.
        if (htmlPhuongAn1.Html.Trim() == "" && htmlPhuongAn1.Visible
            && ut.getInt(hdId1.Value) > 0)
        {
            TraLoiModel.Instance.DeleteTraLoi(ut.getInt(hdId1.Value));
        }

        if (htmlPhuongAn2.Html.Trim() == "" && htmlPhuongAn2.Visible
            && ut.getInt(hdId2.Value) > 0)
        {
            TraLoiModel.Instance.DeleteTraLoi(ut.getInt(hdId2.Value));
        }

        if (htmlPhuongAn3.Html.Trim() == "" && htmlPhuongAn3.Visible
            && ut.getInt(hdId3.Value) > 0)
        {
            TraLoiModel.Instance.DeleteTraLoi(ut.getInt(hdId3.Value));
        }

        if (htmlPhuongAn4.Html.Trim() == "" && htmlPhuongAn4.Visible
            && ut.getInt(hdId4.Value) > 0)
        {
            TraLoiModel.Instance.DeleteTraLoi(ut.getInt(hdId4.Value));
        }

        if (htmlPhuongAn5.Html.Trim() == "" && htmlPhuongAn5.Visible
            && ut.getInt(hdId5.Value) > 0)
        {
            TraLoiModel.Instance.DeleteTraLoi(ut.getInt(hdId5.Value));
        }

        if (htmlPhuongAn6.Html.Trim() == "" && htmlPhuongAn6.Visible
            && ut.getInt(hdId6.Value) > 0)
        {
            TraLoiModel.Instance.DeleteTraLoi(ut.getInt(hdId6.Value));
        }

        // After an edit the user returns to the question list; after creating a question the form
        // is cleared for the next one.
        if (!themMoi) Response.Redirect("QLCauHoi.aspx");
        else KhoiTao();
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("QLCauHoi.aspx");
    }
    /// <summary>
    /// Accepts only .mp3, .wav and .wma as audio and .avi, .mov and .wmv as video; other files are
    /// ignored without a message.
    /// </summary>
    protected void btnInsertMedia_Click(object sender, EventArgs e)
    {
        HttpPostedFile uploadFile = UploadFile.PostedFile;

        // An empty FileName means nothing was chosen in the upload control.
        if (uploadFile.FileName == "") return;
        int type = 0;

        string ext = ".mp3;.wav;.wma";
        string extV = ".avi;.mov;.wmv";
        string filename = ut.File_GetFileName(uploadFile.FileName);
        // Only the extension is lowercased for matching: clip.WMV gives ".wmv", so type is 2,
        // while the stored file and its URL keep the name clip.WMV.
        string fileExt = Path.GetExtension(filename).ToLower();
        if (Array.IndexOf(ext.Split(';'), fileExt) >= 0)
        {
            type = 1;// Audio
        }
        else if (Array.IndexOf(extV.Split(';'), fileExt) >= 0)
        {
            type = 2; // Video
        }

        // Type 0 means the extension matched neither list.
        if (type == 0) return;

        string _target = Server.MapPath(Utils.DirFileMedia) + "/";
        if (uploadFile != null)
        {
            // An existing file with the same name is kept and reused, so the upload does not
            // replace its content.
            if (!File.Exists(_target + filename))
                UploadFile.PostedFile.SaveAs(_target + filename);

            string urlFile = Utils.DirFileMedia + "/" + filename;

            // The tag uses the media folder path plus the file name, HTML-encoded, between [Audio]
            // and [/Audio] or [Video] and [/Video], and is appended to the end of the question's
            // HTML.
            string media = string.Format("[{1}]{0}[/{1}]", HttpUtility.HtmlEncode(urlFile), type == 1 ? "Audio" : "Video");
            htmlNoiDungCauHoi.Html += media;
        }

    }
    #endregion
}
