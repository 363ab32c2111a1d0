/*
 * One cost entry per element, keyed by a text cost identifier.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_Costos
    {
        public int CodElemento { get; set; }
        public string IdCosto { get; set; }
        public int Valor { get; set; }

    }

}
