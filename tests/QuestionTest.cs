/*
 * Tests the question editor QLCauHoi.aspx for each question kind. Category makes a fresh category
 * and refreshes the cache. List opens the page on that category through treeLoai, and Open focuses
 * a question's row by name and presses a button. Question and Answers read back what was stored.
 * SaveNew and AssertView check two outcomes every test relies on: a new save leaves a blank form,
 * and a view has no save button. Saving an edit returns to the list page instead.
 */
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[Collection("site")]
public class QuestionTest
{
    /// <summary>
    /// Static, so category codes 800, 801 and so on stay unique for every call in one run.
    /// </summary>
    private static int nextCode = 800;
    private readonly Site site;
    public QuestionTest(Site site) { this.site = site; }

    /// <summary>A new category (with the cache refreshed); returns its code.</summary>
    private string Category()
    {
        string ma = (nextCode++).ToString();
        site.Sql("INSERT INTO tblLoaiCauHoi(Ma,Ten) VALUES(@p0, @p1)", ma, "Cat" + ma);
        // Refreshed before List selects the new code in treeLoai.
        site.RefreshCache();
        return ma;
    }

    /// <summary>
    /// The cast needs the category to exist; ID is read as an int.
    /// </summary>
    private int Id(string ma) { return (int)site.Scalar("SELECT ID FROM tblLoaiCauHoi WHERE Ma=@p0", ma); }

    private Browser List(string ma) { return new Browser().Get("QLCauHoi/QLCauHoi.aspx").PostBack("treeLoai", ma); }

    private Browser Open(string ma, string name, string button)
    {
        Browser list = List(ma);
        // Row's index for the name goes into the focus field, so the button acts on that question.
        return list.Set("gvListData$focus", list.Row("gvListData", name).ToString()).Click(button);
    }

    private object[] Question(string name)
    {
        // Columns in this order; the tests either skip ID or read index 2, IDCachHoi.
        return site.Sql("SELECT ID, IDLoaiCauHoi, IDCachHoi, IDCauHoiCha, NoiDungCauHoi, Diem, MultiAnswer, DaoPhuongAn FROM tblCauHoi WHERE Ten=@p0", name)[0];
    }

    private object[] Answers(string name)
    {
        // Each answer as text=score in insert order, e.g. 'b=5'.
        return site.Sql("SELECT t.NoiDungTraLoi || '=' || t.Diem FROM tblTraLoi t JOIN tblCauHoi c ON c.ID=t.IDCauHoi WHERE c.Ten=@p0 ORDER BY t.ID", name).Select(r => r[0]).ToArray();
    }

    /// <summary>Saves a new question through its editor: the form is blank afterwards.</summary>
    private static Browser SaveNew(Browser editor)
    {
        editor.Click("btnCapNhat");
        Assert.Equal("", editor.Field("txtTen"));
        return editor;
    }

    /// <summary>Opens the question by view: read-only, with the stored name.</summary>
    private void AssertView(string ma, string name)
    {
        Browser view = Open(ma, name, "btnChiTiet");
        Assert.Equal(name, view.Field("txtTen"));
        Assert.DoesNotContain("btnCapNhat", view.Html);
    }

