/*
 * Extends the element with an inflow record, a flow-network inflow and an AccionElemental flag.
 */
using MiraRa.CSV;
using aqtRedFlujo;

namespace aqtOptimizador
{
    /// <summary>
    /// Clase que extiende XDAportacion añadiendo propiedades que se han considerado necesarias
    /// en el optimizador de la gestión.
    /// </summary>
    public class aqtAportacion : Elemento
    {
        public int AccionElemental;
        public XDAportacion XD;
        public rfAportacion RF; // Este objeto solo se define para las series de aportación
        public aqtAportacion(XDElemento e) : base(e)
        {
            // AccionElemental becomes 1 only for elements typed as Aportacion; every other type
            // keeps the default 0.
            if (e.CodTipoElem == eTipoElemento.Aportacion)
                AccionElemental = 1;
        }
    }
}
