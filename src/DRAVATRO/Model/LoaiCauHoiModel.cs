using System.Data;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

namespace DRAVATRO.Model
{
    /// <summary>Rows of tblLoaiCauHoi as LoaiCauHoiBeans.</summary>
    public class LoaiCauHoiModel
    {
        public static readonly LoaiCauHoiModel Instance = new LoaiCauHoiModel();
        private readonly Utils ut = new Utils();

        /// <summary>The row of that id, or null when there is none.</summary>
        public LoaiCauHoiBean LoadLoaiCauHoi(int id)
        {
            DataTable dt = ut.getDataTable("SELECT * FROM tblLoaiCauHoi WHERE ID=@p0", id);
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            LoaiCauHoiBean bean = new LoaiCauHoiBean();
            bean.Id = ut.getInt(row["ID"]);
            bean.Ma = ut.getString(row["Ma"]);
            bean.Ten = ut.getString(row["Ten"]);
            bean.NoiDung = ut.getString(row["NoiDung"]);
            bean.GhiChu = ut.getString(row["GhiChu"]);
            return bean;
        }

        /// <summary>Inserts the bean and returns the new id.</summary>
        public int InsertLoaiCauHoi(LoaiCauHoiBean bean)
        {
            return ut.fGetID_sql("INSERT INTO tblLoaiCauHoi(Ma,Ten,NoiDung,GhiChu) VALUES(@p0,@p1,@p2,@p3); SELECT SCOPE_IDENTITY()", bean.Ma, bean.Ten, bean.NoiDung, bean.GhiChu);
        }

        public void UpdateLoaiCauHoi(LoaiCauHoiBean bean)
        {
            ut.ExecuteSQL("UPDATE tblLoaiCauHoi SET Ma=@p0,Ten=@p1,NoiDung=@p2,GhiChu=@p3 WHERE ID=@p4", bean.Ma, bean.Ten, bean.NoiDung, bean.GhiChu, bean.Id);
        }

        /// <summary>Deletes the category and the categories under it (codes that start with its code and a dot).</summary>
        public void DeleteLoaiCauHoi(int id)
        {
            ut.ExecuteSQL("DELETE FROM tblLoaiCauHoi WHERE ID=@p0 OR Ma LIKE (SELECT Ma FROM tblLoaiCauHoi WHERE ID=@p0) + '.%'", id);
        }
    }
}
