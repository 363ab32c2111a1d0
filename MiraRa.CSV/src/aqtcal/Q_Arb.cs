/*
 * Decay and settling constants per element and pollutant; both are zero unless set.
 */
namespace MiraRa.CSV.aqtcal
{
  /*******************************************************************/
  public class Q_Arb
  {
    public int CodElemento { get; set; }
    public int CodContaminante { get; set; }
    public double CteDegr { get; set; } = 0;
    public double VelocSed { get; set; } = 0;
  }
}
