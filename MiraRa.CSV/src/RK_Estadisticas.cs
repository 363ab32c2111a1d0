/*
 * One decimal statistic value per element and TipoDato code.
 */
using Textos;

namespace MiraRa.CSV
{
    public class RK_Estadisticas
    {
        public int CodElemento { get; set; }
        public int TipoDato { get; set; }
        public decimal Valor { get; set; }
    }
}
