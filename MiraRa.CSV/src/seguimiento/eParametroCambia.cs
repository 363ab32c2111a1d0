/*
 * Parameters that can be changed; members without a number count on: EficienciaAplicacion is 2,
 * CapacidadEmbalse 3, CapacidadCanal 4.
 */
namespace MiraRa.CSV.seguimiento
{
    public enum eParametroCambia
    {
        None = 0,
        EficienciaDistribucion = 1,
        EficienciaAplicacion,
        CapacidadEmbalse,
        CapacidadCanal,
        // Names used by the engine and the pages
        eNoAsignado = None,
        eEficienciaDistribucion = EficienciaDistribucion,
        EficienciaDist = EficienciaDistribucion,
        eEficienciaAplicacion = EficienciaAplicacion,
        EficienciaApl = EficienciaAplicacion,
        eCapacidadEmbalse = CapacidadEmbalse,
        AumentoVolumenMaximo = CapacidadEmbalse,
        eCapacidadCanal = CapacidadCanal,
        CapacidadConducion = CapacidadCanal,
    }
}
