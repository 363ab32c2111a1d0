/*
 * Links an aquifer element to its data record, its flow-network aquifer and its aquifer iterator,
 * all of which are assigned after construction rather than by the constructor.
 */
using MiraRa.CSV;
using aqtRedFlujo;

namespace aqtOptimizador
{
    /// <summary>
    /// Clase que extiende XDAcuiferos añadiendo propiedades que se han considerado necesarias
    /// en el optimizador de la gestión.
    /// </summary>
    public class aqtAcuifero:Elemento
    {
        public aqtAcuifero(XDElemento e) : base(e)
        {
        }
        public rfAcuifero RF { get; set; }
        public aqtIteradores.acuiferos.it_acuiferos IT { get; set; }
        public XDAcuiferos XD { get; set; }
    }
}
