/*
 * Renders the data card for one element's inflow record in the scenario. On initialization it
 * finds the scenario's XDAportacion for the element, creating and adding one first if none exists,
 * so every later step can rely on Aportacion being non-null. It also picks the value type passed
 * to the series editor from the element's type. The render tree shows a series-type selector and a
 * series editor bound to that record. Only when the element's destination node is one of the
 * aquifer types does it add a drop-down for the elementary action, and it always ends with a data
 * review view. All edits are written straight into the shared scenario objects.
 */
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using Radzen;
using Radzen.Blazor;

using System.Linq.Expressions;

using Textos;

namespace MiraRa.Webview.Pages.Fichas.Aportacion
{
    public class FichaAportacion : ComponentBase
    {
        [Inject]
        public Compartido.Proyecto.Proyecto proyecto { get; set; }

        [Parameter]
        public XDElemento Elemento { get; set; }

        /// <summary>
        /// Shared scenario record for this element, found or created in OnInitialized; the render
        /// code reads it without a null check.
        /// </summary>
        private XDAportacion Aportacion { get; set; }

        /// <summary>
        /// Value type passed to DatosSerie: general demand, management and all other element types
        /// each map to their own eTipoValor.
        /// </summary>
        private eTipoValor TipoAportacion { get; set; }
        protected override void OnInitialized()
        {
            base.OnInitialized();


            // Adding the record before the lookup below guarantees that FirstOrDefault finds a
            // match; if the list already holds several records with the same code, the first in
            // list order is used.
            if (!proyecto.Escenario.XdAportaciones.Any(o => o.CodElemento == Elemento.CodElemento))
            {
                XDAportacion val = new XDAportacion
                {
                    CodElemento = Elemento.CodElemento
                };
                proyecto.Escenario.XdAportaciones.Add(val);
            }

            Aportacion = proyecto.Escenario.XdAportaciones.FirstOrDefault((XDAportacion o) => o.CodElemento == Elemento.CodElemento);
            if (Elemento.CodTipoElem == eTipoElemento.Demanda_general)
            {
                TipoAportacion = eTipoValor.Tipo_aportacion202;
            }
            else if (Elemento.CodTipoElem == eTipoElemento.Gestión)
            {
                TipoAportacion = eTipoValor.Tipo_valor_gestion104;
            }
            else
            {
                TipoAportacion = eTipoValor.Tipo_valor213;
            }

            StateHasChanged();
        }

        /// <summary>
        /// Heading text: management elements show the indicator series label, and all others show
        /// the inflow label with its m3/s unit.
        /// </summary>
        private string TipoDato
        {
            get
            {
                if (Elemento.CodTipoElem != eTipoElemento.Gestión)
                {
                    return TX.Datosaportacion + " [" + TX.m3s + "]";
                }

                return TX.SerieDatosIndicador;
            }
        }

        /// <summary>
        /// Average display is turned off only for management elements.
        /// </summary>
        private bool VerMedia
        {
            get
            {
                return Elemento.CodTipoElem != eTipoElemento.Gestión;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "wp-title");
            builder.OpenElement(2, "p");
            builder.AddContent(3, TipoDato);
            builder.CloseElement();
            builder.OpenComponent<TipoDatoSerie>(4);
            builder.AddAttribute(5, "Valor", Aportacion.TipoDatoAportacion);
            // The selector writes the new series type back into the shared record, and the
            // re-render that follows the callback passes the updated value to DatosSerie below.
            builder.AddAttribute(6, "ValorChanged", EventCallback.Factory.Create<eTipoDatoSerie?>(this, valor => Aportacion.TipoDatoAportacion = valor));
            builder.CloseComponent();
            builder.OpenComponent<DatosSerie>(7);
            builder.AddAttribute(8, "XdElemento", Elemento);
            builder.AddAttribute(9, "TipoDatoSerie", Aportacion.TipoDatoAportacion);
            builder.AddAttribute(10, "TipoValor", TipoAportacion);
            builder.AddAttribute(11, "MostrarPromedio", VerMedia);
            builder.CloseComponent();
            builder.CloseElement();

            // The action section is rendered only when the destination node exists in the element
            // list and is a simple, compound or subsystem aquifer; otherwise AccionElemental is
            // neither shown nor changed.
            if (proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == Elemento.NudoDestino && AcuiferosValidos.Contains(o.CodTipoElem)) != null)
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "wp-title");
                builder.OpenElement(14, "div");
                builder.OpenElement(15, "label");
                builder.AddContent(16, TX.Accionelemental);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenComponent<RadzenDropDown<int?>>(17);
                // Offers the destination aquifer's actions plus any entries whose CodElemento is
                // -1; the chosen CodAcElem is stored in the record's nullable AccionElemental.
                builder.AddAttribute(18, "Data", proyecto.Escenario.AcuifAccElem.Where(o => o.CodElemento == Elemento.NudoDestino || o.CodElemento == -1));
                builder.AddAttribute(19, "AllowClear", true);
                builder.AddAttribute(20, "AllowFiltering", true);
                builder.AddAttribute(21, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                builder.AddAttribute(22, "TextProperty", "Nombre");
                builder.AddAttribute(23, "ValueProperty", "CodAcElem");
                builder.AddAttribute(24, "Placeholder", "Seleccione Acción");
                builder.AddAttribute(25, "Value", Aportacion.AccionElemental);
                builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<int?>(this, valor => Aportacion.AccionElemental = valor));
                builder.AddAttribute(27, "ValueExpression", (Expression<Func<int?>>)(() => Aportacion.AccionElemental));
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "wp-title");
            builder.OpenComponent<VistaRevisionDatos>(30);
            builder.AddAttribute(31, "Elemento", Elemento);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Element types treated as aquifers when deciding whether to show the action drop-down.
        /// </summary>
        private List<eTipoElemento> AcuiferosValidos = new List<eTipoElemento>
        {
         eTipoElemento.Acuífero_Simple,
         eTipoElemento.Acuífero_Compuesto,
         eTipoElemento.Acuífero_Simple_con_subsistema
        };
    }

}
