/*
 * Writes each time step's contaminant concentrations for selected conduits and nodes to a
 * semicolon-separated file. It also counts, per time slot and element, how many steps fall in each
 * concentration band, and at the end writes those counts as percentages to a second file. The
 * expected order is Abre_arch_res to open CalWriter, cal_linea once per time step, cierra_archres
 * to close it, and res_rsk once at the end. CalWriter and RskWriter are shared static state. The
 * counts live in each transfer's StateTable and each node's Rsk, indexed by contaminant, then time
 * slot and band.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MiraRa.CSV;

/// <summary> 
/// Clase que trabaja con el almacenamiento de resultados
/// </summary> 


namespace AqtCal.Comunes
{
    public static class Resultados
    {
        /// <summary>
        /// Open only between Abre_arch_res and cierra_archres; cal_linea writes through it whenever
        /// Control.op_res_grl is 1, so it must be open in that case.
        /// </summary>
        public static StreamWriter CalWriter;
        public static StreamWriter RskWriter;
        /// <summary>
        /// Reads band counts that cal_linea increments only when Control.op_res_rsk is 1, and
        /// writes one row per contaminant, eligible element, time slot and band; a failed open
        /// returns 1004 with the file name in Control.eti_error, otherwise 0.
        /// </summary>
        public static int res_rsk(Dictionary<int, Transfer> transfers, Dictionary<int, Nodo> nodos,
            Dictionary<int, Conduc> conducs,
            string nom_arch_res_rsk = "QS_Calidad_rsk.csv")
        {
            // File.OpenWrite does not truncate an existing file, so deleting it first keeps
            // leftover bytes from a longer earlier file out of the output.
            if (File.Exists(nom_arch_res_rsk))
            {
                File.Delete(nom_arch_res_rsk);
            }
            try
            {
                RskWriter = new StreamWriter(File.OpenWrite(nom_arch_res_rsk), Encoding.UTF8);
                RskWriter.WriteLine("Fecha;CodCont;Contaminante;CodElem;Elemento;intervalo;Porcentaje");
            }
            catch (IOException)
            {
                Control.eti_error = nom_arch_res_rsk;
                return 1004;
            }

            foreach (int cod_cont in Co.ctmt.Keys)
            {
                foreach (int coda in transfers.Keys)
                {
                    // The && short-circuits, so conducs only needs an entry under the same code
                    // for transfers of type 50, 51 or 52; a missing entry there throws
                    // KeyNotFoundException.
                    if ((transfers[coda].tipo == 50 || transfers[coda].tipo == 51 || transfers[coda].tipo == 52) && conducs[coda].op_sim == 1)
                    {
                        // i_t runs up to Control.num_tiemp and labels come from
                        // Control.fecha_rsk[i_t], so that array and the first dimension of each
                        // count table need at least that many entries.
                        for (int i_t = 0; i_t < Control.num_tiemp; i_t++)
                        {
                            for (int i = 0; i < Control.num_int_rsk; i++)
                            {
                                string lin = Control.fecha_rsk[i_t] + ";" + Convert.ToString(cod_cont) + ";" + Co.ctmt[cod_cont].nom_cont;
                                lin += ";" + Convert.ToString(coda) + ";" + transfers[coda].nom;
                                // Bands are written 1-based, while the count tables use 0-based
                                // band indexes.
                                lin += ";" + ((int)(i + 1)).ToString();
                                double valor = 0;
                                valor = transfers[coda].StateTable[cod_cont][i_t, i];
                                // Turns the hit count into a percentage of Control.num_tiemp_rsk:
                                // 3 hits with num_tiemp_rsk 12 give 25.0000.
                                valor = valor * 100 / Convert.ToDouble(Control.num_tiemp_rsk);
                                lin += ";" + valor.ToString("0.0000", Cultura.culturaInfo);
                                RskWriter.WriteLine(lin);
                            }
                        }
                    }
                }

                foreach (int codn in nodos.Keys)
                {
                    // Nodes are selected by type 12 or 30 alone, with no op_sim check as for
                    // conduits.
                    if (nodos[codn].tipo == 12 || nodos[codn].tipo == 30)
                    {
                        for (int i_t = 0; i_t < Control.num_tiemp; i_t++)
                        {
                            for (int i = 0; i < Control.num_int_rsk; i++)
                            {
                                string lin = Control.fecha_rsk[i_t] + ";" + Convert.ToString(cod_cont) + ";" + Co.ctmt[cod_cont].nom_cont;
                                lin += ";" + Convert.ToString(codn) + ";" + nodos[codn].nom;
                                lin += ";" + ((int)(i + 1)).ToString();
                                double valor = 0;
                                valor = nodos[codn].Rsk[cod_cont][i_t, i];
                                valor = valor * 100 / Convert.ToDouble(Control.num_tiemp_rsk);
                                lin += ";" + valor.ToString("0.0000", Cultura.culturaInfo);
                                RskWriter.WriteLine(lin);
                            }
                        }
                    }
                }
            }
            RskWriter.Close();
            return 0;
        }
        public static int Abre_arch_res(string nom_arch_res_cal = "QS_Calidad.csv")
        {
            if (File.Exists(nom_arch_res_cal))
            {
                File.Delete(nom_arch_res_cal);
            }
            try
            {
                CalWriter = new StreamWriter(File.OpenWrite(nom_arch_res_cal), Encoding.UTF8);
                CalWriter.WriteLine("Fecha;CodCont;Contaminante;CodElemento;Elemento;Valor");
            }
            catch (IOException)
            {
                Control.eti_error = nom_arch_res_cal;
                return 1004;
            }
            return 0;
        }

        /// <summary>
        /// Called once per time step; i_t selects the time slot whose band counters are
        /// incremented, and Control.fecha labels the rows written. Elements are filtered as in
        /// res_rsk, so both files cover the same conduits and nodes. Always returns 0.
        /// </summary>
        public static int cal_linea(int i_t, Dictionary<int, Transfer> transfers, Dictionary<int, Nodo> nodos,
            Dictionary<int, Conduc> conducs)
        {
            foreach (int cod_cont in Co.ctmt.Keys)
            {
                foreach (int coda in transfers.Keys)
                {
                    if ((transfers[coda].tipo == 50 || transfers[coda].tipo ==
                        51 || transfers[coda].tipo == 52) && conducs[coda].op_sim == 1)
                    {
                        double conc = 0;
                        // Concentration is outflow mass over outflow rate, divided by the
                        // contaminant's und; at rates of 0.0001 or less it stays 0 instead of
                        // dividing by a near-zero flow.
                        if (transfers[coda].qs > 0.0001)
                        {
                            conc = transfers[coda].Ms[cod_cont] / transfers[coda].qs / Co.ctmt[cod_cont].und;
                        }
                        // The cap keeps very large values from near-zero flows to 999999 in the
                        // output.
                        if (conc > 999999)
                        {
                            conc = 999999;
                        }
                        if (Control.op_res_grl == 1)
                        {
                            string lin = Control.fecha + ";" + Convert.ToString(cod_cont) + ";" + Co.ctmt[cod_cont].nom_cont;
                            lin += ";" + Convert.ToString(coda);
                            lin += ";" + transfers[coda].nom;
                            lin += ";" + conc.ToString(Cultura.culturaInfo);
                            CalWriter.WriteLine(lin);
                        }
                        if (Control.op_res_rsk == 1)
                        {
                            // The capped value is binned, so anything above conc_max_rsk lands in
                            // the top band.
                            int intervalo = calculo_rsk(conc, cod_cont);
                            transfers[coda].StateTable[cod_cont][i_t, intervalo] = transfers[coda].StateTable[cod_cont][i_t, intervalo] + 1;
                        }
                    }
                }
                foreach (int codn in nodos.Keys)
                {
                    if (nodos[codn].tipo == 12 || nodos[codn].tipo == 30)
                    {
                        double conc = 0;
                        // Same rule as for conduits, using the node's Ms and qs.
                        if (nodos[codn].qs > 0.0001)
                        {
                            conc = nodos[codn].Ms[cod_cont] / nodos[codn].qs / Co.ctmt[cod_cont].und;
                        }
                        if (conc > 999999)
                        {
                            conc = 999999;
                        }
                        if (Control.op_res_grl == 1)
                        {
                            string lin = Control.fecha + ";" + Convert.ToString(cod_cont) + ";" + Co.ctmt[cod_cont].nom_cont;
                            lin += ";" + Convert.ToString(codn);
                            lin += ";" + nodos[codn].nom;
                            lin += ";" + conc.ToString(Cultura.culturaInfo);
                            CalWriter.WriteLine(lin);
                        }
                        if (Control.op_res_rsk == 1)
                        {
                            int intervalo = calculo_rsk(conc, cod_cont);
                            nodos[codn].Rsk[cod_cont][i_t, intervalo] = nodos[codn].Rsk[cod_cont][i_t, intervalo] + 1;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 whether or not the close succeeds; the finally clears CalWriter so a repeated
        /// call returns at once.
        /// </summary>
        public static int cierra_archres()
        {
            if (CalWriter == null)
            {
                return 0;
            }
            else
            {
                try
                {
                    CalWriter.Close();
                    return (0);
                }
                catch (Exception)
                {
                    return 0;
                }
                finally
                {
                    CalWriter = null;
                }
            }
        }
        /// <summary>
        /// Maps a concentration to a band index from 0 to Control.num_int_rsk - 1. Values up to
        /// conc_max_rsk are divided by the band width conc_max_rsk / (num_int_rsk - 1) and rounded
        /// to nearest, ties to even, by Convert.ToInt32. With conc_max_rsk 100 and 11 bands the
        /// width is 10: 34 gives 3, 25 gives 2, and exactly 100 gives 10. Anything above 100 goes
        /// straight to 10.
        /// </summary>
        public static int calculo_rsk(double valor, int codc)
        {
            if (valor > Co.ctmt[codc].conc_max_rsk)
            {
                return Control.num_int_rsk - 1;
            }
            double var = Co.ctmt[codc].conc_max_rsk / (Control.num_int_rsk - 1);
            return (Convert.ToInt32(valor / var));
        }
    }
}
