/*
 * Defines whether results are skipped, written as a table or stored in a database.
 */
namespace aqtComunes
{
    public enum eOpcionesResultados
    { nada = 0, tabla = 1, baseDatos = 2 }
}
