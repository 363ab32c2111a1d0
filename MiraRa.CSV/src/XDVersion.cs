/*
 * Stores the database version and CSV number formatting. A new record starts at version 1.1, which
 * ControlVersiones treats as older than the current 1.7. The formatting fields default to es-ES, a
 * point as decimal separator, no group separator and a semicolon as list separator.
 */
using System;
using CsvHelper.Configuration.Attributes;
namespace MiraRa.CSV
{
    public class XDVersion
    {

        /// <summary>
        /// Versión actual de la base de datos:
        /// 1.0 --Versión inicial
        /// 1.1 Comentarios de datos que no son comentarios (van al final del csv)
        /// 1.2 Nuevas reglas de operación, eliminación de las demás reglas de operación
        /// 1.3 comentario tipovolumenInicial en embalse y precipitación en embalse;
        /// 1.4 constante de prioridad en ddc aguas abajo
        /// </summary>
        [Ignore]
        public const decimal VersionActualBaseDatos = 1.7m;




        /// <summary>
        /// Version a file reports; ControlVersiones upgrades data when this is below 1.7.
        /// </summary>
        public decimal Version { get; set; } = 1.1m;
        public string Observaciones { get; set; }

        /// <summary>
        /// Optional, so a file without these columns keeps the defaults here.
        /// </summary>
        [Optional] public string FormatoCSV_Pais { get; set; } = "es-ES";
        [Optional] public string FormatoCSV_NumberDecimalSeparator { get; set; } = ".";
        [Optional] public string FormatoCSV_NumberGroupSeparator { get; set; } = "";
        [Optional] public string FormatoCSV_ListSeparator { get; set; } = ";";

    }
}
