/*
 * Codes for an elemental action or a control parameter, and for the kind of aquifer control value.
 */
namespace MiraRa.CSV
{
  public enum CodAEoPC
  {
    AccionElemental = 0,
    ParametroControl = 1,
    AE = AccionElemental,
    Accion_elemental = AccionElemental,
    PC = ParametroControl,
  }

  public enum eTipoValorPCAcuifero
  {
    Desconocido = 0,
    Caudal = 1,
    volumen = 2,
    Sin_ParControles = Desconocido,
    Calculo_ParControles_Volumen = volumen,
  }
}
