/*
 * Holds one tblCauTrucDeThi row, filled and saved column for column by CauTrucDeThiModel.
 */
namespace DRAVATRO.Bean
{
    public class CauTrucDeThiBean
    {
        public int Id { get; set; }
        public string Ten { get; set; }
        public string GhiChu { get; set; }
        public int IdMonThi { get; set; }
        public int ThoiGianLamBai { get; set; }
    }
}
