/*
 * Códigos de subtipo de acuífero que compara it_acuiferos con acuifero.tipoAcuifero (los mismos
 * números que eTipoElemento) y códigos de variable de las series que lee para ellos (los mismos
 * números que eTipoValor / eTipoDatoMensualMedio).
 */
namespace aqtIteradores.acuiferos
{
    public enum Type_Elem
    {
        e_ManantialAforado = 111,      // teAcuiferoManantial
        e_SubTVarLibEspSup1 = 114,     // teAcuifero3niveles (acu3niveles, alfa de evaporación)
        e_SubVarSumaSalidas = 117,     // teAcuiferoAutovalores (salidas como suma ponderada de celdas)
    }

    public static class Series_Temporales
    {
        public static class CodVariable
        {
            public const int ACUIFERO_ALFAMINEV = 215;      // AcuiferoAlfaEvaporacion
            public const int ACUIFERO_NIVELMAXAFORA = 212;  // CaudalAforado (drenaje del manantial)
        }
    }
}
