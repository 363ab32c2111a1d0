/*
 * Reads and sets the flows and bounds of one reservoir's arcs in a shared Ook, where each kind of
 * arc forms a block starting at an arco1 field. Storage carried between steps starts at
 * arco1grafOpt + 1 and releases follow the storage block; management levels, minimum volume and
 * dead volume use a stride of two. A step's storage is the sum of its storage, level, minimum and
 * dead volume arcs, and its inflow is what reaches the step's node minus the previous storage.
 * add_volumenMuerto needs capacidad and nBalVf set first, since it uses both.
 */
using System;
using System.Linq;

namespace aqtRedFlujo
{
    public class rfEmbalse
    {
        public int miNudo, CodElem;
        public int nBalVf { get; internal set; }
        public rfSeguimiento Aforo { get; set; }
        public rfSeguimiento AforoVolumen { get; set; }
        public int arco1grafOpt;
        public float capacidad, VM;
        public int prioridad;
        public int arco1Vmin, arco1Evap, arco1Filtr, arco1P, arco1Vges, nTramosGestion, arco1Vert, arco1QMaxVert;
        public int nTramosQMaxVert = 1;
        private rfNudo nudoRF;
        private int tamOpt, arco1VMuerto = 0;
        private Ook miOOK;
        public rfEmbalse(int aNudo, int aCE, rfNudo anrf, Ook aOOK)
        {
            miNudo = aNudo;
            CodElem = aCE;
            nTramosGestion = 0;
            arco1Vmin = 0;
            arco1Evap = 0;
            arco1Filtr = 0;
            arco1P = 0;
            arco1Vges = 0;
            arco1Vert = 0;
            arco1QMaxVert = 0;
            VM = 0;
            tamOpt = aqtOptimizador.Fechas.opt_num_pasos;
            miOOK = aOOK;
            nudoRF = anrf;
        }

