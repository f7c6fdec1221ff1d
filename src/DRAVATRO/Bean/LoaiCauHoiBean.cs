/*
 * Plain holder of an id and four text fields, with no logic of its own.
 */
namespace DRAVATRO.Bean
{
    public class LoaiCauHoiBean
    {
        public int Id { get; set; }
        public string Ma { get; set; }
        public string Ten { get; set; }
        public string NoiDung { get; set; }
        public string GhiChu { get; set; }
    }
}
