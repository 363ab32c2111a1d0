/*
 * One pollutant definition; the initializers give a new row a generic name, a series file name and
 * default decimal coefficients.
 */
namespace MiraRa.CSV.aqtcal 
{
  /*******************************************************************/
    public class Q_Contaminantes
  {
    public int CodContaminante { get; set; }
    public string NombreContaminante { get; set; } = "Contaminante";
    public string NombreArchivo { get; set; } = "Q_Apo_n.csv";
    public decimal Tecta  { get; set; } = 1.024M;
    public decimal CambioUnidades  { get; set; }=1;
    public decimal ConcMaxRsk  { get; set; } = 20;
  }
}
