namespace DRAVATRO.Bean
{
    /// <summary>A category row of the exam structure being edited, kept in Session.</summary>
    public class LoaiCauHoiTemp
    {
        public int Id { get; set; }
        public int IdLoaiCauHoi { get; set; }
        public string TenLoaiCauHoi { get; set; }
        public int SoCauHoi { get; set; }
        public int ThuTu { get; set; }
    }
}
