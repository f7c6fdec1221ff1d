/*
 * Tests the exam-structure page QLCauTrucDeThi.aspx. Each test first calls Categories for a fresh
 * parent and child category with questions. It then drives the editor through Browser and compares
 * the on-screen grid, read by Rows, with the saved rows, read by Stored. Add returns the same
 * editor it was given, so nested calls keep adding rows in one editing session until btnCapNhat
 * saves them.
 */
using System.Linq;
using System.Web;
using Xunit;

[Collection("site")]
public class CauTrucDeThiTest
{
    /// <summary>
    /// Static, so codes 700, 701 and so on stay unique for every call in one run. Names built from
    /// them, such as Cat700 and Cat700a, are what the Rows pattern matches.
    /// </summary>
    private static int nextCode = 700;
    private readonly Site site;
    public CauTrucDeThiTest(Site site) { this.site = site; }

    /// <summary>A category with a sub-category; the first holds two questions, a reading passage
    /// and its child, the second one question. Returns both codes.</summary>
    private string[] Categories()
    {
        string ma = (nextCode++).ToString();
        // One statement inserts the parent and its child code ma + '.001'. The child's name is the
        // parent's name with 'a' appended, e.g. Cat700 and Cat700a.
        site.Sql("INSERT INTO tblLoaiCauHoi(Ma,Ten) VALUES(@p0, @p1), (@p0 || '.001', @p1 || 'a')", ma, "Cat" + ma);
        // The cache is refreshed once both categories exist, before any page selects them in
        // treeLoai.
        site.RefreshCache();
        // The cross join with four values makes four questions under the parent, with IDCauHoiCha
        // 0, 0, -1 and 5. The create test expects lbTongSoCau to show 4 for this category.
        site.Sql("INSERT INTO tblCauHoi(IDLoaiCauHoi,IDCauHoiCha,IDCachHoi,Ten) SELECT ID, v.cha, 1, 'q' FROM tblLoaiCauHoi, (VALUES (0), (0), (-1), (5)) v(cha) WHERE Ma=@p0", ma);
        site.Sql("INSERT INTO tblCauHoi(IDLoaiCauHoi,IDCauHoiCha,IDCachHoi,Ten) SELECT ID, 0, 1, 'q' FROM tblLoaiCauHoi WHERE Ma=@p0", ma + ".001");
        return new[] { ma, ma + ".001" };
    }

    private static Browser List() { return new Browser().Get("QLCauHoi/QLCauTrucDeThi.aspx"); }

    /// <summary>
    /// The PostBack on treeLoai selects the category before the count is typed and btnAdd pressed.
    /// Add(Add(e, a, "3"), b, "1") therefore adds a and then b to the same grid.
    /// </summary>
    private static Browser Add(Browser editor, string ma, string count)
    {
        return editor.PostBack("treeLoai", ma).Set("txtSoCauHoi", count).Click("btnAdd");
    }

