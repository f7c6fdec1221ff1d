/*
 * Imports multiple-choice questions from an uploaded Word file into staging tables, then moves the
 * questions a user picks into the live question bank under a chosen category. Upload reads the
 * document text through Word interop, and GetData splits it on "[Loai:", "[Q]", "0." and "1."
 * markers into tblCauHoi_Tmp and tblTraLoi_Tmp rows. The comma-separated ID list in
 * hdIdCauHoiDuocChon is the selection shared across postbacks. LoadDSCauHoi splits staged
 * questions by that list into the available and chosen lists. btnCapNhat_Click copies the chosen
 * questions and their answers into the live tables with computed scores, then deletes them from
 * staging.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.ASPxTreeList;
using DRAVATRO.Model;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

public class ImportCauHoi : BasePage
{
    #region Controls
    protected HiddenField hdIdCauHoi1;
    protected HiddenField hdIdCauHoi2;
    protected FileUpload UploadFile;
    protected ASPxButton btnUploadFile;
    protected ASPxHyperLink ASPxHyperLink1;
    protected ASPxComboBox cboLoaiCauHoi;
    protected ASPxButton btnChon;
    protected ASPxLabel lbSoCau1;
    protected ASPxTextBox txtDiem;
    protected ASPxButton btnCapNhat;
    protected ASPxListBox lstChuaPhanLoai;
    protected ASPxTreeList treeLoai;
    protected ASPxButton btnCheckAll1;
    protected ASPxButton btnUnCheckAll1;
    protected ASPxButton btnXoa;
    protected ASPxButton btnAdd;
    protected ASPxLabel lbSoCau2;
    protected ASPxListBox lstChon;
    protected ASPxButton btnCheckAll2;
    protected ASPxButton btnUnCheckAll2;
    protected ASPxButton btnRemove;
    protected HiddenField hdIdCauHoiDuocChon;
    #endregion

    #region Property
    private Utils ut = new Utils();
    /// <summary>
    /// Read when the page object is built, so a missing DirFileUpload setting fails every request
    /// to this page.
    /// </summary>
    private string DirFileUpload = ConfigurationSettings.AppSettings["DirFileUpload"].ToString();
    #endregion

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

    #region Page load event
    /// <summary>
    /// The category tree is rebuilt on every request, postbacks included, so treeLoai has its nodes
    /// before click handlers read its selected value.
    /// </summary>
    protected override void PageLoad(object sender, EventArgs e)
    {
        // MaCha is the code with its last four characters removed, for example "001.002" gives
        // "001" and "001" gives ''. The tree nests each category under its parent this way.
        string sql = "SELECT Id,Ma,Ten,case when len(Ma)>4 then left(Ma,len(Ma)-4) else '' end AS MaCha FROM tblLoaiCauHoi";
        DataTable dt = ut.getDataTable(sql);
        ut.fView(dt, new string[] { "Ten" });
        ut.LoadTreeList(treeLoai, dt, "Ma", "MaCha");
        if (!IsPostBack)
        {
            // The category combo is filled only on first load so a postback keeps the user's pick;
            // handlers that change staging data call LoadData themselves.
            LoadData();
            LoadDSCauHoi();
        }
        else
        {
            
            LoadDSCauHoi();
        }
    }
    #endregion

    #region Private Member
    private void LoadData()
    {
        // The distinct category text is selected twice so the same string serves as both value and
        // display text.
        string sql =
            string.Format("SELECT distinct LoaiCauHoi, LoaiCauHoi FROM tblCauHoi_Tmp",
            "");
        ut.LoadComboBox(cboLoaiCauHoi, sql, 0, "[Chọn loại câu hỏi]", true);
  
    }

    /// <summary>
    /// Keeps only the comma-separated tokens that parse as integers and rejoins them, so "3, x,,12"
    /// gives "3,12" and null gives "". Callers put the result straight into SQL IN lists, so only
    /// digits and commas get there.
    /// </summary>
    private string getDanhSachId(string ListId)
    {
        List<string> ids = new List<string>();
        if (ListId == null)
            return "";
        foreach (string s in ListId.Split(','))
        {
            int id;
            if (int.TryParse(s.Trim(), out id))
                ids.Add(id.ToString());
        }
        return string.Join(",", ids.ToArray());
    }
    #endregion

    protected void btnCapNhat_Click(object sender, EventArgs e)
    {
        //Kiểm tra đã chọn câu hỏi để đưa vào cấu trúc chưa
        string IdCauHoi = getDanhSachId(hdIdCauHoiDuocChon.Value.Trim(','));
        // Nothing is selected, so nothing is imported.
        if (IdCauHoi == "")
        {
            return;
        }

        //1. Lấy giá trị ID của loại câu hỏi
        string MaLoaiCauHoi = ut.GetValueTreeList(treeLoai);
        // The Ma of the tree's selected node is turned into its Id; every imported question gets
        // this one category.
        string sql = string.Format("Select Id from tblLoaiCauHoi Where Ma='{0}'",(MaLoaiCauHoi ?? "").Replace("'", "''"));
        int IDLoaiCauHoi = ut.fGetID_sql(sql);

        //2.Lấy các câu hỏi đã chọn
        sql = string.Format("SELECT * FROM tblCauHoi_Tmp WHERE ID IN ({0})", IdCauHoi);
        DataTable dtCauHoi = ut.getDataTable(sql);
        
        //Imsert từng câu hỏi một
        foreach (DataRow dr in dtCauHoi.Rows)
        {
            //3. Thêm câu hỏi vào bảng tblCauHoi
            CauHoiBean CauHoi = new CauHoiBean();
            CauHoi.IdLoaiCauHoi = IDLoaiCauHoi;
            CauHoi.IdCauHoiCha = clsThuocCauHoi.DOC_LAP;
            CauHoi.Ten = dr["Ten"].ToString();
            CauHoi.NoiDungCauHoi = CauHoi.Ten;
            CauHoi.IdCachHoi = clsCachHoi.MULTI_CHOICE;
            CauHoi.GhiChu = "";
            CauHoi.DaoPhuongAn = true;
            CauHoi.MultiAnswer = ut.getBool(dr["MultiAnswer"]);
            // One score from txtDiem is used for every question in the batch.
            CauHoi.Diem = ut.getDouble(txtDiem.Text);

            CauHoi.Id = CauHoiModel.Instance.InsertCauHoi(CauHoi);

            //Đếm số câu trả lời đúng
            int SoTraLoiDung = 0;
            // For multi-answer questions the correct answers are counted first, because the first
            // correct answer's score depends on that count.
            if (CauHoi.MultiAnswer)
            {
                // dr["ID"] is the staging question id; CauHoi.Id now holds the new live id that
                // the answers are linked to.
                sql = string.Format("SELECT count(ID) AS SL FROM tblTraLoi_Tmp WHERE IDCauHoi={0} and Diem>0", dr["ID"]);
                DataTable dtCount = ut.getDataTable(sql);
                SoTraLoiDung = ut.getInt(dtCount.Rows[0][0]);
            }
            //4. Insert câu trả lời
            sql = string.Format("SELECT * FROM tblTraLoi_Tmp WHERE IDCauHoi={0}", dr["ID"]);
            DataTable dta = ut.getDataTable(sql);

            bool isFirst = true;
            foreach (DataRow dra in dta.Rows)
            {
                TraLoiBean traLoi = new TraLoiBean();
                traLoi.IdCauHoi = CauHoi.Id;
                traLoi.NoiDungTraLoi = dra["NoiDungTraLoi"].ToString();
                if (CauHoi.MultiAnswer)
                {
                    if (ut.getInt(dra["Diem"]) > 0)
                    {
                        if (isFirst)
                        {
                            // The first correct answer takes Diem + 1 - SoTraLoiDung, each other
                            // correct answer takes 1 and each wrong answer takes -1. With Diem 10
                            // and 3 correct answers that gives 8, 1 and 1, so all the correct
                            // answers together sum to Diem.
                            traLoi.Diem = CauHoi.Diem + 1 - SoTraLoiDung;
                            isFirst = false;
                        }
                        else
                            traLoi.Diem = 1;
                    }
                    else
                        traLoi.Diem = -1;
                }
                else
                {
                    // For single-answer questions a correct answer scores the full Diem and any
                    // other answer scores 0.
                    traLoi.Diem = ut.getInt(dra["Diem"]) > 0 ? CauHoi.Diem : 0;
                }
                TraLoiModel.Instance.InsertTraLoi(traLoi);
            }
        }

        // Answers are deleted before their questions, and only for the ids that were imported.
        sql = string.Format("DELETE FROM tblTraLoi_Tmp WHERE IDCauHoi IN ({0});", IdCauHoi);
        sql += string.Format("DELETE FROM tblCauHoi_Tmp WHERE ID IN ({0})", IdCauHoi);
        ut.ExecuteSQL(sql);

        LoadData() ;
        LoadDSCauHoi();
        // The selection is cleared after LoadDSCauHoi has run with it, but the deleted ids no
        // longer match any staging row by then.
        hdIdCauHoiDuocChon.Value = "";

        
    }
    protected void btnThoat_Click(object sender, EventArgs e)
    {
        Response.Redirect("QLCauHoi.aspx");
    }
    protected void btnUploadFile_Click(object sender, EventArgs e)
    {

        HttpPostedFile uploadingFile = UploadFile.PostedFile;
        string fileName = Server.MapPath(Utils.DirUploadTmp) + "\\";
        string fullFileName = "";
        // Only a Word file is taken; it is removed from the upload folder once read.
        if (uploadingFile != null && Array.IndexOf(new string[] { ".doc", ".docx" }, System.IO.Path.GetExtension(uploadingFile.FileName).ToLower()) >= 0)
        {
            // The "A" prefix and the current tick count keep uploads with the same file name from
            // overwriting each other in the temp folder.
            fullFileName = string.Format("{0}A{1}_{2}", fileName, DateTime.Now.Ticks, System.IO.Path.GetFileName(uploadingFile.FileName));
            UploadFile.PostedFile.SaveAs(fullFileName);
            
            string Content = Word_GetContent(fullFileName) ;
            GetData(Content);
            System.IO.File.Delete(fullFileName);
     
            
        }
        LoadData();
        LoadDSCauHoi();
    }

    #region WORD CODE
    /// <summary>
    /// Opens the file read-only in Word through COM and returns the whole document text. It returns
    /// "" when Word throws, and " null" when Open returns null; neither contains "[Loai:", so
    /// GetData then adds nothing.
    /// </summary>
    private string Word_GetContent(object filename)
    {
        Microsoft.Office.Interop.Word.ApplicationClass word = new Microsoft.Office.Interop.Word.ApplicationClass();
        Microsoft.Office.Interop.Word.Document doc = new Microsoft.Office.Interop.Word.DocumentClass();
        object readOnly = true;
        object oFalse = false;
        object oMissing = System.Reflection.Missing.Value;

        try
        {
            doc = word.Documents.Open(ref filename, ref oMissing, ref readOnly,
                ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oFalse, ref oFalse,
                ref oMissing, ref oMissing, ref oMissing);


            if (doc == null)
            {
                return " null";
            }

            string ret = doc.Content.Text;
                        
            object SaveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
            // The document is closed without saving, then Word is quit and its COM object
            // released.
            doc.Close(ref SaveChanges, ref oMissing,ref oMissing);
            word.Quit(ref oMissing, ref oMissing, ref oMissing);

            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(word);

            word = null;

            return ret;
        }
        catch (Exception )
        {
            return "";
        }
    }
    #endregion

    #region FOR WORD
    /// <summary>
    /// min and max are used with IndexOf results, where -1 means not found.
    /// </summary>
    private int min(int a, int b)
    {
        if (a > b)
            return b;
        else
            return a;
    }
    private int max(int a, int b)
    {
        if (a < b)
            return b;
        else
            return a;
    }

    /// <summary>
    /// Each "[Loai:" marker opens a block that runs to the next marker or to the end of the text.
    /// Inside a block, "[Q]" separates questions, and within a question "1." starts a correct
    /// answer and "0." a wrong one. For example "[Loai: A]\r[Q] Q1? 1. X 0. Y" stores category "A",
    /// question "Q1?", answer "X" scored 10 and answer "Y" scored 0.
    /// </summary>
    private void GetData(string Content)
    {
        //Tách chuỗi ra từng LOAI và câu hỏi
        string TL_LOAI = "[Loai:";
        string TL_CAUHOI = "[Q]";
        string TL_SAI = "0.";
        string TL_DUNG = "1.";

        int posStart = Content.IndexOf(TL_LOAI);
        if (posStart < 0)
            return;
        // The search starts one character past the current marker so it finds the next block, not
        // the same one.
        int posEnd = Content.IndexOf(TL_LOAI, posStart + 1);
        if (posEnd < 0)
            posEnd = Content.Length;

        // After the last block posStart equals Content.Length and posEnd stays there, so the loop
        // stops.
        while (posEnd > posStart)
        {


            string Data = Content.Substring(posStart, posEnd - posStart);
            posStart = posEnd;

            //Lưu câu hỏi này lại
            string sql;
            string LoaiCauHoi;
            string NoiDungCauHoi;
            string NoiDungTraLoi;

            // These characters are trimmed from the category name, the question text and each
            // answer, which also drops the closing ']' of the category marker.
            char[] ch = { '\r', ' ', ']', '\t' };
            string[] str = Data.Split(new string[] { TL_CAUHOI }, StringSplitOptions.RemoveEmptyEntries);
            //Lấy loại câu hỏi
            LoaiCauHoi = str[0].Substring(TL_LOAI.Length).Trim(ch);
            for (int k = 1; k < str.Length; k++)
            {
                string Cauhoi = str[k].Trim(ch);
                int pSai = Cauhoi.IndexOf(TL_SAI);
                int pDung = Cauhoi.IndexOf(TL_DUNG);
                // The earliest marker of either kind is taken. When one is missing, min gives -1
                // and max picks the other, so pSai=-1 and pDung=7 give p=7. Both missing leaves
                // -1.
                int p = min(pSai, pDung);
                if (p == -1)
                    p = max(pSai, pDung);

                if (p > -1)
                {
                    // Text before the first answer marker is the question. Cauhoi then starts at
                    // that marker, so the answer loop always begins on a marker.
                    NoiDungCauHoi = Cauhoi.Substring(0, p).Trim(ch);
                    Cauhoi = Cauhoi.Substring(p);
                }
                else
                {
                    NoiDungCauHoi = Cauhoi;
                }
                sql = string.Format(
                      "INSERT INTO tblCauHoi_tmp(LoaiCauHoi,Ten,MultiAnswer) " +
                      "VALUES(N'{0}',N'{1}',0)",
                      ut.fStore(LoaiCauHoi),
                      ut.fStore(NoiDungCauHoi)
                  );

                // The insert and SCOPE_IDENTITY run as one batch so the new staging question id
                // comes back to link its answers.
                int CauHoiId = ut.fGetID_sql(sql + "; SELECT SCOPE_IDENTITY()");
                int Dem = 0;

                //Tìm các trả lời
                while (p > -1)
                {
                    // Searching from index 1 skips the marker Cauhoi starts with and finds where
                    // the next answer begins. When no marker follows, the rest of the text is the
                    // last answer and p becomes -1, which ends the loop.
                    pSai = Cauhoi.IndexOf(TL_SAI, 1);
                    pDung = Cauhoi.IndexOf(TL_DUNG, 1);
                    p = min(pSai, pDung);
                    if (p == -1)
                        p = max(pSai, pDung);
                    if (p > -1)
                    {
                        NoiDungTraLoi = Cauhoi.Substring(0, p);
                        Cauhoi = Cauhoi.Substring(p);
                    }
                    else
                    {
                        NoiDungTraLoi = Cauhoi;
                    }
                    // Cauhoi always begins with "0." or "1." here, so the first two characters
                    // decide whether the answer is correct.
                    bool isTrue = NoiDungTraLoi.Substring(0, TL_DUNG.Length) == TL_DUNG;
                    if (isTrue)
                    {
                        Dem++;
                        NoiDungTraLoi=NoiDungTraLoi.Substring(TL_DUNG.Length);
                    }
                    else
                        NoiDungTraLoi = NoiDungTraLoi.Substring(TL_SAI.Length);

                    NoiDungTraLoi = NoiDungTraLoi.Trim(ch);

                    sql = string.Format(
                        "INSERT INTO tblTraLoi_tmp(NoiDungTraLoi,Diem,IDCauHoi) " +
                        "VALUES(N'{0}',{1},{2})",
                        ut.fStore(NoiDungTraLoi),
                        isTrue?10:0,
                        CauHoiId
                    );
                    ut.ExecuteSQL(sql);
                    //Lưu câu trả lời lại
                }
                // A question is marked multi-answer only when more than one answer is marked "1.".
                bool isMultiAnswer = (Dem > 1);
                if (isMultiAnswer)
                {
                    sql = "UPDATE tblCauHoi_tmp SET MultiAnswer=1 WHERE ID=" + CauHoiId.ToString();
                    ut.ExecuteSQL(sql);
                }
            }

            if (posStart < Content.Length)
            {
                posEnd = Content.IndexOf(TL_LOAI, posStart + 1);

                if (posEnd < 0)
                    posEnd = Content.Length;
            }
        }
    }

    
    #endregion

    /// <summary>
    /// Fills two lists from staging: lstChuaPhanLoai holds questions not selected, optionally
    /// filtered by category, and lstChon holds the selected ones. An empty selection becomes "0" so
    /// the SQL still reads IN (0).
    /// </summary>
    private void LoadDSCauHoi()
    {
        //Danh sách chưa phân loại
        string sWhere = "1=1";
        string sSelectWhere = "1=1";

        string IdCauHoi = getDanhSachId(hdIdCauHoiDuocChon.Value.Trim(','));
        if (IdCauHoi == "")
        {
            IdCauHoi = "0";
        }

        sSelectWhere += string.Format(" and ID IN ({0})", IdCauHoi);
        sWhere += string.Format(" and ID Not IN ({0})", IdCauHoi);

        // A combo value of "0" turns the category filter off; otherwise the combo's text is
        // matched against the staged LoaiCauHoi.
        if (ut.getString(ut.getValueComboBox(cboLoaiCauHoi)) != "0")
        {
            // The category filter applies only to the available list; selected questions stay
            // visible whatever category is picked.
            sWhere += string.Format(" and LoaiCauHoi=N'{0}'", ut.fStore(cboLoaiCauHoi.Text));
        }
        

        string sql = string.Format(
            "SELECT " +
            "  ID," +
            "  LoaiCauHoi As TenLoai," +
            "  Ten As TenCauHoi," +
            "  CASE MultiAnswer " +
            "   WHEN 0 THEN '' " +
            "   ELSE 'Yes' " +
            "  END AS MultiAnswer " +
            "FROM tblCauHoi_Tmp " + 
            "WHERE {0}",sWhere);

        DataTable dt = ut.getDataTable(sql);
        ut.fView(dt,new string[]{"TenLoai","TenCauHoi"});
        lstChuaPhanLoai.DataSource = dt;
        lstChuaPhanLoai.ValueField = "ID";
        lstChuaPhanLoai.DataBind();
        lbSoCau1.Text = string.Format("({0})", dt.Rows.Count);

        sql = string.Format(
            "SELECT " +
            "  ID," +
            "  LoaiCauHoi As TenLoai," +
            "  Ten As TenCauHoi," +
            "  CASE MultiAnswer " +
            "   WHEN 0 THEN '' " +
            "   ELSE 'Yes' " +
            "  END AS MultiAnswer " +
            "FROM tblCauHoi_Tmp " + 
            "WHERE {0}", sSelectWhere);

        dt = ut.getDataTable(sql);
        ut.fView(dt, new string[] { "TenLoai", "TenCauHoi" });
        lstChon.DataSource = dt;
        lstChon.ValueField = "ID";
        lstChon.DataBind();
        lbSoCau2.Text = string.Format("({0})", dt.Rows.Count);
    }

    protected void btnChon_Click(object sender, EventArgs e)
    {
        LoadDSCauHoi();
        // The per-list check states are cleared after each rebind because the list contents have
        // changed.
        hdIdCauHoi1.Value = hdIdCauHoi2.Value = "";
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // IDs checked in the available list are appended. Empty or duplicate tokens are harmless
        // because getDanhSachId filters them out and IN ignores repeats.
        hdIdCauHoiDuocChon.Value += "," + hdIdCauHoi1.Value;
        LoadDSCauHoi();
        hdIdCauHoi1.Value = hdIdCauHoi2.Value = "";
    }

    protected void btnRemove_Click(object sender, EventArgs e)
    {
        string[] ListId = hdIdCauHoi2.Value.Split(',');
        // Wrapping the list in commas lets each id be removed as a whole token, so removing 12
        // from ",3,12,5," gives ",3,5," and leaves 123 untouched.
        string IdCauHoi = "," + hdIdCauHoiDuocChon.Value + ",";
        for (int i = 0; i < ListId.Length; i++)
        {
            IdCauHoi = IdCauHoi.Replace("," + ListId[i] + ",", ",");
        }
        hdIdCauHoiDuocChon.Value = IdCauHoi.Trim(',');
        LoadDSCauHoi();
        hdIdCauHoi1.Value = hdIdCauHoi2.Value = "";
    }
    protected void btnXoa_Click(object sender, EventArgs e)
    {
        //Kiểm tra đã chọn câu hỏi để đưa vào cấu trúc chưa
        string IdCauHoi = getDanhSachId(hdIdCauHoi1.Value.Trim(','));
        if (IdCauHoi == "")
        {
            return;
        }
        string sql = string.Format("DELETE FROM tblTraLoi_Tmp WHERE IDCauHoi IN ({0});DELETE FROM tblCauHoi_Tmp WHERE ID IN ({0})", IdCauHoi);
        ut.ExecuteSQL(sql);
        LoadDSCauHoi();
        hdIdCauHoi1.Value = "";
    }
    protected void cboLoaiCauHoi_SelectedIndexChanged(object sender, EventArgs e)
    {
        LoadDSCauHoi();
        hdIdCauHoi1.Value = hdIdCauHoi2.Value = "";
    }
}
