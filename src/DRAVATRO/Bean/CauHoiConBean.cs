/*
 * Holds one tblCauHoiCon row as CauHoiConModel reads and writes it, column for column.
 */
namespace DRAVATRO.Bean
{
    public class CauHoiConBean
    {
        public int Id { get; set; }
        public int IdCauHoi { get; set; }
        public string NoiDungCauHoi { get; set; }
        public double Diem { get; set; }
        public double Muc { get; set; }
    }
}
