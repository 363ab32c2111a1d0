/*
 * A per-element flag, false by default, that selects whether statistics are shown.
 */
using Textos;

namespace MiraRa.CSV
{
    public class RK_Elementos
    {
        public int CodElemento { get; set; }
        public bool VerEstadisticas { get; set; } = false;
    }
}
