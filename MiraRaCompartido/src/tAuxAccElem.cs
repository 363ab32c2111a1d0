/*
 * Plain record of an elemental action: scenario and aquifer codes, its own code, name, type, and
 * four more nullable integers XG, YG, Lx and Ly.
 */
namespace MiraRa.Compartido
{
    public class tAuxAccElem
    {
        public int? CodEscenario { get; set; }
        public int? CodAcu { get; set; }
        public int? CODAcElem { get; set; }
        public string NOMBRE { get; set; }
        public int? TipoAE { get; set; }
        public int? XG { get; set; }
        public int? YG { get; set; }
        public int? Lx { get; set; }
        public int? Ly { get; set; }
    }
}
