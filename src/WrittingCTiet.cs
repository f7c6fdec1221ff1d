/// <summary>
/// An ASP.NET page for entering or editing one question of the WRITTING kind, plus up to nine
/// sub-items shown in fixed slots. Each slot is a hidden Id field, a score text box, a level combo
/// and an HTML editor. The four Get* helpers return these controls as arrays in the same slot
/// order, and every loop in the page pairs them by index. On the first request LoadData fills the
/// combos and loads the question named by the Id query string, falling back to KhoiTao for a blank
/// form. Hidden fields carry record Ids across postbacks, so btnCapNhat_Click can tell updates from
/// inserts. btnInsertMedia_Click saves an uploaded audio or video file and appends a tag for it to
/// the question body.
/// </summary>
public class WrittingCTiet : BasePage, System.Web.SessionState.IRequiresSessionState {
    
    /// <summary>
    /// cboLoaiCauHoi control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboLoaiCauHoi;
    
    /// <summary>
    /// cboThuocCauHoi control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboThuocCauHoi;
    
    /// <summary>
    /// txtTen control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtTen;
    
    /// <summary>
    /// UploadFile control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.FileUpload UploadFile;
    
    /// <summary>
    /// btnInsertMedia control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnInsertMedia;
    
    /// <summary>
    /// htmlNoiDungCauHoi control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungCauHoi;
    
    /// <summary>
    /// txtDiem control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiem;
    
    /// <summary>
    /// txtGhiChu control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxMemo txtGhiChu;
    
    /// <summary>
    /// hdId control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId;
    
    /// <summary>
    /// hdIdTraLoi control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdIdTraLoi;
    
    /// <summary>
    /// btnCapNhat control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnCapNhat;
    
    /// <summary>
    /// btnThoat control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxButton btnThoat;
    
    /// <summary>
    /// hdId1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId1;
    
    /// <summary>
    /// txtDiemCon1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon1;
    
    /// <summary>
    /// cboMuc1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc1;
    
    /// <summary>
    /// htmlNoiDungY1 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY1;
    
    /// <summary>
    /// hdId2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId2;
    
    /// <summary>
    /// txtDiemCon2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon2;
    
    /// <summary>
    /// cboMuc2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc2;
    
    /// <summary>
    /// htmlNoiDungY2 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY2;
    
    /// <summary>
    /// hdId3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId3;
    
    /// <summary>
    /// txtDiemCon3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon3;
    
    /// <summary>
    /// cboMuc3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc3;
    
    /// <summary>
    /// htmlNoiDungY3 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY3;
    
    /// <summary>
    /// hdId4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId4;
    
    /// <summary>
    /// txtDiemCon4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon4;
    
    /// <summary>
    /// cboMuc4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc4;
    
    /// <summary>
    /// htmlNoiDungY4 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY4;
    
    /// <summary>
    /// hdId5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId5;
    
    /// <summary>
    /// txtDiemCon5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon5;
    
    /// <summary>
    /// cboMuc5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc5;
    
    /// <summary>
    /// htmlNoiDungY5 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY5;
    
    /// <summary>
    /// hdId6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId6;
    
    /// <summary>
    /// txtDiemCon6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon6;
    
    /// <summary>
    /// cboMuc6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc6;
    
    /// <summary>
    /// htmlNoiDungY6 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY6;
    
    /// <summary>
    /// hdId7 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId7;
    
    /// <summary>
    /// txtDiemCon7 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon7;
    
    /// <summary>
    /// cboMuc7 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc7;
    
    /// <summary>
    /// htmlNoiDungY7 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY7;
    
    /// <summary>
    /// hdId8 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId8;
    
    /// <summary>
    /// txtDiemCon8 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon8;
    
    /// <summary>
    /// cboMuc8 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc8;
    
    /// <summary>
    /// htmlNoiDungY8 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY8;
    
    /// <summary>
    /// hdId9 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdId9;
    
    /// <summary>
    /// txtDiemCon9 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxTextBox txtDiemCon9;
    
    /// <summary>
    /// cboMuc9 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxEditors.ASPxComboBox cboMuc9;
    
    /// <summary>
    /// htmlNoiDungY9 control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor htmlNoiDungY9;
    
    /// <summary>
    /// hdSoPA control.
    /// </summary>
    /// <remarks>
    /// Auto-generated field.
    /// To modify move field declaration from designer file to code-behind file.
    /// </remarks>
    protected global::System.Web.UI.WebControls.HiddenField hdSoPA;
    
