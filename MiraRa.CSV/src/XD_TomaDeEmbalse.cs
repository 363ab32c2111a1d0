/*
 * Per-element reservoir intake record: a Cota0 value and two parameters, A and B.
 */
namespace MiraRa.CSV
{
    public class XD_TomaDeEmbalse
    {
        public int CodElemento { get; set; }
        public double Cota0 { get; set; }
        public double ParametroA { get; set; }
        public double ParametroB { get; set; }
    }
}
