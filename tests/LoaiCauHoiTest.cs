/*
 * Tests the category pages. List opens LoaiCauHoi.aspx, Add opens the detail page from a list and
 * saves each name in turn, and Ma looks up a code by name. Top-level codes have three digits, and
 * each level below appends ".NNN" to its parent's code. The tests check code numbering, list
 * navigation, editing with a move, and deletion, and where it matters they compare both
 * tblLoaiCauHoi and tblLoaiCauHoi_Cache.
 */
using System.Linq;
using Xunit;

[Collection("site")]
public class LoaiCauHoiTest
{
    private readonly Site site;
    public LoaiCauHoiTest(Site site) { this.site = site; }

    /// <summary>
    /// Returns null when no category has that name, which the delete test relies on.
    /// </summary>
    private string Ma(string ten) { return (string)site.Scalar("SELECT Ma FROM tblLoaiCauHoi WHERE Ten=@p0", ten); }

    private Browser List() { return new Browser().Get("QLCauHoi/LoaiCauHoi.aspx"); }

    /// <summary>Adds categories under the focused node (or the top level) through the detail page.</summary>
    private Browser Add(Browser list, params string[] names)
    {
        // Every name is saved on the same detail page. The empty txtTen after each save shows the
        // save was accepted and the form reset for the next name.
        Browser detail = list.Click("btnThem");
        foreach (string name in names)
        {
            detail.Set("txtTen", name).Set("txtGhiChu", "note " + name).Click("btnCapNhat");
            Assert.Equal("", detail.Field("txtTen"));
        }
        return detail;
    }

    [Fact]
    public void NewCategoriesTakeTheNextCodeAtTheTopAndUnderTheirParent()
    {
        // Takes the highest existing top-level code as a number, e.g. '012' gives 12, so the new
        // categories must take '013' and '014'.
        int top = site.Sql("SELECT Ma FROM tblLoaiCauHoi WHERE length(Ma) = 3").Max(r => int.Parse((string)r[0]));
        Browser root = List().Click("btnRoot");
        // Adding from the root preselects option 0 as the parent.
        Assert.Contains("<option value=\"0\" selected=\"selected\">Gốc</option>", root.Click("btnThem").Html);
        Browser detail = Add(List().Click("btnRoot"), "Top1", "Top2");
        Assert.Equal((top + 1).ToString("000"), Ma("Top1"));
        Assert.Equal((top + 2).ToString("000"), Ma("Top2"));
        // After the saves, the detail page's parent list already offers Top2.
        Assert.Contains(">Top2</option>", detail.Html);

        Browser list = List().PostBack("treeLoai", Ma("Top1"));
        Add(list, "Child1", "Child2");
        // Children take the parent's code plus .001 and .002 in creation order.
        Assert.Equal(Ma("Top1") + ".001", Ma("Child1"));
        Assert.Equal(Ma("Top1") + ".002", Ma("Child2"));
        // Both children are also in the cache table, so saving a category updates the cache too.
        Assert.Equal(2L, site.Scalar("SELECT count(*) FROM tblLoaiCauHoi_Cache WHERE Ma LIKE @p0", Ma("Top1") + ".%"));
        Assert.Contains(">Child2</a>", List().Html);
    }

    [Fact]
    public void ListShowsChildrenOfTheChosenNodeAndReopensOnIt()
    {
        // With the cache emptied, the label shows no category name. The finally block restores the
        // cache even if the assertion fails, so later tests still see the tree.
        site.Sql("DELETE FROM tblLoaiCauHoi_Cache");
        try { Assert.Equal("Danh sách loại câu hỏi thuộc loại: ", List().Text("lbNhan")); }
        finally { site.RefreshCache(); }
        Add(List().Click("btnRoot"), "ListTop");
        Add(List().PostBack("treeLoai", Ma("ListTop")), "ListChild");
        Browser list = List().PostBack("treeLoai", Ma("ListTop"));
        Assert.Equal("Danh sách loại câu hỏi thuộc loại: ListTop", list.Text("lbNhan"));
        // Only the chosen node's child is listed, at row 0.
        Assert.Equal(0, list.Row("gvListData", "ListChild"));
        Assert.Contains("<td>1</td>", list.Html);

        // Going to add and then leaving returns to the list reopened on ListTop, whose code is
        // kept in hdMaLoaiCauHoi.
        list = list.Click("btnThem").Click("btnThoat");
        Assert.Equal(Ma("ListTop"), list.Field("hdMaLoaiCauHoi"));
        Assert.True(list.Row("gvListData", "ListChild") >= 0);

        list = list.Click("btnRoot");
        Assert.True(list.Row("gvListData", "ListTop") >= 0);
        Assert.Equal(-1, list.Row("gvListData", "ListChild"));
        // From the root, the hidden field holds Root instead of a code.
        Assert.Equal("Root", list.Click("btnThem").Click("btnThoat").Field("hdMaLoaiCauHoi"));

        // Leaving the list page leads to Default.aspx.
        Assert.EndsWith("/Default.aspx", list.Click("btnThoat").Url.AbsolutePath);
    }

