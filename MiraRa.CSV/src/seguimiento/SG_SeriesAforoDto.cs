/*
 * Integer counterpart of SG_SeriesAforo, with TipoDato as a nullable int rather than an enum.
 */
using System;

namespace MiraRa.CSV.seguimiento
{
    public class SG_SeriesAforoDto
    {
        public int CodElemento { get; set; }
        public int? TipoDato { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Valor { get; set; }
    }
}
