/*
 * Gives the Dto shapes for four kinds of element data series. XDSeriesCtteDto holds a single
 * constant value. XDSeriesMensualMedioDto holds one value per month. XDSeriesMedioDto holds one
 * value per step. XDSeriesTiempoDto holds dated or year/step values. TipoDato is a plain integer
 * here; the matching types in XDSeries.cs hold it as eTipoValor. Cod2TipoDato is a second integer
 * code carried alongside.
 */
using System;
using CsvHelper.Configuration.Attributes;
using MiraRa;
namespace MiraRa.CSV
{
    public class XDSeriesCtteDto
    {
        public int CodElemento { get; set; }
        public int? TipoDato { get; set; }
        public double? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }
    }
    public class XDSeriesMensualMedioDto
    {
        public int CodElemento { get; set; }
        public int? TipoDato { get; set; }
        /// <summary>
        /// Month number that identifies each row of the monthly profile.
        /// </summary>
        public int Mes { get; set; }
        public double? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }
    }
    public class XDSeriesMedioDto
    {
        public int CodElemento { get; set; }
        public int? TipoDato { get; set; }
        /// <summary>
        /// Step index within the mean series; Valor is decimal here but double in the constant and
        /// monthly shapes.
        /// </summary>
        public int Paso { get; set; }
        public decimal? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }
    }

    public class XDSeriesTiempoDto
    {
        public int CodElemento { get; set; }
        public int? TipoDato { get; set; }
        /// <summary>
        /// A point can carry a date, a year/step pair, or both; all are nullable.
        /// </summary>
        public DateTime? Fecha { get; set; }
        public int? Annio { get; set; }
        public int? Paso { get; set; }
        public decimal? Valor { get; set; }
        public int? Cod2TipoDato { get; set; }
 
    }
}
