/*
 * Loads or creates the plant record that the form's controls bind to directly, so every edit lands
 * in the scenario with no save step; the handlers and the reservoir lookup all use that same
 * record.
 */
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Fichas.IndicadorAlarma;
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;

namespace MiraRa.Webview.Pages.Fichas.CentralHidro
{
    public partial class FichaCentralHidro
    {
        [Inject]
        public Proyecto proyecto { get; set; }

        [Parameter]
        public XDElemento Elemento { get; set; }

        XDCentralHidro Datos { get; set; }
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Looked up by element code; when none exists, a new record is added to the scenario,
            // so just opening the form leaves one behind.
            Datos = proyecto.Escenario.XdCentralHidro.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            if (Datos == null)
            {
                Datos = new XDCentralHidro { CodElemento = Elemento.CodElemento };
                proyecto.Escenario.XdCentralHidro.Add(Datos);
            }
            StateHasChanged();
        }

        void CaudalObjetivoChanged(bool valor)
        {
            // Until this first runs the value stays null, so the target-flow section remains
            // hidden.
            Datos.DefCaudalObjetivo = valor;
        }
        void TipoCaudalObjetivoChanged(eTipoDatoSerie? valor)
        {
            Datos.TipoCaudalObjetivo = valor;
        }
        XDElemento Embalse
        {
            get
            {
                // Yields null for fixed-head plants, when no reservoir is chosen, or when no
                // element matches the code.
                if (Datos.EsPieDePresa && Datos.CodEmbalsePie != null)
                {
                    return Listas.ListaElementos.FirstOrDefault(o => o.CodElemento == Datos.CodEmbalsePie);

                }
                return null;
            }
        }
    }
}
