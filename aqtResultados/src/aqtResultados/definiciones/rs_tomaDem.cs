/*
 * Holds one intake-flow result column per element. Its sum index starts at -1 and is set
 * elsewhere; its only result type is 302, named by message 94.
 */
using MiraRa.CSV;
using aqtComunes;

namespace aqtResultados.definiciones
{
    public class rs_TomaDem : rs_Elemento
    {
        // clase para guardar datos de caudales de captación de los modelso Eje
        // Datos diferentes de los que se guardan por balance de elemento

        public int sum;

        public string[] nomRes = { Comm.msg(94) };
        public string[] cTipoDat = { "302"};
        // 302 es eTipoResultado.cauCaptado 
        // 301 es eTipoResultado.cauCaptKO

        public rs_TomaDem(int codElem) : base(codElem) { n = 1; sum = -1; }

    }
}
