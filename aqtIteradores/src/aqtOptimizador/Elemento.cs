/*
 * Wraps an XDElemento record and exposes its name, code, origin and destination nodes and element
 * type as read-only properties, so every optimizer element class shares the same identity data.
 */
using MiraRa.CSV;

namespace aqtOptimizador
{
    /// <summary>
    /// Clase basica para exteder aqtEmbalse, aqtToma,...
    /// </summary>
    public class Elemento
    {
        public XDElemento DatElem { get; set; }
        public Elemento(XDElemento Elem)
        {
            DatElem = Elem;
        }
        public string NomElem
        {
            get { return DatElem.NomElem; }
        }
        public int CodElemento
        {
            get { return DatElem.CodElemento; }
        }
        public int NudoOrigen
        {
            // The cast throws when the record holds no origin node, and likewise for the
            // destination below.
            get { return (int)DatElem.NudoOrigen!; }
        }
        public int NudoDestino
        {
            get { return (int)DatElem.NudoDestino!; }
        }
        public int CodTipoElem
        {
            get { return (int)DatElem.CodTipoElem; }
        }
    }
}
