/*
 * Maps tblCauTrucDeThi rows to CauTrucDeThiBean and back through a Utils helper that runs each
 * parameterized statement. Loading copies the first row with the given ID into a new bean.
 * Inserting returns the new identity, updating overwrites all four data columns, and deleting
 * removes the row by ID.
 */
using System.Data;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

namespace DRAVATRO.Model
{
    /// <summary>Rows of tblCauTrucDeThi as CauTrucDeThiBeans.</summary>
    public class CauTrucDeThiModel
    {
        /// <summary>
        /// All callers share this one instance, whose only state is its Utils.
        /// </summary>
        public static readonly CauTrucDeThiModel Instance = new CauTrucDeThiModel();
        private readonly Utils ut = new Utils();

        /// <summary>The row of that id, or null when there is none.</summary>
        public CauTrucDeThiBean LoadCauTrucDeThi(int id)
        {
            DataTable dt = ut.getDataTable("SELECT * FROM tblCauTrucDeThi WHERE ID=@p0", id);
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            CauTrucDeThiBean bean = new CauTrucDeThiBean();
            bean.Id = ut.getInt(row["ID"]);
            bean.Ten = ut.getString(row["Ten"]);
            bean.GhiChu = ut.getString(row["GhiChu"]);
            bean.IdMonThi = ut.getInt(row["IDMonThi"]);
            bean.ThoiGianLamBai = ut.getInt(row["ThoiGianLamBai"]);
            return bean;
        }

        /// <summary>Inserts the bean and returns the new id.</summary>
        public int InsertCauTrucDeThi(CauTrucDeThiBean bean)
        {
            // The arguments fill @p0 to @p3 in column order; SCOPE_IDENTITY returns the ID created
            // by this INSERT.
            return ut.fGetID_sql("INSERT INTO tblCauTrucDeThi(Ten,GhiChu,IDMonThi,ThoiGianLamBai) VALUES(@p0,@p1,@p2,@p3); SELECT SCOPE_IDENTITY()", bean.Ten, bean.GhiChu, bean.IdMonThi, bean.ThoiGianLamBai);
        }

        public void UpdateCauTrucDeThi(CauTrucDeThiBean bean)
        {
            // Every column is written from the bean, so a partly filled bean blanks the columns it
            // leaves unset.
            ut.ExecuteSQL("UPDATE tblCauTrucDeThi SET Ten=@p0,GhiChu=@p1,IDMonThi=@p2,ThoiGianLamBai=@p3 WHERE ID=@p4", bean.Ten, bean.GhiChu, bean.IdMonThi, bean.ThoiGianLamBai, bean.Id);
        }

        public void DeleteCauTrucDeThi(int id)
        {
            // An id with no row matches nothing.
            ut.ExecuteSQL("DELETE FROM tblCauTrucDeThi WHERE ID=@p0", id);
        }
    }
}
