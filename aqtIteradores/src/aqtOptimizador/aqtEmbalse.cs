/*
 * Extends the common element with reservoir data: a table of level, surface and volume rows, a
 * capacity read from the reservoir record, and a link to its flow-network reservoir.
 * Def_NivelesEmbalse builds nFracVol management levels for every optimization step from series
 * read through CargaSeriesCSV. It then hands the flat array to RF.def_nivelesGest, so XD, RF and
 * nFracVol must be set before it is called.
 */
using MiraRa.CSV;
using aqtRedFlujo;
using System;
using System.Collections.Generic;
using aqtDatos;
using aqtComunes;

namespace aqtOptimizador
{
    /// <summary>
    /// Clase aqtEmbalse que extiende XDEmbalse (que es un registro de embalses de los datos CSV)
    /// añadiendo los datos necesarios para el optimizador.
    /// </summary>
    public class aqtEmbalse : Elemento
    {
        public List<XD_EmbGeom> CotaSup;
        public float V0, qmax;
        public float cap
        {
            get
            {
                // Reading cap before XD is assigned throws instead of returning a default
                // capacity.
                if (XD != null)
                    return (float)XD.Capacidad;
                else
                    throw new Exception("Error embalse no definido");
            }
        }
        public int nFracVol
        {
            get; set;
        }
        /// <summary>
        /// Builds a new array on every call from one column of the geometry table: 0 gives levels,
        /// 1 gives surfaces and any other value gives volumes. Each read of cota, sup or vol
        /// therefore allocates a fresh copy.
        /// </summary>
        private float[] get1deCotaSupVol(int c0s1v2)
        {
            int i = 0;
            float[] ret = new float[CotaSup.Count];
            foreach (XD_EmbGeom fila in CotaSup)
                if (c0s1v2 == 0)
                    ret[i++] = (float)fila.Cota;
                else if (c0s1v2 == 1)
                    ret[i++] = (float)fila.Superficie;
                else
                    ret[i++] = (float)fila.Volumen;
            return ret;
        }
        public float[] cota
        {
            get { return get1deCotaSupVol(0); }
        }
        public float[] sup
        {
            get { return get1deCotaSupVol(1); }
        }
        public float[] vol
        {
            get { return get1deCotaSupVol(2); }
        }
        public int nDatCSV { get { return CotaSup.Count; } }

        /// <summary>
        /// Objeto MiniXD (mini XML de datos para el embalse)
        /// </summary>
        public XDEmbalses XD { get; set; }

        public aqtEmbalse(XDElemento e) : base(e)
        {
        }
        public rfEmbalse RF { get; set; }

        /// <summary>
        /// Define los niveles de referncia del Embalse (definltaVol_nlev y nlev) a usar durante
        /// la optimización.
        ///    opt_deltaVol_nlev[i] = (-1,-2,-3) volumen inicial menor de los        -1: Embalse Regulable 
        ///                           nlev(PlanG,MinAn,MaxAn,Obj1,Obj2,Obj3...)     -2: Embalse Meta anual
        ///                           sin control de operación                      -3: Embalse de control de caudal
        /// 
        /// </summary>
        public void Def_NivelesEmbalse(aqtDatos.CargaSeriesCSV ss)
        {
            int np = Fechas.opt_num_pasos;
            int nf = nFracVol, i, j;
            if (nf > 0)
            {
                // Levels are stored step by step: step i owns slots i*nf to i*nf+nf-1. With nf = 3
                // and np = 2, lev holds 6 values and step 1 starts at index 3.
                int nv = nf * np;
                float[] lev = new float[nv];
                float[] aux = null;

                // Slot 0 of each step is filled only when a minimum volume is defined and the
                // series is found; otherwise it stays 0.
                if (XD.DefVolumenMinimo == true)
                    aux = ss.Get_Serie(CodElemento, 103, np, XD.TipoVolumenMinimo.Value);
                if (aux != null)
                {
                    for (i = 0; i < np; i++)
                        lev[i * nf] = aux[i];
                }
                if (nf > 1)
                {
                    // The last slot of each step takes the series read with code 101.
                    // TipoVolumenMaximo must have a value, or .Value throws.
                    aux = ss.Get_Serie(CodElemento, 101, np, XD.TipoVolumenMaximo.Value);
                    if (aux != null)
                    {
                        for (i = 0; i < np; i++)
                            lev[i * nf + (nf - 1)] = aux[i];
                    }
                    if (nf > 2)
                    {
                        // The middle nf-2 slots take the objective series numbered from 1. With nf
                        // = 4, j = 0 and j = 1 fill slots 1 and 2 with series 1 and 2.
                        for (j = 0; j < (nf - 2); j++)
                        {
                            aux = ss.Get_Serie(CodElemento, 151, np, XD.TipoVolumenObjetivo.Value, j + 1);
                            if (aux != null)
                            {
                                for (i = 0; i < np; i++)
                                    lev[i * nf + (j + 1)] = aux[i];
                            }
                        }
                    }
                }
                // Runs only when nf > 0; with nFracVol at zero, the network levels are left
                // untouched.
                RF.def_nivelesGest(lev);
            }
        }
    }
}
