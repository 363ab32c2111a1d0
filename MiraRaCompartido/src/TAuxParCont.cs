/*
 * Names a control parameter by its code within an aquifer and a scenario.
 */
namespace MiraRa.Compartido
{
    public class TAuxParCont
    {
        public int? CodEscenario { get; set; }
        public int? CodAcu { get; set; }
        public int? CodParCont { get; set; }
        public string Nombre { get; set; }
    }
}
