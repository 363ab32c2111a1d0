/*
 * Finds or creates the shared distribution entry for the current element and pollutant code on
 * every parameter change, and exposes it as Modelo for the markup to bind. The markup reads
 * Modelo.Distrib to choose which inputs to show. Med, Desv and Par3 are reused as lower/upper
 * limit, mean/deviation or minimum/maximum/mode, depending on that choice.
 */
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using MiraRa.Webview.Clases;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace MiraRa.Webview.Pages.Componentes.SeriesTiempo
{
    public partial class ModeloEstadistico
    {
        [Parameter]
        public eTipoValor TipoValor { get; set; }

        [Parameter]
        public int? TipoValor2 { get; set; }

        [Parameter]
        public XDElemento Elemento { get; set; }

        [Inject]
        public static IStringLocalizer<General> G { get; set; }


        protected override void OnInitialized()
        {
            base.OnInitialized();
        }




        private Q_XdSeriesDistribucion Modelo { get; set; }

        protected override void OnParametersSet()
        {
            // With TipoValor2 null, Modelo keeps whatever it held before, and the markup renders
            // nothing while either value is null.
            if (TipoValor2 != null)
            {

                // Adding only when no match exists keeps one entry per element and pollutant pair,
                // so the lookup below always finds it. Elemento must be non-null here.
                if (!Listas.QSeriesDistribucion.Any(o => o.CodElemento == Elemento.CodElemento && o.CodigoContaminante == TipoValor2))
                {
                    Q_XdSeriesDistribucion mod = new Q_XdSeriesDistribucion
                    {
                        CodElemento = Elemento.CodElemento,
                        CodigoContaminante = TipoValor2.Value,

                    };

                    Listas.QSeriesDistribucion.Add(mod);
                }


                Modelo = Listas.QSeriesDistribucion.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.CodigoContaminante == TipoValor2);
            }
            base.OnParametersSet();
        }


        /// <summary>
        /// Builds a new list on every call, and the dropdown calls it on each render. Descriptors
        /// are fixed text, not localized.
        /// </summary>
        public static IEnumerable<ListaFuncionDistribucion> ListaFuncionesDistribucion()
        {
            List<ListaFuncionDistribucion> resultado = new List<ListaFuncionDistribucion>
            {

                new ListaFuncionDistribucion{Tipo = eFuncionDistribucion.Uniforme, Descriptor = "Uniforme" },
                new ListaFuncionDistribucion{Tipo = eFuncionDistribucion.Normal, Descriptor = "Normal" },
                new ListaFuncionDistribucion{Tipo = eFuncionDistribucion.Lognormal, Descriptor = "Lognormal" },
                new ListaFuncionDistribucion{Tipo = eFuncionDistribucion.Triangular, Descriptor = "Triangular" }

            };

            return resultado;
        }
    }


    /// <summary>
    /// Pairs an enum value with the dropdown's display text.
    /// </summary>
    public class ListaFuncionDistribucion
    {
        public eFuncionDistribucion Tipo { get; set; }
        public string Descriptor { get; set; }
    }
}
