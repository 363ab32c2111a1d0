/*
 * Dissolved oxygen and nitrogen rate constants per element; the initializers give a new row
 * nonzero values before any are set.
 */
namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
  public class Q_OD
  {
    public int CodElemento { get; set; }
    public double Ka { get; set; } = 0.1;
    public double Kd { get; set; } = 0.02;
    public double Vsd { get; set; } = 0.01;
    public double Knorg { get; set; } = 0.02;
    public double VsNorg { get; set; } = 0.001;
    public double Knh4 { get; set; } = 0.01;
    public double Kno3 { get; set; } = 0.001;
  }
}
