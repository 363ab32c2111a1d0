/*
 * Generation settings for a conduit's flow over a month range, with defaults for months 1 to 3 and
 * duration 1.
 */
using System.Runtime.CompilerServices;
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_Concuc_QGen
    {
        public int CodElemento { get; set; }
        public decimal Valor { get; set; }
        /// <summary>
        /// Months 1 and 3 are the default start and end when no range is given.
        /// </summary>
        public int PeriodoMesInicio { get; set; } = 1;
        public int PeriodoMesFinal { get; set; } = 3;
        public int Duracion { get; set; } = 1;

        /// <summary>
        /// Inducing flow, kept separate from Valor.
        /// </summary>
        public decimal CaudalInductor { get; set; }


    }
}