    [Fact]
    public void MultiChoiceSplitsTheScoreAndDeletesEmptiedOptions()
    {
        string ma = Category();
        Browser editor = List(ma).Click("btnAddMultiChoice");
        // The new-question editor preselects the category it was opened from.
        Assert.Contains("selected=\"selected\">Cat" + ma + "</option>", editor.Html);
        SaveNew(editor.Set("txtTen", "MC1").Set("htmlNoiDungCauHoi", "Q").Set("txtDiem", "5")
            .Set("htmlPhuongAn1", "a").Set("htmlPhuongAn2", "b").Set("htmlPhuongAn3", "c").Set("PA", "optPA2"));
        // After ID come: category id, IDCachHoi 1, IDCauHoiCha 0, text Q, Diem 5.0, MultiAnswer 0
        // and DaoPhuongAn 1.
        Assert.Equal(new object[] { Id(ma), 1, 0, "Q", 5.0, 0, 1 }, Question("MC1").Skip(1).ToArray());
        // With one right answer, the picked option optPA2 gets the full 5 and the others get 0.
        // Option 4 was left blank and is not stored.
        Assert.Equal(new object[] { "a=0", "b=5", "c=0" }, Answers("MC1"));

        editor = Open(ma, "MC1", "btnSua");
        Assert.Equal("b", editor.Field("htmlPhuongAn2"));
        Assert.Equal("optPA2", editor.Field("PA"));
        // Turns on multi-answer with options 1 and 2 checked, empties option 3 and fills option 4.
        editor.Set("chkMultiAnswer", "on").Check("chkPA1", "on").Check("chkPA2", "on").Set("htmlPhuongAn3", "").Set("htmlPhuongAn4", "d");
        Assert.EndsWith("/QLCauHoi.aspx", editor.Click("btnCapNhat").Url.AbsolutePath);
        // The emptied option c is deleted. The checked a and b split 5 as 4 and 1, and the
        // unchecked d gets -1.
        Assert.Equal(new object[] { "a=4", "b=1", "d=-1" }, Answers("MC1"));

        editor = Open(ma, "MC1", "btnSua");
        // The checked boxes read back as on and the unchecked chkPA4 as null.
        Assert.Equal(new[] { "on", "on", null }, new[] { "chkPA1", "chkPA2", "chkPA4" }.Select(editor.Field));
        // The question score stays 5 however it is split among the answers.
        Assert.Equal("5", editor.Field("txtDiem"));
        AssertView(ma, "MC1");
    }

    [Fact]
    public void FillInTheBlankAndShortAnswerKeepOneAnswer()
    {
        string ma = Category();
        Browser editor = List(ma).Click("btnAddFill_In_Blank");
        Assert.Contains("getQuestionView();", editor.Html);
        // A fill-in-the-blank question stores hdResponse, and a short answer stores txtDapAn, each
        // as a single answer carrying the full score.
        SaveNew(editor.Set("txtTen", "FB1").Set("hdResponse", "blank").Set("txtDiem", "2"));
        SaveNew(List(ma).Click("btnShortAnswer").Set("txtTen", "SA1").Set("txtDapAn", "short").Set("txtDiem", "3"));
        Assert.Equal(new object[] { "blank=2" }, Answers("FB1"));
        Assert.Equal(new object[] { "short=3" }, Answers("SA1"));
        // Index 2 is IDCachHoi: 2 for fill-in-the-blank and 4 for short answer.
        Assert.Equal(new object[] { 2, 4 }, new[] { Question("FB1")[2], Question("SA1")[2] });

        editor = Open(ma, "FB1", "btnSua");
        Assert.Equal("blank", editor.Field("hdResponse"));
        // Editing replaces the single answer instead of adding a second one.
        editor.Set("hdResponse", "blank2").Click("btnCapNhat");
        editor = Open(ma, "SA1", "btnSua");
        Assert.Equal("short", editor.Field("txtDapAn"));
        editor.Set("txtDapAn", "short2").Click("btnCapNhat");
        Assert.Equal(new object[] { "blank2=2" }, Answers("FB1"));
        Assert.Equal(new object[] { "short2=3" }, Answers("SA1"));
        AssertView(ma, "FB1");
        AssertView(ma, "SA1");
    }

    [Fact]
    public void MatchingAndSortingStoreTheFilledItemsWithPipes()
    {
        string ma = Category();
        // Pairs 1/A and 2/B are filled, while item 3 is given no partner.
        SaveNew(List(ma).Click("btnAddMatching").Set("txtTen", "MT1").Set("htmlMatchingAnswer1", "a").Set("htmlMatchingAnswerA", "A")
            .Set("htmlMatchingAnswer2", "b").Set("htmlMatchingAnswerB", "B").Set("htmlMatchingAnswer3", "c"));
        SaveNew(List(ma).Click("btnSorting").Set("txtTen", "SO1").Set("htmlSorting1", "x").Set("htmlSorting3", "z"));
        // Only filled items are joined, each followed by a pipe, into one answer scored 0.
        // Matching keeps a|A|b|B| and drops the unpaired c. Sorting keeps x and z and skips the
        // empty slot 2.
        Assert.Equal(new object[] { "a|A|b|B|=0" }, Answers("MT1"));
        Assert.Equal(new object[] { "x|z|=0" }, Answers("SO1"));

        Browser editor = Open(ma, "MT1", "btnSua");
        Assert.Equal(new[] { "a", "A", "b", "B", "" }, new[] { "htmlMatchingAnswer1", "htmlMatchingAnswerA", "htmlMatchingAnswer2", "htmlMatchingAnswerB", "htmlMatchingAnswer3" }.Select(editor.Field));
        editor.Set("htmlMatchingAnswerB", "B2").Click("btnCapNhat");
        editor = Open(ma, "SO1", "btnSua");
        // Reading back closes the gaps: z, saved from slot 3, now shows in slot 2, and slot 3 is
        // empty.
        Assert.Equal(new[] { "x", "z", "" }, new[] { "htmlSorting1", "htmlSorting2", "htmlSorting3" }.Select(editor.Field));
        // The w typed into the free slot 3 is appended after x and z.
        editor.Set("htmlSorting3", "w").Click("btnCapNhat");
        Assert.Equal(new object[] { "a|A|b|B2|=0" }, Answers("MT1"));
        Assert.Equal(new object[] { "x|z|w|=0" }, Answers("SO1"));
        AssertView(ma, "MT1");
        AssertView(ma, "SO1");
    }

