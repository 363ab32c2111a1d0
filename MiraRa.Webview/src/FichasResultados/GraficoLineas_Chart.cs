/*
 * Draws result points with Radzen charts, as separate lines or, for stackable series and volume
 * results, as stacked columns. OnInitialized runs RecargandoDatos once, which takes the distinct
 * series names, the points per series and the value-axis limits from Series. BuildRenderTree then
 * reads that state and asks DameSerie and DameX for each series' points and category property.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MiraRa.CSV;
using MiraRa.CSV.resultados;
using Radzen.Blazor;

namespace MiraRa.Webview.Pages.FichasResultados;

public class GraficoLineas_Chart : ComponentBase
{
  [Parameter] public List<RsGraficoLineas>? Series { get; set; }
  [Parameter] public bool VerLeyenda { get; set; } = true;
  [Parameter] public eTipoResultado TipoResultado { get; set; }
  [Parameter] public string TitEjeX { get; set; } = "";
  [Parameter] public string TitEjeY { get; set; } = "";
  [Parameter] public string TitEjeY2 { get; set; } = "";
  private List<string> SeriesNames { get; set; } = [];
  private bool Iniciando { get; set; } = true;

  /// <summary>
  /// Stackable series and volume results are drawn as stacked columns; every other type as separate
  /// lines.
  /// </summary>
  private eTipoGrafico TipoGrafico => TipoResultado == eTipoResultado.Resultado_Series_Apilables || TipoResultado == eTipoResultado.Volumen
              ? eTipoGrafico.AreasApiladas
              : eTipoGrafico.Lineas;

  protected override void OnInitialized()
  {
    base.OnInitialized();
    if (Iniciando)
    {
      RecargandoDatos();
      Iniciando = false;
    }
  }

  private void RecargandoDatos()
  {
    // Starting from an empty list means no series are drawn when Series is null or empty.
    SeriesNames = [];

    if (Series is not null && Series.Count != 0)
    {
      SeriesNames = [.. Series.Select(o => o.Nombre).Distinct()];

      // Average points per series, e.g. 36 points over 3 names gives 12, the most for which
      // VerDatosEjeX still shows category labels.
      if (SeriesNames.Count > 0)
        NumeroDatosEjeX = Series.Count / SeriesNames.Count;
    }

    if (Series is not null && Series.Count != 0)
    {
      // Leaves 2% headroom above the highest Y (for stacked columns, the highest stacked sum per
      // category), e.g. a maximum of 50 gives 51, and takes 0 as the maximum unless some Y is
      // positive and as the minimum unless some Y is negative, so zero stays on the axis.
      decimal maxY = TipoGrafico == eTipoGrafico.AreasApiladas
          ? Series.GroupBy(o => o.Xs).Max(g => g.Where(o => o.Y > 0).Sum(o => o.Y))
          : Series.MaxBy(o => o.Y)!.Y;
      ValMax = (decimal)1.02f * Math.Max(0, maxY);
      ValMin = Math.Min(0, Series.MinBy(o => o.Y)!.Y);
    }

  }


  private List<RsGraficoLineas> DameSerie(string s)
  {
    if (TipoResultado == eTipoResultado.Resultado_Serie)
    { //Serie
      return [.. Series!
          .FindAll(o => o.Nombre == s)
          .OrderBy(o => o.Xd)];
    }
    //Volumen/Área/Necesidades
    return [.. Series!.FindAll(o => o.Nombre == s)];
  }

  /// <summary>
  /// Returns the name of the property Radzen reads for categories: Xd for Resultado_Serie, whose
  /// points DameSerie sorts by that same property, and Xs for every other type.
  /// </summary>
  private string DameX()
  {
    try
    {
      if (TipoResultado == eTipoResultado.Resultado_Serie)
      {//Serie
        return "Xd";
      }
      //Volumen/Área/Necesidades
      return "Xs";
    }
    catch (Exception)
    {
      throw;
    }
  }

  private bool VerDatosEjeX => NumeroDatosEjeX<=12;
  private decimal ValMin { get; set; }
  private decimal ValMax { get; set; }
  private int NumeroDatosEjeX { get; set; } = 1;

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", "container");
    builder.OpenComponent<RadzenChart>(2);
    builder.AddAttribute(3, "ColorScheme", ColorScheme.Monochrome);
    builder.AddAttribute(4, "ChildContent", (RenderFragment)(contenido =>
    {
      contenido.OpenComponent<RadzenLegend>(5);
      contenido.AddAttribute(6, "Visible", VerLeyenda);
      contenido.AddAttribute(7, "Position", LegendPosition.Bottom);
      contenido.CloseComponent();

      contenido.OpenComponent<RadzenCategoryAxis>(9);
      contenido.AddAttribute(10, "Visible", VerDatosEjeX);
      contenido.AddAttribute(11, "Padding", 20d);
      contenido.AddAttribute(12, "Step", (object)36);
      contenido.CloseComponent();

      contenido.OpenComponent<RadzenValueAxis>(14);
      // Limits come from RecargandoDatos; with no points both stay 0.
      contenido.AddAttribute(15, "Min", (object)ValMin);
      contenido.AddAttribute(16, "Max", (object)ValMax);
      contenido.AddAttribute(17, "FormatString", "{0:N1}");
      contenido.AddAttribute(18, "ChildContent", (RenderFragment)(eje =>
      {
        eje.OpenComponent<RadzenGridLines>(19);
        eje.AddAttribute(20, "Visible", true);
        eje.CloseComponent();
      }));
      contenido.CloseComponent();

      // If building a series throws, a text notice is added to the chart content where the
      // remaining series would have gone.
      try
      {
        if (TipoGrafico == eTipoGrafico.Lineas)
        {
          foreach (string nombre in SeriesNames)
          {
            contenido.OpenComponent<RadzenLineSeries<RsGraficoLineas>>(21);
            contenido.AddAttribute(22, "Smooth", false);
            contenido.AddAttribute(23, "Data", DameSerie(nombre));
            contenido.AddAttribute(24, "CategoryProperty", DameX());
            contenido.AddAttribute(25, "Title", nombre);
            contenido.AddAttribute(26, "LineType", LineType.Solid);
            contenido.AddAttribute(27, "ValueProperty", "Y");
            contenido.CloseComponent();
          }
        }
        else
        {
          foreach (string nombre in SeriesNames)
          {
            // Each stacked series is followed by a column-options component that gives the columns
            // a corner radius of 5.
            contenido.OpenComponent<RadzenStackedColumnSeries<RsGraficoLineas>>(28);
            contenido.AddAttribute(29, "Data", DameSerie(nombre));
            contenido.AddAttribute(30, "CategoryProperty", DameX());
            contenido.AddAttribute(31, "Title", nombre);
            contenido.AddAttribute(32, "LineType", LineType.Dashed);
            contenido.AddAttribute(33, "ValueProperty", "Y");
            contenido.CloseComponent();

            contenido.OpenComponent<RadzenColumnOptions>(35);
            contenido.AddAttribute(36, "Radius", 5d);
            contenido.CloseComponent();
          }
        }
      }
      catch (Exception)
      {
        contenido.AddMarkupContent(37, "<div>No encuentra datos para mostrar.</div>");
      }
    }));
    builder.CloseComponent();
    builder.CloseElement();
  }
}
