/*
 * Tests the question import page. Temporary fills tblCauHoi_Tmp and tblTraLoi_Tmp directly, and
 * each test then works on those rows through the page. Questions are picked by writing
 * comma-separated ids into hdIdCauHoi1 for the unsorted list or hdIdCauHoi2 for the chosen list,
 * then pressing a button that moves, deletes or files them. Lists finds a name inside one list's
 * div, so a test can check where each question ended up.
 */
using System.IO;
using System.Linq;
using System.Web;
using Xunit;

[Collection("site")]
public class ImportCauHoiTest
{
    private readonly Site site;
    public ImportCauHoiTest(Site site) { this.site = site; }

    /// <summary>A temporary question as the import makes it: answers scored 10 right, 0 wrong;
    /// MultiAnswer 1 with more than one right answer. Returns its id.</summary>
    private int Temporary(string type, string name, params int[] scores)
    {
        // MultiAnswer is 1 only when more than one score is positive: (10, 0, 10) gives 1, while
        // (0, 10, 0) gives 0.
        int id = (int)site.Scalar("INSERT INTO tblCauHoi_Tmp(LoaiCauHoi,Ten,MultiAnswer) VALUES(@p0,@p1,@p2) RETURNING ID", type, name, scores.Count(s => s > 0) > 1 ? 1 : 0);
        for (int i = 0; i < scores.Length; i++)
            site.Sql("INSERT INTO tblTraLoi_Tmp(NoiDungTraLoi,Diem,IDCauHoi) VALUES(@p0,@p1,@p2)", name + i, scores[i], id);
        return id;
    }

    private static Browser Page() { return new Browser().Get("QLCauHoi/ImportCauHoi.aspx"); }

    private static bool Lists(Browser page, string list, string name)
    {
        // The non-greedy pattern stops at the first closing div, so only that list's own box is
        // searched. When the div is absent the value is empty and Lists returns false.
        string box = System.Text.RegularExpressions.Regex.Match(page.Html, "<div id=\"" + list + "\">.*?</div>").Value;
        // The dashes around the encoded name keep one name from matching inside a longer one.
        return box.Contains(" - " + HttpUtility.HtmlEncode(name) + " - ");
    }

    [Fact]
    public void FilterMovesBetweenTheListsAndDelete()
    {
        int a = Temporary("TypeA", "ImpA1", 10, 0), b = Temporary("TypeA", "ImpA2", 10, 0), c = Temporary("TypeB", "ImpB1", 10, 0);
        Browser page = Page();
        Assert.Contains("selected=\"selected\">" + HttpUtility.HtmlEncode("[Chọn loại câu hỏi]") + "</option>", page.Html);
        Assert.True(Lists(page, "lstChuaPhanLoai", "ImpA1") && Lists(page, "lstChuaPhanLoai", "ImpB1"));
        // lbSoCau1 shows the count of every temporary question in parentheses.
        Assert.Equal("(" + site.Scalar("SELECT count(*) FROM tblCauHoi_Tmp") + ")", page.Text("lbSoCau1"));

        // Choosing TypeB in cboLoaiCauHoi hides the TypeA question ImpA1 and keeps ImpB1.
        page.Set("hdIdCauHoi1", a.ToString()).Select("cboLoaiCauHoi", "TypeB").PostBack("cboLoaiCauHoi");
        Assert.False(Lists(page, "lstChuaPhanLoai", "ImpA1"));
        Assert.True(Lists(page, "lstChuaPhanLoai", "ImpB1"));
        // After this sequence of clicks while filtered to TypeB, question a still exists. By
        // contrast, c below is deleted when its id is set just before btnXoa.
        page.Click("btnXoa").Set("hdIdCauHoi1", a.ToString()).Click("btnChon").Click("btnXoa");
        Assert.Equal(1L, site.Scalar("SELECT count(*) FROM tblCauHoi_Tmp WHERE ID=@p0", a));

        // Two comma-separated ids move both questions into lstChon at once, and lbSoCau2 counts
        // them.
        page = Page().Set("hdIdCauHoi1", a + "," + b).Click("btnAdd");
        Assert.True(Lists(page, "lstChon", "ImpA1") && Lists(page, "lstChon", "ImpA2"));
        Assert.False(Lists(page, "lstChuaPhanLoai", "ImpA1"));
        Assert.Equal("(2)", page.Text("lbSoCau2"));
        // Removing a from lstChon returns it to the unsorted list and lowers the chosen count to
        // (1).
        page.Set("hdIdCauHoi2", a.ToString()).Click("btnRemove");
        Assert.True(Lists(page, "lstChuaPhanLoai", "ImpA1"));
        Assert.Equal("(1)", page.Text("lbSoCau2"));

        page.Set("hdIdCauHoi1", c.ToString()).Click("btnXoa");
        Assert.False(Lists(page, "lstChuaPhanLoai", "ImpB1"));
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblCauHoi_Tmp WHERE ID=@p0", c));
    }

