/*
 * One chart point built from any of several result or series rows. Each constructor fills only the
 * fields its source and Opcion need: X may be text Xs, decimal Xd or date Xt, and Y is either Y or
 * the nullable Yh. RsGraficoLineasList converts whole lists by the same rules. Step-based rows get
 * a synthetic date from FechaFalsa, which depends on the static TablaResultadosPaso.NumeroPasosMes
 * having been set first.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV.resultados
{
    public class RsGraficoLineas
    {
        public string Nombre { get; set; }
        /// <summary>
        /// Text form of X; it is the only X set for several sources.
        /// </summary>
        public string? Xs { get; set; }
        public decimal? Xd { get; set; }
        public decimal Y { get; set; }
        public DateTime? Xt { get; set; }
        /// <summary>
        /// Nullable Y. DatosAforo leaves it null for missing values, while Y stays 0.
        /// </summary>
        public decimal? Yh { get; set; }
        public eResultadosUnidades? UnidadesY { get; set; }


        public RsGraficoLineas(TablaResultadosFecha t, eTipoResultado Opcion)
        {
            UnidadesY = t.Unidades;
            // Distribution curve: Valor becomes the decimal X and RangoValor the Y, with one
            // series per FechaP.
            if (Opcion == eTipoResultado.FuncionDistribucion)
            {
                Nombre = t.FechaP;
                Xd = t.Valor;
                Y = t.RangoValor;
            }
            else if (Opcion == eTipoResultado.ProbabilidadNiveles || Opcion == eTipoResultado.SimulacionMultiple)
            {
                // Probability and multiple-run views name each series by Rango, keeping both a
                // text and a date X.
                Nombre = t.Rango;
                Xs = t.FechaP;
                Y = t.Valor;
                Xt = t.Fecha;
            }
            else if (Opcion == eTipoResultado.DatosAforo)
            {
                Xt = t.Fecha;
                // Values below -9998 are stored as null: -9999 gives no Yh, while -9998 itself is
                // kept.
                Yh = t.Valor < new decimal(-9998) ? null : t.Valor;
                Nombre = t.NomElem + ": " + t.TipoResultado;
            }
            else
            {
                // Default: one series per element and result name, with X as both text and date.
                Xs = t.FechaP;
                Xt = t.Fecha;
                Y = t.Valor;
                Nombre = t.NomElem + ": " + t.TipoResultado;
            }
        }
        public RsGraficoLineas(TablaResultadosPaso t, eTipoResultado Opcion)
        {
            UnidadesY = t.Unidades;
            // This switch lists more probability options than the date constructor. In the date
            // version those options fall to the default branch.
            switch(Opcion)
            {
                case eTipoResultado.FuncionDistribucion:
                    Nombre = t.FechaP;
                    Xd = t.Valor;
                    Y = t.RangoValor;
                    break;
                // These cases leave Xt null, so the series has only a text X.
                case eTipoResultado.ProbabilidadNiveles:
                case eTipoResultado.ProbabilidadNoEscedencia:
                case eTipoResultado.ProbabilidadFalloNivel:
                case eTipoResultado.Probabilidadexcedenciadeficit:
                case eTipoResultado.SimulacionMultiple:
                    Nombre = t.Rango;
                    Xs = t.FechaP;
                    Y = t.Valor;
                    break;
                default:
                    // Synthetic date from step and year, using NumeroPasosMes.
                    Xt = FechaFalsa(t.Paso, t.Annio);
                    Xs = t.FechaP;
                    Y = t.Valor;
                    Nombre = t.NomElem + ": " + t.TipoResultado;
                    break;
            }
        }

        public RsGraficoLineas(XDSeriesTiempo t, eTipoResultado Opcion)
        {
            Nombre = $"{t.TipoDato}";
            // Uses a short date in the current culture when a real date exists, else the FechaP
            // text. The Xt fallback passes 0 for a missing step or year, which makes FechaFalsa
            // return null.
            Xs = t.Fecha.HasValue? t.Fecha.Value.ToString("d"): t.FechaP;
            Y = t.Valor.GetValueOrDefault();
            if (t.Fecha.HasValue)
                Xt = t.Fecha;
            else
                Xt = FechaFalsa(t.Paso.GetValueOrDefault(), t.Annio.GetValueOrDefault());
        }
        public RsGraficoLineas(XDSeriesMensualMedio t, eTipoResultado Opcion)
        {
            Nombre = $"{t.TipoDato}";
            // t.Mes indexes the abbreviation table: 1..12 give month names, 0 an empty label, and
            // other values throw. Valor.Value throws when Valor is null.
            Xs =Mes[t.Mes] ;
            Y=Convert.ToDecimal(t.Valor.Value);
        }
        public RsGraficoLineas(XDSeriesMedio t, eTipoResultado Opcion)
        {
            Nombre = $"{t.TipoDato}";
            // X is just the step number as text.
            Xs = $"{t.Paso}";
            Y = t.Valor.GetValueOrDefault();
        }


        public RsGraficoLineas(QS_CalidadFecha t, eTipoResultado Opcion)
        {
            // Quality rows: one series per pollutant, with the Fecha text as X and no units.
            UnidadesY = eResultadosUnidades.None;
            Nombre = t.Contaminante??"" ;
            Xs = t.Fecha ?? "";
            Y = t.Valor;
        }
        public RsGraficoLineas(QS_CalidadPaso t, eTipoResultado Opcion)
        {
            UnidadesY = eResultadosUnidades.None;
            Nombre = t.Contaminante ?? "";
            Xs = t.Fecha ?? "";
            Y = t.Valor;
        }

        public RsGraficoLineas(MiraRa.CSV.seguimiento.SG_SeriesAforo t, eTipoResultado Opcion)
        {
            // Gauge series put the value in Yh and keep both a date X and a short-date text X.
            Nombre = $"{t.TipoDato}";
            Xt = t.Fecha;
            Xs = t.Fecha.ToString("d");
            Yh = t.Valor;
        }





        /// <summary>
        /// Maps a step within a year to an approximate date, with n steps per month. The month is
        /// (paso-1)/n + 1, and the day is the step's offset within the month times 30/n, plus 1.
        /// With n=3 and paso 5: mes=2, dia=(5-1-3)*10+1=11. Any DateTime error returns null, for
        /// example paso above 12n or annio 0.
        /// </summary>
        DateTime? FechaFalsa(int paso,int annio)
        {
            try
            {
                int mes = (paso - 1) / (TablaResultadosPaso.NumeroPasosMes > 0 ? TablaResultadosPaso.NumeroPasosMes : 1) + 1;
                // 30/n is integer division, so n=4 gives day steps of 7: days 1, 8, 15 and 22.
                int dia = (paso - 1 - (mes - 1) * TablaResultadosPaso.NumeroPasosMes) * (30 / TablaResultadosPaso.NumeroPasosMes) + 1;
                // February days are capped at 28 so every generated date is valid in any year.
                dia = mes == 2 ? Math.Min(28, dia) : dia;
                return new DateTime(annio, mes, dia);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Month abbreviations indexed 1..12; slot 0 is blank.
        /// </summary>
        static String[] Mes = { "" ,"ene", "feb", "mar", "abr", "may", "jun", "jul", "ago", "sep", "oct", "nov", "dic" };
    }



    /// <summary>
    /// Each Set overload maps a list element by element with the matching constructor and Opcion.
    /// Null input gives null, and empty input gives an empty list.
    /// </summary>
    public static class RsGraficoLineasList
    {
        public static List<RsGraficoLineas> Set(List<TablaResultadosPaso> t,eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach(var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }
        public static List<RsGraficoLineas> Set(List<TablaResultadosFecha> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }

        public static List<RsGraficoLineas> Set(List<XDSeriesTiempo> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }
        public static List<RsGraficoLineas> Set(List<XDSeriesMensualMedio> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }
        public static List<RsGraficoLineas> Set(List<XDSeriesMedio> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }

        public static List<RsGraficoLineas> Set(List<QS_CalidadFecha> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }

        public static List<RsGraficoLineas> Set(List<QS_CalidadPaso> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }
        public static List<RsGraficoLineas> Set(List<MiraRa.CSV.seguimiento.SG_SeriesAforo> t, eTipoResultado Opcion)
        {
            if (t == null)
                return null;
            List<RsGraficoLineas> r = new List<RsGraficoLineas>();
            foreach (var t1 in t)
            {
                r.Add(new RsGraficoLineas(t1, Opcion));
            }
            return r;
        }


    }
}
