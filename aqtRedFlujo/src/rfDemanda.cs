/*
 * Wraps one demand element of the flow network and reads or writes its per-step arcs through the
 * shared Ook solver handle. Arcs are found by arithmetic on stored first-arc indices. The main
 * supply arc steps by 3 per time step and level arcs step by 2 per level. Intake, return and
 * pumping arcs sit in blocks of TamOpt consecutive arcs, one block per intake, return or pump. The
 * add_ methods build arcs and record their first index, so they must run before the matching def_
 * and get_ methods.
 */
using System;
using System.Collections.Generic;
using GAT=MiraRa;
using AT=aqtComunes;
using MiraRa.CSV;


namespace aqtRedFlujo
{
    public class rfDemanda
    {
        public GAT.CSV.XDElemento XD;
        public int arco1grafOpt;
        public int CodElemento;
        public int nudoT_IdUser;
        public int nudoT_Tipo;      // 0.- nudo simple, 1.- tipo Garbata, 2.- tipo Linked List
        public int nudoT_Tipo2;
        public int nNiveles;
        public int arco1Niv;
        public int nRetSup;         // Número de retornos Superficiales
        public int arco1RetSup;     // Después de tomas Linked List
        public int nRetSub;         // Número de retornos subterraneos o Filtraciones
        public int arco1RetSub;     // Después de tomas Linked List
        public int nTSup;             //  Número de tomas superficiales
        public int arco2TSup;       //  Después de tomas Linked List
        public int arco1Tsub;       //  Después de tomas Linked List
        public int nPrioridad;

        private Dictionary<int, rfSeguimiento> Aforos
        {
            get;
            set;
        }


        /// <summary>
        /// Holds the capacity given in the last add_bombeo call. def_bombeo reopens each pump at
        /// its own capacity, kept in qMaxBombeos.
        /// </summary>
        internal float qMaxBombeo;

        private List<float> qMaxBombeos = new List<float>();

        private Ook aOOK;
        public int nTSub = 0;
        private int TamOpt;
        public rfDemanda(GAT.CSV.XDElemento xd, Ook a_ook)
        {
            XD = xd;
            aOOK = a_ook;

            nNiveles = 0;
            nRetSup = 0;
            nRetSub = 0;
            nTSup = 0;
            arco1Tsub = 0;
            arco2TSup = 0;
            arco1RetSup = 0;

            // The step count, which sets the size of every block of per-step arcs.
            TamOpt = aqtOptimizador.Fechas.opt_num_pasos;
        }

        /// <summary>
        /// Sums the flow on the main arc and on each level arc for one step. With nNiveles = 2,
        /// arco1Niv = 100 and iPaso = 1, the level arcs are 104 and 106.
        /// </summary>
        public decimal get_Suministro(int iPaso)
        {
            int NN = nNiveles + 1;                       //  1º sera fijo, el que pertenece a Garbata, 
            int[] vArco = new int[NN];
            vArco[0] = this.arco1grafOpt + iPaso * 3;
            for (int i = 0; i < nNiveles; i++)
                vArco[i + 1] = arco1Niv + iPaso * nNiveles * 2 + 2 * i;
            return this.aOOK.get_flujoSuma(vArco, NN);
        }

        /// <summary>
        /// Sums the upper bounds of the same arcs that get_Suministro reads, so the two results
        /// match arc for arc.
        /// </summary>
        public decimal get_Dotaccion(int iPaso)
        {
            decimal dot = this.aOOK.get_max(this.arco1grafOpt + iPaso * 3);
            if (nNiveles > 0)
            {
                for (int i = 0; i < nNiveles; i++)
                    dot += this.aOOK.get_max(arco1Niv + iPaso * nNiveles * 2 + 2 * i);
            }
            return dot;
        }

        public decimal get_Deficit(int iPaso)
        {
            return get_Dotaccion(iPaso) - get_Suministro(iPaso);    //  puede ser negativo, superavit
        }

