/*
 * Recomputes, each iteration, the per-step turbine flow limits of a hydropower plant. A dam-toe
 * plant stops turbining while its reservoir is below the volume at the minimum turbining
 * elevation, and steps below the minimum turbined flow are zeroed. inicia sizes the arrays and
 * must run first. nuevaOPT resets the limits to the maximum flow at each new optimisation. calcula
 * derives new limits from the volumes and flows of the last network solution and returns their
 * change. actualiza writes the limits into the plant. vQMax0 keeps the previous iteration's limits
 * between calls.
 */
namespace aqtOptimizador
{
    using System;
    using aqtComunes;
    using aqtRedFlujo;
    using MiraRa.CSV;
    using Textos;
    using static aqtComunes.Comm;

    public class it_aprh
    {
        public XDCentralHidro XD;
        public int miAprH;
        public float vMinTurb, pCoefEnerg; // mínimo volumen per caudal máximo turbinable por volumen embalsado ;
        /// <summary>
        /// A negative index turns off every reservoir-based limit; it must be set before inicia.
        /// </summary>
        public int iEmb; // indice de embalse;
        public int nOpt;
        float[] vQMaxT;
        float[] vQMax0;
        /// <summary>
        /// Holds nOpt + 1 volumes: index 0 is the volume before the first step and index t the
        /// volume at the end of step t-1, so step t spans v[t] and v[t+1].
        /// </summary>
        float[] v; // vector de volúmenes del embalse en la optimización
        aqtEmbalse datEmb;
        public bool cumple;
        float[] HSalto; // HSalto del APRH en el periodo optimizado

        public it_aprh(XDCentralHidro xd, rfCHidro rf, int irf)
        {
            this.XD = xd;
            this.miRF = rf;
            this.miAprH = irf;
        }

        /// <summary>
        /// Aprovechamiento hidroeléctrico del aprovechamiento
        /// </summary>
        public rfCHidro miRF { get; set; }

        /// <summary>
        /// Caudal máximo del iterador en Hm3/mes.
        /// </summary>
        public float QMax => m3s_a_Hm3((float)this.XD.CaudalMaximo);

        /// <summary>
        /// Caudal mínimo con que el APRH puede turbinar el Hm3/mes
        /// </summary>
        public float QMinTurb => m3s_a_Hm3((float)this.XD.CaudalMinimoTurbinado);

        /// <summary>
        /// Datos del embalse hidraulico
        /// </summary>
        public aqtEmbalse DatEmb { get => datEmb; set => datEmb = value; }


        public int inicia(Datos aD)
        {
            nOpt = Fechas.opt_num_pasos;
            this.vQMax0 = new float[nOpt];
            this.vQMaxT = new float[nOpt];
            this.v = new float[nOpt + 1];
            for (int i = 0; i < nOpt; i++)
            {
                this.vQMax0[i] = this.QMax;
                this.vQMaxT[i] = this.QMax;
            }

            if (XD.EsPieDePresa && iEmb >= 0)
            {
                int n1 = aD.get_Embalse_curvaEvap_nDat(iEmb);
                float[] vol = aD.get_Embalse_curvaEvap_Vol(iEmb);
                float[] cota = aD.get_Embalse_curvaCota(iEmb);
                // Volume at the minimum turbining elevation, found with interpola over the
                // reservoir's elevation and volume curves; -1 when there is no dam-toe reservoir.
                vMinTurb = interpola(cota, vol, (float)this.XD.CotaMinimaTurbinado, n1);
                HSalto = new float[nOpt];
            }
            else
                vMinTurb = -1;

            return 0;
        }


        public void nuevaOPT(redflujo aRF, Datos aDat)
        {
            for (int i = 0; i < nOpt; i++)
            {
                this.vQMax0[i] = this.QMax;
                this.vQMaxT[i] = this.QMax;
            }
            aDat.def_CH_QmaxObj(this.miRF, miAprH);
        }

