/*
 * Pumping from an aquifer's elemental action, with a maximum flow, a priority and an optional
 * control threshold.
 */
namespace MiraRa.CSV
{
    public class XD_Bombeo
    {
        public int CodElemento { get; set; }
        public int? CodAccionElemental { get; set; }
        /// <summary>
        /// Control parameter and threshold that govern pumping; both null when there is no control.
        /// </summary>
        public int? ControlBombeoParametro  { get; set; }
        public decimal? ControlBombeoUmbral { get; set; }
        public decimal CaudalMaximo { get; set; }
        /// <summary>
        /// Starts at 1 when not given.
        /// </summary>
        public int Prioridad { get; set; } = 1;
    }

}
