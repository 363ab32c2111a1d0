/*
 * Holds one indicator-element row. Ponderacion starts at 1.0 and Tipificar at false before any
 * read value is assigned, so a row object built without those values keeps these defaults.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_IAElementosDto
    {
        public int CodIndicador { get; set; }
        public int CodElementoSuma { get; set; }
        public int TipoElemento { get; set; }
        public int? MesesAcumula { get; set; }
        public double? Ponderacion { get; set; } = 1.0D;
        public int? CodParCont { get; set; }
        public int? TipoDatoSeriePropia { get; set; }
        public double? PESValorMedio { get; set; }
        public double? PESValorMaximo { get; set; }
        public double? PESValorMinimo { get; set; }
        public int NumSerie { get; set; }
        public bool Tipificar { get; set; } = false;
        /// <summary>
        /// Marked optional, so CsvHelper accepts input without this column and the property stays
        /// null.
        /// </summary>
        [Optional]
        public int? IPCenAcu { get; set; }
        public int? GrupoEnTipoMixto { get; set; }
    }
}
