/*
 * Dated value in one element's data series, with the data type typed as an enum.
 */
using System;

namespace MiraRa.CSV.seguimiento
{
    public class SG_SeriesAforo
    {
        public int CodElemento { get; set; }
        public eTipoValor TipoDato { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Valor { get; set; }
    }
}
