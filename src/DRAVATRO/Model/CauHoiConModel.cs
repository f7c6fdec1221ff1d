/*
 * Maps tblCauHoiCon rows to CauHoiConBean and back through a Utils helper that runs each
 * parameterized statement. Loading copies the first matching row into a new bean. Inserting and
 * updating write every column except ID, with the arguments given in the order of the @p
 * placeholders.
 */
using System.Data;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

namespace DRAVATRO.Model
{
    /// <summary>Rows of tblCauHoiCon as CauHoiConBeans.</summary>
    public class CauHoiConModel
    {
        /// <summary>
        /// All callers share this one instance, whose only state is its Utils.
        /// </summary>
        public static readonly CauHoiConModel Instance = new CauHoiConModel();
        private readonly Utils ut = new Utils();

        /// <summary>The row of that id, or null when there is none.</summary>
        public CauHoiConBean LoadCauHoiCon(int id)
        {
            DataTable dt = ut.getDataTable("SELECT * FROM tblCauHoiCon WHERE ID=@p0", id);
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            CauHoiConBean bean = new CauHoiConBean();
            // The DataRow indexer throws when a named column is missing, so renaming a column
            // breaks this read.
            bean.Id = ut.getInt(row["ID"]);
            bean.IdCauHoi = ut.getInt(row["IDCauHoi"]);
            bean.NoiDungCauHoi = ut.getString(row["NoiDungCauHoi"]);
            bean.Diem = ut.getDouble(row["Diem"]);
            bean.Muc = ut.getDouble(row["Muc"]);
            return bean;
        }

        /// <summary>Inserts the bean and returns the new id.</summary>
        public int InsertCauHoiCon(CauHoiConBean bean)
        {
            // SCOPE_IDENTITY returns the ID that this INSERT created in the same batch, so no
            // second query is needed.
            return ut.fGetID_sql("INSERT INTO tblCauHoiCon(IDCauHoi,NoiDungCauHoi,Diem,Muc) VALUES(@p0,@p1,@p2,@p3); SELECT SCOPE_IDENTITY()", bean.IdCauHoi, bean.NoiDungCauHoi, bean.Diem, bean.Muc);
        }

        public void UpdateCauHoiCon(CauHoiConBean bean)
        {
            ut.ExecuteSQL("UPDATE tblCauHoiCon SET IDCauHoi=@p0,NoiDungCauHoi=@p1,Diem=@p2,Muc=@p3 WHERE ID=@p4", bean.IdCauHoi, bean.NoiDungCauHoi, bean.Diem, bean.Muc, bean.Id);
        }
    }
}
