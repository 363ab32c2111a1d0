/*
 * Turns one configured element (a reservoir, an inflow, an aquifer, another indicator or a monthly
 * series) into a per-step score between 0 and its weight, for use in a state indicator. The
 * constructor finds the network object that matches the element type. Each call to calcula then
 * reads a raw value per optimization step and can normalise it against monthly mean and variance
 * rows. It maps the value through three thresholds onto a piecewise-linear 0–1 scale and
 * multiplies it by the weight. RO_Indicador adds these arrays together, and for indicator-type
 * elements it must set datElemInd before calcula runs.
 */
namespace aqtIteradores.ReglasOperacion
{
    using aqtRedFlujo;

    using aqtComunes;

    using MiraRa.CSV;

    using System;
    using System.Linq;

    /// <summary>
    ///     Clase de los elementos del índice de estado.
    /// </summary>
    public class RO_PES_UTE
    {
        /// <summary>
        /// Only the field that matches XD.TipoElemento is assigned; the other two stay null, and
        /// calcula reads only the one for its own branch.
        /// </summary>
        aqtRedFlujo.rfEmbalse datElemEmb;
        aqtRedFlujo.rfAcuifero datElemAcu;
        aqtRedFlujo.rfAportacion datElemApo;

        /// <summary>
        ///     Número de pasos de optimización.
        /// </summary>
        private int TamOptimizacion;

        /// <summary>
        ///     Acceso a datos del indicador. Solo si se calcula con indicadores.
        /// </summary>    
        public RO_Indicador datElemInd { get; set; }

        /// <summary>
        ///     Datos de control de indicadores.
        /// </summary>
        private XD_IAElementos XD { get; set; }

        /// <summary>
        /// Serie mensual opt
        /// </summary>
        private aqtDatos.CargaSeriesCSV misSeries { get; set; }

        /// <summary>
        ///     Constructor de la clase de elemento para transformación en PES y/o PUT.
        /// <para>Obtiene acceso al elemento correspondiente según su tipo.</para>
        /// </summary>
        /// <param name="xD"></param>
        /// <param name="aRF"></param>
        /// <param name="tamOpt"></param>
        /// <param name="cargaSeries"></param>
        public RO_PES_UTE(XD_IAElementos xD, redflujo aRF, int tamOpt, aqtDatos.CargaSeriesCSV cargaSeries)
        {
            this.XD = xD;
            this.TamOptimizacion = tamOpt;
            this.misSeries = cargaSeries;

            // The Indicador and SerieMensual types need no lookup here: their indicator source
            // comes later through datElemInd, and their series is read from misSeries at
            // calculation time.
            switch (this.XD.TipoElemento)
            {
                // Embalse
                case eTipoSerieEnIndicAlarma.EmbEnReservas:
                    // List.Find returns null when no reservoir has this code, so a failure only
                    // shows up later inside calcula as the generic calculation error.
                    this.datElemEmb = aRF.misEmbalses.Find(x => x.CodElem == this.XD.CodElementoSuma);
                    break;

                // Aportación
                case eTipoSerieEnIndicAlarma.Aportacion:
                    this.datElemApo = aRF.misApoSup.Find(x => x.CodElemento == this.XD.CodElementoSuma);
                    break;

                // Acuífero
                case eTipoSerieEnIndicAlarma.AcuiferoReservas:
                    this.datElemAcu = aRF.misAcu.Find(x => x.CodElem == this.XD.CodElementoSuma);
                    break;

                // Indicador
                case eTipoSerieEnIndicAlarma.Indicador:
                    break;

                case eTipoSerieEnIndicAlarma.SerieMensual:
                    break;
            }
        }

