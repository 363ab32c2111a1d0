/*
 * Water quality settings for one channel element: whether it is simulated, partial results,
 * dispersion, length, calculation step, hydraulic method with its coefficients, temperature series
 * scale and diffuse pollution. The initializers give a new row its values before any are set, with
 * Manning as the default method.
 */
namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
  public enum eTipoCalculoHidraulico
  {
    Manning = 1,
    Potencial = 2,
  }

  public class Q_Conducc
  {
    public int CodElemento { get; set; }
    /// <summary>
    /// Nullable, so an empty cell reads as null.
    /// </summary>
    public eTipoDatoSerie? TipoContaminacionDifusa { get; set; }
    public bool Simulacion { get; set; } = false;
    public bool ResultParciales { get; set; } = false;
    public double Dispersion { get; set; } = 10;
    public double Longitud { get; set; } = 1000;
    public double DifCalculo { get; set; } = 50;
    public eTipoCalculoHidraulico TipoHidraulico { get; set; } = eTipoCalculoHidraulico.Manning;
    public double CoefteVeloc_Manning { get; set; } = 0.065;
    public double ExpVeloc_Ancho { get; set; } = 0.43;
    public double CoefteCalado_PteSolera { get; set; } = 0.585;
    public double ExpCalado_PteLateral { get; set; } = 0.45;
    public eTipoDatoSerie TipoTemperatura { get; set; } = eTipoDatoSerie.DatoMensual;
    public bool SimulaContaminacionDifusa { get; set; } = false;
  }
}
