/*
 * Ties a user node to the graph nodes that represent it. The constructor taking an Ook claims one
 * new node, and Embalse marks the node as a reservoir spanning nPasos further node numbers without
 * creating them. rfTomaEmbalse reads and bounds a block of consecutive arcs, one per time step,
 * starting at arco1grafOpt.
 */
namespace aqtRedFlujo
{
    public class rfNudo
    {
        public int nudoGrafOpt1, nudoGrafOptF, nudoUser1;
        public bool esEmbalse;
        public void Embalse(int nPasos)
        {
            esEmbalse = true;
            nudoGrafOptF = nudoGrafOpt1 + nPasos;
        }
        public rfNudo(int aiUs,Ook aOok)
        {
            nudoUser1 = aiUs;
            nudoGrafOpt1 = aOok.add_Nodo();
            nudoGrafOptF = nudoGrafOpt1;
            esEmbalse = false;            
        }
        public rfNudo()
        {
            nudoUser1 = 0; nudoGrafOpt1 = 0; nudoGrafOptF = 0; esEmbalse = false;
        }
    }
    public class rfTomaEmbalse : rfNudo
    {
        public int arco1grafOpt;
        private Ook MiOOK;
        /// <summary>
        /// The parameterless base constructor runs first, so no graph node is taken here.
        /// </summary>
        public rfTomaEmbalse(int aiUs,Ook aook)
        {
            nudoUser1 = aiUs;
            MiOOK = aook;
        }

        public int def_QMax(int nOp,ref float[] q,Ook aOOK)
        {
            for (int i = 0; i < nOp; ++i)
            {
                MiOOK.ed_max(arco1grafOpt + i, q[i]);
            }
            return 0;
        }
        public decimal get_Dotaccion(int iPaso)
        {
            return MiOOK.get_max(arco1grafOpt + iPaso);
        }
        public decimal get_Suministro(int iPaso)
        {
            return MiOOK.get_flujo(arco1grafOpt + iPaso);
        }
    }
}
