/*
 * Wraps an acuifero model for one element and exchanges per-step values with an rfAcuifero over a
 * window of nOpt steps. inicia2 must run before nuevaOPT, calcula or actualiza, because it
 * allocates the flat pcf, pcf0 and volDI buffers they index as outlet*nOpt+step. For each window,
 * nuevaOPT resets outlet flows and limits. Then calcula and actualiza alternate: calcula feeds
 * recharge plus the last pass's imposed volumes into the model and sets cumple, and actualiza
 * pushes the computed outflows back.
 */
using System;
using System.Linq;
using aqtOptimizador;
using System.Collections.Generic;
using aqtRedFlujo;
using aqtComunes;
using MiraRa.CSV;


namespace aqtIteradores.acuiferos
{
    public class it_acuiferos
    {
        // PARA ATENUACIÓN OK 
        private rfAcuifero RF;
        public acuifero miModelo;
        public int CodElem { get { return DatElem.CodElemento; } }
        public int nAE { get { return miModelo.get_nAE(); } }
        public int nPCF { get { return miModelo.NumPCF; } }
        public int nPC { get { return miModelo.NumPC; } }
        public string NombrePC(int i) { return miModelo.NombrePC(i); }
        public string NombrePCF(int i) { return miModelo.NombrePCF(i); }
        public string NombreAE(int i) { return miModelo.NombreAE(i); }
        private int[] aeDI { get { return miModelo.get_aeDI(); } }
        /// <summary>
        /// Outlet flows from the latest calcula, stored outlet-major at index i*nOpt+t.
        /// </summary>
        private double[] pcf;
        /// <summary>
        /// Flows last written back by actualiza. calcula measures convergence against them, so on
        /// the first pass it compares against zeros.
        /// </summary>
        private double[] pcf0;
        /// <summary>
        /// Imposed volumes read from the rfAcuifero per outlet and step, kept from one calcula pass
        /// to the next.
        /// </summary>
        private float[] volDI;
        private int nOpt;
        public XDAcuiferos XD;
        public XDElemento DatElem;

        public struct t3
        {
            public int cod;
            public float coef;
            public t3(int c, float r)
            {
                cod = c;
                coef = r;
            }
        }

        public List<t3> misTR3;

        public it_acuiferos(XDElemento E, rfAcuifero rF)
        {
            DatElem = E;
            RF = rF;
            miModelo = new acuifero(E.CodElemento, (int)E.CodTipoElem);
            nOpt = Fechas.opt_num_pasos;
            // FirstOrDefault leaves XD null when no entry matches, and only the e_ManantialAforado
            // branches read it.
            XD = Listas.XdAcuiferos.FirstOrDefault(o => o.CodElemento == E.CodElemento);
        }

        public void inicia2()
        {
            pcf = new double[nOpt * nPCF];
            pcf0 = new double[nOpt * nPCF];
            for (int i = 0; i < nOpt * nPCF; i++) pcf0[i] = (double)0.0;
            volDI = new float[nOpt * nPCF];
            for (int i = 0; i < nOpt * nPCF; i++) volDI[i] = (float)0.0;
            misTR3 = new List<t3>();
        }

        // Qué elemento aporta a un PCF dado (del que no detraen)
        public int[] listaPCF { get { return miModelo.listaPCF();  } }
        public int[] listaAE_DetrImp_en_PCF { get { return miModelo.listaAE_DetrImp_en_PCF();  } }
        public int nuevaOPT(redflujo aRF, aqtOptimizador.Datos aDat)
        {
            // Index of the last advanced step. For example, opt_num_pasos_salto = 3 gives p = 2,
            // and that step's volume starts the next window.
            int p = Fechas.opt_num_pasos_salto - 1;
            rfAcuifero aAcuf = RF;
            // OJO
            // Poner aqui si es la primera optimización para coger como vol inicial el que viene del rf
            // No se cuenta con la lista de elem antes del primer step de Balanza para saber si es primera o no
            // El primer paso, la primera iteracion, está definido por el RF, ya definido para cero, o para los CR extiores en escoA
            if (Fechas.opt_i>0)
            {
                float v = Convert.ToSingle(aAcuf.get_V(p));
                // miModelo.nuevaOpt receives p and volDI before the same volume v is set as V0 on
                // both the rfAcuifero and the model, so both start the window alike.
                miModelo.nuevaOpt(p, volDI);
                aAcuf.def_V0(v);
                miModelo.defineV0(new float[1] { v });
            }

            // Every outlet flow for every step is zeroed before the model is recomputed.
            for (int PCF = 0; PCF < nPCF; PCF++)
            {
                for (int i = 0; i < nOpt; i++)
                {
                    aAcuf.def_PCf(PCF, i, 0.0);
                }
            }
            if (miModelo.tipoAcuifero == (int)Type_Elem.e_SubTVarLibEspSup1)
            {
                float[] alfa = aDat.get_serie(CodElem, nOpt, Series_Temporales.CodVariable.ACUIFERO_ALFAMINEV, 
                    (eTipoDatoSerie)2, null, false);
                // For the three-level type, a missing alfa series aborts with an exception.
                if (alfa == null) throw new Exception(Comm.msg(2) + " Acu. tres niveles");
                for (int t = 0; t < nOpt; t++)
                    miModelo.miAcu3n.DefAlfaEv(t, alfa[t]);
            }
            else if (miModelo.tipoAcuifero == (int)Type_Elem.e_ManantialAforado )
            {
                // Each step's maximum gauged spring outflow is set from this series.
                float[] Q = aDat.get_serie(CodElem, nOpt, Series_Temporales.CodVariable.ACUIFERO_NIVELMAXAFORA,
                    XD.ManantialDatosAforado, null, false);
                for (int t = 0; t < nOpt; t++)
                {
                    aAcuf.def_PCfMax(t, Q[t], aRF.OOK);
                }
            }
            return 0;
        }