        public float calcula(Datos aDat, redflujo aRF)
        {

            float dif = 0;

            cumple = true;

            if (XD.EsPieDePresa && iEmb >= 0)
            {
                int n = Fechas.opt_num_pasos;
                aqtRedFlujo.Ook aOOK = aRF.OOK;
                this.v[0] = Convert.ToSingle(aRF.get_Embalse(iEmb).get_volumen(-1));
                for (int t = 1; t <= n; t++)
                {
                    this.v[t] = Convert.ToSingle(aRF.get_Embalse(iEmb).get_volumen(t - 1));
                    float qa0 = Convert.ToSingle(miRF.get_Valor(t - 1));
                    // Each step is judged on its start and end volume against vMinTurb: both below
                    // blocks turbining, both above lifts the limit, and a crossing scales the
                    // limit to the part spent above the minimum.
                    if (this.v[t] < vMinTurb && this.v[t - 1] < vMinTurb)
                    {
                        // dos pasos seguidos por debajo del mínimo: no se turbina
                        this.vQMaxT[t - 1] = 0;
                    }
                    else if (this.v[t] >= vMinTurb && this.v[t - 1] >= vMinTurb)
                    {
                        // A limit left near zero by the previous iteration reopens only to half
                        // the maximum flow; otherwise the limit returns to QMax.
                        if (this.vQMax0[t - 1] < 0.0001f)
                            this.vQMaxT[t - 1] = this.QMax / 2;
                        else
                            this.vQMaxT[t - 1] = this.QMax;
                    }
                    else
                    {
                        // el embalse cruza el mínimo turbinable en este paso

                        if (this.v[t] < vMinTurb)
                        {
                            // Falling below the minimum takes the shortfall off the step's flow,
                            // never below zero; e.g. flow 10, vMinTurb 50 and end volume 45 give
                            // 10 - 5 = 5.
                            this.vQMaxT[t - 1] = Math.Max(0f, qa0 - (vMinTurb - this.v[t]));
                        }
                        else
                        {
                            float mayor = this.v[t - 1];
                            float menor = this.v[t];
                            if (menor > mayor)
                            {
                                mayor = menor;
                                menor = this.v[t - 1];
                            }
                            // Rising above the minimum scales the flow by the share of the volume
                            // change above it; e.g. volumes 40 then 60 with vMinTurb 50 give qa0 ×
                            // 10 / 20 = qa0 / 2.
                            this.vQMaxT[t - 1] = qa0 * (mayor - vMinTurb) / (mayor - menor);
                        }
                    }

                }
            }

            // Steps whose limit or turbined flow does not reach QMinTurb cannot run the turbine,
            // so their limit becomes zero.
            if (this.QMinTurb > 0.0001f)
            {
                for (int i = 0; i < nOpt; i++)
                {
                    if (this.vQMaxT[i] <= this.QMinTurb)
                        this.vQMaxT[i] = 0;
                    float aporta = Convert.ToSingle(miRF.get_Valor(i));
                    if (aporta < this.QMinTurb)
                        this.vQMaxT[i] = 0;
                }
            }

            if (this.QMinTurb > 0.0001f || iEmb >= 0)
            {
                for (int i = 0; i < nOpt; i++)
                {
                    if (this.vQMaxT[i] != this.vQMax0[i])
                        if (this.vQMaxT[i] > 0.0001f)
                        {
                            // Changed positive limits move only halfway from the previous value,
                            // damping swings between iterations; zeroed limits stay at zero.
                            this.vQMaxT[i] = (this.vQMaxT[i] + this.vQMax0[i]) / 2;
                        }
                    dif += (this.vQMaxT[i] - this.vQMax0[i]) * (this.vQMaxT[i] - this.vQMax0[i]);
                }
                // Euclidean norm of the change; e.g. changes of 3 and 4 give 5, which with QMax
                // 100 exceeds the tolerance of 1 and leaves cumple false.
                dif = Convert.ToSingle(Math.Sqrt(dif));
                // pongo una tolerancia optimizacion aprh del 1% del caudal total en un mes.
                if (dif > QMax * .01)
                    cumple = false;

                // This iteration's limits become the baseline for the next change and the next
                // halfway step.
                for (int i = 0; i < nOpt; i++)
                    this.vQMax0[i] = this.vQMaxT[i];

                return dif;
            }
            else
                return 0;
        }


        public int actualiza(redflujo aRF)
        {
            // Only plants with a reservoir or a minimum turbined flow change their limits, so
            // other plants are left untouched.
            if (iEmb >= 0 || QMinTurb > 0.0001f)
                miRF.def_QMax(ref this.vQMaxT);

            return 0;
        }

        /// <summary>
        /// Returns hSalto
        /// </summary>
        public float get_hsalto(int t)
        {
            float hSalto;
            if (XD.EsPieDePresa && iEmb >= 0)
            {
                // The head for step t uses the mean of its start and end volumes, mapped to
                // elevation through DatEmb and reduced by the base elevation. It needs calcula to
                // have filled v, DatEmb to be set, and t below nOpt.
                float v_c = (v[t] + v[t + 1]) / 2;
                hSalto = interpola(datEmb.vol, datEmb.cota, v_c, datEmb.nDatCSV);
                hSalto -= (float)this.XD.SaltoBrutoCotaBase;
                HSalto[t] = hSalto;
            }
            else
                hSalto = (float)this.XD.SaltoBrutoCotaBase;
            return hSalto;
        }
    }
}
