/*
 * One CSV-mapped record per element, holding a double position, a nullable Color and a size.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class GisElementos
    {
        public int CodElemento { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
        public double? Color { get; set; }
        /// <summary>
        /// CsvHelper accepts files without this column and leaves Tamanyo at 0.
        /// </summary>
        [Optional]
        public int Tamanyo { get; set; }

        public GisElementos()
        {
        }
    }
}
