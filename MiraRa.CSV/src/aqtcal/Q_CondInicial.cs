/*
 * Initial concentration of each pollutant in each element, held as a decimal.
 */
namespace MiraRa.CSV.aqtcal
{
  /*******************************************************************/
  public class Q_CondInicial
  {
    public int CodElemento { get; set; }
    public int CodContaminante { get; set; }
    public decimal Concentracion { get; set; }
  }
}
