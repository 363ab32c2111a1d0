/*
 * Pairs an element code with an Archivo string, one row per element.
 */
namespace MiraRa.CSV
{
    public class XDAquival
    {
        public int CodElemento { get; set; }
        public string Archivo { get; set; }
    }
}