    [Fact]
    public void WritingKeepsEachQuestionsOwnSubItems()
    {
        string ma = Category();
        Browser editor = List(ma).Click("btnWritting");
        // Each sub-item has text, a score in txtDiemCon and a level in cboMuc. The second item has
        // no level chosen and is stored with level 1.
        SaveNew(editor.Set("txtTen", "WR1").Set("txtDiem", "10").Set("htmlNoiDungY1", "w1a").Set("txtDiemCon1", "4").Select("cboMuc1", "2")
            .Set("htmlNoiDungY2", "w1b").Set("txtDiemCon2", "6"));
        // The same editor, cleared by SaveNew, is reused. WR2 must get only its own single
        // sub-item and none of WR1's.
        SaveNew(editor.Set("txtTen", "WR2").Set("htmlNoiDungY1", "w2a").Set("txtDiemCon1", "1").Select("cboMuc1", "1"));
        string subItems = "SELECT string_agg(c.NoiDungCauHoi || '=' || c.Diem || '/' || c.Muc, ',' ORDER BY c.ID) FROM tblCauHoiCon c JOIN tblCauHoi q ON q.ID=c.IDCauHoi WHERE q.Ten=@p0";
        Assert.Equal("w1a=4/2,w1b=6/1", site.Scalar(subItems, "WR1"));
        Assert.Equal("w2a=1/1", site.Scalar(subItems, "WR2"));

        editor = Open(ma, "WR1", "btnSua");
        Assert.Equal(new[] { "w1a", "4", "10" }, new[] { "htmlNoiDungY1", "txtDiemCon1", "txtDiem" }.Select(editor.Field));
        Assert.Contains("selected=\"selected\">2</option>", editor.Html);
        // Sub-items are updated in place: w1b becomes w1c and keeps score 6, and the new w1d gets
        // score 0 and level 1.
        editor.Set("htmlNoiDungY2", "w1c").Set("htmlNoiDungY3", "w1d").Click("btnCapNhat");
        Assert.Equal("w1a=4/2,w1c=6/1,w1d=0/1", site.Scalar(subItems, "WR1"));
        AssertView(ma, "WR1");
    }

    [Fact]
    public void InsertMediaTagsTheQuestionTextAndSavesTheFile()
    {
        string ma = Category();
        byte[] sound = Encoding.ASCII.GetBytes("sound");
        Browser editor = List(ma).Click("btnAddMultiChoice").Set("htmlNoiDungCauHoi", "Q");
        // Without a file, inserting media leaves the question text unchanged.
        editor.Click("btnInsertMedia");
        Assert.Equal("Q", editor.Field("htmlNoiDungCauHoi"));
        // Only the file name is kept from a full client path. An .mp3 is tagged [Audio] after the
        // existing text and saved under Upload/Media with the same bytes.
        editor.Upload("UploadFile", "C:\\music\\song.mp3", sound).Click("btnInsertMedia");
        Assert.Equal("Q[Audio]~/Upload/Media/song.mp3[/Audio]", editor.Field("htmlNoiDungCauHoi"));
        Assert.Equal(sound, File.ReadAllBytes(Path.Combine(Site.Dir, "Upload/Media/song.mp3")));

        foreach (string button in new[] { "btnAddFill_In_Blank", "btnAddMatching", "btnShortAnswer", "btnSorting", "btnWritting" })
        {
            // An .avi is tagged [Video] on every other editor kind.
            editor = List(ma).Click(button).Upload("UploadFile", "clip.avi", sound).Click("btnInsertMedia");
            Assert.Equal("[Video]~/Upload/Media/clip.avi[/Video]", editor.Field("htmlNoiDungCauHoi"));
        }
        // A .txt upload adds no tag and no file is saved.
        editor = List(ma).Click("btnWritting").Upload("UploadFile", "notes.txt", sound).Click("btnInsertMedia");
        Assert.Equal("", editor.Field("htmlNoiDungCauHoi"));
        Assert.False(File.Exists(Path.Combine(Site.Dir, "Upload/Media/notes.txt")));
    }

