/*
 * Allocation values for alarm indicators, given per period and state, with a simulation-only
 * correction code.
 */
namespace MiraRa.CSV
{
    public class XD_IAAsignaciones
    {
        /// <summary>
        /// Variable temporal que solo se usa en simulación (no se guarda en base de datos)
        /// </summary>
        public int CodCorreccion { get; set; }
        /// <summary>
        /// Period and state can be null, and together they identify which allocation this is.
        /// </summary>
        public int? IdPeriodo { get; set; }
        public int? IdEstado { get; set; }
        public double Asignacion { get; set; }
    }
}
