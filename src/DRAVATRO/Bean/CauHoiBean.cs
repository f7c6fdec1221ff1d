/*
 * Carries one tblCauHoi row, field for field, between CauHoiModel and the pages; CauHoiModel fills
 * every property on load and writes all but Id on insert.
 */
namespace DRAVATRO.Bean
{
    public class CauHoiBean
    {
        public int Id { get; set; }
        public int IdLoaiCauHoi { get; set; }
        public int IdCauHoiCha { get; set; }
        public int IdCachHoi { get; set; }
        public string Ten { get; set; }
        public string NoiDungCauHoi { get; set; }
        public string GhiChu { get; set; }
        public bool DaoPhuongAn { get; set; }
        public bool MultiAnswer { get; set; }
        public double Diem { get; set; }
    }
}
