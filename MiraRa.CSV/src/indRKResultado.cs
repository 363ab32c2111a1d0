/*
 * Tipos de estadístico de riesgo (AQT-RISK) que RISK_DatosElementos pide por elemento en
 * RK_Estadisticas.TipoDato, con los códigos que lee el cálculo (Rs_risk): para embalses los % de
 * volumen (701) y las probabilidades (702); para demandas los % de déficit (703) y las
 * probabilidades (704). Comm.EticResultado da su descripción.
 */
namespace MiraRa.CSV
{
    public enum indRKResultado
    {
        Rf_Déficit = eTipoResultado.ProbabilidadNiveles,
        Rp_Déficit = eTipoResultado.ProbabilidadNoEscedencia,
        Resumen_CteCaptInyec = eTipoResultado.ProbabilidadFalloNivel,
        Resumen_DéficitCapt = eTipoResultado.Probabilidadexcedenciadeficit,
    }
}
