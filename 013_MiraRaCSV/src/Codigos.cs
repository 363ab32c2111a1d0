/*
 * Codes for an elemental action or a control parameter, and for the kind of aquifer control value.
 */
namespace MiraRa.CSV
{
  public enum CodAEoPC
  {
    AccionElemental = 0,
    ParametroControl = 1,
  }

  public enum eTipoValorPCAcuifero
  {
    Desconocido = 0,
    Caudal = 1,
    volumen = 2,
  }
}
