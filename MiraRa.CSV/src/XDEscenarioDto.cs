/*
 * Flat, all-nullable form of the scenario settings used for CSV transfer. XDEscenario is its typed
 * counterpart: it uses ECodModelo, fills in defaults and makes RKGenSeriesSincrona a plain bool.
 * Any field the CSV omits stays null here.
 */
using System;
using CsvHelper.Configuration.Attributes;
using MiraRa;
namespace MiraRa.CSV
{
    public class XDEscenarioDto
    {
        public int? Escala { get; set; }
        public int? NumPOpt { get; set; }
        public int? NumPSalto { get; set; }
        public int? CodTiempo { get; set; }
        /// <summary>
        /// Start and end are given both as dates and as year/step pairs.
        /// </summary>
        public DateTime? FechaFin { get; set; }
        public int? PasoFin { get; set; }
        public int? PasoIni { get; set; }
        public int? AnyoIni { get; set; }
        public int? AnyoFin { get; set; }
        public DateTime? FechaIni { get; set; }
        /// <summary>
        /// Integer code of the model that XDEscenario holds as ECodModelo.
        /// </summary>
        public int? CodModelo { get; set; }
        public string Titulo { get; set; }
        public DateTime? UltimaSimulacionVolumen { get; set; }
        public int? RKNumeroSimulaciones { get; set; }
        public bool? SeriesExternas { get; set; }
        public bool? AqtCal { get; set; }
        /// <summary>
        /// Nullable here, while XDEscenario stores it as a non-null bool.
        /// </summary>
        public bool? RKGenSeriesSincrona { get; set; }
    }
}
