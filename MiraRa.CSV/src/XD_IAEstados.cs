/*
 * Links a numbered state and its display name to one indicator.
 */
namespace MiraRa.CSV
{
    public class XD_IAEstados
    {
        public int CodIndicador { get; set; }
        public int IdEstado { get; set; }
        public string NombreEstado { get; set; }
    }
}
