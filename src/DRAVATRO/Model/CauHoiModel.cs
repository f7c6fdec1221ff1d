/*
 * Maps tblCauHoi rows to CauHoiBean and back through a Utils helper that runs each parameterized
 * statement. Loading copies the first row with the given ID into a new bean, column by column.
 * Inserting, updating and deleting each run one statement. The insert reads the new identity back
 * in the same batch, and the update overwrites every column except ID.
 */
using System.Data;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

namespace DRAVATRO.Model
{
    /// <summary>Rows of tblCauHoi as CauHoiBeans.</summary>
    public class CauHoiModel
    {
        /// <summary>
        /// All callers share this one instance, whose only state is its Utils.
        /// </summary>
        public static readonly CauHoiModel Instance = new CauHoiModel();
        private readonly Utils ut = new Utils();

        /// <summary>The row of that id, or null when there is none.</summary>
        public CauHoiBean LoadCauHoi(int id)
        {
            DataTable dt = ut.getDataTable("SELECT * FROM tblCauHoi WHERE ID=@p0", id);
            // ID is matched exactly, so at most the first row returned is used.
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            CauHoiBean bean = new CauHoiBean();
            bean.Id = ut.getInt(row["ID"]);
            bean.IdLoaiCauHoi = ut.getInt(row["IDLoaiCauHoi"]);
            bean.IdCauHoiCha = ut.getInt(row["IDCauHoiCha"]);
            bean.IdCachHoi = ut.getInt(row["IDCachHoi"]);
            bean.Ten = ut.getString(row["Ten"]);
            bean.NoiDungCauHoi = ut.getString(row["NoiDungCauHoi"]);
            bean.GhiChu = ut.getString(row["GhiChu"]);
            bean.DaoPhuongAn = ut.getBool(row["DaoPhuongAn"]);
            bean.MultiAnswer = ut.getBool(row["MultiAnswer"]);
            bean.Diem = ut.getDouble(row["Diem"]);
            return bean;
        }

        /// <summary>Inserts the bean and returns the new id.</summary>
        public int InsertCauHoi(CauHoiBean bean)
        {
            // The nine arguments fill @p0 to @p8 in the listed column order; SCOPE_IDENTITY then
            // returns the ID this INSERT created.
            return ut.fGetID_sql("INSERT INTO tblCauHoi(IDLoaiCauHoi,IDCauHoiCha,IDCachHoi,Ten,NoiDungCauHoi,GhiChu,DaoPhuongAn,MultiAnswer,Diem) VALUES(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8); SELECT SCOPE_IDENTITY()", bean.IdLoaiCauHoi, bean.IdCauHoiCha, bean.IdCachHoi, bean.Ten, bean.NoiDungCauHoi, bean.GhiChu, bean.DaoPhuongAn, bean.MultiAnswer, bean.Diem);
        }

        public void UpdateCauHoi(CauHoiBean bean)
        {
            // Every column is written from the bean, so to change one field the caller must first
            // load the whole bean, or the other columns are overwritten with its defaults.
            ut.ExecuteSQL("UPDATE tblCauHoi SET IDLoaiCauHoi=@p0,IDCauHoiCha=@p1,IDCachHoi=@p2,Ten=@p3,NoiDungCauHoi=@p4,GhiChu=@p5,DaoPhuongAn=@p6,MultiAnswer=@p7,Diem=@p8 WHERE ID=@p9", bean.IdLoaiCauHoi, bean.IdCauHoiCha, bean.IdCachHoi, bean.Ten, bean.NoiDungCauHoi, bean.GhiChu, bean.DaoPhuongAn, bean.MultiAnswer, bean.Diem, bean.Id);
        }

        public void DeleteCauHoi(int id)
        {
            // Removes only the tblCauHoi row of that id; an id with no row matches nothing.
            ut.ExecuteSQL("DELETE FROM tblCauHoi WHERE ID=@p0", id);
        }
    }
}
