/*
 * Stands in for the option classes of Blazor-ApexCharts (not in the package registry): only those
 * GraficoLineas_ape sets. They are sent to apexcharts as its own JSON options (camelCase names,
 * enum values in camelCase, nulls left out).
 */
using System.Collections.Generic;

namespace ApexCharts
{
    /// <summary>
    /// Option classes sent to apexcharts as camelCase JSON with nulls omitted; each class here
    /// carries only a few of the library's properties, so options absent from them cannot be set.
    /// </summary>
    public class ApexChartOptions<TItem> where TItem : class
    {
        public Chart Chart { get; set; }
        public Theme Theme { get; set; }
        public XAxis Xaxis { get; set; } = new XAxis();
        public List<YAxis> Yaxis { get; set; }
        public Tooltip Tooltip { get; set; }
    }

    public class Chart
    {
        public Toolbar Toolbar { get; set; }
    }

    public class Toolbar
    {
        public bool? Show { get; set; }
    }

    public class Theme
    {
        public Mode? Mode { get; set; }
        public PaletteType? Palette { get; set; }
    }

    public enum Mode { Light, Dark }

    public enum PaletteType { Palette1, Palette2, Palette3, Palette4, Palette5, Palette6, Palette7, Palette8, Palette9, Palette10 }

    public class XAxis
    {
        public AxisTitle Title { get; set; }
        public XAxisType? Type { get; set; }
    }

    public enum XAxisType { Category, Datetime, Numeric }

    public class YAxis
    {
        public bool? Show { get; set; }
        public int? DecimalsInFloat { get; set; }
        public double? TickAmount { get; set; }
        public AxisTitle Title { get; set; }
        public YAxisLabels Labels { get; set; }
    }

    public class AxisTitle
    {
        public string Text { get; set; }
    }

    public class YAxisLabels
    {
        public AxisLabelStyle Style { get; set; }
    }

    public class AxisLabelStyle
    {
        public string FontSize { get; set; }
    }

    public class Tooltip
    {
        public bool? Enabled { get; set; }
    }

    public class SeriesStroke
    {
        public int? Width { get; set; }
        public string Color { get; set; }
    }

    public enum SeriesType { Line, Area, Bar }
}