    private static string[] Rows(Browser page)
    {
        // Reads grid rows as name=count in page order. Only names made of Cat plus digits or 'a'
        // match, so a row for another category, such as Chung, is left out.
        return System.Text.RegularExpressions.Regex.Matches(page.Html, "<td>(Cat[0-9a]+)</td><td>([0-9]+)</td>")
            .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value).ToArray();
    }

    private string Stored(string name)
    {
        // Joins the saved rows to their category names and orders them by STT, giving e.g.
        // 'Cat700=3,Cat700a=1' for the structure with that name.
        return (string)site.Scalar("SELECT string_agg(l.Ten || '=' || d.SoCauHoi, ',' ORDER BY d.STT) FROM tblLoaiCauHoi_CauTrucDeThi d JOIN tblLoaiCauHoi l ON l.ID=d.IDLoaiCauHoi JOIN tblCauTrucDeThi s ON s.ID=d.IDCauTrucDe WHERE s.Ten=@p0", name);
    }

    [Fact]
    public void CreateSavesTheStructureAndItsRowsInGridOrder()
    {
        string[] ma = Categories();
        Browser editor = List().Click("btnThem").Set("txtTen", "De1").Set("txtGhiChu", "note").Set("txtThoiGianLamBai", "45").Select("cboMonThi", "Chung");
        // Selecting the parent shows how many questions it holds, which is the four inserted by
        // Categories.
        Assert.Equal("4", editor.PostBack("treeLoai", ma[0]).Text("lbTongSoCau"));
        Add(Add(editor, ma[0], "3"), ma[1], "1");
        Assert.Equal(new[] { "Cat" + ma[0] + "=3", "Cat" + ma[0] + "a=1" }, Rows(editor));
        // The footer total is the sum of the grid counts, 3 + 1.
        Assert.Contains(HttpUtility.HtmlEncode("Số câu: 4"), editor.Html);

        editor.Click("btnCapNhat");
        Assert.Equal("Cấu trúc đề đã được thêm!", editor.Text("lbThongBao"));
        // A successful add clears the name and empties the grid, so the form is ready for another
        // structure.
        Assert.Equal("", editor.Field("txtTen"));
        Assert.Empty(Rows(editor));
        // The saved structure keeps the note, the chosen subject's name and the time, which comes
        // back as the integer 45.
        Assert.Equal(new object[] { "note", "Chung", 45 }, site.Sql("SELECT s.GhiChu, m.Ten, s.ThoiGianLamBai FROM tblCauTrucDeThi s JOIN tblMonThi m ON m.ID=s.IDMonThi WHERE s.Ten='De1'")[0]);
        Assert.Equal("Cat" + ma[0] + "=3,Cat" + ma[0] + "a=1", Stored("De1"));
    }

    [Fact]
    public void CountsOutsideTheLimitsAreRefusedAndRowsMoveWithinTheGrid()
    {
        string[] ma = Categories();
        string top = "Cat" + ma[0], sub = "Cat" + ma[0] + "a";
        Browser editor = List().Click("btnThem");
        // Counts of 0 and 5 are refused while 4 is accepted below, which matches the four
        // questions Categories gives the parent.
        Assert.Empty(Rows(Add(Add(editor, ma[0], "0"), ma[0], "5")));
        // Adding the parent a second time replaces its row instead of adding another: its count
        // goes from 4 to 2 and the row stays first.
        Add(Add(Add(editor, ma[0], "4"), ma[1], "1"), ma[0], "2");
        Assert.Equal(new[] { top + "=2", sub + "=1" }, Rows(editor));

        // Up on the first row and Down on the last row leave the order unchanged.
        editor.Set("gvListData$focus", "0").Click("btnUp");
        Assert.Equal(new[] { top + "=2", sub + "=1" }, Rows(editor));
        editor.Set("gvListData$focus", "1").Click("btnDown");
        Assert.Equal(new[] { top + "=2", sub + "=1" }, Rows(editor));
        // Down on row 0 swaps the two rows, and the focus follows the moved row to index 1. That
        // is why the next btnUp, with no focus set, moves the same row back.
        editor.Set("gvListData$focus", "0").Click("btnDown");
        Assert.Equal(new[] { sub + "=1", top + "=2" }, Rows(editor));
        Assert.Equal("1", editor.Field("gvListData$focus"));
        editor.Click("btnUp");
        Assert.Equal(new[] { top + "=2", sub + "=1" }, Rows(editor));
        // Down again puts the sub-category first before saving, so Stored lists it ahead of the
        // parent by STT.
        editor.Click("btnDown").Set("txtTen", "De2").Click("btnCapNhat");
        Assert.Equal(sub + "=1," + top + "=2", Stored("De2"));

        editor = List().Click("btnThem");
        Add(Add(editor, ma[0], "1"), ma[1], "1");
        // Only the checked row 0, the parent, is removed from the grid.
        editor.Check("gvListData$check", "0").Click("btnRemove");
        Assert.Equal(new[] { sub + "=1" }, Rows(editor));
    }

    [Fact]
    public void ListShowsTheSelectedStructureEditSavesItsRowsAndDeleteRemovesIt()
    {
        string[] ma = Categories();
        int subject = (int)site.Scalar("SELECT min(ID) FROM tblMonThi");
        site.Sql("INSERT INTO tblCauTrucDeThi(Ten) VALUES('DeOld')");
        int id = (int)site.Scalar("INSERT INTO tblCauTrucDeThi(Ten,GhiChu,IDMonThi,ThoiGianLamBai) VALUES('De3','n3',@p0,60) RETURNING ID", subject);
        // Gives De3 three rows in STT order: the sub-category with 5 at STT 0, category '001' with
        // 15 at 1, and the parent with 10 at 2. The grid should therefore run Cat..a, Chung,
        // Cat..., with a total of 10 + 5 + 15 = 30.
        site.Sql("INSERT INTO tblLoaiCauHoi_CauTrucDeThi(IDCauTrucDe,IDLoaiCauHoi,SoCauHoi,STT) SELECT @p0, ID, v.n, v.stt FROM tblLoaiCauHoi, (VALUES (10, 2, @p1), (5, 0, @p2), (15, 1, '001')) v(n, stt, ma) WHERE tblLoaiCauHoi.Ma=v.ma", id, ma[0], ma[1]);

        Browser list = List();
        // De3, inserted after DeOld, must be listed before it.
        Assert.True(list.Html.IndexOf(">De3<") < list.Html.IndexOf(">DeOld<"));
        list.Select("lstCauTrucDe", "De3").PostBack("lstCauTrucDe");
        Assert.Equal(new[] { "60", "n3" }, new[] { "txtThoiGianLamBai", "txtGhiChu" }.Select(list.Field));
        Assert.Contains(HttpUtility.HtmlEncode("Số câu: 30"), list.Html);
        Assert.True(list.Row("gvListData", "Cat" + ma[0] + "a") < list.Row("gvListData", "Chung"));
        Assert.True(list.Row("gvListData", "Chung") < list.Row("gvListData", "Cat" + ma[0]));
        // Adding and then leaving returns to the list with De3 still selected.
        Assert.Contains("selected=\"selected\">De3</option>", list.Click("btnThem").Click("btnThoat").Html);

        // The detail view shows the stored name but has no save button.
        Browser view = List().Select("lstCauTrucDe", "De3").Click("btnChiTiet");
        Assert.Equal("De3", view.Field("txtTen"));
        Assert.DoesNotContain("btnCapNhat", view.Html);

        Browser editor = List().Select("lstCauTrucDe", "De3").Click("btnSua");
        // Removing rows 0 and 1 leaves only the parent with 10. Adding the sub-category back with
        // 1 makes the grid parent=10 then child=1.
        editor.Check("gvListData$check", "0").Check("gvListData$check", "1").Click("btnRemove");
        string[] grid = Rows(Add(editor, ma[1], "1").Set("txtTen", "De3b"));
        Assert.Equal(new[] { "Cat" + ma[0] + "=10", "Cat" + ma[0] + "a=1" }, grid);
        // Saving an edit goes back to the list page instead of clearing the form as a new save
        // does.
        Assert.EndsWith("/QLCauTrucDeThi.aspx", editor.Click("btnCapNhat").Url.AbsolutePath);
        Assert.Equal(grid, Rows(List().Select("lstCauTrucDe", "De3b").Click("btnSua")));
        // The renamed structure keeps its id and holds exactly the two grid rows; count(*) comes
        // back as a long.
        Assert.Equal(2L, site.Scalar("SELECT count(*) FROM tblLoaiCauHoi_CauTrucDeThi WHERE IDCauTrucDe=@p0", id));

        // Deleting De3b removes it from the list box and removes its rows from both tables.
        list = List().Select("lstCauTrucDe", "De3b").Click("btnXoa");
        Assert.DoesNotContain(">De3b</option>", list.Html);
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblLoaiCauHoi_CauTrucDeThi WHERE IDCauTrucDe=@p0", id));
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblCauTrucDeThi WHERE ID=@p0", id));
    }
}
