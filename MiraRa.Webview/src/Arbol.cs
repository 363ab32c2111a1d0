/*
 * Plain data holder that groups a name and an element type with the elements of that type and a
 * list of named integer data kinds.
 */
using System.Collections.Generic;

namespace MiraRa.Webview.Pages
{
    internal class Arbol
    {
        public string Nombre { get; set; }
        public MiraRa.CSV.eTipoElemento Tipo { get; set; }
        public List<MiraRa.CSV.XDElemento> Elementos { get; set; }
        public List<TipoDato> TiposDatos { get; set; }
        public class TipoDato
        {
            public string Nombre { get; set; }
            public int Tipo { get; set; }
        }
    }
}
