/*
 * Loads the selected element's simulation result series from a CSV file and turns them into
 * line-chart series. The series can be drawn as one combined chart or as one chart per series
 * name. Loading picks a monthly, dated or step-indexed table from the chosen scale and the
 * scenario's time code, then works out which result types exist. Setting TipoResultadoElegido
 * filters the loaded rows into SeriesVer and SeriesNames, and btnSeparar relies on both being
 * filled first. Changing scale swaps the CSV file name and runs the whole load again.
 */
using BlazorLeaflet;
using BlazorLeaflet.Models;
using CurrieTechnologies.Razor.Clipboard;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using MiraRa.RevisionDatos;
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;
using aqtComunes;
using Textos;
namespace MiraRa.Webview.Pages.FichasResultados
{
    public partial class GraficoGestion
    {
        /// <summary>
        /// CSV file read by every load; CambiaEscalaGrafico switches it between the flow and volume
        /// files.
        /// </summary>
        private string csvSeriesResultados = "aqtBDCaudal.csv";
        private bool RecargarDatosGrafico { get; set; } = true;
        private eTipoEscalaGrafico valueEscalaGrafico { get; set; } = eTipoEscalaGrafico.m3s;
        private enum eTipoEscalaGrafico: int
        {
            m3s =1,
            hm3mes = 2
        }
        [Inject]
        public MiraRa.Compartido.Proyecto.Proyecto? proyecto { get; set; }

        [Parameter]
        public XDElemento? Elemento { get; set; }
       
        [Inject]
        private ClipboardService clipboard { get; set; }

