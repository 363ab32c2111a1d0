/*
 * Holds the typed scenario and series models used after CSV values become enums. XDEscenario
 * starts from defaults: scale 12, time code 0, model AQT_SIM, an empty title, both flags false and
 * synchronous series generation on. It also has a copy constructor. The four series classes mirror
 * the Dto shapes but hold TipoDato as eTipoValor. XDSeriesTiempo adds two computed, non-CSV
 * members that build a sortable key and a text label from the year and step.
 */
using CsvHelper.Configuration.Attributes;
using System;


namespace MiraRa.CSV
{

    public class XDEscenario
    {
        /// <summary>
        /// Defaults to 12 when not set.
        /// </summary>
        public int? Escala { get; set; } = 12;
        public int? NumPOpt { get; set; }
        public int? NumPSalto { get; set; }
        public int? CodTiempo { get; set; } = 0;
        public DateTime? FechaFin { get; set; }
        public int? PasoFin { get; set; }
        public int? PasoIni { get; set; }
        public int? AnyoIni { get; set; }
        public int? AnyoFin { get; set; }
        public DateTime? FechaIni { get; set; }
        public ECodModelo? CodModelo { get; set; } = ECodModelo.AQT_SIM;
        /// <summary>
        /// Starts empty, not null, so code that reads the title does not have to check for null.
        /// </summary>
        public string Titulo { get; set; } = "";
        public int? RKNumeroSimulaciones { get; set; }
        [Optional]
        public bool? SeriesExternas { get; set; } = false;
        [Optional]
        public bool? AqtCal { get; set; } = false;
     
        [Optional]
        public bool RKGenSeriesSincrona { get; set; } = true;
        [Optional]
        public DateTime? UltimaSimulacionVolumen { get; set; }

        /// <summary>
        /// Leaves every property at the defaults set above.
        /// </summary>
        public XDEscenario() { }
        /// <summary>
        /// Copies all seventeen properties one by one, so a new property must be added here too or
        /// the copy will silently keep its default. Every property is a value type or a string, so
        /// changing the copy never affects e. A null e throws NullReferenceException.
        /// </summary>
        public XDEscenario(XDEscenario e)
        {
            AnyoFin = e.AnyoFin;
            AnyoIni = e.AnyoIni;
            CodModelo = e.CodModelo;
            CodTiempo = e.CodTiempo;
            Escala = e.Escala;
            FechaFin = e.FechaFin;
            FechaIni = e.FechaIni;
            NumPOpt = e.NumPOpt;
            NumPSalto = e.NumPSalto;
            PasoFin = e.PasoFin;
            PasoIni = e.PasoIni;
            Titulo = e.Titulo;
            AqtCal = e.AqtCal;
            SeriesExternas = e.SeriesExternas;
            RKNumeroSimulaciones = e.RKNumeroSimulaciones;
            RKGenSeriesSincrona = e.RKGenSeriesSincrona;
            UltimaSimulacionVolumen = e.UltimaSimulacionVolumen;
        }

    }
    public class XDSeriesCtte
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Typed counterpart of XDSeriesCtteDto.TipoDato.
        /// </summary>
        public eTipoValor? TipoDato { get; set; }
        public double? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }
    }
    public class XDSeriesMensualMedio
    {
        public int CodElemento { get; set; }
        public eTipoValor? TipoDato { get; set; }
        /// <summary>
        /// Month number, as in the Dto, that keys each monthly value.
        /// </summary>
        public int Mes { get; set; }
        public double? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }


    }

    public class XDSeriesMedio
    {
        public int CodElemento { get; set; }
        public eTipoValor? TipoDato { get; set; }
        public int Paso { get; set; }
        public decimal? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }
    }

    public class XDSeriesTiempo
    {
        public int CodElemento { get; set; }
        /// <summary>
        /// Null stays null instead of becoming the enum's zero value.
        /// </summary>
        public eTipoValor? TipoDato { get; set; }
        public DateTime? Fecha { get; set; }
        public int? Annio { get; set; }
        public int? Paso { get; set; }
        public decimal? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }

        [Ignore]
        public int AnnioPaso => Annio.Value * 1000 + Paso.Value;

        /// <summary>
        /// Text form year/step, such as 2001/5. A null part gives an empty segment instead of an
        /// error.
        /// </summary>
        [Ignore] public string FechaP => $"{Annio}/{Paso}";

    }

 
}