        /// <summary>
        ///     Cálculo del índice desde cada elemento.
        /// </summary>
        internal float[] calcula()
        {
            float[] ret;
            try
            {
                // A new array is built on every call, one slot per optimization step, so results
                // from earlier calls never carry over.
                ret = new float[this.TamOptimizacion];

                // Devuelve el valor del volumen embalsado en el periodo
                if (this.XD.TipoElemento == eTipoSerieEnIndicAlarma.EmbEnReservas)
                {
                    for (int i = 0; i < this.TamOptimizacion; i++)
                        ret[i] = Convert.ToSingle(this.datElemEmb.get_volumen(i));
                }
                // Devuelve el valor medio de la aportación en el periodo
                else if (this.XD.TipoElemento == eTipoSerieEnIndicAlarma.Aportacion)
                {
                    for (int i = 0; i < this.TamOptimizacion; i++)
                    {
                        ret[i] += Convert.ToSingle(this.datElemApo.get_valor(i));
                    }
                }
                // Devuelve el valor medio del volumen del acuífero
                else if (this.XD.TipoElemento == eTipoSerieEnIndicAlarma.AcuiferoReservas)
                {
                    for (int i = 0; i < this.TamOptimizacion; i++)
                    {
                        // When no control-parameter code is configured, parameter 1 of the aquifer
                        // is read.
                        ret[i] = (float)this.datElemAcu.get_PC(this.XD.CodParCont ?? 1, i);
                    }
                }
                // Indicador directo
                else if (this.XD.TipoElemento == eTipoSerieEnIndicAlarma.Indicador)
                {
                    for (int i = 0; i < this.TamOptimizacion; i++)
                    {
                        // This copies the linked indicator's V exactly as it stands, so that
                        // indicator must already have been recalculated in the same pass for the
                        // score to be current.
                        ret[i] = this.datElemInd.V[i];
                    }
                }
                // Serie mensual
                else if (XD.TipoElemento == eTipoSerieEnIndicAlarma.SerieMensual)
                {
                    var serie = misSeries.Get_Serie(XD.CodIndicador, 104, TamOptimizacion, XD.TipoDatoSeriePropia, null, null, null);
                    for (int i = 0; i < TamOptimizacion; i++)
                    {
                        ret[i] = serie[i];
                    }
                }
                else
                    throw new Exception("Error datos IA_Elementos");

                if (this.XD.Tipificar)
                {
                    for (int i = 0; i < TamOptimizacion; i++)
                    {
                        int mes = aqtOptimizador.Fechas.fecha_mes(i);
                        // The mean and variance rows are matched on the indicator code, the
                        // element code as Cod2TipoDato, and the calendar month of that step; if
                        // either row is missing, the step throws.
                        XDSeriesMensualMedio media = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == this.XD.CodIndicador &&
                                                                                            o.TipoDato == eTipoValor.MEDIA &&
                                                                                            o.Cod2TipoDato == this.XD.CodElementoSuma &&
                                                                                            o.Mes == mes).FirstOrDefault();
                        if (media == null) throw new Exception($"Sin datos de media para indicador {this.XD.CodIndicador} dato {i + 1}.");
                        XDSeriesMensualMedio varianza = Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == this.XD.CodIndicador &&
                                                                                            o.TipoDato == eTipoValor.VARIANZA &&
                                                                                            o.Cod2TipoDato == this.XD.CodElementoSuma &&
                                                                                            o.Mes == mes).FirstOrDefault();
                        if (varianza == null) throw new Exception($"Sin datos de varianza para indicador {this.XD.CodIndicador} dato {i + 1}.");

                        float mediaEl = (float)media.Valor;
                        float varianzaEl = (float)varianza.Valor;

                        // For example, a raw value of 50 with mean 40 and standard deviation 5 becomes 2,
                        // and the thresholds below are then compared in these rescaled units.
                        ret[i] = (ret[i] - mediaEl) / varianzaEl;
                    }
                }
                //Convierte valores de dato a indicador.
                var PesValorMedio = (float)this.XD.PESValorMedio.Value;
                var PesValorMaximo = (float)this.XD.PESValorMaximo.Value;
                var PesValorMinimo = (float)this.XD.PESValorMinimo.Value;

                for (int i = 0; i < TamOptimizacion; i++)
                {
                    float el = ret[i];
                    // With Min 20, Mid 50 and Max 80: a value of 80 or more gives 1, 65 gives (1 +
                    // 15/30)/2 = 0.75, 35 gives (15/30)/2 = 0.25, and 20 or less gives 0. Both
                    // ramps meet at 0.5 on the middle threshold.
                    if (el >= PesValorMaximo)
                    {
                        ret[i] = 1;
                    }
                    else if (el >= PesValorMedio)
                    {
                        ret[i] = (1 + (el - PesValorMedio) / (PesValorMaximo - PesValorMedio)) / 2;
                    }
                    else if (el > PesValorMinimo)
                    {
                        ret[i] = (el - PesValorMinimo) / (PesValorMedio - PesValorMinimo) / 2;
                    }
                    else
                    {
                        ret[i] = 0f;
                    }
                }

                // Aplica ponderación
                for (int i = 0; i < TamOptimizacion; i++)
                {
                    // A missing weight counts as 1, so each element adds at most its weight to the
                    // indicator total.
                    ret[i] *= (float)(this.XD.Ponderacion ?? 1);
                }
            }
            catch (Exception)
            {

                // Any failure in the method, including the missing mean or variance messages
                // above, reaches the caller only as this single message.
                throw new Exception("Errror datos cálculo indicador ");
            }
            return ret;
        }
    }
}
