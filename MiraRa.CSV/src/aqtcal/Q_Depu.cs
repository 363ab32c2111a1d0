/*
 * Treatment settings per element, with nullable flag and series type.
 */
using CsvHelper.Configuration.Attributes;

namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
    public class Q_Depu
  {
    public int CodElemento { get; set; }
    public bool? DefDepuracion { get; set; }
    public eTipoDatoSerie? TipoDatoDepuracion { get; set; }
    /// <summary>
    /// Optional, so a file without this column leaves CodContaminante at 0.
    /// </summary>
    [Optional]
    public int CodContaminante { get; set; }
    

  }


}