        /// <summary>
        /// iPaso = -1 gives the initial volume arc. Otherwise, absent minimum or dead volume arcs
        /// shorten the list and the dead volume entry moves into the freed slot: with two levels,
        /// no minimum and dead volume present, tam falls from 5 to 4 and afVol[3] holds the dead
        /// volume arc.
        /// </summary>
        public decimal get_volumen(int iPaso)
        {
            if(iPaso==-1)
                return miOOK.get_flujo(arco1grafOpt);
            int tam = nTramosGestion + 3;
            int[] afVol = new int[tam];
            afVol[0] = arco1grafOpt + iPaso + 1;
            for (int i = 0; i < nTramosGestion; ++i)
                afVol[i + 1] = arco1Vges + iPaso * 2 * nTramosGestion + i * 2;
            if (arco1Vmin > 0)
                afVol[nTramosGestion + 1] = arco1Vmin + iPaso * 2;
            else
                tam--;
            if (arco1VMuerto > 0)
                afVol[tam - 1] = arco1VMuerto + iPaso * 2;
            else
                tam--;
            decimal v = miOOK.get_flujoSuma(afVol, tam);
            return v;
        }
        /// <summary>
        /// Sums every arc entering the node where step iPaso's storage arc ends, then subtracts the
        /// previous storage; for step 0 the initial volume is removed. A node with no entering arc
        /// throws.
        /// </summary>
        public decimal get_Entrada(int iPaso)
        {
            decimal d = default(decimal);
            int nudo = miOOK.get_ifinNodo(arco1grafOpt+iPaso);
            int[] rios = miOOK.get_arcosA_nudo(nudo);
            foreach(int v in rios)
            {
                d = d + miOOK.get_flujo(v);
            }
            d = d - get_volumen(iPaso - 1);
            return d;
        }
        /// <summary>
        /// Release arc of the step plus the spills from get_vertido.
        /// </summary>
        public decimal get_Suelta(int iPaso)
        {
            decimal su = miOOK.get_flujo(this.arco1grafOpt + tamOpt + iPaso+ 1);
            su = su + get_vertido(iPaso);
            return su;
        }
        public decimal get_evaporacion(int iPaso)
        {
            if (arco1Evap > 0)
                return miOOK.get_flujo(arco1Evap + iPaso);
            return 0;
        }
        public decimal get_precipitacion(int iPaso)
        {
            if (arco1P > 0)
                return miOOK.get_flujo(arco1P + iPaso);
            return 0;
        }
        /// <summary>
        /// Spill arcs come two per step and capped spill arcs nTramosQMaxVert per step; only the
        /// first arc of each block is read.
        /// </summary>
        public decimal get_vertido(int iPaso)
        {
            decimal v = default(decimal);
            if (arco1Vert > 0)
                v = miOOK.get_flujo(arco1Vert + iPaso*2);
            if (arco1QMaxVert > 0)
                v = v + miOOK.get_flujo(arco1QMaxVert + iPaso * nTramosQMaxVert);
            return v;
        }
        /// <summary>
        /// Only CAPACIDAD selects arcs, namely the storage arcs of each step; every other key,
        /// known or not, returns -1 without editing anything.
        /// </summary>
        public int def_costo(string sCos, float valor, int nPasos, Ook aOOK)
        {
            int arc=-1,incremento=1;
            switch (sCos)
            {
                case "EMUERTO":
                    break;
                case "VMIN":
                case "V1":
                case "V2":
                case "V3":break;
                case "CAPACIDAD": arc = 1 + arco1grafOpt; break;
            }
            if (arc < 1) return -1;
            for (int i = 0; i < nPasos; ++i) 
            {
                aOOK.ed_cost(arc + i * incremento, valor);
            }
            return 0;
        }
        /// <summary>
        /// Adds one arc per step from the reservoir node to the aquifer node (node 2 when none is
        /// given), assuming both are numbered consecutively by step. Bounds stay at zero until
        /// def_filtracion.
        /// </summary>
        public void add_filtracion(int iNodoAE,int nOp, Ook aOOK)
        {
            int inodo = aOOK.get_ifinNodo(arco1grafOpt), inodoAE = iNodoAE;
            if (iNodoAE < 1) inodoAE = 2;
            for (int i = 0; i < nOp; ++i)
            {
                int icti = aOOK.add(inodo + i, inodoAE+i);
                if (i == 0) arco1Filtr = icti;
                aOOK.ed_max(icti, 0f);aOOK.ed_min(icti, 0f);
                aOOK.ed_cost(icti, KsRF.KForz);
            }
        }
        public void def_filtracion(float f,int t,Ook aOOK)
        {
            aOOK.ed_max(arco1Filtr+t, f);
        }
        public void def_evaporacion(float ev,int t,Ook aOOK)
        {
            aOOK.ed_max(arco1Evap + t, ev); aOOK.ed_min(arco1Evap + t, ev);
        }
        public decimal get_filtracion(int iPaso)
        {
            if (arco1Filtr > 0)
                return miOOK.get_flujo(arco1Filtr + iPaso);
            return 0;
        }
        /// <summary>
        /// vFr holds nTramosGestion levels per step, read in order. For each step the levels become
        /// increments above the dead volume, and the storage arc keeps what lies above the highest
        /// level: VM = 10, levels 30 and 50 and capacity 100 give arcs of 20 and 20 and a storage
        /// bound of 50.
        /// </summary>
        public void def_nivelesGest(float[] vFr)
        {
            int j = 0, iarc = arco1Vges;
            int nv = nTramosGestion;
            float k;
            float volAc = VM, VMax = capacidad, v1;
            for (int i = 0; i < tamOpt; ++i)
            {
                v1 = volAc;
                for (int n = 0; n < nv; ++n)
                {
                    k = Math.Max(0, vFr[j] - v1);
                    v1 = Math.Max(vFr[j++], v1);
                    miOOK.ed_max(iarc, k);
                    iarc += 2;
                }
                k = Math.Max(0, VMax - v1);
                int arc = arco1grafOpt + 1 + i;
                miOOK.ed_max(arc, k);
            }
        }
        public void def_Capacidad(float v)
        {
            capacidad = v;
            for (int i = 0; i < tamOpt; ++i)
            {
                miOOK.ed_max(arco1grafOpt + 1 + i, v);
            }
        }
        public void add_precipitacion()
        {
            int idNudo = nudoRF.nudoGrafOpt1, icArc;
            for (int i = 0; i < tamOpt; ++i)
            {
                icArc = miOOK.add(i + 1, idNudo + i);
                if (i == 0) arco1P = icArc;
                miOOK.ed_max(icArc, 0M);
            }
        }
        /// <summary>
        /// For each step, a side path of two arcs runs from node nd + i, counted from the end of
        /// arco1grafOpt, to node nd + i + 1, or to nBalVf in the last step. It carries up to VM at
        /// cost KsRF.KEMB1, and the storage arc's bound is cut by VM.
        /// </summary>
        public void add_volumenMuerto(float v)
        {
            VM = Math.Min(capacidad, v);
            int nd = miOOK.get_ifinNodo(arco1grafOpt);
            for (int i = 0; i < tamOpt; ++i)
            {
                int d = miOOK.add(nd + i, true);
                if (i == 0) arco1VMuerto = d;
                int n = nd + 1 + i;
                if (i == tamOpt - 1) n = nBalVf;
                d = miOOK.add(n, false);
                miOOK.ed_cost(d, KsRF.KEMB1);
                miOOK.ed_max(d, VM);
                miOOK.ed_max(arco1grafOpt + 1 + i, capacidad - VM);
            }
        }
    }
}
