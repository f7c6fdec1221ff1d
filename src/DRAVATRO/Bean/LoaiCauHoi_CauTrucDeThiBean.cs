/*
 * Holds one tblLoaiCauHoi_CauTrucDeThi row, pairing IdCauTrucDe with IdLoaiCauHoi plus SoCauHoi
 * and STT.
 */
namespace DRAVATRO.Bean
{
    public class LoaiCauHoi_CauTrucDeThiBean
    {
        public int Id { get; set; }
        public int IdCauTrucDe { get; set; }
        public int IdLoaiCauHoi { get; set; }
        public int SoCauHoi { get; set; }
        public int STT { get; set; }
    }
}
