/*
 * Maps tblTraLoi rows to TraLoiBean and back through a Utils helper that runs each parameterized
 * statement. Loading copies the first row with the given ID into a new bean. Inserting returns the
 * new identity, updating overwrites all three data columns, and deleting removes the row by ID.
 */
using System.Data;
using DRAVATRO.Bean;
using DRAVATRO.Library.Common;

namespace DRAVATRO.Model
{
    /// <summary>Rows of tblTraLoi as TraLoiBeans.</summary>
    public class TraLoiModel
    {
        /// <summary>
        /// All callers share this one instance, whose only state is its Utils.
        /// </summary>
        public static readonly TraLoiModel Instance = new TraLoiModel();
        private readonly Utils ut = new Utils();

        /// <summary>The row of that id, or null when there is none.</summary>
        public TraLoiBean LoadTraLoi(int id)
        {
            DataTable dt = ut.getDataTable("SELECT * FROM tblTraLoi WHERE ID=@p0", id);
            if (dt.Rows.Count == 0) return null;
            DataRow row = dt.Rows[0];
            TraLoiBean bean = new TraLoiBean();
            bean.Id = ut.getInt(row["ID"]);
            bean.IdCauHoi = ut.getInt(row["IDCauHoi"]);
            bean.NoiDungTraLoi = ut.getString(row["NoiDungTraLoi"]);
            bean.Diem = ut.getDouble(row["Diem"]);
            return bean;
        }

        /// <summary>Inserts the bean and returns the new id.</summary>
        public int InsertTraLoi(TraLoiBean bean)
        {
            // The arguments fill @p0 to @p2 in column order; SCOPE_IDENTITY returns the ID created
            // by this INSERT.
            return ut.fGetID_sql("INSERT INTO tblTraLoi(IDCauHoi,NoiDungTraLoi,Diem) VALUES(@p0,@p1,@p2); SELECT SCOPE_IDENTITY()", bean.IdCauHoi, bean.NoiDungTraLoi, bean.Diem);
        }

        public void UpdateTraLoi(TraLoiBean bean)
        {
            // Every column is written from the bean, so a bean with only some fields set blanks
            // the rest.
            ut.ExecuteSQL("UPDATE tblTraLoi SET IDCauHoi=@p0,NoiDungTraLoi=@p1,Diem=@p2 WHERE ID=@p3", bean.IdCauHoi, bean.NoiDungTraLoi, bean.Diem, bean.Id);
        }

        public void DeleteTraLoi(int id)
        {
            ut.ExecuteSQL("DELETE FROM tblTraLoi WHERE ID=@p0", id);
        }
    }
}