    /// <summary>
    /// One helper instance shared by every handler of this page for SQL, combo loading, parsing and
    /// text conversion.
    /// </summary>
    private DRAVATRO.Library.Common.Utils ut = new DRAVATRO.Library.Common.Utils();
    
    /// <summary>
    /// Read when the page object is constructed; if the DirFileUpload key is missing, ToString on
    /// null throws and the page cannot be created.
    /// </summary>
    private string DirFileUpload = System.Configuration.ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    
    /// <summary>
    /// Runs on every request. It loads data only on the first request, and it sets the image upload
    /// folder on every request.
    /// </summary>
    protected override void PageLoad(object sender, System.EventArgs e) {
        // Loading only when not posted back keeps what the user typed on postbacks; reloading here
        // would overwrite the form before the click handlers read it.
        if (!this.IsPostBack) {
            this.LoadData();
            // View=1 in the query string opens the page read-only by hiding the save button,
            // though the other controls stay enabled.
            if (ut.getInt(this.Request.QueryString["View"]) == 1) {
                this.btnCapNhat.Visible = false;
            }
        }
        // The upload folder is assigned on postbacks too, so image uploads made during a postback
        // also go to the configured folder.
        this.htmlNoiDungCauHoi.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY1.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY2.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY3.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY4.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY5.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY6.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY7.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY8.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
        this.htmlNoiDungY9.SettingsImageUpload.UploadImageFolder = this.DirFileUpload;
    }
    
    /// <summary>
    /// The slot order here (1 to 9) must match the other three Get* helpers, because callers read
    /// element i of each array as the same sub-item.
    /// </summary>
    private global::System.Web.UI.WebControls.HiddenField[] GetHdIdCons() {
        return new global::System.Web.UI.WebControls.HiddenField[] {
            this.hdId1, this.hdId2, this.hdId3, this.hdId4, this.hdId5, this.hdId6, this.hdId7, this.hdId8, this.hdId9 };
    }
    
    private global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor[] GetHtmlNoiDungYs() {
        return new global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor[] {
            this.htmlNoiDungY1, this.htmlNoiDungY2, this.htmlNoiDungY3, this.htmlNoiDungY4, this.htmlNoiDungY5,
            this.htmlNoiDungY6, this.htmlNoiDungY7, this.htmlNoiDungY8, this.htmlNoiDungY9 };
    }
    
    private global::DevExpress.Web.ASPxEditors.ASPxTextBox[] GetTxtDiemCons() {
        return new global::DevExpress.Web.ASPxEditors.ASPxTextBox[] {
            this.txtDiemCon1, this.txtDiemCon2, this.txtDiemCon3, this.txtDiemCon4, this.txtDiemCon5,
            this.txtDiemCon6, this.txtDiemCon7, this.txtDiemCon8, this.txtDiemCon9 };
    }
    
    private global::DevExpress.Web.ASPxEditors.ASPxComboBox[] GetCboMucs() {
        return new global::DevExpress.Web.ASPxEditors.ASPxComboBox[] {
            this.cboMuc1, this.cboMuc2, this.cboMuc3, this.cboMuc4, this.cboMuc5,
            this.cboMuc6, this.cboMuc7, this.cboMuc8, this.cboMuc9 };
    }
    
