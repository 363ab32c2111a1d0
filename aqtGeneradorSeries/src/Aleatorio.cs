/*
 * Draws one random value for an element and contaminant code pair from the shared distribution
 * parameter list, passing the draw to G_alt.Genera_numero and turning any exception into a null
 * result.
 */
using MiraRa.CSV;
using MiraRa.CSV.GenerarSeries;
using System;
using System.Collections.Generic;
using System.Linq;

namespace aqt.GeneradorSeries
{
    /// <summary>
    /// Proporciona datos aleatorios.
    /// </summary>
    internal class Aleatorio  
    {
        internal List<Q_XdSeriesDistribucion> QSeriesDistribucions { get; set; }

        internal Aleatorio()
        {
            // Keeps the list already loaded into Listas.QSeriesDistribucion, so that list must be
            // filled before an Aleatorio is created.
            QSeriesDistribucions = Listas.QSeriesDistribucion;
        }

        internal float? DameValor(int codElemento, int codCont)
        {
            try
            {
                // Busca el parámetro de distribución estadística (QseriesDistribución).
                Q_XdSeriesDistribucion? d = QSeriesDistribucions.FirstOrDefault(o => o.CodElemento == codElemento && o.CodigoContaminante == codCont);

                // Genera el número aleatorio.
                return G_alt.Genera_numero(d);
            }
            catch (Exception)
            {
                // With no matching row, d is null, reading d.Distrib throws and the result is
                // null; callers that read .Value then throw InvalidOperationException.
                return null;
            }
        }
     
    }
}
