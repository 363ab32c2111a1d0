/*
 * Row types for result CSV tables read and written with CsvHelper, each row holding one value for
 * an element and a result type, with its unit. TablaResultados holds the shared columns.
 * TablaResultadosFecha keys a row by calendar date, TablaResultadosPaso keys it by year and step,
 * and their constructors copy rows from one form to the other. A step row turns its step into a
 * month and day through the static NumeroPasosMes, which must be set before Mes, FechaMes or Fecha
 * is read. Properties marked Ignore are computed and never become columns.
 */
using CsvHelper.Configuration.Attributes;
using System;

namespace MiraRa.CSV.resultados
{
    public enum eResultadosUnidades
    {
        None = 0,
        m3s = 1,
        hm3 = 2,
        mmdia = 3,
        MWh = 4,
        m3dia = 5,
        Desconocido = 6,
        hm3mes = 7,
        m = 8,
        mm = 9,
        M3S = m3s,
        HM3 = hm3,
        MGL = 10,
        MW = 11,
    }

    public class TablaResultados
    {
        #region PROPIEDADES
        public int CodElemento { get; set; }
        public string NomElem { get; set; }
        public eTipoElemento CodTipoElem { get; set; }
        public string TipoElem { get; set; }
        public eTipoResultado CodTipoResultado { get; set; }
        public string TipoResultado { get; set; }
        public decimal Valor { get; set; }
        public int? Cod2Resultado { get; set; } = null;
        public eResultadosUnidades Unidades { get; set; }
        #endregion PROPIEDADES

        #region MÉTODOS 
        public TablaResultados() { }
        /// <summary>
        /// Copies every column field by field, so the new row can be changed without touching t.
        /// </summary>
        public TablaResultados(TablaResultados t)
        {
            this.TipoElem = t.TipoElem;
            this.CodElemento = t.CodElemento;
            this.NomElem = t.NomElem;
            this.CodTipoResultado = t.CodTipoResultado;
            this.CodTipoElem = t.CodTipoElem;
            this.TipoResultado = t.TipoResultado;
            this.Valor = t.Valor;
            this.Cod2Resultado = t.Cod2Resultado;
            this.Unidades = t.Unidades;
        }

        /// <summary>
        /// Starts from the flow default, which is hm3 for summaries and m3s otherwise, and then
        /// lets the result type override it; an overridden type ignores esResumen. For example,
        /// ChCaudal gives m3s, or hm3 when esResumen is true, while ChAltura always gives m and
        /// RoEstado always gives None.
        /// </summary>
        public static eResultadosUnidades Set_Unidades(eTipoResultado t, bool esResumen = false)
        {
            eResultadosUnidades unidad = 0;
            if (esResumen)
            {
                unidad = eResultadosUnidades.hm3;
            }
            else
            {
                unidad = eResultadosUnidades.m3s;
            }
            switch (t)
            {
                case eTipoResultado.EmVolumenEmbalsado:
                case eTipoResultado.AqVolumen:
                    unidad = eResultadosUnidades.hm3;
                    break;
                case eTipoResultado.None:
                case eTipoResultado.AqParametroControl:
                case eTipoResultado.RoVolumen:
                case eTipoResultado.RoCoeficiente:
                case eTipoResultado.RoVolumen2:
                case eTipoResultado.RoEstado:
                    unidad = eResultadosUnidades.None;
                    break;
                case eTipoResultado.ChAltura:
                    unidad = eResultadosUnidades.m;
                    break;
                case eTipoResultado.ChProduccion:
                    unidad = eResultadosUnidades.MWh;
                    break;
                case eTipoResultado.DcHumSuelo:
                    unidad = eResultadosUnidades.mm;
                    break;
            }
            return unidad;
        }
        #endregion METODOS
    }