    /// <summary>
    /// Fills both combos, then loads the question named by the Id query string and fills up to nine
    /// sub-item slots. On any failure before the question Id is written to hdId, it switches to a
    /// blank form; on a later failure, it rethrows.
    /// </summary>
    private void LoadData() {
        // Each type name gets one '*' for every character of Ma beyond the first, so Ma "0102"
        // (length 4) shows as "***" followed by the name. Ordering by Ma places each code after
        // its prefix. Ten is cast from ntext to nvarchar(400) because ntext cannot be
        // concatenated, and this cuts names longer than 400 characters.
        string sql = "SELECT     ID, { fn REPEAT('*', LEN(Ma) - 1) } + CAST(Ten AS nvarchar(400)) AS Expr1 FROM  tblLoaiCauHoi_Cache ORDER BY Ma";
        this.ut.LoadComboBox(this.cboLoaiCauHoi, sql, false);
        // The parent choices are the questions whose IdCauHoiCha equals BAI_DOC.
        sql = string.Format("SELECT Id,Ten FROM tblCauHoi WHERE IdCauHoiCha={0}", DRAVATRO.Library.Common.clsThuocCauHoi.BAI_DOC);
        this.ut.LoadComboBox(this.cboThuocCauHoi, sql, DRAVATRO.Library.Common.clsThuocCauHoi.BAI_DOC, "Bài đọc", false);
        // The "Độc lập" entry carries DOC_LAP as its value, and KhoiTao selects it for a new
        // question.
        this.cboThuocCauHoi.Items.Add(new global::DevExpress.Web.ASPxEditors.ListEditItem("Độc lập", DRAVATRO.Library.Common.clsThuocCauHoi.DOC_LAP.ToString()));
        global::System.Web.UI.WebControls.HiddenField[] hdIdCons = this.GetHdIdCons();
        global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor[] htmlNoiDungYs = this.GetHtmlNoiDungYs();
        global::DevExpress.Web.ASPxEditors.ASPxTextBox[] txtDiemCons = this.GetTxtDiemCons();
        global::DevExpress.Web.ASPxEditors.ASPxComboBox[] cboMucs = this.GetCboMucs();
        try {
            // A non-numeric Id makes Convert.ToInt32 throw FormatException. Because hdId has not
            // been filled yet, the catch below then opens a blank form.
            int idCauHoi = System.Convert.ToInt32(this.Request.QueryString["Id"]);
            DRAVATRO.Bean.CauHoiBean cauHoi = DRAVATRO.Model.CauHoiModel.Instance.LoadCauHoi(idCauHoi);
            // From this point hdId is nonzero for a real question, so any later exception is
            // rethrown instead of silently giving an empty form.
            this.hdId.Value = cauHoi.Id.ToString();
            this.ut.SetValueForComboBox(this.cboLoaiCauHoi, cauHoi.IdLoaiCauHoi);
            this.ut.SetValueForComboBox(this.cboThuocCauHoi, cauHoi.IdCauHoiCha);
            this.txtTen.Text = this.ut.fView(cauHoi.Ten);
            this.htmlNoiDungCauHoi.Html = this.ut.fView(cauHoi.NoiDungCauHoi);
            this.txtGhiChu.Text = this.ut.fView(cauHoi.GhiChu);
            this.txtDiem.Text = cauHoi.Diem.ToString();
            // Ascending Id order puts the same sub-item in the same slot on every load, which
            // keeps each slot matched with the hidden Id it writes back on save.
            sql = string.Format("SELECT Id FROM tblCauHoiCon WHERE IdCauHoi={0} ORDER BY Id", cauHoi.Id);
            System.Data.DataTable dtCauHoiCon = this.ut.getDataTable(sql);
            for (int index = 0; index < dtCauHoiCon.Rows.Count; index++) {
                // Each sub-item is loaded separately by its Id. Only the Id column of the query is
                // used.
                DRAVATRO.Bean.CauHoiConBean cauHoiCon = DRAVATRO.Model.CauHoiConModel.Instance.LoadCauHoiCon(this.ut.getInt(dtCauHoiCon.Rows[index][0]));
                cauHoiCon.NoiDungCauHoi = this.ut.fView(cauHoiCon.NoiDungCauHoi);
                // Rows past the ninth are read but get no slot. Because save walks only the nine
                // slots, those rows are never changed from this page.
                if (index < hdIdCons.Length) {
                    hdIdCons[index].Value = cauHoiCon.Id.ToString();
                    htmlNoiDungYs[index].Html = cauHoiCon.NoiDungCauHoi;
                    txtDiemCons[index].Text = cauHoiCon.Diem.ToString();
                    cboMucs[index].Value = cauHoiCon.Muc;
                    // Text is set from Value because btnCapNhat_Click reads the level from
                    // cboMucs[index].Text rather than from Value.
                    cboMucs[index].Text = cboMucs[index].Value.ToString();
                }
            }
        }
        catch {
            // A question that was found but failed to load is not turned into a new one.
            if (DRAVATRO.Library.Common.clsUtils.IntValue(this.hdId.Value) != 0) {
                throw;
            }
            this.KhoiTao();
        }
    }
    
