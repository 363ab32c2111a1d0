/*
 * Computes seepage from a reservoir or a conduction each iteration with the power law A + B·x^C of
 * volume or flow, capped so it never exceeds the water available. inicia sizes the arrays and must
 * run first. calcula computes the new seepage and its summed change from the last applied values.
 * actualiza stores the seepage per step in the element and makes it the new baseline. The element
 * type code picks the reservoir or conduction branch; MiEmb must be set for a reservoir and iElem
 * for a conduction.
 */
namespace aqtOptimizador
{
    using System;
    using aqtRedFlujo;
    using MiraRa.CSV;
    using static aqtComunes.Comm;

    public class it_filtracion
    {
        public int CodElem;
        public int codTipoElem;
        public int nOpt;
        public int CodAcu;
        public int CodAE;
        /// <summary>
        /// Coefficients of filt = filtA + filtB · x^filtC, where x is the mean volume for a
        /// reservoir and the inflow for a conduction.
        /// </summary>
        public float filtA;
        public float filtB;
        public float filtC;
        public int iElem, iAcu, iAE; // índices de los vectores de elementos, acuíferos y acuíferos-elemento 
        float[] filt0; // filtración en el paso anterior
        float[] filt;
        public aqtRedFlujo.rfAcuifero RFAcu { get; set; }
        public aqtEmbalse MiEmb { get; set; }
        public bool cumple;

        public it_filtracion(int ce, int cte)
        {
            this.CodElem = ce;
            this.codTipoElem = cte;
        }

        /// <summary>
        /// Función que inicializa los datos necesarios para iterar sobre la filtración.
        /// Este iterador es usado para filtraciones hacia o desde el embalse o conducción.
        /// </summary>
        /// <param name="aD">herramienta de datos</param>
        /// <returns>código de error</returns>
        public int inicia(Datos aD)
        {
            nOpt = Fechas.opt_num_pasos;
            filt = new float[this.nOpt];
            this.filt0 = new float[nOpt];

            for (int i = 0; i < nOpt; i++)
                this.filt0[i] = 0;

            return 0;
        }

        /// <summary>
        /// Calcula el filtrado desde el embalse o la conducción
        /// </summary>
        /// <param name="aD">Datos del programa</param>
        /// <param name="aRF">redflujo</param>
        /// <returns>la  filtración, el error de filt0-filt</returns>
        public float calcula(Datos aD, redflujo aRF)
        {
            float dif = 0;
            float[] difa = new float[this.nOpt];

            if (this.codTipoElem == 12) // embalse
            {
                float qe; float ve;
                rfEmbalse RFEmb = MiEmb.RF;
                // The flow on the reservoir's first optimisation arc serves as the starting volume
                // of step 0; after each step qe holds that step's end volume.
                qe = System.Convert.ToSingle(aRF.OOK.get_flujo(RFEmb.arco1grafOpt));
                for (int t = 0; t < nOpt; t++)
                {
                    ve = System.Convert.ToSingle(RFEmb.get_volumen(t));
                    // e.g. volumes 100 then 120 give 110; with filtA 0, filtB 0.1 and filtC 1 the
                    // seepage is 11.
                    float vEmb = (qe + ve) / 2;
                    filt[t] = System.Convert.ToSingle(this.filtA + this.filtB * Math.Pow(vEmb, this.filtC));
                    float evap = System.Convert.ToSingle(RFEmb.get_evaporacion(t));
                    float qsalida = ve - evap + (float)RFEmb.get_Suelta(t);
                    // Capped to the end volume minus evaporation plus release, and kept at zero or
                    // more; e.g. with that sum at 8, a seepage of 11 becomes 8.
                    filt[t] = Math.Max(0, Math.Min(qsalida, filt[t]));
                    qe = ve;
                    difa[t] = filt[t] - this.filt0[t];
                    dif += difa[t];
                }
            }

            if (this.codTipoElem == 51) // conducción
            {
                rfConduccion RFCon;
                float Qc;
                RFCon = aRF.get_Conduccion(this.iElem);
                for (int t = 0; t < nOpt; t++)
                {
                    Qc = Convert.ToSingle(RFCon.get_Qentra(t));
                    filt[t] = System.Convert.ToSingle(this.filtA + this.filtB * Math.Pow(Qc, this.filtC));
                    // Seepage cannot exceed the inflow; e.g. Qc 5, filtA 1, filtB 0.5 and filtC 2
                    // give 13.5, capped to 5.
                    filt[t] = Math.Max(0, Math.Min(Qc, filt[t]));
                    difa[t] = filt[t] - this.filt0[t];
                    dif += difa[t];
                }
            }

            // Marked converged when the magnitude of the summed change is below 0.0001.
            this.cumple = Math.Abs(dif) < .0001f;

            return dif;
        }

        /// <summary>
        /// Función para filtrar en el embalse o bien segmento de conducción el svalores calculados
        /// </summary>
        /// <param name="aRF">redfujo con el modelo hidrológico</param>
        /// <returns>código de error</returns>
        public int actualiza(redflujo aRF)
        {
            if (this.codTipoElem == 12) // embalse
            {
                for (int t = 0; t < nOpt; t++)
                {
                    this.MiEmb.RF.def_filtracion(filt[t], t, aRF.OOK);
                    // Copying after each write makes the applied seepage the baseline for the next
                    // calcula.
                    this.filt0[t] = filt[t];
                }
            }

            if (this.codTipoElem == 51) // conducción
            {
                for (int t = 0; t < nOpt; t++)
                {
                    aRF.get_Conduccion(this.iElem).def_filtracion(filt[t], t);
                    this.filt0[t] = filt[t];
                }
            }
            return 0;
        }
    }
}
