/*
 * Fixes one element's inflow for every time step by giving each of its arcs, two per step from
 * arco1grafOpt, equal lower and upper bounds.
 */
using aqtComunes;

namespace aqtRedFlujo
{
    public class rfAportacion
    {
        public int CodElemento, nudoUserF;
        public rfSeguimiento Aforo { get; set; }
        public int arco1grafOpt;
        private Ook miOOK;
        public rfAportacion(int nf,int ce,Ook aOOK)
        {
            nudoUserF = nf;
            CodElemento = ce;
            miOOK = aOOK;
        }
        public decimal get_valor(int iPaso)
        {
            return miOOK.get_max(arco1grafOpt + iPaso*2);
        }
        public void def_Aportacion(float[] valores)
        {
            for (int i = 0; i < aqtOptimizador.Fechas.opt_num_pasos; ++i)
            {
                // Negative values are reported and replaced by 0, in the caller's array as well.
                if (valores[i] < 0)
                {
                    miConsola.WriteLine(Comm.msg(62));
                    valores[i] = 0;
                }
                miOOK.ed_max(arco1grafOpt + 2 * i, valores[i]);
                miOOK.ed_min(arco1grafOpt + 2 * i,valores[i]);
            }
        }
    }
}
