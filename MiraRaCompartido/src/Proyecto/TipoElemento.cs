/*
 * Mutable holder with no validation; Nombre stays null unless assigned.
 */
namespace MiraRa.Compartido.Proyecto
{
    public class TipoElemento
    {
        public int Tipo { get; set; }
        public string Nombre { get; set; }
    }
}
