/*
 * A flat mirror of XDAportacion, with TipoDatoAportacion held as a nullable int.
 */
namespace MiraRa.CSV
{
    public class XDAportacionDto
    {
        public int CodElemento { get; set; }
        public int? TipoDatoAportacion { get; set; }
        public int? AccionElemental { get; set; }
    }
}
