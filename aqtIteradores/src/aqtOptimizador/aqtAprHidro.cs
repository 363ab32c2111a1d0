/*
 * Extends the element with hydro-plant data: its record, flow-network plant, iterator, operating
 * rule, a maximum flow and a target flow series.
 */
using MiraRa.CSV;
using aqtRedFlujo;

namespace aqtOptimizador
{
    /// <summary>
    /// Clase que extiende XDCentralHidro añadiendo propiedades que se han considerado necesarias
    /// en el optimizador de la gestión.
    /// </summary>
    public class aqtAprHidro:Elemento
    {
        public int reglaOperacion;
        public aqtAprHidro(XDElemento e) : base(e) { }
        public float qMaxMen { get; set; } // Caudal máximo que puede ir a ella por menos turbiandá
        public float[] QObj { get; set; }
        /// <summary>
        /// Reads false when DefCaudalObjetivo is null; XD must be set first or the read throws.
        /// </summary>
        public bool tieneQObj { get { return XD.DefCaudalObjetivo ?? false; } }
        public XDCentralHidro XD { get; set; }
        public rfCHidro RF { get; set; }
        public it_aprh IT { get; set; }
    }
}
