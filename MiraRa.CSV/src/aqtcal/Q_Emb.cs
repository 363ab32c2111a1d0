/*
 * Water quality settings for one reservoir element: sediment flux and initial concentration series
 * types, calculation option, partial results and temperature series scale; the series types are
 * nullable, so an empty cell reads as null.
 */
namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
  public class Q_Emb
  {
    public int CodElemento { get; set; }
    public eTipoDatoSerie? TipoFlujoSedimentos { get; set; }
    public eTipoDatoSerie? TipoConcentracionesIniciales { get; set; }
    public int intTpoCalculo { get; set; } = 1;
    public bool ResultParciales { get; set; } = false;
    public bool SimulaFlujoSedimentos { get; set; } = false;
    public eTipoDatoSerie TipoTemperatura { get; set; } = eTipoDatoSerie.DatoMensual;
  }
}
