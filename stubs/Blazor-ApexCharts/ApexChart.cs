/*
 * Stands in for ApexChart<TItem> and ApexPointSeries<TItem> of Blazor-ApexCharts (not in the package
 * registry), as GraficoLineas_ape uses them: a chart whose child series register with it; after each
 * render, or on UpdateOptionsAsync/UpdateSeriesAsync, the options and the series points go to
 * apexChartsInterop.js, which draws them with apexcharts from npm. Dates on the X axis go as
 * milliseconds since 1970 (UTC), as apexcharts reads them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace ApexCharts
{
    /// <summary>
    /// A chart component that cascades itself to its child series. After each render, or when an
    /// update method is called, it serializes the options and every registered series' points and
    /// passes them to a JavaScript module to draw. It does nothing until the first render has run.
    /// The series register themselves when their parameters are set and unregister on disposal.
    /// </summary>
    public class ApexChart<TItem> : ComponentBase, IAsyncDisposable where TItem : class
    {
        [Inject] private IJSRuntime jsRuntime { get; set; }

        [Parameter] public string Title { get; set; }
        [Parameter] public ApexChartOptions<TItem> Options { get; set; } = new ApexChartOptions<TItem>();
        [Parameter] public XAxisType? XAxisType { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        private static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
            Converters = { new JsonStringEnumConverter(JsonNamingPolicy.CamelCase) }
        };

        private readonly string id = "apex_" + Guid.NewGuid().ToString("N");
        private readonly List<ApexPointSeries<TItem>> series = new List<ApexPointSeries<TItem>>();
        private ElementReference contenedor;
        private IJSObjectReference modulo;
        private bool pintado;

        internal void AgregarSerie(ApexPointSeries<TItem> serie)
        {
            if (!series.Contains(serie)) series.Add(serie);
        }

        internal void QuitarSerie(ApexPointSeries<TItem> serie) => series.Remove(serie);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<ApexChart<TItem>>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "IsFixed", true);
            builder.AddAttribute(3, "ChildContent", ChildContent);
            builder.CloseComponent();
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "id", id);
            builder.AddElementReferenceCapture(6, value => contenedor = value);
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            pintado = true;
            await DibujarAsync();
        }

        /// <summary>
        /// In this stub, redrawPaths is ignored and the whole chart is drawn again with current
        /// options and series, whereas the library passes the flag on to apexcharts' option update.
        /// </summary>
        public Task UpdateOptionsAsync(bool redrawPaths) => DibujarAsync();

        /// <summary>
        /// In this stub, animate is ignored and the chart is fully redrawn, whereas the library
        /// passes it to apexcharts' series update.
        /// </summary>
        public Task UpdateSeriesAsync(bool animate) => DibujarAsync();

        private async Task DibujarAsync()
        {
            // Sin pintar (p. ej. una instancia creada con new) no hay gráfico que actualizar
            if (!pintado) return;
            modulo ??= await jsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/Blazor-ApexCharts/apexChartsInterop.js");
            var datos = series.Select(s => new
            {
                name = s.Name,
                type = JsonNamingPolicy.CamelCase.ConvertName(s.SeriesType.ToString()),
                data = (s.Items ?? Enumerable.Empty<TItem>()).Select(p => new { x = ValorX(s.XValue?.Invoke(p)), y = s.YValue?.Invoke(p) }).ToList(),
                color = s.Stroke?.Color,
                width = s.Stroke?.Width
            }).ToList();
            var opciones = JsonSerializer.Serialize(Options ?? new ApexChartOptions<TItem>(), json);
            await modulo.InvokeVoidAsync("dibujar", id, contenedor, opciones, JsonSerializer.Serialize(datos, json), Title ?? "",
                XAxisType.HasValue ? JsonNamingPolicy.CamelCase.ConvertName(XAxisType.Value.ToString()) : null);
        }

        private static object ValorX(object x)
        {
            if (x is DateTime fecha)
                return new DateTimeOffset(DateTime.SpecifyKind(fecha, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
            return x;
        }

        public async ValueTask DisposeAsync()
        {
            if (modulo != null)
            {
                try { await modulo.InvokeVoidAsync("destruir", id); await modulo.DisposeAsync(); }
                catch (JSDisconnectedException) { }
            }
        }
    }

    public class ApexPointSeries<TItem> : ComponentBase, IDisposable where TItem : class
    {
        [CascadingParameter] public ApexChart<TItem> Chart { get; set; }

        [Parameter] public IEnumerable<TItem> Items { get; set; }
        [Parameter] public string Name { get; set; }
        [Parameter] public SeriesType SeriesType { get; set; } = SeriesType.Line;
        [Parameter] public Func<TItem, object> XValue { get; set; }
        [Parameter] public Func<TItem, decimal?> YValue { get; set; }
        [Parameter] public SeriesStroke Stroke { get; set; }

        protected override void OnParametersSet()
        {
            Chart?.AgregarSerie(this);
        }

        public void Dispose()
        {
            Chart?.QuitarSerie(this);
        }
    }
}
