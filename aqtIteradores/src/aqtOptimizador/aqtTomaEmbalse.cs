/*
 * Ties a reservoir intake element to its it_tomaEmbalse iterator through IT, adding nothing else
 * to the shared identity data.
 */
using MiraRa.CSV;


namespace aqtOptimizador
{
    /// <summary>
    /// Clase que extiende XDTomaEmbalse añadiendo propiedades que se necesitan para el
    /// optimizador de la gestión del embalse.
    /// </summary>
    public class aqtTomaEmbalse : Elemento
    {
        public aqtTomaEmbalse(XDElemento e) : base(e)
        {
        }
        public it_tomaEmbalse IT { get; set; }
    }

}
