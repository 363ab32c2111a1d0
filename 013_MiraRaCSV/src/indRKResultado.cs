/*
 * Tipos de estadístico de riesgo (AQT-RISK) que se piden por elemento en RK_Estadisticas.TipoDato:
 * para entregas a malla de riego el déficit por % de volumen (Rf) y por probabilidad (Rp), y para
 * elementos subterráneos el resumen de captación/inyección y del déficit de captación. Cada uno es
 * el código del resultado de probabilidad de eTipoResultado que lo describe (Comm.EticResultado).
 */
namespace MiraRa.CSV
{
    public enum indRKResultado
    {
        Rf_Déficit = eTipoResultado.Probabilidadexcedenciadeficit,
        Rp_Déficit = eTipoResultado.ProbabilidadNiveles,
        Resumen_CteCaptInyec = eTipoResultado.ProbabilidadNoEscedencia,
        Resumen_DéficitCapt = eTipoResultado.ProbabilidadFalloNivel,
    }
}
