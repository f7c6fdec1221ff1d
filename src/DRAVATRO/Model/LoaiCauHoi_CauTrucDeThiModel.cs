/*
 * Maps tblLoaiCauHoi_CauTrucDeThi rows to beans and back through a Utils helper that runs each
 * parameterized statement. Each row pairs a structure id with a question-type id, plus SoCauHoi
 * and STT. Loading copies the first row with the given ID into a new bean. Inserting returns the
 * new identity, and updating overwrites every column except ID.
 */
using System.Data;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

namespace DRAVATRO.Model
{
    /// <summary>Rows of tblLoaiCauHoi_CauTrucDeThi as LoaiCauHoi_CauTrucDeThiBeans.</summary>
    public class LoaiCauHoi_CauTrucDeThiModel
    {
        /// <summary>
        /// All callers share this one instance, whose only state is its Utils.
        /// </summary>
        public static readonly LoaiCauHoi_CauTrucDeThiModel Instance = new LoaiCauHoi_CauTrucDeThiModel();
        private readonly Utils ut = new Utils();

        /// <summary>The row of that id, or null when there is none.</summary>
        public LoaiCauHoi_CauTrucDeThiBean LoadLoaiCauHoi_CauTrucDeThi(int id)
        {
            DataTable dt = ut.getDataTable("SELECT * FROM tblLoaiCauHoi_CauTrucDeThi WHERE ID=@p0", id);
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            LoaiCauHoi_CauTrucDeThiBean bean = new LoaiCauHoi_CauTrucDeThiBean();
            bean.Id = ut.getInt(row["ID"]);
            // The column is named IDCauTrucDe, not IDCauTrucDeThi, and the indexer throws if the
            // name does not match.
            bean.IdCauTrucDe = ut.getInt(row["IDCauTrucDe"]);
            bean.IdLoaiCauHoi = ut.getInt(row["IDLoaiCauHoi"]);
            bean.SoCauHoi = ut.getInt(row["SoCauHoi"]);
            bean.STT = ut.getInt(row["STT"]);
            return bean;
        }

        /// <summary>Inserts the bean and returns the new id.</summary>
        public int InsertLoaiCauHoi_CauTrucDeThi(LoaiCauHoi_CauTrucDeThiBean bean)
        {
            // The arguments fill @p0 to @p3 in column order; SCOPE_IDENTITY returns the ID created
            // by this INSERT.
            return ut.fGetID_sql("INSERT INTO tblLoaiCauHoi_CauTrucDeThi(IDCauTrucDe,IDLoaiCauHoi,SoCauHoi,STT) VALUES(@p0,@p1,@p2,@p3); SELECT SCOPE_IDENTITY()", bean.IdCauTrucDe, bean.IdLoaiCauHoi, bean.SoCauHoi, bean.STT);
        }

        public void UpdateLoaiCauHoi_CauTrucDeThi(LoaiCauHoi_CauTrucDeThiBean bean)
        {
            // All four columns are written from the bean, so STT and SoCauHoi must be carried over
            // when only one of them changes.
            ut.ExecuteSQL("UPDATE tblLoaiCauHoi_CauTrucDeThi SET IDCauTrucDe=@p0,IDLoaiCauHoi=@p1,SoCauHoi=@p2,STT=@p3 WHERE ID=@p4", bean.IdCauTrucDe, bean.IdLoaiCauHoi, bean.SoCauHoi, bean.STT, bean.Id);
        }
    }
}
