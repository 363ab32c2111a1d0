/*
 * One monthly value for an element in a scenario, giving the month both as a number and as a name,
 * plus a data-type code.
 */
namespace MiraRa.Compartido
{
    public class TAuxMensualMedio
    {
        public int? CodElemento { get; set; }
        public int? Mes { get; set; }
        public decimal? Valor { get; set; }
        public int? TipoDato { get; set; }
        public int? CodEscenario { get; set; }
        public string NombreMes { get; set; }
    }
}
