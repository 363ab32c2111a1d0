/*
 * Códigos de tipo de elemento que sim1cuenca pasa a Datos.nElem para contar los elementos de cada
 * lista (los mismos números que el switch de nElem) y el tipo de conducción con filtración.
 */
namespace aqtOptimizador
{
    public enum ETipoElemComportamiento
    {
        Embalse = 12,
        Aportacion = 20,
        Demanda = 30,
        TomaEmbalse = 41,
        Conduccion = 50,
        Acuifero = 110,
    }

    public enum ETipoElemConduccion
    {
        Filtracion = 51,
    }
}
