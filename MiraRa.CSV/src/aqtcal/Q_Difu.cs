/*
 * Diffuse pollutant load per element and pollutant, held as a decimal.
 */
namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
  public class Q_Difu
  {
    public int CodElemento { get; set; }
    public int CodContaminante { get; set; }
    public decimal CargaContaminante { get; set; }
  }
}