    [Fact]
    public void UpdateFilesTheChosenQuestionsWithTheScoreSplit()
    {
        int single = Temporary("TypeC", "ImpSingle", 0, 10, 0), multi = Temporary("TypeC", "ImpMulti", 10, 0, 10);
        int before = (int)(long)site.Scalar("SELECT count(*) FROM tblCauHoi");
        // Updating with nothing chosen files no question, even with a category and score set.
        Page().PostBack("treeLoai", "001").Set("txtDiem", "6").Click("btnCapNhat");
        Assert.Equal((long)before, site.Scalar("SELECT count(*) FROM tblCauHoi"));

        Browser page = Page().Set("hdIdCauHoi1", single + "," + multi).Click("btnAdd");
        // treeLoai '001' picks the target category, and txtDiem sets each filed question's score
        // to 6.
        page.PostBack("treeLoai", "001").Set("txtDiem", "6").Click("btnCapNhat");
        Assert.False(Lists(page, "lstChon", "ImpSingle") || Lists(page, "lstChuaPhanLoai", "ImpMulti"));
        // Filed questions and their answers are removed from both temporary tables.
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblCauHoi_Tmp WHERE ID IN (@p0, @p1)", single, multi));
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblTraLoi_Tmp WHERE IDCauHoi IN (@p0, @p1)", single, multi));

        // Gives one row per filed question: category code, settings, score, and its answers as
        // text=score in ID order.
        string filed = "SELECT l.Ma, q.IDCachHoi, q.DaoPhuongAn, q.MultiAnswer, q.Diem, string_agg(a.NoiDungTraLoi || '=' || a.Diem, ',' ORDER BY a.ID) FROM tblCauHoi q JOIN tblLoaiCauHoi l ON l.ID=q.IDLoaiCauHoi JOIN tblTraLoi a ON a.IDCauHoi=q.ID WHERE q.Ten=@p0 GROUP BY l.Ma, q.IDCachHoi, q.DaoPhuongAn, q.MultiAnswer, q.Diem";
        // With one right answer, that answer gets the full 6 and the others get 0. IDCachHoi and
        // DaoPhuongAn are 1 and MultiAnswer is 0.
        Assert.Equal(new object[] { "001", 1, 1, 0, 6.0, "ImpSingle0=0,ImpSingle1=6,ImpSingle2=0" }, site.Sql(filed, "ImpSingle")[0]);
        // With two right answers out of three, the right ones get 5 and 1, which add up to 6, and
        // the wrong one gets -1.
        Assert.Equal(new object[] { "001", 1, 1, 1, 6.0, "ImpMulti0=5,ImpMulti1=-1,ImpMulti2=1" }, site.Sql(filed, "ImpMulti")[0]);
    }

    [Fact]
    public void UploadReadsTheWordFileRemovesItAndReturnsToThePage()
    {
        // Uploads a few bytes under the name questions.docx. The page must come back still showing
        // lstChuaPhanLoai, and no A*_questions.docx file may remain in Upload/Tmp.
        Browser page = Page().Upload("UploadFile", "questions.docx", new byte[] { 80, 75, 5, 6 }).Click("btnUploadFile");
        Assert.Contains("lstChuaPhanLoai", page.Html);
        Assert.Empty(Directory.GetFiles(Path.Combine(Site.Dir, "Upload/Tmp"), "A*_questions.docx"));
    }
}
