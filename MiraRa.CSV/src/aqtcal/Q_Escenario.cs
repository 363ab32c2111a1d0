/*
 * Scenario switches for simulating dissolved oxygen and the nitrogen cycle.
 */
namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
  public class Q_Escenario
  {
    public bool SimulaOxigenoDisuelto { get; set; }
    public bool SimulaCicloNitrogeno { get; set; }
  }

}
