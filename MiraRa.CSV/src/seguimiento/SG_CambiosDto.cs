/*
 * Integer counterpart of SG_Cambios: IdParametro here is a raw int rather than an enum.
 */
using CsvHelper.Configuration.Attributes;
using System;

namespace MiraRa.CSV.seguimiento
{
    public class SG_CambiosDto
    {
        public int CodElemento { get; set; }
        public int IdParametro { get; set; }
        public DateTime Fecha { get; set; }
        public decimal NuevoValor { get; set; }
    }
}
