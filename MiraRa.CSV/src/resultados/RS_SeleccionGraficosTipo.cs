/*
 * Visibility toggle for one result type in the chart selection.
 */
namespace MiraRa.CSV.resultados
{
    public class RS_SeleccionGraficosTipo
    {
        public eTipoResultado CodTipoResultado { get; set; }
        public bool Ver { get; set; }

    }
}
