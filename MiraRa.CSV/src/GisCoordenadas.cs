/*
 * Holds four decimal values, SumaX, SumaY, multX and multY, which all start at zero.
 */
namespace MiraRa.CSV
{
    public class GisCoordenadas
    {
        public decimal SumaX { get; set; }
        public decimal SumaY { get; set; }
        public decimal multX { get; set; }
        public decimal multY { get; set; }

        public GisCoordenadas()
        {
        }
    }
}