    /// <summary>
    /// Resets the form for a new question. hdId and every slot Id become "0", so the next save
    /// inserts rather than updates. The parent is set to DOC_LAP, and the type comes from the
    /// IdLoaiCauHoi query string. The level combos keep their current selection.
    /// </summary>
    private void KhoiTao() {
        this.hdId.Value = "0";
        this.ut.SetValueForComboBox(this.cboThuocCauHoi, DRAVATRO.Library.Common.clsThuocCauHoi.DOC_LAP);
        this.txtTen.Text = "";
        this.txtGhiChu.Text = "";
        this.htmlNoiDungCauHoi.Html = "";
        this.ut.SetValueForComboBox(this.cboLoaiCauHoi, this.ut.getInt(this.Request.QueryString["IdLoaiCauHoi"]));
        global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor[] htmlNoiDungYs = this.GetHtmlNoiDungYs();
        global::DevExpress.Web.ASPxEditors.ASPxTextBox[] txtDiemCons = this.GetTxtDiemCons();
        global::System.Web.UI.WebControls.HiddenField[] hdIdCons = this.GetHdIdCons();
        for (int index = 0; index < htmlNoiDungYs.Length; index++) {
            htmlNoiDungYs[index].Html = "";
            txtDiemCons[index].Text = "";
            hdIdCons[index].Value = "0";
        }
    }
    
    /// <summary>
    /// Saves the question and then each non-empty slot as a sub-item linked to it. Afterwards it
    /// returns to QLCauHoi.aspx when editing, or clears the form for another question when
    /// inserting.
    /// </summary>
    protected void btnCapNhat_Click(object sender, System.EventArgs e) {
        bool isUpdate = false;
        DRAVATRO.Bean.CauHoiBean cauHoi = new DRAVATRO.Bean.CauHoiBean();
        // For an existing question the stored record is loaded first, so its fields that the form
        // does not edit keep their stored values when it is written back.
        if (DRAVATRO.Library.Common.clsUtils.IntValue(this.hdId.Value) != 0) {
            cauHoi = DRAVATRO.Model.CauHoiModel.Instance.LoadCauHoi(DRAVATRO.Library.Common.clsUtils.IntValue(this.hdId.Value));
        }
        cauHoi.IdLoaiCauHoi = this.ut.getInt(this.ut.getValueComboBox(this.cboLoaiCauHoi));
        cauHoi.IdCauHoiCha = this.ut.getInt(this.ut.getValueComboBox(this.cboThuocCauHoi));
        cauHoi.Ten = this.ut.fStore(this.txtTen.Text);
        cauHoi.NoiDungCauHoi = this.ut.fStore(this.htmlNoiDungCauHoi.Html);
        // The method is always set to WRITTING, whatever the loaded record held.
        cauHoi.IdCachHoi = DRAVATRO.Library.Common.clsCachHoi.WRITTING;
        cauHoi.GhiChu = this.ut.fStore(this.txtGhiChu.Text);
        // The question score is parsed as an integer, while sub-item scores below use getDouble.
        cauHoi.Diem = this.ut.getInt(this.txtDiem.Text);
        if (cauHoi.Id != 0) {
            isUpdate = true;
            DRAVATRO.Model.CauHoiModel.Instance.UpdateCauHoi(cauHoi);
        }
        else {
            // The new Id is kept on the bean so each sub-item saved below gets it as IdCauHoi.
            cauHoi.Id = DRAVATRO.Model.CauHoiModel.Instance.InsertCauHoi(cauHoi);
        }
        global::System.Web.UI.WebControls.HiddenField[] hdIdCons = this.GetHdIdCons();
        global::DevExpress.Web.ASPxHtmlEditor.ASPxHtmlEditor[] htmlNoiDungYs = this.GetHtmlNoiDungYs();
        global::DevExpress.Web.ASPxEditors.ASPxTextBox[] txtDiemCons = this.GetTxtDiemCons();
        global::DevExpress.Web.ASPxEditors.ASPxComboBox[] cboMucs = this.GetCboMucs();
        // One bean is reused across all slots. A slot with a hidden Id replaces it with the loaded
        // record; a new slot overwrites only the four fields set below.
        DRAVATRO.Bean.CauHoiConBean cauHoiCon = new DRAVATRO.Bean.CauHoiConBean();
        for (int index = 0; index < hdIdCons.Length; index++) {
            // Slots whose HTML is blank or whitespace are skipped entirely. Emptying a slot that
            // already has a saved sub-item leaves that row unchanged.
            if (htmlNoiDungYs[index].Html.Trim() != "") {
                // Clearing Id stops a new slot from inheriting the previous slot's Id and being
                // sent as an update of that row.
                cauHoiCon.Id = 0;
                if (DRAVATRO.Library.Common.clsUtils.IntValue(hdIdCons[index].Value) != 0) {
                    cauHoiCon = DRAVATRO.Model.CauHoiConModel.Instance.LoadCauHoiCon(DRAVATRO.Library.Common.clsUtils.IntValue(hdIdCons[index].Value));
                }
                cauHoiCon.IdCauHoi = cauHoi.Id;
                cauHoiCon.NoiDungCauHoi = this.ut.fStore(htmlNoiDungYs[index].Html.Trim());
                cauHoiCon.Diem = this.ut.getDouble(txtDiemCons[index].Text);
                // The level is parsed from the combo's Text, which LoadData sets to the stored
                // Muc.
                cauHoiCon.Muc = this.ut.getDouble(cboMucs[index].Text);
                if (cauHoiCon.Id != 0) {
                    DRAVATRO.Model.CauHoiConModel.Instance.UpdateCauHoiCon(cauHoiCon);
                }
                else {
                    // The returned Id is stored in the slot's hidden field, so the slot now refers
                    // to the inserted row.
                    hdIdCons[index].Value = DRAVATRO.Model.CauHoiConModel.Instance.InsertCauHoiCon(cauHoiCon).ToString();
                }
            }
        }
        // isUpdate is true only when the question already existed. New questions stay on the page,
        // and KhoiTao clears it, so several can be entered in a row under the same IdLoaiCauHoi.
        if (isUpdate) {
            this.Response.Redirect("QLCauHoi.aspx");
            return;
        }
        this.KhoiTao();
    }
    
