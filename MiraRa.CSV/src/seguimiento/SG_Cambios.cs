/*
 * Dated new value for one parameter of an element, with the parameter typed as an enum.
 */
namespace MiraRa.CSV.seguimiento
{
    public class SG_Cambios
    {
        public int CodElemento { get; set; }
        public eParametroCambia IdParametro { get; set; }
        public DateTime Fecha { get; set; }
        public decimal NuevoValor { get; set; }
    }
}
