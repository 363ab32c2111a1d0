/*
 * Pairs a pumping element with its pumping record and its flow-network pumping object.
 */
using MiraRa.CSV;
using aqtRedFlujo;

namespace aqtOptimizador
{
    public class aqtBombeo : Elemento
    {
        public aqtBombeo(XDElemento e) : base(e)
        {
        }
        public XD_Bombeo XD { get; set; }
        public rfBombeo RF { get; set; }
    }
}
