/*
 * Reservoir geometry rows: each links a volume to an elevation and a surface area for one element.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV
{
    public class XD_EmbGeom
    {
        /// <summary>
        /// Repeated across rows to build the reservoir's volume, elevation and area table.
        /// </summary>
        public int CodElemento { get; set; }
        public double Volumen { get; set; }
        public double Cota { get; set; }
        public double Superficie { get; set; }

    }

}