        /// <summary>
        /// Uses the step count passed in, not the field. With TamOpt = 12, intake 1 at step 3 is
        /// arc arco2TSup + 15.
        /// </summary>
        public decimal get_sumToma(int iPaso, int iToma, int TamOpt)  //  Devuelve suministro para cada olla y cada paso
        {
            return aOOK.get_flujo(this.arco2TSup + iToma * TamOpt + iPaso);

        }
        public decimal get_DotacionToma(int iPaso, int iToma)  //  Devuelve suministro para cada olla y cada paso
        {
            return aOOK.get_max(this.arco2TSup + iToma * TamOpt + iPaso);
        }


        /// <summary>
        /// Takes one arc from each surface return block for the step and sums their flows.
        /// </summary>
        public decimal get_retorno(int iPaso)
        {
            int[] vArco = new int[this.nRetSup];
            for (int i = 0; i < this.nRetSup; i++)
                vArco[i] = this.arco1RetSup + i * this.TamOpt + iPaso;
            return this.aOOK.get_flujoSuma(vArco, this.nRetSup);
        }

        public int def_retorno(int iPaso, int iRet, int TamOpt, Ook aOOK, float valor)  //  Def retorno superficial
        {
            int Arco = this.arco1RetSup + iRet * TamOpt + iPaso;
            aOOK.ed_max(Arco, valor);
            return 0;
        }

        /// <summary>
        /// Adds one arc per step, from the node that get_ifinNodo gives for the main arc to the
        /// same step of the target node. When iNodoAE is below 1, the target falls back to node 2.
        /// Both bounds start at zero, so no flow passes until def_filtracion raises the upper
        /// bound.
        /// </summary>
        public void add_filtracion(int iNodoAE, int nOp, Ook aOOK)
        {
            int iscr = aOOK.get_ifinNodo(this.arco1grafOpt);

            int nodDest = iNodoAE;
            if (iNodoAE < 1)
                nodDest = 2;

            for (int iPaso = 0; iPaso < nOp; iPaso++)
            {

                int Arco = aOOK.add(iscr + iPaso, nodDest + iPaso);
                if (iPaso == 0)
                    this.arco1RetSub = Arco;
                aOOK.ed_max(Arco, 0f);
                aOOK.ed_min(Arco, 0f);
                aOOK.ed_cost(Arco, KsRF.KForz);
            }
            this.nRetSub++;
        }

        /// <param name="iPaso"> Número de Paso</param>
        /// <param name="aOOK"> Dll Optimizador</param>
        /// <param name="valor"> valor de la Filtración</param>
        public int def_filtracion(int iPaso, Ook aOOK, float valor)  //  Def retorno Subterraneoo
        {
            // Relies on the loop in add_filtracion having received consecutive arc indices, one
            // per step, starting at arco1RetSub.
            int Arco = this.arco1RetSub + iPaso;
            aOOK.ed_max(Arco, valor);
            return 0;
        }

        public decimal get_filtracion(int iPaso)
        {
            return this.aOOK.get_flujo(this.arco1RetSub + iPaso);
        }


        /// <summary>
        /// Adds one arc per step from the step node of iNodoAE into the origin node of the main
        /// arc, bounded by qMax and priced by priority. Only the first pump sets arco1Tsub, because
        /// later pumps are found as blocks of TamOpt arcs after it.
        /// </summary>
        public void add_bombeo(int iNodoAE, float qMax, int imxPrio)
        {
            int nodoOrigen = aOOK.get_NodoOrigen(this.arco1grafOpt);
            int nodoDest = iNodoAE;

            for (int iPaso = 0; iPaso < TamOpt; iPaso++)
            {
                int Arco = aOOK.add(nodoDest + iPaso, nodoOrigen + iPaso);
                if (iPaso == 0 && arco1Tsub == 0)
                    this.arco1Tsub = Arco;
                aOOK.ed_max(Arco, qMax);
                aOOK.ed_min(Arco, 0f);
                aOOK.ed_cost(Arco, KsRF.KDEM2T * (imxPrio + 1));
            }
            qMaxBombeo = qMax;
            qMaxBombeos.Add(qMax);
            this.nTSub++;
        }


