/*
 * Gives the alarm-indicator dialog its data. On initialization it finds the scenario's alarm
 * record whose code matches the edited element, and creates and registers one if none exists, so
 * the markup always binds to a non-null record. Accepting only closes the dialog, because bound
 * edits already land in the project's own objects. A static list pairs each calculation type with
 * its display text for the method drop-down.
 */
using BlazorLeaflet;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Radzen;
using System.Linq.Expressions;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Fichas.IndicadorAlarma;


namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public partial class FichaIndicadorAlarma : ComponentBase
    {
        [Inject]
        public Proyecto proyecto { get; set; }
        [Inject]
        DialogService dialogo { get; set; }
        [Parameter]
        public XDElemento Elemento { get; set; }

        XDIndicAlarma Datos { get; set; }
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Takes the first record whose CodIndicador matches and ignores any later duplicates.
            Datos = proyecto.Escenario.XDIndicadoresAlarma.FirstOrDefault(o => o.CodIndicador == Elemento.CodElemento);
            if (Datos == null)
            {
                Datos = new XDIndicAlarma() { CodIndicador = Elemento.CodElemento };
                // Adding the record to the scenario list lets the next opening find it instead of
                // creating another.
                proyecto.Escenario.XDIndicadoresAlarma.Add(Datos);
            }
        }
        void btnAceptar()
        {
            dialogo.Close();
        }
    }
    class IATipoIndicador
    {
        public eIATipoIndicador Tipo { get; set; }
        public string Descripcion { get; set; }
        public IATipoIndicador(eIATipoIndicador tipo, string descripcion)
        {
            this.Tipo = tipo;
            this.Descripcion = descripcion;
        }
        /// <summary>
        /// The list order is the drop-down order. Descripcion gives the shown text and Tipo gives
        /// the bound value.
        /// </summary>
        public static readonly List<IATipoIndicador> TiposCurva = new List<IATipoIndicador>()
{
new IATipoIndicador(eIATipoIndicador.CurvaGenerica,Textos.TX.IASumaSeries),
new IATipoIndicador(eIATipoIndicador.CurvaPEconProbabilidad,Textos.TX.IAdefinidoPES_UE),
new IATipoIndicador(eIATipoIndicador.CriterioDoble,Textos.TX.IACriterioDoble),
};

    }

}
