/*
 * Visibility toggle for one element's charts, keyed by element code.
 */
namespace MiraRa.CSV.resultados
{
    public class RS_SeleccionGraficosElemento
    {
        public int CodElemento { get; set; }
        public bool Ver { get; set; }
    }
}
