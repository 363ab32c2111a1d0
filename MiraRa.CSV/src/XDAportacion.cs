/*
 * Per-element inflow settings: a series data type and a nullable AccionElemental code.
 */
namespace MiraRa.CSV
{
    public class XDAportacion
    {
        public int CodElemento { get; set; }
        public eTipoDatoSerie? TipoDatoAportacion { get; set; }
        public int? AccionElemental { get; set; }
    }
}
