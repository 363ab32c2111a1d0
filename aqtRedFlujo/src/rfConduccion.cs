/*
 * Reads and bounds the arcs of one channel in a shared Ook, laid out per time step as three arcs
 * from arco1grafOpt: the first carries the maximum flow and the third the user cost. Further
 * blocks hang off these: minimum flow arcs (two per tranche), flood bypass arcs (four per step),
 * and either two aquifer exchange arcs or one seepage arc per step. conAcuOfilt records which of
 * the last two was built, so get_filtracion and def_filtracion use the right stride. The add
 * methods must run after arco1grafOpt is set and before inicia.
 */
using System;
using System.Linq;
using aqtComunes;

namespace aqtRedFlujo
{
    public class rfConduccion
    {
        public int CodElemento, nudoUser1, nudoUserF;
        private int TamOpt;

        public int arco1grafOpt;
        public int arco1qmin, ntramosQmin;
        public int arco1Crecidas;
        public int arco1ConAcu;
        private int conAcuOfilt;
        public rfSeguimiento Aforo { get; set; }
        private Ook aOOK;
        public rfConduccion(int ce, int n1, int nf,int aTamOpt,Ook _aOOK)
        {
            CodElemento = ce;
            nudoUser1 = n1;
            nudoUserF = nf;
            arco1qmin = 0;arco1Crecidas = 0;arco1ConAcu = 0;
            arco1grafOpt = 0;
            ntramosQmin = 0;
            conAcuOfilt = 0;
            aOOK = _aOOK;
            TamOpt = aTamOpt;
        }
        public decimal get_Qentra(int iPaso)
        {
            return aOOK.get_flujo(arco1grafOpt + iPaso * 3);
        }
        public decimal get_Qsale(int iPaso)
        {
            return aOOK.get_flujo(arco1grafOpt + iPaso * 3 + 2);
        }
        /// <summary>
        /// For each step, writes into q the flows of the first and third of its four flood arcs and
        /// returns their total; returns -1 when there are no flood arcs.
        /// </summary>
        public float get_excesoCrecida(int nOp,float[] q,Ook aOOK)
        {
            if (arco1Crecidas == 0)
                return -1;
            float exceso = 0;
            for (int i = 0; i < nOp; ++i)
            {
                q[i] = Convert.ToSingle(aOOK.get_flujo(arco1Crecidas + 4 * i) + 
                    aOOK.get_flujo(arco1Crecidas + 4 * i+2));
                exceso += q[i];
            }
            return exceso;
        }
        /// <summary>
        /// Bounds the first arc of each step's flood block, the one added with bound 0 and cost
        /// KsRF.KCOND5QM2; returns -1 when there are no flood arcs.
        /// </summary>
        public int def_CCrecidas(int nOp, float q, Ook aOOK)
        {
            if (arco1Crecidas == 0) return -1;
            for (int i = 0; i < nOp; ++i)
            {
                aOOK.ed_max(arco1Crecidas + i * 4, q);
            }
            return 0;
        }
        /// <summary>
        /// For each step, adds a pair of opposite arcs between channel node acta + 2i and aquifer
        /// node iNodoPCF + i, unbounded until def_conexionAcuifero.
        /// </summary>
        public void add_conexionAcuifero(int iNodoPCF)
        {
            int acta = aOOK.get_ifinNodo(arco1grafOpt+1);
            for (int i = 0; i < TamOpt; ++i)
            {
                int j=aOOK.add(acta + 2 * i, iNodoPCF + i);
                if (i == 0) arco1ConAcu = j;
                aOOK.add(iNodoPCF + i, acta + 2 * i);
            }
            conAcuOfilt = 2;
        }
        /// <summary>
        /// A positive q opens only the arc from the aquifer to the channel; a zero or negative q
        /// opens only the arc into the aquifer, with bound -q.
        /// </summary>
        public void def_conexionAcuifero(float[] q, int nOp, Ook aOOK)
        {
            for (int i = 0; i < nOp; i++)
            {
                if (q[i] > 0)
                {
                    aOOK.ed_max(arco1ConAcu + i * 2 + 1, q[i]); aOOK.ed_max(arco1ConAcu + i * 2, 0f);
                }
                else
                {
                    aOOK.ed_max(arco1ConAcu + i * 2 + 1, 0f);
                    aOOK.ed_max(arco1ConAcu + i * 2, -q[i]);
                }
            }
        }
        public void def_conexionAcuifero0(int nOp, Ook aOOK)
        {
            for (int i = 0; i < nOp; i++)
            {
                aOOK.ed_max(arco1ConAcu + i * 2 + 1, 0f);
                aOOK.ed_max(arco1ConAcu + i * 2, 0f);
            }
        }
        /// <summary>
        /// With exchange arcs this is outflow minus inflow for the step; with a seepage arc it is
        /// that arc's flow.
        /// </summary>
        public decimal get_filtracion(int iOpt)
        {
            decimal f = aOOK.get_flujo(arco1ConAcu + iOpt*conAcuOfilt);
            if (conAcuOfilt == 2)
                f -= aOOK.get_flujo(arco1ConAcu + iOpt * conAcuOfilt + 1);
            return f;
        }
        /// <summary>
        /// Adds one arc per step from channel node inCondActa + 2i to the aquifer node (node 2 by
        /// default). Each arc is fixed at zero until def_filtracion and costed at -40000, so the
        /// solver favors using it.
        /// </summary>
        public void add_filtracion(int iNodoAE)
        {
            int inCondActa = aOOK.get_ifinNodo(arco1grafOpt+1), inodoAE = iNodoAE;
            if (iNodoAE < 1) inodoAE = 2;
            for (int i=0;i<TamOpt;++i)
            {
                int icd=aOOK.add(inCondActa + 2 * i, inodoAE + i);
                if (i == 0) arco1ConAcu = icd;
                aOOK.ed_max(icd, 0f);aOOK.ed_min(icd, 0f);
                aOOK.ed_cost(icd, -40000);
            }
            conAcuOfilt = 1;
        }
        public void def_filtracion(float val,int iOpt)
        {
            if (arco1ConAcu > 0)
            {
                int iarc = arco1ConAcu + iOpt * conAcuOfilt;
                aOOK.ed_max(iarc, val);
                aOOK.ed_min(iarc, 0M);
            }
        }
        public void def_CaudalMaximo(int iPaso,float valor)
        {
            aOOK.ed_max(arco1grafOpt+ iPaso*3, valor);
        }
        /// <summary>
        /// Only raises the bound of the step's first minimum flow arc, never lowers it.
        /// </summary>
        public void def_CaudalGenerador(int iPaso,decimal valor)
        {
            int iarc = arco1qmin + 2 * ntramosQmin * iPaso;
            decimal aux = aOOK.get_max(iarc);
            if (aux < valor)
                aOOK.ed_max(iarc, valor);
        }
        public float get_CaudalMaximo(int iPaso)
        {
            return Convert.ToSingle(aOOK.get_max(arco1grafOpt + iPaso * 3));
        }
        public void def_ReduccionCaudalMinimo(int iPaso,float valor)
        {
            int iarc = arco1qmin + 2 * ntramosQmin * iPaso;
            aOOK.ed_max(iarc, valor);
        }
        /// <summary>
        /// nFr is kept within 0 to 5 and gives ntramosQmin = nFr + 1 tranches. Per step, a first
        /// arc from channel node nt2 + 2i to a new node carries the priority cost KsRF.KCOND1 +
        /// KsRF.KCOND2P * nPri, and an uncosted arc goes on to node nt2 + 2i + 1. Each further
        /// tranche j adds a parallel pair between the same two nodes through another new node, with
        /// the second arc costed KsRF.KCOND3N * j, so each step holds 2 * ntramosQmin arcs.
        /// </summary>
        public int add_CaudalMinimo(int nPri,int nFr=0)
        {
            nFr = Math.Max(0, Math.Min(nFr, 5));
            int nt2 = aOOK.get_ifinNodo(arco1grafOpt);
            ntramosQmin = nFr + 1;
            for (int i = 0; i < TamOpt; ++i)
            {
                int icqm = aOOK.add(nt2 + 2 * i, true);
                if (i == 0) arco1qmin = icqm;
                aOOK.ed_cost(icqm, KsRF.KCOND1 + KsRF.KCOND2P * nPri);
                int nudo2 = aOOK.get_ifinNodo(icqm);
                int nudo3 = nt2 + 1 + 2 * i;
                int icc = aOOK.add(nudo3, false);
                for (int j = 1; j < ntramosQmin; ++j)
                {
                    aOOK.add(nudo2, true);     // Puede salir de XX002
                    icc = aOOK.add(nudo3,false);      // Puede llegar a XX001
                    aOOK.ed_cost(icc, KsRF.KCOND3N * j);
                }
            }
            return 0;
        }
        public decimal Get_CaudalMinimo(int iPaso)
        {
            int icqm = arco1qmin + 2 * ntramosQmin * iPaso;
            return aOOK.get_max(icqm);
        }
        /// <summary>
        /// The first arc of each step gets aQmin[i], and the first ntramosQmin - 1 arcs into node
        /// nt2 + 2i + 1 get cumulative shares: aQmin 10 with fractions 0.3 and 0.6 gives 3 and 3,
        /// leaving the last tranche unbounded.
        /// </summary>
        public void def_CaudalMinimo(float[] afrqm,float[] aQmin)
        {
            int v = ntramosQmin;
            for (int i = 0; i < TamOpt; ++i)
            {
                int icqm = arco1qmin + 2 * v * i;
                aOOK.ed_max(icqm, aQmin[i]);
                float s = 0;
                for (int j = 0; j < v - 1; ++j)
                {
                    float xx = Math.Max( 0,aQmin[i] * afrqm[j] - s);
                    int icc = icqm + 2 * j + 1;
                    aOOK.ed_max(icc, xx);
                    s += xx;
                }
            }
        }
        /// <summary>
        /// For each step, adds two paths of two arcs from origin node n1 + i to node iOrig + 2i.
        /// One has bound 0 and cost KsRF.KCOND5QM2 and is opened later by def_CCrecidas; the other
        /// is unbounded with cost KsRF.KCOND4MAX. A v above 0.0001 also caps the step's first
        /// channel arc.
        /// </summary>
        public void add_CCrecidas(float v)
        {
            int ar = arco1grafOpt;
            int n1 = aOOK.get_NodoOrigen(ar);
            int iOrig = aOOK.get_ifinNodo(ar);
            int s;
            for (int i = 0; i < TamOpt; ++i)
            {
                s = aOOK.add(n1+i, true);
                if (i == 0)
                    arco1Crecidas = s;
                aOOK.ed_max(s, 0M);
                aOOK.ed_cost(s, KsRF.KCOND5QM2);
                aOOK.add(iOrig + i * 2, false);
                s = aOOK.add(n1 + i, true);
                aOOK.ed_cost(s, KsRF.KCOND4MAX);
                aOOK.add(iOrig + i * 2, false);
                if(v>0.0001f)aOOK.ed_max(ar+i*3, v);
            }
        }
        /// <summary>
        /// Puts cost cf on the third arc of every step.
        /// </summary>
        public void def_costeUsuario(int cf)
        {
            for (int i = 0; i <TamOpt; ++i)
                aOOK.ed_cost(arco1grafOpt + 2+3*i, cf);
        }
    }

}
