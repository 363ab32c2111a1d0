/*
 * Carries two settable properties with no defaults or checks, so Descriptor starts null.
 */
using MiraRa.CSV.aqtcal;

namespace MiraRa.Webview.Pages.Calidad.Fichas
{
    public class ListaTipoCalculoHidraulico
    {
        public eTipoCalculoHidraulico Tipo { get; set; }
        public string Descriptor { get; set; }
    }
}
