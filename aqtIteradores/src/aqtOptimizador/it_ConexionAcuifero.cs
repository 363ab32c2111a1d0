/*
 * Feeds the aquifer exchange of one conduction element into the flow network each iteration.
 * inicia links the aquifer iterator and may remap the control parameter. calcula reads the
 * aquifer's per-step flow for that parameter, scales it by the share coefficient and caps any loss
 * by the element's inflow. actualiza writes the result into the conduction and keeps it as the
 * baseline. nuevaOpt clears the cached inflow and the conduction's connection at each new
 * optimisation.
 */
namespace aqtOptimizador
{
    using System;
    using MiraRa.CSV;
    using aqtRedFlujo;
    using aqtComunes;

    /// <summary>
    /// Iterador de la conexión de un acuífero a un elemento del modelo
    /// </summary>
    public class it_ConexionAcuifero
    {
        public int CodElemCond;
        public int CodElemAcu;
        public int nOpt;
        /// <summary>
        /// Zero-based control parameter index; null when the element gives none.
        /// </summary>
        public int? iPC;
        /// <summary>
        /// Share of the aquifer flow assigned to this connection; 1 when none is given.
        /// </summary>
        private float coefRep;
        float[] filt0;
        float[] filt;
        /// <summary>
        /// Inflow captured on the first calcula after construction or nuevaOpt, so every iteration
        /// of one optimisation caps losses against the same values.
        /// </summary>
        float[] QmaxRioSinFilt;
        aqtIteradores.acuiferos.it_acuiferos miItAcu;
        rfConduccion miRfCon;
        Ook ook;
        private int ParametroControlxxxx;
        public bool cumple;

        /// <summary>
        /// Constructor del iterador de la conexión de un acuífero a un elemento del modelo
        /// </summary>
        /// <param name="cec">Código del elemento de conducción al que se conecta el acuifero</param>
        /// <param name="xd">XDConduccion del elemento de conducción al que se conecta el acuifero</param>
        /// <param name="rfc">rfConduccion del elemento de conducción al que se conecta el acuifero</param>
        /// <param name="o">Ook de la red de flujo</param>
        public it_ConexionAcuifero(int cec, XDConduccion xd, rfConduccion rfc, Ook o)
        {
            iPC = xd.CodParametroControl - 1;
            this.CodElemCond = cec;
            this.CodElemAcu = (int)xd.CodAcuifero;
            nOpt = Fechas.opt_num_pasos;
            coefRep = (float)(xd.CoefRepartoConexion == null ? 1 : xd.CoefRepartoConexion);
            this.filt0 = new float[this.nOpt];
            this.filt = new float[this.nOpt];

            for (int i = 0; i < this.nOpt; i++)
            {
                this.filt0[i] = 0;
                this.filt[i] = 0;
            }

            miRfCon = rfc;
            this.ook = o;
        }

        /// <summary>
        /// Función para inicializar los datos del iterador
        /// </summary>
        /// <param name="ia">it_acuiferos al que pertenece el iterador de conexion</param>
        /// <returns>código de error</returns>
        public int inicia(aqtIteradores.acuiferos.it_acuiferos ia)
        {
            this.miItAcu = ia;
            if (this.miItAcu.miModelo.tipoAcuifero == 117)
            {
                // For acuifero type 117 the index is translated by the model's iParContFlujo; a
                // negative result makes inicia return -1.
                iPC = this.miItAcu.miModelo.miAcuAut.iParContFlujo(iPC);

                if (iPC < 0)
                    return -1;
            }
            return 0;
        }

        /// <summary>
        /// Calcula el filtrado de la conexión del acuífero en el elemento de conducción
        /// </summary>
        /// <returns>la  filtración, el error de filt0-filt</returns>
        public float calcula()
        {
            float dif = 0;
            float[] dif1 = new float[this.nOpt];

            if (QmaxRioSinFilt == null)
            {
                QmaxRioSinFilt = new float[this.nOpt];
                for (int i = 0; i < this.nOpt; i++)
                    QmaxRioSinFilt[i] = (float)miRfCon.get_Qentra(i);
            }
            // Needs inicia to have set miItAcu, and q must hold at least nOpt values.
            double[] q = miItAcu.miModelo.get_PCF(iPC);

            for (int t = 0; t < this.nOpt; t++)
            {
                double fl = q[t] * coefRep;
                if (fl >= 0)
                {
                    //conexion acuifero pasa agua del acuifero al elemento
                    filt[t] = (float)fl;
                    // Gains are not limited and do not count toward convergence.
                    dif1[t] = 0;
                }
                else
                {
                    //conexion acuifero quita agua del elemento al acuifero
                    float qa0 = QmaxRioSinFilt[t];
                    //No deja sacar más caudal que al elemento le entra. 
                    fl = Math.Min(-fl, qa0);
                    filt[t] = -(float)fl;
                    dif1[t] = filt[t] - filt0[t];
                    // Changes in losing steps are summed with their sign into the convergence
                    // measure.
                    dif += dif1[t];
                }
            }

            if (Math.Abs(dif) < 0.0001f)
                this.cumple = true;
            else
                this.cumple = false;

            return dif;
        }

        /// <summary>
        /// Actualiza el paso del cálculo del filtrado por el que se encuentra
        /// </summary>
        public void actualiza()
        {
            miRfCon.def_conexionAcuifero(filt, nOpt, ook);

            // After the write, filt0 becomes the baseline that the next calcula compares against.
            for (int t = 0; t < this.nOpt; t++)
                filt0[t] = filt[t];
            return;
        }

        public void nuevaOpt()
        {
            // Nulling forces calcula to re-read the inflow for the new optimisation.
            this.QmaxRioSinFilt = null;
            this.miRfCon.def_conexionAcuifero0(this.nOpt, this.ook);
            return;
        }
    }
}