    public class TablaResultadosFecha : TablaResultados
    {
        public DateTime Fecha { get; set; }
        [Ignore]
        public string FechaP => Fecha.ToString("d");
        [Optional]
        public string Rango { get; set; }
        /// <summary>
        /// Parses Rango in the current culture, so a null Rango throws ArgumentNullException and a
        /// non-numeric one throws FormatException.
        /// </summary>
        [Ignore]
        public decimal RangoValor { get => decimal.Parse(Rango); }
        [Ignore]
        public int Mes => Fecha.Month;
        /// <summary>
        /// Year times 100 plus month gives an integer key that sorts in date order: a March row of
        /// year Y gives Y*100+3.
        /// </summary>
        [Ignore]
        public int FechaMes => Fecha.Year * 100 + Fecha.Month;

        public TablaResultadosFecha(TablaResultados t) : base(t) { }
        public TablaResultadosFecha(TablaResultadosFecha t)
        {
            this.TipoElem = t.TipoElem;
            this.CodElemento = t.CodElemento;
            this.NomElem = t.NomElem;
            this.CodTipoResultado = t.CodTipoResultado;
            this.CodTipoElem = t.CodTipoElem;
            this.TipoResultado = t.TipoResultado;
            this.Valor = t.Valor;
            this.Cod2Resultado = t.Cod2Resultado;
            this.Unidades = t.Unidades;
            this.Fecha = t.Fecha;
            this.Rango = t.Rango;
        }

        /// <summary>
        /// Builds the date on day 1 of the step's month, so all steps of one month get the same
        /// Fecha; it reads t.Mes and so depends on NumeroPasosMes.
        /// </summary>
        public TablaResultadosFecha(TablaResultadosPaso t)
        {
            this.TipoElem = t.TipoElem;
            this.CodElemento = t.CodElemento;
            this.NomElem = t.NomElem;
            this.CodTipoResultado = t.CodTipoResultado;
            this.CodTipoElem = t.CodTipoElem;
            this.TipoResultado = t.TipoResultado;
            this.Valor = t.Valor;
            this.Cod2Resultado = t.Cod2Resultado;
            this.Unidades = t.Unidades;
            this.Fecha = new DateTime(t.Annio, t.Mes, 1);
            this.Rango = t.Rango;
        }

        public TablaResultadosFecha() { }

    }

    public class TablaResultadosPaso : TablaResultados
    {
        public int Annio { get; set; }
        public int Paso { get; set; }
        /// <summary>
        /// Year times 1000 plus step, so step 7 of year Y gives Y*1000+7; keys stay distinct only
        /// while Paso is below 1000.
        /// </summary>
        [Ignore]
        public int AnnioPaso => Annio * 1000 + Paso;
        [Ignore]
        public string FechaP => $"{Annio}-{Paso}";
        [Optional]
        public string Rango { get; set; }
        [Ignore]
        public decimal RangoValor { get => decimal.Parse(Rango); }
        /// <summary>
        /// Shared by every step row; zero or a negative value is treated as one step per month.
        /// </summary>
        [Ignore]
        public static int NumeroPasosMes { get; set; }
        /// <summary>
        /// Takes Paso as starting at 1. With 4 steps per month, steps 1 to 4 give month 1 and step
        /// 5 gives (5-1)/4+1 = 2; a Paso above 12 times the steps per month gives a month past 12,
        /// and Fecha then throws.
        /// </summary>
        [Ignore]
        public int Mes => (Paso - 1) / (NumeroPasosMes > 0 ? NumeroPasosMes : 1) + 1;
        [Ignore]
        public int FechaMes => Annio * 100 + Mes;
        [Ignore]
        public DateTime Fecha
        {
            get
            {
                int mes = Mes;
                int pasosMes = NumeroPasosMes > 0 ? NumeroPasosMes : 1;
                // Spaces the steps at 30/pasosMes days using integer division: with 4 steps, 30/4
                // is 7, so step 8 (offset 3 in month 2) gives day 3*7+1 = 22. The day never
                // exceeds 30.
                int dia = (Paso - 1 - (mes - 1) * pasosMes) * (30 / pasosMes) + 1;
                // Only February needs the cap, and 28 is valid in every year.
                dia = mes == 2 ? Math.Min(28, dia) : dia;
                return new DateTime(Annio, Mes, dia);
            }
        }

        public TablaResultadosPaso(TablaResultados t) : base(t) { }
        public TablaResultadosPaso() { }
    }
}
