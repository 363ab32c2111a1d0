/*
 * Renders simulation result series as an ApexCharts line chart, one line per distinct series name,
 * inside an error boundary that swaps in GraficoLineas_Chart if the chart throws. On first
 * initialization, and again whenever the parent passes RecargarDatos as true, DisenioGrafico
 * builds the chart options, RecargandoDatos fills SeriesNames and DefineColores sizes the colour
 * palette. Rendering then asks DameSerie for each name's points and FormatoLinea for each line's
 * stroke. The palette and its cursor MiColor are shared state: DisenioGrafico resets the cursor,
 * DefineColores must run before rendering, and each rendered line advances the cursor by one.
 */
using ApexCharts;
using aqtComunes;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MiraRa.Webview.Pages.FichasResultados
{
    public class GraficoLineas_ape : ComponentBase
    {
        [Inject] private CurrieTechnologies.Razor.Clipboard.ClipboardService clipboard { get; set; }
        /// <summary>
        /// Flat list of points from every series; points are grouped into lines by their Nombre.
        /// </summary>
        [Parameter] public List<RsGraficoLineas> Series { get; set; }
        /// <summary>
        /// When the parent leaves this null, RecargandoDatos derives it from Series; a non-null
        /// list passed in decides which lines are drawn and in what order.
        /// </summary>
        [Parameter] public List<string> SeriesNames { get; set; }
        [Parameter] public eTipoResultado TipoResultado { get; set; }
        [Parameter] public bool VerLeyenda { get; set; } = true;
        [Parameter] public bool OcultarToolBar { get; set; } = false;
        /// <summary>
        /// Chooses a Datetime X axis fed by Xt instead of a category axis fed by Xs, except for
        /// Resultado_Horario results, which always use a Datetime axis.
        /// </summary>
        [Parameter] public bool EjeX_Fecha { get; set; } = false;
        /// <summary>
        /// Set true by the parent to rebuild options, names and colours on the next parameter
        /// update; OnParametersSet clears it after one rebuild.
        /// </summary>
        [Parameter] public bool RecargarDatos { get; set; }
        [Parameter] public string TitEjeX { get; set; } = "";
        [Parameter] public string TitEjeY { get; set; } = "";
        [Parameter] public string TitEjeY2 { get; set; } = "";

        private bool Iniciando { get; set; } = true;
        /// <summary>
        /// chart1 receives the component reference for every result type except Resultado_Horario,
        /// whose chart is captured in chart2; the chart matching TipoResultado is asked to update
        /// after a reload has rendered.
        /// </summary>
        private ApexChart<RsGraficoLineas> chart1 = new();
        private ApexChart<RsGraficoLineas> chart2 = new();
        /// <summary>
        /// Default palette of ten colours; DefineColores may replace it with a longer generated one
        /// or overwrite its first entries, so its contents depend on how many series were last
        /// loaded.
        /// </summary>
        private string[] Colores = ["#FF339C", "#6A33FF", "#3347FF", "#33C5FF", "#33FFD4", "#33FF5C", "#64FF33", "#F7FF33", "#FFBD33", "#FF3333"];

        protected override void OnInitialized()
        {
            base.OnInitialized();
            if (Iniciando)
            {
                DisenioGrafico();
                RecargandoDatos();
                DefineColores();
                Iniciando = false;
            }
        }

        /// <summary>
        /// Runs on every parameter change but does work only while RecargarDatos is true, so an
        /// ordinary parent render does not rebuild the chart; clearing the flag at the end limits
        /// it to one rebuild per request.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (RecargarDatos)
            {
                DisenioGrafico();
                RecargandoDatos();
                DefineColores();
                ActualizarGrafico = true;
                RecargarDatos = false;
            }
        }

        private bool ActualizarGrafico { get; set; }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            if (ActualizarGrafico)
            {
                ActualizarGrafico = false;
                var grafico = TipoResultado == eTipoResultado.Resultado_Horario ? chart2 : chart1;
                await grafico.UpdateOptionsAsync(true);
                await grafico.UpdateSeriesAsync(true);
            }
        }

        /// <summary>
        /// Same rebuild as OnParametersSet for callers holding a reference to the component; it
        /// does nothing unless RecargarDatos is already true.
        /// </summary>
        public void Refrescar()
        {
            if (RecargarDatos)
            {
                DisenioGrafico();
                RecargandoDatos();
                DefineColores();
                ActualizarGrafico = true;
                RecargarDatos = false;
                _ = InvokeAsync(StateHasChanged);
            }
        }

        private int NumeroDatos { get; set; }

        private void RecargandoDatos()
        {
            // Names are only derived when SeriesNames is null, so a list passed by the parent, or
            // one built on an earlier call, is kept as it is. Distinct keeps first-appearance
            // order, e.g. points named A, B, A give the lines A then B.
            if (SeriesNames == null)
            {
                SeriesNames = new List<string>();
                if (Series != null && Series.Any())
                {
                    SeriesNames = Series.Select(o => o.Nombre).Distinct().ToList();
                    NumeroDatos = Series.Count();
                }
            }
        }

        /// <summary>
        /// En este gráfico es necesario ordenar los datos de cada serie por el eje de las x.
        /// </summary>
        private List<RsGraficoLineas> DameSerie(string s)
        {
            // Only Resultado_Serie points are sorted, by Xd; every other result type keeps the
            // order the points have in Series. FindAll returns a new list, so sorting never
            // reorders Series itself.
            if (TipoResultado == eTipoResultado.Resultado_Serie)
            {  //Serie
                return Series
                    .FindAll(o => o.Nombre == s)
                    .OrderBy(o => o.Xd)
                    .ToList();
            }
            //Volumen/Área/Necesidades
            return Series
                .FindAll(o => o.Nombre == s)
                .ToList();
        }

        /// <summary>
        /// Rebuilt from scratch by DisenioGrafico on each reload, so settings from an earlier load
        /// are discarded.
        /// </summary>
        private ApexChartOptions<RsGraficoLineas> Options { get; set; }

        private XAxisType TipoEjeX
        {
            get
            {
                if (EjeX_Fecha)
                    return XAxisType.Datetime;
                else
                    return XAxisType.Category;
            }
        }

        /// <summary>
        /// Gestiona cuestiones que hacen referencia al diseño y apariencia del gráfico: Colores, Títulos, Leyenda, ToolBar, etc.
        /// </summary>
        private void DisenioGrafico()
        {
            // Restarting the colour cursor here makes the first line of a freshly designed chart
            // take Colores[0].
            MiColor = 0;
            // Counts points across all series, not per series; with more than 200 in total the
            // tooltip is switched off, e.g. four series of 60 points (240) show no tooltip.
            NumeroDatos = Series?.Count ?? 0;
            Options = new ApexChartOptions<RsGraficoLineas>
            {
                Theme = new Theme
                {
                    Mode = Mode.Dark,
                    Palette = PaletteType.Palette10,
                },
                Yaxis = [new ()
                {
                    DecimalsInFloat = 2,
                    TickAmount = 6,
                    Title = new AxisTitle
                    {
                        Text = TituloEjeY()
                    },
                    Labels = new YAxisLabels
                    {
                        Style = new AxisLabelStyle
                        {
                            FontSize = "10px",
                        },
                    }
                }],
                Tooltip=new Tooltip{
                    Enabled=NumeroDatos<=200,
                }
            };

            // The X axis title is set only when TitEjeX is non-empty.
            if (TitEjeX.Any())
            {
                Options.Xaxis.Title = new AxisTitle
                {
                    Text = TitEjeX
                };
            }

            // A non-empty TitEjeY2 adds a second Y axis with the same decimals and tick count as
            // the first.
            if (TitEjeY2.Any())
            {
                Options.Yaxis.Add(new YAxis
                {
                    Show = true,
                    Title = new AxisTitle
                    {
                        Text = TitEjeY2
                    },
                    DecimalsInFloat = 2,
                    TickAmount = 6,
                });
            }

            // Replaces the whole Chart options object to hide the toolbar; when OcultarToolBar is
            // false the chart keeps its default toolbar.
            if (OcultarToolBar)
            {
                Options.Chart = new Chart
                {
                    Toolbar = new Toolbar
                    {
                        Show = false
                    }
                };
            }
        }

        private SeriesStroke FormatoLinea()
        {
            return new SeriesStroke
            {
                Width = 2,
                Color = SiguienteColor(),
            };
        }

        /// <summary>
        /// Hands out palette entries in order and wraps to the first after the last, so with ten
        /// colours the eleventh line reuses Colores[0].
        /// </summary>
        private string SiguienteColor()
        {
            if (MiColor >= Colores.Length)
                MiColor = 0;

            return Colores[MiColor++];
        }

        private int MiColor { get; set; }

        /// <summary>
        /// Sizes the palette to the series count, taking at least two so that NumeroColores - 1 is
        /// never zero in the divisions below.
        /// </summary>
        private void DefineColores()
        {
            int NumeroColores = SeriesNames.Count;
            NumeroColores = Math.Max(2, NumeroColores);
            if (NumeroColores > Colores.Length)
            {
                // More series than colours: builds a new palette stepping the packed integer
                // linearly from id towards ic by (ic - id) / (NumeroColores - 1), so each line
                // gets its own colour; integer division truncates the step, so the last entry can
                // stop slightly short of ic.
                int ic = 0x00FF3333;
                int id = 0x003341FF;
                Colores = new string[NumeroColores];
                int iInc = (ic - id) / (NumeroColores - 1);
                for (int ix = 0; ix < NumeroColores; ++ix)
                {
                    int ic1 = id + ix * iInc;
                    Colores[ix] = $"#{ic1.ToString("X")}";
                }
            }
            else if (NumeroColores < Colores.Length)
            {
                // Fewer series than colours: spreads the first NumeroColores entries across the
                // whole palette by copying from evenly spaced indexes. With three series fInc = 9
                // / 2 = 4.5, so Colores[1] takes Colores[round(4.5)] = Colores[4] and Colores[2]
                // takes Colores[9]; Colores[0] keeps its own value.
                decimal fInc = (decimal)(Colores.Length - 1) / (NumeroColores - 1);
                for (int ix = 1; ix < NumeroColores; ++ix)
                {
                    int ix1 = (int)Math.Round((decimal)ix * fInc, 0, MidpointRounding.ToEven);
                    Colores[ix] = Colores[ix1];
                }
            }
        }

        /// <summary>
        /// A chart title appears only for a single line with the legend enabled, and then it is
        /// that line's name.
        /// </summary>
        private string Titulo
        {
            get
            {
                if (SeriesNames.Count == 1 && VerLeyenda)
                    return SeriesNames[0];
                else
                    return "";
            }
        }

        /// <summary>
        /// Builds the Y axis title from the distinct units across all points, skipping null units
        /// and appending each Comm.Etic label followed by a space, so two units give two labels and
        /// a trailing space; no points give an empty title.
        /// </summary>
        private string TituloEjeY()
        {
            string s = "";
            if (Series != null && Series.Any())
            {
                foreach (var o in Series.Select(o => o.UnidadesY).Distinct().ToList())
                {
                    if (o != null)
                        s = s + Comm.Etic((eResultadosUnidades)o) + " ";
                }
            }
            return s;
        }

        /// <summary>
        /// The two branches build near-identical trees but use different sequence numbers, so the
        /// renderer's diffing keeps their frames apart when TipoResultado changes between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "container");
            // Hourly results always plot Xt on a Datetime axis against Yh, ignoring EjeX_Fecha and
            // Y.
            if (TipoResultado == eTipoResultado.Resultado_Horario)
            {
                builder.OpenComponent<ErrorBoundary>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(contenido =>
                {
                    contenido.OpenComponent<ApexChart<RsGraficoLineas>>(4);
                    contenido.AddAttribute(5, "Title", Titulo);
                    contenido.AddAttribute(6, "Options", Options);
                    contenido.AddAttribute(7, "XAxisType", (XAxisType?)XAxisType.Datetime);
                    contenido.AddAttribute(8, "ChildContent", (RenderFragment)(series =>
                    {
                        // Restarts the colour cursor, so every render gives the lines the same
                        // colours; FormatoLinea advances it once per line.
                        MiColor = 0;
                        foreach (string nombre in SeriesNames)
                        {
                            series.OpenComponent<ApexPointSeries<RsGraficoLineas>>(9);
                            series.AddAttribute(10, "Items", (IEnumerable<RsGraficoLineas>)DameSerie(nombre));
                            series.AddAttribute(11, "Name", nombre);
                            series.AddAttribute(12, "SeriesType", SeriesType.Line);
                            series.AddAttribute(13, "XValue", (Func<RsGraficoLineas, object>)(p => p.Xt));
                            series.AddAttribute(14, "YValue", (Func<RsGraficoLineas, decimal?>)(p => p.Yh));
                            series.AddAttribute(15, "Stroke", FormatoLinea());
                            series.CloseComponent();
                        }
                    }));
                    contenido.AddComponentReferenceCapture(16, referencia => chart2 = (ApexChart<RsGraficoLineas>)referencia);
                    contenido.CloseComponent();
                }));
                // If the Apex chart throws while rendering, the boundary shows GraficoLineas_Chart
                // with the same points, result type and legend flag; axis titles, colours and
                // options are not passed on.
                builder.AddAttribute(17, "ErrorContent", (RenderFragment<Exception>)(error => alternativo =>
                {
                    alternativo.OpenComponent<GraficoLineas_Chart>(18);
                    alternativo.AddAttribute(19, "Series", Series);
                    alternativo.AddAttribute(20, "TipoResultado", TipoResultado);
                    alternativo.AddAttribute(21, "VerLeyenda", VerLeyenda);
                    alternativo.CloseComponent();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ErrorBoundary>(22);
                builder.AddAttribute(23, "ChildContent", (RenderFragment)(contenido =>
                {
                    contenido.OpenComponent<ApexChart<RsGraficoLineas>>(24);
                    contenido.AddAttribute(25, "Title", Titulo);
                    contenido.AddAttribute(26, "Options", Options);
                    contenido.AddAttribute(27, "XAxisType", (XAxisType?)TipoEjeX);
                    contenido.AddAttribute(28, "ChildContent", (RenderFragment)(series =>
                    {
                        MiColor = 0;
                        foreach (string nombre in SeriesNames)
                        {
                            series.OpenComponent<ApexPointSeries<RsGraficoLineas>>(29);
                            series.AddAttribute(30, "Items", (IEnumerable<RsGraficoLineas>)DameSerie(nombre));
                            series.AddAttribute(31, "Name", nombre);
                            series.AddAttribute(32, "SeriesType", SeriesType.Line);
                            // The X value follows EjeX_Fecha, Xt for a date axis and Xs otherwise,
                            // matching the axis type chosen by TipoEjeX.
                            series.AddAttribute(33, "XValue", (Func<RsGraficoLineas, object>)(p => EjeX_Fecha ? (object)p.Xt : p.Xs));
                            series.AddAttribute(34, "YValue", (Func<RsGraficoLineas, decimal?>)(p => p.Y));
                            series.AddAttribute(35, "Stroke", FormatoLinea());
                            series.CloseComponent();
                        }
                    }));
                    contenido.AddComponentReferenceCapture(36, referencia => chart1 = (ApexChart<RsGraficoLineas>)referencia);
                    contenido.CloseComponent();
                }));
                builder.AddAttribute(37, "ErrorContent", (RenderFragment<Exception>)(error => alternativo =>
                {
                    alternativo.OpenComponent<GraficoLineas_Chart>(38);
                    alternativo.AddAttribute(39, "Series", Series);
                    alternativo.AddAttribute(40, "TipoResultado", TipoResultado);
                    alternativo.AddAttribute(41, "VerLeyenda", VerLeyenda);
                    alternativo.CloseComponent();
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
