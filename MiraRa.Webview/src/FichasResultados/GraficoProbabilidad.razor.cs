/*
 * Shows risk results for one element as a line chart with a result-type picker. On initialization
 * it reads the element's rows of aqtBDRisk.csv through ArchivosCSVExtenos, picking the date-table or
 * step-table reader by the scenario's CodTiempo, and collects the distinct result types found. The render tree draws
 * one radio button per type. Picking one runs the TipoResultadoElegido setter, which filters the
 * loaded rows to that type and builds SeriesVer. The chart is drawn only after a type has been
 * chosen.
 */
#nullable disable
#pragma warning disable 1591

namespace MiraRa.Webview.Pages.FichasResultados
{
    using CurrieTechnologies.Razor.Clipboard;
    using MiraRa.CSV;
    using MiraRa.CSV.resultados;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Radzen.Blazor;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GraficoProbabilidad : ComponentBase
    {
        [Inject]
        public MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }

        [Inject]
        private ClipboardService clipboard { get; set; }

        [Parameter]
        public XDElemento Elemento { get; set; }

        /// <summary>
        /// Only one of SeriesFecha and SeriesPaso is loaded, as chosen by CodTiempo; the other
        /// stays null.
        /// </summary>
        private List<TablaResultadosFecha> SeriesFecha { get; set; }

        private List<TablaResultadosPaso> SeriesPaso { get; set; }

        private List<eTipoResultado> TiposResultados { get; set; }

        private List<RsGraficoLineas> SeriesVer { get; set; }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Starts empty so the radio list renders no items when the reader returns null or no
            // rows.
            TiposResultados = new List<eTipoResultado>();
            if (proyecto.Escenario.XdEscenario.CodTiempo == (int)aqt.GeneradorSeries.eModoTiempo.fechas)
            {
                SeriesFecha = ArchivosCSVExtenos.DameTodosResultadosFecha("aqtBDRisk.csv")?.Where(o => o.CodElemento == Elemento.CodElemento).ToList();

                // Distinct keeps one button per result type, in first-seen order, even though many
                // rows share a type.
                if(SeriesFecha != null && SeriesFecha.Count() > 0 )
                    TiposResultados = SeriesFecha.Select(o => o.CodTipoResultado).Distinct().ToList();
            }
            else
            {
                SeriesPaso = ArchivosCSVExtenos.DameTodosResultadosPaso("aqtBDRisk.csv")?.Where(o => o.CodElemento == Elemento.CodElemento).ToList();

                if (SeriesPaso != null && SeriesPaso.Count() > 0)
                    TiposResultados = SeriesPaso.Select(o => o.CodTipoResultado).Distinct().ToList();
            }            
        }

        /// <summary>
        /// The label comes from EticResultado indexed by the enum's integer value, so the enum
        /// order and that table must line up.
        /// </summary>
        private string TiposResultadosSeleccion(eTipoResultado t)
        {
            return aqtComunes.Comm.EticResultado[(int)t];
        }

        private eTipoResultado? _TipoResultadoElegido;
        private eTipoResultado? TipoResultadoElegido
        {
            get
            {
                return _TipoResultadoElegido;
            }
            set
            {
                // The backing field is stored first because the filter lambdas below read
                // _TipoResultadoElegido, not the incoming value.
                _TipoResultadoElegido = value;                
                if (proyecto.Escenario.XdEscenario.CodTiempo == (int)aqt.GeneradorSeries.eModoTiempo.fechas)
                {
                    // The chart series is rebuilt on every selection: with rows of types A and B,
                    // choosing B keeps only the B rows before they go to RsGraficoLineasList.Set.
                    SeriesVer = RsGraficoLineasList.Set(
                        SeriesFecha.Where(o => o.CodTipoResultado == _TipoResultadoElegido).ToList() , (eTipoResultado)_TipoResultadoElegido);
                }
                else
                {
                    SeriesVer = RsGraficoLineasList.Set(
                        SeriesPaso.Where(o => o.CodTipoResultado == _TipoResultadoElegido).ToList(), (eTipoResultado)_TipoResultadoElegido);
                }
            }
        } 

        /// <summary>
        /// Gives GraficoLineas a non-nullable selection, falling back to VALORES when nothing is
        /// chosen.
        /// </summary>
        private eTipoResultado TipoResultadoElegidoGrafico
        {
            get
            {
                if (_TipoResultadoElegido == null)
                    return eTipoResultado.VALORES;

                return (eTipoResultado)_TipoResultadoElegido;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "rz-p-12 rz-text-align-center rz-border-radius-1");

            builder.OpenComponent<RadzenRadioButtonList<eTipoResultado?>>(4);
            builder.AddAttribute(5, "Value", TipoResultadoElegido);
            // The callback is bound to this component, so Blazor re-renders it after the setter
            // recomputes SeriesVer, and the chart shows the new type.
            builder.AddAttribute(6, "Change", EventCallback.Factory.Create<eTipoResultado?>(this, args => TipoResultadoElegido = args));
            builder.AddAttribute(7, "class", "mb-5");
            builder.AddAttribute(8, "Items", (RenderFragment)(items =>
            {
                foreach (var tipo in TiposResultados)
                {
                    // Sequence numbers 9 to 11 repeat on each loop pass, which the render tree
                    // diff accepts for items produced in a loop.
                    items.OpenComponent<RadzenRadioButtonListItem<eTipoResultado?>>(9);
                    items.AddAttribute(10, "Text", TiposResultadosSeleccion(tipo));
                    items.AddAttribute(11, "Value", (eTipoResultado?)tipo);
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();

            builder.CloseElement();

            // Until the user picks a type, SeriesVer is unset and no chart is drawn.
            if (TipoResultadoElegido.HasValue)
            {
                builder.OpenComponent<GraficoLineas>(12);
                builder.AddAttribute(13, "Series", SeriesVer);
                builder.AddAttribute(14, "TipoResultado", TipoResultadoElegidoGrafico);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
    }
}
