/*
 * Monitoring settings per element. Defaults are no gauge simulation, a 0.02 error margin and
 * priority 1. SimulaCambiosTiempo may be absent from input, which leaves it null.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV.seguimiento
{
    public class SG_Elementos
    {
        public int CodElemento { get; set; }
        public bool SimulaAforo {get; set;} = false;
        public decimal MargenError { get; set; } = 0.02M;
        public int Prioridad { get; set; } = 1;
        [Optional]
        public bool? SimulaCambiosTiempo { get; set; }
        public bool? SimulaAforoVolumen { get; set; }
    }
}
