/*
 * Pairs an external series file name with the time scale of its data.
 */
namespace MiraRa.CSV.aqtcal
{
  /*******************************************************************/
  public class ArchivoSeriesExternas
  {
    public string Archivo { get; set; }
    public eTipoDatoSerie TipoDatos { get; set; }
  }
}
