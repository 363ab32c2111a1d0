/*
 * Inflow source per element, as an enum in Q_Apo and as the raw integer code in Q_ApoDto.
 */
namespace MiraRa.CSV.aqtcal
{
  /*******************************************************************/
  public class Q_Apo
  {
    public int CodElemento { get; set; }
    public eTipoDatoSerie Fuente { get; set; }
  }

  public class Q_ApoDto
  {
    public int CodElemento { get; set; }
    public int Fuente { get; set; }
  }
}
