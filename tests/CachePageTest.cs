/*
 * Checks the cache update page by dropping tblLoaiCauHoi_Cache after adding a category, so
 * btnUpdate must rebuild the table. After each click, and again after a rename in the source
 * table, the cache must hold the same rows as tblLoaiCauHoi.
 */
using Xunit;

[Collection("site")]
public class CachePageTest
{
    private readonly Site site;
    public CachePageTest(Site site) { this.site = site; }

    [Fact]
    public void UpdateRecreatesTheDroppedCacheAndRefreshesIt()
    {
        site.Sql("INSERT INTO tblLoaiCauHoi(Ma,Ten) VALUES('090','Cache')");
        site.Sql("DROP TABLE tblLoaiCauHoi_Cache");
        var page = new Browser().Get("QLCauHoi/UpdateTblLoaiCauHoi_Cache.aspx").Click("btnUpdate");
        Assert.Equal("*Đã update thành công!", page.Text("lblThongBao"));
        // Joins each row's code and name in ID order, so two equal strings mean the same rows in
        // the same order in both tables.
        string categories = "SELECT string_agg(Ma || Ten, ',' ORDER BY ID) FROM ";
        Assert.Equal(site.Scalar(categories + "tblLoaiCauHoi"), site.Scalar(categories + "tblLoaiCauHoi_Cache"));

        site.Sql("UPDATE tblLoaiCauHoi SET Ten='Cache2' WHERE Ma='090'");
        page.Click("btnUpdate");
        Assert.Equal(site.Scalar(categories + "tblLoaiCauHoi"), site.Scalar(categories + "tblLoaiCauHoi_Cache"));
        Assert.Equal("*Đã update thành công!", page.Text("lblThongBao"));
    }
}