    [Fact]
    public void ListFiltersByTypeAndNameAndDeletesCheckedQuestions()
    {
        string ma = Category();
        int cat = Id(ma);
        // The passage has IDCauHoiCha -1, and LChild points at the passage's id.
        int passage = (int)site.Scalar("INSERT INTO tblCauHoi(IDLoaiCauHoi,IDCauHoiCha,IDCachHoi,Ten) VALUES(@p0,-1,1,'LPassage') RETURNING ID", cat);
        site.Sql("INSERT INTO tblCauHoi(IDLoaiCauHoi,IDCauHoiCha,IDCachHoi,Ten) VALUES(@p0,@p1,1,'LChild'),(@p0,0,4,'LShort'),(@p0,0,1,'LChoice')", cat, passage);
        site.Sql("INSERT INTO tblTraLoi(IDCauHoi,NoiDungTraLoi,Diem) SELECT ID,'x',1 FROM tblCauHoi WHERE Ten='LChoice'");

        Browser list = List(ma);
        Assert.Equal("Cat" + ma, list.Text("lbNhan"));
        // Builds a name cell and a type cell, HTML-encoded, as the grid writes them.
        System.Func<string, string, string> cells = (a, b) => "<td>" + System.Web.HttpUtility.HtmlEncode(a) + "</td><td>" + System.Web.HttpUtility.HtmlEncode(b) + "</td>";
        Assert.Contains(cells("LPassage", "Bài đọc"), list.Html);
        Assert.Contains(cells("LChild", "Trắc nghiệm (Bài đọc)"), list.Html);
        Assert.Contains(cells("LShort", "Trả lời ngắn"), list.Html);

        // With chkTracNghiem cleared, LChild and LChoice disappear while the passage and the short
        // answer stay.
        list.Set("chkTracNghiem", null).Click("btnLoc");
        Assert.Equal(new[] { true, false, true, false }, new[] { "LPassage", "LChild", "LShort", "LChoice" }.Select(n => list.Row("gvListData", n) >= 0));
        // The name filter matches 'lcho' against LChoice regardless of case, and LShort drops out.
        list.Set("txtTen", "lcho").Set("chkTracNghiem", "on").Click("btnLoc");
        Assert.Equal(new[] { false, true }, new[] { "LShort", "LChoice" }.Select(n => list.Row("gvListData", n) >= 0));

        // btnXoa with nothing checked deletes nothing.
        list = List(ma).Click("btnXoa");
        Assert.True(list.Row("gvListData", "LChoice") >= 0);
        list = list.Check("gvListData$check", list.Row("gvListData", "LChoice").ToString()).Click("btnXoa");
        Assert.Equal(-1, list.Row("gvListData", "LChoice"));
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblCauHoi WHERE Ten='LChoice'"));
        // No answer is left whose question is gone.
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblTraLoi WHERE IDCauHoi NOT IN (SELECT ID FROM tblCauHoi)"));

        // Leaving an editor returns to the list on the same category, carried in hdIdLoaiCauHoi.
        list = list.Click("btnShortAnswer").Click("btnThoat");
        Assert.Equal(cat.ToString(), list.Field("hdIdLoaiCauHoi"));
        Assert.True(list.Row("gvListData", "LShort") >= 0);

        // With the category and the whole cache deleted, lbNhan is empty. The finally block
        // restores the cache for later tests.
        site.Sql("DELETE FROM tblLoaiCauHoi WHERE ID=@p0; DELETE FROM tblLoaiCauHoi_Cache", cat);
        try { Assert.Equal("", list.Get("QLCauHoi/QLCauHoi.aspx").Text("lbNhan")); }
        finally { site.RefreshCache(); }
    }
}