    [Fact]
    public void EditSavesTheFieldsAndMovingRecodesTheDescendants()
    {
        Add(List().Click("btnRoot"), "MoveFrom", "MoveTo");
        Add(List().PostBack("treeLoai", Ma("MoveFrom")), "Moved");
        Add(List().PostBack("treeLoai", Ma("Moved")), "MovedChild");
        Browser list = List().PostBack("treeLoai", Ma("MoveFrom"));

        // gvListData$focus takes the row index that Row found for the name.
        Browser view = list.Set("gvListData$focus", list.Row("gvListData", "Moved").ToString()).Click("btnChiTiet");
        Assert.Equal("Moved", view.Field("txtTen"));
        Assert.Contains("selected=\"selected\">MoveFrom</option>", view.Html);
        Assert.DoesNotContain("btnCapNhat", view.Html);

        list = List().PostBack("treeLoai", Ma("MoveFrom"));
        Browser edit = list.Set("gvListData$focus", list.Row("gvListData", "Moved").ToString()).Click("btnSua");
        // Choosing MoveTo in cboLoaiCauHoiCha moves the category under MoveTo.
        edit.Set("txtTen", "Moved2").Set("htmlNoiDungCauHoi", "<b>it's</b>").Set("txtGhiChu", "n2").Select("cboLoaiCauHoiCha", "MoveTo");
        Assert.EndsWith("/LoaiCauHoi.aspx", edit.Click("btnCapNhat").Url.AbsolutePath);
        // Moved takes MoveTo's first child code, and its content is stored with the apostrophe
        // encoded as &#39;.
        Assert.Equal(new object[] { Ma("MoveTo") + ".001", "<b>it&#39;s</b>", "n2" },
            site.Sql("SELECT Ma, NoiDung, GhiChu FROM tblLoaiCauHoi WHERE Ten='Moved2'")[0]);
        // The child is recoded under its parent's new code.
        Assert.Equal(Ma("MoveTo") + ".001.001", Ma("MovedChild"));
    }

    [Fact]
    public void DeleteRemovesTheCheckedRowsAndTheCategoriesUnderThem()
    {
        Add(List().Click("btnRoot"), "DelParent");
        Add(List().PostBack("treeLoai", Ma("DelParent")), "Del1", "Del2");
        // btnXoa with nothing checked deletes nothing.
        Browser list = List().PostBack("treeLoai", Ma("DelParent")).Click("btnXoa");
        Assert.True(list.Row("gvListData", "Del1") >= 0);

        list = list.Check("gvListData$check", list.Row("gvListData", "Del1").ToString()).Click("btnXoa");
        Assert.Equal(-1, list.Row("gvListData", "Del1"));
        Assert.True(list.Row("gvListData", "Del2") >= 0);
        Assert.Null(Ma("Del1"));
        // LIKE without wildcards compares the name Del1 exactly.
        Assert.Equal(0L, site.Scalar("SELECT count(*) FROM tblLoaiCauHoi_Cache WHERE Ten LIKE 'Del1'"));
        Assert.DoesNotContain(">Del1</a>", List().Html);

        string parent = Ma("DelParent");
        list = List().Click("btnRoot");
        list = list.Check("gvListData$check", list.Row("gvListData", "DelParent").ToString()).Click("btnXoa");
        Assert.Equal("Danh sách loại câu hỏi gốc", list.Text("lbNhan"));
        // Deleting the parent removes every code that starts with its code, the parent included,
        // from both tables.
        Assert.Equal(0L, site.Scalar("SELECT (SELECT count(*) FROM tblLoaiCauHoi WHERE Ma LIKE @p0) + (SELECT count(*) FROM tblLoaiCauHoi_Cache WHERE Ma LIKE @p0)", parent + "%"));
    }
}
