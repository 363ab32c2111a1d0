/*
 * Represents one link of the flow network between an origin and a destination node code. For each
 * contaminant code it holds inflow and outflow mass and a time-by-interval integer table. Red
 * fills the topology fields; crea_masa and crea_rsk size the tables from Co and
 * Control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace AqtCal.Comunes
{
    public class Transfer
    {
        public string nom;
        public int tipo;
        public int origen;
        public int destino;
        public int orden;
        public double qe;
        public double qs;
        public double coefret;
        public int DemandNode;
        /// <summary>
        /// Me and Ms share the contaminant codes as keys and start at 0.
        /// </summary>
        public Dictionary<int, double> Me = new Dictionary<int, double>();
        public Dictionary<int, double> Ms = new Dictionary<int, double>();
        /// <summary>
        /// Each table is [Control.num_tiemp, Control.num_int_rsk], so those counts must be set
        /// before crea_rsk runs.
        /// </summary>
        public Dictionary<int, int[,]> StateTable = new Dictionary<int, int[,]>();
        public Transfer(string nomi, int tipi, int or, int des)
        {
            nom = nomi;
            tipo = tipi;
            origen = or;
            destino = des;
            // -999 marks a link that Red.OrdenaRF has not reached. The same value stays in the CSV
            // written by EscribeRF.
            orden = -999;
            coefret = 0;
            // -999 until Red.Crea_RF sets it for intake links to the intake's original destination
            // node.
            DemandNode = -999;
        }
        public void crea_rsk()
        {
            for (int i = 0; i < Co.num_cont; i++)
            {
                int c = Co.cod_cont[ i];
                // Add throws if a code is already present, so this may run only once per transfer.
                StateTable.Add(c, new int[Control.num_tiemp, Control.num_int_rsk]);
                for (int j = 0; j < Control.num_tiemp; j++)
                {
                    for (int s = 0; s < Control.num_int_rsk; s++)
                        StateTable[c][j, s] = 0;
                }
            }
        }
        public void crea_masa() 
        {
            
            // The loop count comes from the cod_cont collection itself rather than from num_cont.
            for (int i = 0; i < Co.cod_cont.Count(); i++)
            {
                int c = Co.cod_cont[i];
                Me.Add(c, 0.0);
                Ms.Add(c, 0.0);
            }
        }
    }
}
