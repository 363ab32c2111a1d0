/*
 * A named coefficient value with free-text remarks, keyed by a string code.
 */
namespace MiraRa.CSV.aqtcal
{
  /*******************************************************************/
  public class Q_Coeficientes
  {
    public string CodCoeficiente { get; set; }
    public double Valor { get; set; }
    public string Observaciones { get; set; }
  }
}
