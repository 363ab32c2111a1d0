/*
 * Stores level values that belong to a conduit.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_CoducDemNiveles
    {
        public int CodElemento { get; set; }
        public double Valor { get; set; }
    }
}
