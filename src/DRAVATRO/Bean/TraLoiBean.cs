/*
 * Holds one tblTraLoi row as TraLoiModel reads and writes it.
 */
namespace DRAVATRO.Bean
{
    public class TraLoiBean
    {
        public int Id { get; set; }
        public int IdCauHoi { get; set; }
        public string NoiDungTraLoi { get; set; }
        public double Diem { get; set; }
    }
}
