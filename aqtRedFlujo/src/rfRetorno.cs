/*
 * Reads a return's flow from arcs numbered consecutively by step from arco1grafOpt.
 */
namespace aqtRedFlujo
{
    public class rfRetorno
    {
        public int arco1grafOpt;
        public int codElem;
        public decimal get_Valor(int iPaso,Ook aOOK)
        {
            return aOOK.get_flujo(arco1grafOpt + iPaso);
        }
    }
}
