/*
 * Holds the parameters of one channel reach and a zeroed profile per contaminant. The profile
 * covers points spaced incre_x apart along the reach.
 */
using System;
using System.Collections.Generic;

namespace AqtCal.Comunes
{
    public class Conduc
    {
        public int op_sim;		   //0: transporte
									//1: mezcla
									//2: decaimiento
									//3: transformacion
									//4: memoria
									//5: ley (conservativo)
									//6: volatilizacion
									//7: sedimentacion
									//9: termica
										//10: hid+mezcla
                                        //11:hid+transformacion
        public double e_disp;
        public double largo;
        public double incre_x;
        public double coef_v;
        public double exp_v;
        public double coef_h;
        public double exp_h;
        public int numint;
        public bool op_respar = false;
        public int op_hidr = 2;
        public bool op_difu = false;
        public int cod_acu = 0;
        /// <summary>
        /// Keyed by contaminant code, with one value per point along the reach, sized by crea_aux.
        /// </summary>
        public Dictionary<int, double[]> sol_int = new Dictionary<int, double[]>();
        public void crea_aux()
        {
            // Both ends of the reach count as points, for example largo 1000 and incre_x 100 give
            // 11 points. Convert.ToInt32 rounds the quotient, so 1000/300 = 3.33 gives 4 points. A
            // zero incre_x makes the quotient infinite or NaN and the conversion throws.
            numint = 1 + Convert.ToInt32(largo / incre_x);
            for (int i = 0; i < Co.num_cont; i++)
            {
                int c = Co.cod_cont[i];
                // Add throws on a repeated code, so crea_aux may run only once per object and only
                // after Co is filled.
                sol_int.Add(c, new double[numint]);
                for (int j = 0; j < numint; j++)
                {
                    sol_int[c][j] = 0;
                }
            }
        }
    }
}
