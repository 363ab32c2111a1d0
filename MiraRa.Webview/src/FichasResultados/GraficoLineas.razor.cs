/*
 * Turns result series into charts and lets the user copy them as CSV. On initialisation, and
 * whenever the parent passes RecargarDatos as true, RecargandoDatos rebuilds the list of distinct
 * series names. It also decides whether to draw one chart per series, which happens when the total
 * point count across all series exceeds MaximoNumeroDatosQuePuedoManejar. The markup reads
 * SeriesNames, SepararSeries, Salto and OrdenRecargarDatos, and calls DameSerie once per name to
 * get each chart's points. Risk result types bypass this and use the stacked chart.
 */
using CsvHelper;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;
using System.Globalization;

namespace MiraRa.Webview.Pages.FichasResultados;
public partial class GraficoLineas : ComponentBase
{
    [Inject] private CurrieTechnologies.Razor.Clipboard.ClipboardService clipboard { get; set; }

    private GraficoLineas_ape graficoLineas;

    #region Entrada Parametros

    [Parameter]
    public List<RsGraficoLineas> Series { get; set; }

    [Parameter]
    public eTipoResultado TipoResultado { get; set; }

    [Parameter]
    public bool EjeX_Fecha { get; set; }

    [Parameter]
    public Dictionary<string, string> Unidades { get; set; }

    [Parameter]
    public bool RecargarDatos { get; set; } = false;
    [Parameter]
    public bool OcultarToolBar { get; set; } = false;
    [Parameter]
    public bool VerLeyenda { get; set; } = true;
    [Parameter]
    public bool OpcionCopiar { get; set; } = true;

    /// <summary>
    /// Evita que divida cuando hay varias series un gráfico para cada serie.
    /// </summary>
    [Parameter]
    public bool NoSepararSeries { get; set; } = false;

    #endregion Entrada Parametros

    private List<string> SeriesNames { get; set; }
    private bool SepararSeries { get; set; }


    #region Compoenten Lifecycle

    protected override void OnInitialized()
    {
        base.OnInitialized();

        RecargandoDatos();
    }

    protected override void OnParametersSet()
    {
        // A reload runs only when the parent explicitly sends the flag.
        if (RecargarDatos)
            RecargandoDatos();
    }

    private bool OrdenRecargarDatos { get; set; }

    private void RecargandoDatos()
    {
        SeriesNames = new List<string>();

        if ((Series != null) && (Series.Any()))
        {
            // Series.Count is the total number of points across all series, not the number of
            // series.
            if (Series.Count > MaximoNumeroDatosQuePuedoManejar)
            {
                if (!NoSepararSeries)
                {
                    SepararSeries = true;
                }
            }
            else
            {
                SepararSeries = false;
            }

            // An empty list makes the markup show the no-data message.
            SeriesNames = Series.Select(o => o.Nombre).Distinct().ToList();
        }
        // Kept so the child charts rendered in the markup receive the reload order after the
        // parameter is cleared.
        OrdenRecargarDatos = RecargarDatos;
        RecargarDatos = false;
    }

    private List<RsGraficoLineas> DameSerie(string s)
    {
        if (TipoResultado == eTipoResultado.Curva)
        {
            // Curve points are sorted by Xd, while other types are thinned in their stored order.
            return Series.FindAll(o => o.Nombre == s).OrderBy(o => o.Xd).ToList();
        }
        else
            return RecortaSerie(s);
    }
    int MaximoNumeroDatosQuePuedoManejar { get; set; } = 4000;
    int Salto { get; set; } = 1;
    private List<RsGraficoLineas> RecortaSerie(string s)
    {
        List<RsGraficoLineas> ret = Series.FindAll(o => o.Nombre == s).ToList();
        int cuantos = ret.Count();
        // For 9000 points, Salto is 9000/4000+1 = 3, so indices 0, 3, 6, … remain, giving 3000
        // points; 3999 points give Salto 1 and nothing is removed. Salto is overwritten per
        // series, and the markup reads it for the trimming notice.
        Salto = cuantos / MaximoNumeroDatosQuePuedoManejar + 1;

        if (Salto > 1)
        {
            // Iterating backwards keeps the indices still to visit valid after each RemoveAt.
            for (int i = cuantos - 1; i >= 0; i--)
            {
                if ((i % Salto) != 0)
                {
                    ret.RemoveAt(i);
                }
            }
        }
        return ret;
    }
    #endregion Compoenten Lifecycle

    #region Getters


    private eTipoGrafico TipoGrafico
    {
        get
        {

            if ((TipoResultado == eTipoResultado.RCuadradoProb) || (TipoResultado == eTipoResultado.RCuadradoT))
            {
                return eTipoGrafico.AreasApiladas;
            }
            return eTipoGrafico.Lineas;
        }
    }
    /// <summary>
    /// Uses the same test as TipoGrafico; the markup uses it to choose the stacked chart.
    /// </summary>
    private bool ResultadosRiesgo
    {
        get
        {

            if ((TipoResultado == eTipoResultado.RCuadradoProb) || (TipoResultado == eTipoResultado.RCuadradoT))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// With a name, it returns that series' unit or an empty string. Without one, it joins the
    /// units of every named series, each prefixed by a space, for example " m l/s".
    /// </summary>
    private string UnidadesEjeY(string serie = "")
    {
        string ret = "";
        if (serie.Any())
        {
            if ((Unidades != null) && (Unidades.ContainsKey(serie)))
                return Unidades[serie];
        }
        else
        {
            if (Unidades != null)
            {
                List<string> lst = new List<string>();

                foreach (string s in SeriesNames)
                {
                    if (Unidades.ContainsKey(s))
                        lst.Add(s);
                }

                // para una serie en diferentes unidades.
                foreach (string s in lst.Distinct().ToList())
                {
                    ret += " " + Unidades[s];
                }
            }
        }
        return ret;
    }

    #endregion Getters

    #region Botones

    private async void btnCopiar()
    {
        if (Series == null)
            return;
        var ms = new MemoryStream();
        // Uses the current culture, so the delimiter and number format follow the user's locale.
        var writer = new CsvWriter(new StreamWriter(ms), CultureInfo.CurrentCulture);

        List<ExportarGrafico.RegistroG> lst = new ExportarGrafico().Serie(Series);

        writer.WriteRecords(lst);
        // Flushing pushes the buffered text into the stream before it is rewound and read.
        writer.Flush();
        ms.Position = 0;
        await clipboard.WriteTextAsync(new StreamReader(ms).ReadToEnd());
    }

    private void btnSeparar()
    {
        SepararSeries = true;
        // Forces a re-render into one chart per series; the separate button then hides.
        StateHasChanged();
    }

    #endregion  Botones
}