    protected void btnThoat_Click(object sender, System.EventArgs e) {
        // Leaves without saving. Any unsaved input on the form is discarded.
        this.Response.Redirect("QLCauHoi.aspx");
    }
    
    /// <summary>
    /// Saves an uploaded audio or video file into the DirFileMedia folder and appends a bracketed
    /// tag with its path to the question body. Nothing happens when no file is posted or the
    /// extension is not recognised.
    /// </summary>
    protected void btnInsertMedia_Click(object sender, System.EventArgs e) {
        System.Web.HttpPostedFile postedFile = this.UploadFile.PostedFile;
        if ((postedFile == null) || (postedFile.FileName == "")) {
            return;
        }
        string audioExtensions = ".mp3;.wav;.wma";
        string videoExtensions = ".avi;.mov;.wmv";
        string mediaTag;
        string fileName = this.ut.File_GetFileName(postedFile.FileName);
        // The last four characters are lowercased and searched for in the semicolon list. For
        // example, "Song.MP3" gives ".mp3" and becomes Audio. Names shorter than four characters,
        // and extensions such as ".mpeg", fall through to the return below.
        if (fileName.Length >= 4 && audioExtensions.IndexOf(fileName.Substring(fileName.Length - 4).ToLower()) >= 0) {
            mediaTag = "Audio";
        }
        else if (fileName.Length >= 4 && videoExtensions.IndexOf(fileName.Substring(fileName.Length - 4).ToLower()) >= 0) {
            mediaTag = "Video";
        }
        else {
            return;
        }
        // MapPath turns the virtual media folder into a disk path. The virtual form is kept
        // separately for the tag below.
        string mediaFolder = this.Server.MapPath(DRAVATRO.Library.Common.Utils.DirFileMedia) + "/";
        // If a file with the same name already exists it is not overwritten, and the tag then
        // points at the existing file.
        if (!System.IO.File.Exists(mediaFolder + fileName)) {
            this.UploadFile.PostedFile.SaveAs(mediaFolder + fileName);
        }
        string mediaPath = DRAVATRO.Library.Common.Utils.DirFileMedia + "/" + fileName;
        // {1} is the tag name and {0} the path, giving for example "[Audio]" + DirFileMedia +
        // "/song.mp3[/Audio]".
        string mediaHtml = string.Format("[{1}]{0}[/{1}]", mediaPath, mediaTag);
        // The tag is added only to the main question editor, never to the sub-item editors.
        this.htmlNoiDungCauHoi.Html += mediaHtml;
    }
    
    /// <summary>
    /// Profile property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            // The cast throws InvalidCastException if the request's profile is not a
            // DefaultProfile.
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    /// <summary>
    /// ApplicationInstance property.
    /// </summary>
    /// <remarks>
    /// Auto-generated property.
    /// </remarks>
    protected global::ASP.global_asax ApplicationInstance {
        get {
            // The cast throws InvalidCastException if the application instance is not the site's
            // global_asax type.
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
