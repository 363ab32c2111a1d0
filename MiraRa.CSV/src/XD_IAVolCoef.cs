/*
 * Coefficient row for a correction, keyed by month and optionally by volume or state; the Volumen
 * and IdEstado columns may be absent.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_IAVolCoef
    {
        public int CodCorreccion { get; set; }
        public int? Mes { get; set; }
        [Optional]
        public double Volumen { get; set; }
        [Optional]
        public int? IdEstado { get; set; }
        public double Coeficiente { get; set; }
    }
}
