/*
 * A decimal Lat/Lng point tied to an element by CodElemento, with Orden giving its place in
 * sequence.
 */
namespace MiraRa.CSV
{
    public class GisPuntos
    {
        public int CodElemento { get; set; }
        public int Orden { get; set; }
        public decimal Lat { get; set; }
        public decimal Lng { get; set; }

        public GisPuntos()
        {
        }
    }
}