        public void def_bombeo(bool[] cerrar, int iBombeo)
        {
            // An index at or above the number of pumps added would point past the blocks that were
            // built, so it is rejected.
            if (iBombeo >= nTSub)
                throw new Exception("Indice equivocado del bombeo " + iBombeo + " a demanda " + XD.NomElem + " ");
            int Arco = arco1Tsub + iBombeo * this.TamOpt;   //  Arco se basa en el Primer Bombeo y el Siguiente
            for (int iPaso = 0; iPaso < TamOpt; iPaso++)
            {
                // cerrar needs an entry for every step. A true entry closes that step's pump arc
                // by setting its upper bound to zero.
                if (cerrar[iPaso])
                    aOOK.ed_max(Arco + iPaso, 0m);
                else
                    aOOK.ed_max(Arco + iPaso, qMaxBombeos[iBombeo]);
            }
        }

        public decimal get_bombeo(int iPaso, int iBombeo = -1)
        {
            decimal suma;
            // -1 returns the total over all pumps for the step. Any other value reads that pump's
            // single arc.
            if (iBombeo == -1)
            {
                int[] lista = new int[nTSub];
                for (int iB = 0; iB < nTSub; iB++)  //   Buscar nodo de Bombeo Optmzador
                    lista[iB] = arco1Tsub + iB * TamOpt + iPaso;
                suma = aOOK.get_flujoSuma(lista, nTSub);
            }
            else
                suma = this.aOOK.get_flujo(this.arco1Tsub + iBombeo * this.TamOpt + iPaso);
            return suma;
        }


        public void def_DotacionToma(int iToma, int iPaso, float valor)  //  Defnir dotación a las ollas de tusubr
        {
            int Arco = arco2TSup + iToma * this.TamOpt + iPaso;    //  el Número de Paso
            aOOK.ed_max(Arco, valor);
        }

        public void def_dotacion(int iPaso, float valor)
        {
            // Negative demand is logged and clamped to zero before it becomes an upper bound.
            if (valor < 0)
            {
                AT.miConsola.WriteLine("Dato demanda negativo en " + XD.NomElem + " se hace 0");
                valor = 0f;
            }

            aOOK.ed_max(this.arco1grafOpt + iPaso * 3, valor);

            // With exactly one surface intake, the intake arc copies the demand. With several
            // intakes, each must be set through def_DotacionToma.
            if (this.nTSup == 1)
            {
                aOOK.ed_max(this.arco2TSup + iPaso, valor);
            }
        }

        /// <summary>
        /// Only DOTACION selects arcs, namely the supply arc of each step (stride 3, as in
        /// def_dotacion); every other key returns -1 without editing anything.
        /// </summary>
        public int def_costo(string sCos, float valor)
        {
            int arc = -1, incremento = 3;
            switch (sCos)
            {
                case "DOTACION": arc = arco1grafOpt; break;
            }
            if (arc < 1) return -1;
            for (int i = 0; i < TamOpt; ++i)
            {
                aOOK.ed_cost(arc + i * incremento, valor);
            }
            return 0;
        }
        /// <summary>
        /// Sets the arc at arco1grafOpt to the urban cost KDEM1u, which is -10100 with the defaults
        /// against -1600 for KDEM1.
        /// </summary>
        public void DefTipoUrbana() {
            aOOK.ed_cost(this.arco1grafOpt, KsRF.KDEM1u);
        }

        public void Add_Aforo(int i, rfSeguimiento se)
        {
            // The dictionary is created on first use. Dictionary.Add throws if the same key is
            // added twice.
            if (Aforos == null)
                Aforos = new Dictionary<int, rfSeguimiento>();
            Aforos.Add(i, se);
        }
    }
}
