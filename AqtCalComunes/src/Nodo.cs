/*
 * A network node holding its flows, the codes of inflow elements and of links leaving and entering
 * it, and per-contaminant mass and state tables. Red.Crea_RF fills the lists and Red.OrdenaRF sets
 * orden. The dictionaries are empty until crea_masa and crea_rsk run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AqtCal.Comunes
{
    public class Nodo
    {
        public string nom;
        public int orden;
        public int tipo;
        public double qe;
        public double qs;
        /// <summary>
        /// apos holds codes of inflow elements, tr_agab holds codes of transfers leaving this node,
        /// and tr_agarr holds codes of transfers arriving at it.
        /// </summary>
        public List<int> apos = new List<int>();
        public List<int> tr_agab = new List<int>();
        public List<int> tr_agarr = new List<int>();
        public Dictionary<int, double> Me = new Dictionary<int, double>();
        public Dictionary<int, double> Ms = new Dictionary<int, double>();
        public Dictionary<int, int[,]> Rsk = new Dictionary<int, int[,]>();

        public Nodo(string nomi, int tipi)
        {
            nom = nomi;
            tipo = tipi;
            // -999 means not yet placed; OrdenaRF sets 0 for source nodes and higher levels
            // downstream.
            orden = -999;
        }
        public void crea_masa()
        {
            for (int i = 0; i < Co.cod_cont.Count(); i++)
            {
                int c = Co.cod_cont[i];
                // Me and Ms start at 0 for each contaminant code; a second call throws on the
                // repeated keys.
                Me.Add(c, 0.0);
                Ms.Add(c, 0.0);
            }
        }
        public void crea_rsk()
        {
            for (int i = 0; i < Co.num_cont; i++)
            {
                int c = Co.cod_cont[i];
                // Sized from Control.num_tiemp and Control.num_int_rsk, which must already hold
                // their values.
                Rsk.Add(c, new int[Control.num_tiemp, Control.num_int_rsk]);
                for (int j = 0; j < Control.num_tiemp; j++)
                {
                    for (int s = 0; s < Control.num_int_rsk; s++)
                        Rsk[c][j, s] = 0;
                }
            }
        }

    }
}
