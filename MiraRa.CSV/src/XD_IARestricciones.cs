/*
 * Ties a correction code to an indicator; the Calculo column may be absent from input.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_IARestricciones
    {
        public int CodCorreccion { get; set; }
        public int? CodIndicador { get; set; }
        [Optional]
        public eIATipoCurva Calculo { get; set; }
    }
}