        /// <summary>
        /// Backing field for the chosen result type; while it is null the page draws no chart.
        /// </summary>
        private eTipoResultado? _TipoResultadoElegido;
        private bool SepararCurvas;
        /// <summary>
        /// One list per distinct series name, filled only by btnSeparar.
        /// </summary>
        private List<List<RsGraficoLineas>> SeriesUnas;
        private ECodModelo Modelo { get { return Listas.XdEscenario.CodModelo.GetValueOrDefault(); } }
        private List<TablaResultadosFecha> SeriesFecha { get; set; }
        private List<TablaResultadosPaso> SeriesPaso { get; set; }
        private List<eTipoResultado> TiposResultados { get; set; }
        private List<RsGraficoLineas> SeriesVer { get; set; }
        private List<string> SeriesNames { get; set; }
        protected override void OnInitialized()
        {
            base.OnInitialized();
            CargaSeriesResultados();
        }
        private void CargaSeriesResultados()
        {
            TiposResultados = new List<eTipoResultado>();
            // The volume scale is checked first, so monthly volume results always land in
            // SeriesFecha whatever the scenario's time code.
            if (valueEscalaGrafico == eTipoEscalaGrafico.hm3mes)
            {
                SeriesFecha = ArchivosCSVExtenos.DameSerieResultadosMens(Elemento, csvSeriesResultados);
            }
            else if (proyecto.Escenario.XdEscenario.CodTiempo == 1)
            {
                SeriesFecha = ArchivosCSVExtenos.DameSerieResultadosFecha(Elemento, csvSeriesResultados);
            }
            else
            {
                // Escala defaults to 12 when unset, and integer division gives steps per month: 12
                // gives 1 and 24 gives 2.
                int k = Listas.XdEscenario.Escala ?? 12;
                // Set on the type itself before the step table is read, so the value is shared by
                // every TablaResultadosPaso.
                TablaResultadosPaso.NumeroPasosMes = k / 12;
                SeriesPaso = ArchivosCSVExtenos.DameSerieResultadosPaso(Elemento, csvSeriesResultados);
            }
            // Optimisation runs offer every result type found in the loaded rows, in order of
            // first appearance.
            if (Modelo == ECodModelo.Optimizacion)
            {
                if (proyecto.Escenario.XdEscenario.CodTiempo == 1 || valueEscalaGrafico == eTipoEscalaGrafico.hm3mes)
                {
                    if (SeriesFecha != null && SeriesFecha.Count > 0)
                    {
                        TiposResultados = SeriesFecha.Select(o => o.CodTipoResultado).Distinct().ToList();
                    }
                }
                else
                {
                    if (SeriesPaso != null && SeriesPaso.Count > 0)
                    {
                        TiposResultados = SeriesPaso.Select(o => o.CodTipoResultado).Distinct().ToList();
                    }
                }
            }
            else
            {
                // Other models get the single valor type, so the result-type picker, which needs
                // more than one type, stays hidden.
                TiposResultados.Add(eTipoResultado.valor);    
            }
            // Assigning through the property runs its setter, which rebuilds SeriesVer; the first
            // type found becomes the default.
            TipoResultadoElegido = TiposResultados.Count > 0 ? TiposResultados[0] : null;
        }
        private string TiposResultadosSeleccion(eTipoResultado t)
        {
            // Labels are looked up by the enum's integer value.
            return Comm.EticResultado[(int)t];
        }
        private eTipoResultado? TipoResultadoElegido
        {
            get
            {
                return _TipoResultadoElegido;
            }
            set
            {
                // Stored before filtering because the Where lambdas compare against the field.
                _TipoResultadoElegido = value;
                if (value != null)
                {
                    if (Modelo == ECodModelo.Optimizacion)
                    {
                        if (proyecto.Escenario.XdEscenario.CodTiempo == 1 || valueEscalaGrafico == eTipoEscalaGrafico.hm3mes)
                        {
                            // Only rows of the chosen type reach the chart series; caudalNatural
                            // is the type passed along with them.
                            SeriesVer = RsGraficoLineasList.Set(SeriesFecha.Where(o => o.CodTipoResultado == _TipoResultadoElegido).ToList(), eTipoResultado.caudalNatural);
                        }
                        else
                        {
                            SeriesVer = RsGraficoLineasList.Set(SeriesPaso.Where(o => o.CodTipoResultado == _TipoResultadoElegido).ToList(), eTipoResultado.caudalNatural);
                        }
                    }
                    else if (Modelo == ECodModelo.IndicadorGarantia)
                    {
                        SeriesVer = RsGraficoLineasList.Set(SeriesFecha, eTipoResultado.caudalFallo);
                    }
                    else if (proyecto.Escenario.XdEscenario.CodTiempo == 1 || valueEscalaGrafico == eTipoEscalaGrafico.hm3mes)
                    {
                        SeriesVer = RsGraficoLineasList.Set(SeriesFecha, eTipoResultado.valor);
                    }
                    else
                    {
                        SeriesVer = RsGraficoLineasList.Set(SeriesPaso, eTipoResultado.valor);
                    }
                }
                // Names are recomputed from whatever SeriesVer holds, which is the previous set
                // when the value is null.
                if (SeriesVer != null)
                {
                    SeriesNames = SeriesVer.Select(o => o.Nombre).Distinct().ToList();
                }
            }
        }
        /// <summary>
        /// The type given to the chart depends only on the model, so an optimisation chart always
        /// gets caudalNatural whichever result type is picked.
        /// </summary>
        private eTipoResultado TipoResultadoElegidoGrafico
        {
            get
            {
                if (Modelo == ECodModelo.Optimizacion)
                {
                    return eTipoResultado.caudalNatural;
                }
                else if (Modelo == ECodModelo.IndicadorGarantia)
                {
                    return eTipoResultado.caudalFallo;
                }
                else
                {
                    return eTipoResultado.valor;
                }
            }
        }
        /// <summary>
        /// Groups SeriesVer by each name in SeriesNames, keeping that order, and switches the page
        /// to one chart per group.
        /// </summary>
        private void btnSeparar()
        {
            SepararCurvas = true;
            SeriesUnas = new List<List<RsGraficoLineas>>();
            foreach (var serie in SeriesNames)
            {
                List<RsGraficoLineas>? s = SeriesVer.Where(o => o.Nombre == serie).ToList();
                SeriesUnas.Add(s);
                StateHasChanged();
            }
        }
        private bool TengoResultadosMensuales
        {
            get
            {
                // A relative path, so it resolves against the process's current directory.
                if (File.Exists("aqtBDVolumen.csv"))
                {
                    return true;
                }
                return false;
            }
        }
        private void CambiaEscalaGrafico(eTipoEscalaGrafico valor)
        {
            if (valor == eTipoEscalaGrafico.m3s)
            {
                csvSeriesResultados = "aqtBDCaudal.csv";
            }
            else
            {
                csvSeriesResultados = "aqtBDVolumen.csv";
            }
            RecargarDatosGrafico = true;
            // The reload resets the chosen result type to the first one available in the newly
            // loaded file.
            CargaSeriesResultados();
            StateHasChanged();
        }
    }
}
