/*
 * Builds the flow network into caller-owned node and transfer dictionaries and orders it from the
 * sources downstream. Lect_tomas must run first, because Crea_RF reads the intake return maps it
 * fills to redirect intake links to their return element. Crea_RF takes elements from Listas when
 * loaded, otherwise from a semicolon CSV, then links transfers and inflows to their nodes.
 * OrdenaRF gives every reachable node and link a level, and EscribeRF dumps the result to CSV.
 * Methods report failure through numeric return codes and Control.eti_error rather than
 * exceptions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using MiraRa;
using MiraRa.CSV;

namespace AqtCal.Comunes
{
    public static class Red
    {
        /// <summary>
        /// Last level processed by OrdenaRF.
        /// </summary>
        public static int max_ord;
        // Lectura del archivo de Tomas con retorno y coeficiente de retorno (Demandas_ret)
        static Dictionary<int, int> toma_ret = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by intake code; toma_ret gives the return element and this gives its coefficient.
        /// Both are static and live for the whole process.
        /// </summary>
        static Dictionary<int, double> coefte_ret = new Dictionary<int, double>();

        //Lectura de los elementos de Tomas y Coeficientes de retorno
        public static int Lect_tomas(string nomarch_tomas = "XD_DemandaToma.csv")
        {
            // A missing list only clears Control.existe_arch_Tomas; the method always returns 0.
            toma_ret.Clear(); coefte_ret.Clear();
            if (Listas.XdTomas != null)
            {
                foreach (XD_DemandaToma xdt in Listas.XdTomas)
                {
                    // A null return element becomes 0, and only positive codes are kept. Add
                    // throws on a repeated intake code.
                    int aux = xdt.CodElemRetorno ?? 0;
                    if (aux > 0)
                    {
                        toma_ret.Add(xdt.CodElemento, xdt.CodElemRetorno ?? 0);
                        coefte_ret.Add(xdt.CodElemento, (double)xdt.CoefRetornoEfDistribucion);
                    }
                }
            }
            else
            {
                Control.existe_arch_Tomas = false;
            }
            return 0;
        }
        // Confugurar la RF
        public static int Crea_RF(Dictionary<int, Nodo> nodos, Dictionary<int, Transfer> transfers, string nomarch = "XDElementos.csv")
        {  // Diccionario para nodos aportación

            // Maps inflow element code to its destination node. It is linked only after the loop,
            // so an inflow may come before its node in the input.
            Dictionary<int, int> apo = new Dictionary<int, int>();
            try
            {
                if (Listas.ListaElementos != null)
                {
                    foreach (XDElemento xdr in Listas.ListaElementos)
                    {
                        switch (xdr.CodTipoElem)
                        {
                            case eTipoElemento.nudo:
                            case eTipoElemento.embalse:
                            case eTipoElemento.saltoBombeo:
                            case eTipoElemento.ConexionRedesEx:
                            case eTipoElemento.terminoEstadistico:
                            case eTipoElemento.Acuifero:
                            case eTipoElemento.AcuiferoRH2:
                            case eTipoElemento.AcuiferoUso:
                            case eTipoElemento.ExportIntraAgr:
                            case eTipoElemento.AcuiferoVE:
                            case eTipoElemento.RecargaAcuifero:
                                nodos.Add(xdr.CodElemento, new Nodo(xdr.NomElem, (int)xdr.CodTipoElem));
                                break;
                            case eTipoElemento.canalFijo:
                            case eTipoElemento.canalVariable:
                                // .Value throws InvalidOperationException when a node is null, and
                                // only I/O exceptions are caught below.
                                transfers.Add(xdr.CodElemento, new Transfer(xdr.NomElem, (int)xdr.CodTipoElem, xdr.NudoOrigen.Value, xdr.NudoDestino.Value));
                                break;
                            case eTipoElemento.tomaDeracion:
                                transfers.Add(xdr.CodElemento, new Transfer(xdr.NomElem, (int)xdr.CodTipoElem, xdr.NudoOrigen.Value, xdr.NudoDestino.Value));
                                // The original destination is kept as DemandNode before destino is
                                // redirected. For example, an intake from node 3 to node 7 with
                                // return element 9 and coefficient 0.3 ends with DemandNode 7,
                                // destino 9 and coefret 0.3.
                                transfers[xdr.CodElemento].DemandNode = transfers[xdr.CodElemento].destino;
                                if (toma_ret.ContainsKey(xdr.CodElemento) && toma_ret[xdr.CodElemento] > 0)
                                {
                                    transfers[xdr.CodElemento].coefret = coefte_ret[xdr.CodElemento];
                                    transfers[xdr.CodElemento].destino = toma_ret[xdr.CodElemento];
                                }
                                break;
                            case eTipoElemento.desague:
                            case eTipoElemento.bombeo:
                            case eTipoElemento.retorno:
                                transfers.Add(xdr.CodElemento, new Transfer(xdr.NomElem, (int)xdr.CodTipoElem, xdr.NudoOrigen.Value, xdr.NudoDestino.Value));
                                if (xdr.CodTipoElem == eTipoElemento.tomaDeracion)
                                    transfers.Last().Value.DemandNode = (int)xdr.NudoDestino;
                                break;
                            case eTipoElemento.salida:
                                // An outlet is both a node and a transfer under the same code, in
                                // separate dictionaries.
                                nodos.Add(xdr.CodElemento, new Nodo(xdr.NomElem, (int)xdr.CodTipoElem));
                                transfers.Add(xdr.CodElemento, new Transfer(xdr.NomElem, (int)xdr.CodTipoElem, xdr.NudoOrigen.Value, xdr.NudoDestino.Value));
                                break;
                            case eTipoElemento.aportacion:
                                    apo.Add(xdr.CodElemento, (int)xdr.NudoDestino);
                                break;
                        }
                    }
                    // This branch assigns the counts; the CSV branch instead increments whatever
                    // the counters already hold.
                    Control.num_emb = Listas.ListaElementos.Count(o => o.CodTipoElem == eTipoElemento.embalse);

                    Control.num_acu = Listas.ListaElementos.Count(o => (int)o.CodTipoElem >= 110 && (int)o.CodTipoElem <= 117);
                }
                else
                { // Archivo de Red de Flujos
                    // The first line must be a header; columns are found by name, so their order
                    // in the file is free.
                    StreamReader fich = new StreamReader(nomarch, Encoding.UTF8);
                    List<string> eti = new List<string>();
                    List<int> lec = new List<int>();
                    eti.Add("CodElemento");
                    lec.Add(-999);
                    eti.Add("CodTipoElem");
                    lec.Add(-999);
                    eti.Add("NudoOrigen");
                    lec.Add(-999);
                    eti.Add("NudoDestino");
                    lec.Add(-999);
                    eti.Add("NomElem");
                    // lec holds the column index for each name in eti, and -999 means not found.
                    lec.Add(-999);

                    // Encabezado
                    string l = fich.ReadLine();
                    string[] p = l.Split(';');
                    for (int k = 0; k < eti.Count(); k++)
                        for (int i = 0; i < p.Count(); i++)
                        {
                            // Matching is exact and case-sensitive; the first matching column
                            // wins.
                            if (p[i] == eti[k])
                            {
                                lec[k] = i;
                                break;
                            }
                        }
                    if (lec.Contains(-999))
                    {
                        Control.eti_error = nomarch;
                        // A missing column returns 1004 with the file name in Control.eti_error.
                        fich.Close();
                        return 1004;
                    }
                    int[] ntipos = new int[3];

                    int ncan = 0;
                    while ((l = fich.ReadLine()) != null)
                    {
                        string[] pp = l.Split(';');
                        // Non-numeric fields make Convert.ToInt32 throw FormatException, which is
                        // not caught here.
                        int cod = Convert.ToInt32(pp[lec[0]]);
                        int tipo = Convert.ToInt32(pp[lec[1]]);
                        int nod_or = Convert.ToInt32(pp[lec[2]]);
                        int nod_de = Convert.ToInt32(pp[lec[3]]);
                        string nom = pp[lec[4]];
                        switch (tipo)
                        {
                            case 10:
                            case 12:
                            case 90:
                            case 30:
                            case 112:
                            case 110:
                            case 111:
                            case 113:
                            case 117:
                                // Code 90 becomes both a node and a transfer, like the outlet in
                                // the list branch.
                                nodos.Add(cod, new Nodo(nom, tipo));
                                if (tipo == 12) {Control.num_emb++;
                                }
                                if (tipo == 112) {Control.num_acu++;
                                }
                                if (tipo == 110) {Control.num_acu++;
                                }
                                if (tipo == 111) { Control.num_acu++;
                                }
                                if (tipo == 113) { Control.num_acu++;
                                }
                                if (tipo == 117) { Control.num_acu++;
                                }
                                if (tipo == 90)
                                {
                                    transfers.Add(cod, new Transfer(nom, tipo, nod_or, nod_de));
                                    ncan++;
                                }
                                break;
                            // Relational pattern: every code from 50 to 60 inclusive becomes a
                            // plain link.
                            case >= 50 and <= 60:
                                transfers.Add(cod, new Transfer(nom, tipo, nod_or, nod_de));
                                ncan++;
                                break;

                            case 80:
                                transfers.Add(cod, new Transfer(nom, tipo, nod_or, nod_de));
                                ncan++;
                                break;

                            case 40:
                                transfers.Add(cod, new Transfer(nom, tipo, nod_or, nod_de));
                                ncan++;
                                // Same redirection as the list branch: DemandNode keeps nod_de,
                                // and destino moves to the return element when one is registered.
                                transfers[cod].DemandNode = transfers[cod].destino;
                                if (toma_ret.ContainsKey(cod) && toma_ret[cod] > 0)
                                {
                                    transfers[cod].coefret = coefte_ret[cod];
                                    transfers[cod].destino = toma_ret[cod];
                                }
                                break;

                            case 20:
                                apo.Add(cod, nod_de);
                                break;
                        }
                    }
                    fich.Close();
                }
                var vars = transfers.Keys;
                foreach (int kk in vars)
                {
                    // A transfer whose origin is not a node is left out of every tr_agab list.
                    int nod = transfers[kk].origen;
                    if (nodos.ContainsKey(nod))
                        nodos[nod].tr_agab.Add(kk);
                }
                foreach (int kk in vars)
                {
                    
                    int nod = transfers[kk].destino;
                    
                    
                    // The destination must be a node or a KeyNotFoundException escapes. Nodes of
                    // type 30 never record arriving transfers.
                    if (nodos[nod].tipo != 30)
                        nodos[nod].tr_agarr.Add(kk);
                    // An intake is also listed at its demand node, which destino may no longer
                    // point to. Without a return element destino equals DemandNode, so the code
                    // appears twice in that list.
                    if (transfers[kk].tipo == 40)
                    {
                        nod = transfers[kk].DemandNode;
                        nodos[nod].tr_agarr.Add(kk);
                    }
                }

                foreach (var p in apo)
                {
                    // Every inflow's destination must exist in nodos, or the lookup throws.
                    nodos[p.Value].apos.Add(p.Key);
                }
            }

            catch (FileNotFoundException)
            {
                // The more specific exceptions come first because both derive from IOException;
                // codes 1001, 1002 and 1003 tell them apart.
                Control.eti_error = nomarch;
                return 1001;
            }
            catch (DirectoryNotFoundException)
            {
                Control.eti_error = nomarch;
                return 1002;
            }
            catch (IOException)
            {
                Control.eti_error = nomarch;
                return 1003;
            }
            return 0;
        }

        // Ordenar la RF
        public static int OrdenaRF(Dictionary<int, Nodo> nodos, Dictionary<int, Transfer> transfers)
        {
            var nods = nodos.Keys;
            var trs = transfers.Keys;
            // Sources are the nodes no transfer's destino points to and get level 0. DemandNode is
            // not checked here.
            foreach (int n in nods)
            {

                bool primer = true;
                foreach (int m in trs)
                {
                    if (transfers[m].destino == n)
                    {
                        primer = false;
                        break;
                    }
                }
                if (primer)
                {
                    nodos[n].orden = 0;
                }
            }

            int pasada = 0;
            int orden = 1;
            int ordmax = -1;

            int destino = 0;
            // Each pass takes the nodes at level ordmax and sets ordmax+1 on the destinations of
            // their outgoing links, so a later pass overwrites a node reached by a longer path.
            // For A→t1→B→t2→C: pass 0 sets B=1, pass 1 sets C=2, and pass 2 raises nothing, so the
            // loop stops with max_ord 2. A cycle keeps raising levels until the cap of
            // transfers.Count*20 passes.
            while (orden > 0 && ordmax < transfers.Count * 20)
            {
                ordmax++;
                orden = 0;
                pasada++;
                foreach (int nod in nods)
                {
                    if (nodos[nod].orden == ordmax)
                    {
                        foreach (int t in trs)
                        {
                            if (transfers[t].origen == nod)
                            {
                                transfers[t].orden = ordmax;
                                destino = transfers[t].destino;
                                if (nodos.ContainsKey(destino))
                                {
                                    nodos[destino].orden = ordmax + 1;
                                    // Only raises of real nodes count toward continuing; the
                                    // demand-node raise below does not.
                                    orden++;
                                }
                                if (transfers[t].tipo == 40)
                                {
                                    destino = transfers[t].DemandNode;
                                    // The demand node must exist in nodos, or the lookup throws.
                                    nodos[destino].orden = ordmax + 1;
                                }
                            }
                        }
                    }
                }
            }
            max_ord = ordmax;
            // Reaching the cap writes the partial ordering to Q_S_Redflujo.csv and returns 1020
            // with an empty eti_error.
            if (ordmax == transfers.Count * 20)
            {
                Control.eti_error = "";
                Red.EscribeRF(nodos, transfers, "Q_S_Redflujo.csv");
                return 1020;
            }

            return 0;
        }
        public static int EscribeRF(Dictionary<int, Nodo> nodos, Dictionary<int, Transfer> transfers, string nomarch = "Q_S_Redflujo.csv")
        {
            try
            {
                // Overwrites the file. Nodes and transfers go into one file as two sections, each
                // with its own header.
                StreamWriter fich_re = new StreamWriter(nomarch, false, Encoding.UTF8); ;
                fich_re.WriteLine("Nom_nodo;Cod_nodo;Orden");
                var nods = nodos.Keys;
                var trs = transfers.Keys;
                foreach (int nod in nods)
                {
                    // Nodes that OrdenaRF never reached show -999 as their level.
                    string s = nodos[nod].nom + ";" + string.Format("{0:0}", nod) + ";" + string.Format("{0:0}", nodos[nod].orden);
                    fich_re.WriteLine(s);
                }
                fich_re.WriteLine("Nom_Transfer;Cod_Transfer;Orden;origen;destino");
                foreach (int t in trs)
                {
                    string s = transfers[t].nom + ";" + string.Format("{0:0}", t) + ";" + string.Format("{0:0}", transfers[t].orden) + ";" + string.Format("{0:0}", transfers[t].origen) + ";" + string.Format("{0:0}", transfers[t].destino);
                    fich_re.WriteLine(s);
                }
                fich_re.Close();
            }
            catch (IOException)
            {
                // Only IOException is mapped to 1003; other exceptions reach the caller.
                Control.eti_error = nomarch;
                return 1003;
            }

            return 0;
        }
    }
}