        public float calcula(aqtOptimizador.Datos aD, redflujo aRF)
        {
            rfAcuifero miRF = RF;
            // recarga de los elementos ARRIBA 
            float[] R = new float[nAE * nOpt];
            for (int i = 0; i < nAE; i++)
            {
                for (int t = 0; t < nOpt; t++)
                {
                    R[i * nOpt + t] = Convert.ToSingle(-miRF.get_AE(i, t));
                }
            }
            // Caudal impuesto en cada paso. Si cambia, solo afecta al paso siguiente, usamos la que había en el paso anterior
            if (nOpt > 1)
            {
                for (int i = 0; i < nPCF; i++)
                {
                    for (int t = 0; t < nOpt - 1; t++)
                    {
                        if (volDI[nOpt * i + t] > 0.0001f)
                        { // OJO: Hay acuíferos que se "detraen" caudales impuestos salientes?
                            // OJO: El vol impuesto lo detraen los modelos, 
                            R[aeDI[i] * nOpt + t + 1] += volDI[nOpt * i + t];
                        }
                    }
                }
            }
            miModelo.def_R(R);
            miModelo.calcula1();
            float[] df = new float[nPCF * nOpt];
            float dif = 0;
            for (int i = 0; i < nPCF; i++)
            {
                double[] ñ = miModelo.get_PCF(i);
                for (int t = 0; t < nOpt; t++)
                {
                    pcf[t + nOpt * i] = ñ[t];
                    df[t + nOpt * i] = Convert.ToSingle(pcf[t + nOpt * i] - pcf0[t + nOpt * i]);
                    // The square root of a square is the absolute value, so dif sums |pcf-pcf0|;
                    // for example, changes of 0.3 and -0.2 give 0.5.
                    dif += (float)Math.Sqrt(df[t + nOpt * i] * df[t + nOpt * i]);
                }
            }
            // se actualizan volDI
            for (int i = 0; i < nPCF; i++)
            {
                for (int t = 0; t < nOpt; t++)
                {
                    float Q = Convert.ToSingle(miRF.get_DI(i, t));
                    if (Q > 0.0001f)
                        volDI[nOpt * i + t] = Q;
                    else
                        volDI[nOpt * i + t] = 0;
                }
            }
            // Y, oh, el final debe ser igual al del rf, en un entorno aceptable
            float v2 = miModelo.get_V(nOpt - 1);
            float v1 = Convert.ToSingle(miRF.get_V(Fechas.opt_num_pasos_salto - 1));
            // The gap between the model's final volume and the rfAcuifero volume at the last
            // advanced step also counts toward dif.
            dif += (float)Math.Sqrt((v2 - v1) * (v2 - v1));
            // correcion en salias del acu. sumat transformado por el beta no baja cuando el nivel baja bajo POO 
            if (miModelo.tipoAcuifero == (int)Type_Elem.e_SubVarSumaSalidas) dif = (float)0.0;
            if (dif < 0.0001f) cumple = true;
            else cumple = false;
            return (float)0.0;
        }

        public bool cumple;
        public int actualiza(aqtOptimizador.Datos aDat, redflujo aRF)
        {
            rfAcuifero miAcu = RF;
            for (int i = 0; i < nPCF; i++)
            {
                for (int t = 0; t < nOpt; t++)
                {
                    // Copying to pcf0 here means the next calcula measures change against exactly
                    // what the rfAcuifero received.
                    miAcu.def_PCf(i, t, pcf[i * nOpt + t]);
                    pcf0[i * nOpt + t] = pcf[i * nOpt + t];
                }
            }
            // Spring limits are reapplied the same way as in nuevaOPT, but this test uses the
            // rfAcuifero's tipoAcu rather than miModelo's type.
            if (miAcu.tipoAcu == (int)Type_Elem.e_ManantialAforado)
            {
                float[] Q = aDat.get_serie(CodElem, nOpt, Series_Temporales.CodVariable.ACUIFERO_NIVELMAXAFORA,
                    XD.ManantialDatosAforado, null, false);
                for (int t = 0; t < nOpt; t++)
                {
                    miAcu.def_PCfMax(t, Q[t],aRF.OOK);
                }
            }
            return 0;
        }



    }
}
