/*
 * Runs a water-quality simulation over a node-and-transfer network. CargaDatos must run first: it
 * reads the control, network, contaminant, conduit and reservoir CSV files into shared static
 * modules and into this object's dictionaries, orders the network and opens the output files.
 * Calculo then reads one line of simulation results into rs per time step and runs Calcula1.
 * Calcula1 visits nodes by ascending flow order, so each node gets its inflows and masses before
 * its outgoing transfers are computed. escribeResumen writes the risk summary and closes the
 * result files. Progress and messages all go through WriteInfo, which raises the static
 * CalculandoPasoTiempo event.
 */
using aqtComunes;
using aqtOptimizador;
using AqtCal.Comunes;
using AqtCal.Conducciones;
using AqtCal.Embalses;
using MiraRa.CSV;

namespace AqtCal.Calculo
{
    /// <summary>
    /// Receives progress as iPaso out of nPasos, with an optional message text; Calc always raises
    /// it with nPasos = 100.
    /// </summary>
    public delegate void CalculandoPasoTiempoEventHandler(int iPaso, int nPasos, string descriptor = "");


    public class Calc
    {
        /// <summary>
        /// Network nodes keyed by element code; filled by Red.Crea_RF and given an evaluation order
        /// by Red.OrdenaRF.
        /// </summary>
        public Dictionary<int, Nodo> nodos;
        /// <summary>
        /// Transfers (links between nodes) keyed by element code; each carries inflow qe, outflow
        /// qs and per-contaminant masses Me and Ms.
        /// </summary>
        public Dictionary<int, Transfer> transfers;
        /// <summary>
        /// Contaminant concentration of each contribution for the current step, keyed by
        /// ll(contaminant code, contribution code); refreshed by Co.ActualizaLineaApoCont.
        /// </summary>
        public Dictionary<string, double> apo_c_t;
        /// <summary>
        /// Current time-step simulation results keyed by ll(element, result code), e.g. "7_310"
        /// holds result 310 of element 7; refilled each step from aqtTabla.csv.
        /// </summary>
        public Dictionary<string, double> rs;
        public Dictionary<int, Conduc> conducs;
        public Dictionary<int, Emb> embalses;
        /// <summary>
        /// Number of contaminants processed per step; stays 0 until CargaDatos succeeds, so
        /// Calcula1 before loading touches no masses.
        /// </summary>
        int numtotcont = 0;

        int CodPrograma = 4;
        /// <summary>
        /// Static, so it is shared by every Calc instance: once a load succeeds, later loads skip
        /// the control, scenario, contaminant and simulation-result files and rebuild only the
        /// network, conduits and reservoirs. ProcesoCompleto clears it, so each full run reads
        /// them again.
        /// </summary>
        public static bool CArgadoDatos = false;

        public CargaCSVQ? cSVQ = null;

        public Calc()
        {
            nodos = new Dictionary<int, Nodo>();
            transfers = new Dictionary<int, Transfer>();
            apo_c_t = new Dictionary<string, double>();
            rs = new Dictionary<string, double>();
            conducs = new Dictionary<int, Conduc>();
            embalses = new Dictionary<int, Emb>();
        }

        /// <summary>
        /// procesoCompleto para ser usado desde: 
        /// aqtPrgBasica, aqtGs o GuiTblCal
        /// </summary>
        public void ProcesoCompleto(ArchivoZip zip = null)
        {
            // Load, compute, then summarise; any failure is reported through WriteInfo and
            // rethrown, so the final completion message is only written on success.
            try
            {
                CArgadoDatos = false; // proceso completo: puede ser otro escenario, se vuelven a leer los datos
                // El primer parámetro es el que pondrá en las tablas, lo pongo el origen GS, 
                // porque no todas las opciones utilizan GA
                // no es excluyente con el uso de GA
                // A failed load has already logged its incident and closed the incident file; the
                // run stops there, naming the file that failed.
                if (CargaDatos(zip, 4) != 0) throw new Exception($"{QTX.Error} {Control.eti_error}");
                this.Calculo();
                WriteInfo(QTX.FinalizandoProcesos, 0m);
                escribeResumen();
            }
            catch (Exception ex)
            {
                WriteInfo(ex.Message, 0m);
                throw;
            }
            // Reported progress for 1m works out to 100 * 100 / 101 = 99, so the event never
            // reaches 100 on its own.
            WriteInfo(QTX.ProcesoFinalizado, 1m); // El 100% va en el consumidor
        }


        /// <summary>
        /// Lee csv y datos resultado de la simulación: q, Apo y rs
        /// </summary>
        /// <param name="zip"></param>
        /// <param name="origenOrden"></param>
        public int CargaDatos(ArchivoZip zip = null, int origenOrden = 4)
        {
            // El primer parámetro es el que pondrá en las tablas, lo pongo el origen GS, 
            // porque no todas las opciones utilizan GA
            // no es excluyente con el uso de GA
            CodPrograma = origenOrden;
            // The shared Comm module receives the same origin code that controls the branches
            // below.
            Comm.CodPrograma = CodPrograma;
            AqtCal.Comunes.miConsola.IniciaArchivo(); // siempre la misma

            WriteInfo(QTX.InicioDatosAqtCal, 0m);

            // Builds the CSV loader over the optional zip; its GeoSeries later supplies initial
            // conditions, reservoir series, depuration concentrations and per-step contribution
            // data.
            cSVQ = new CargaCSVQ(zip, "");
            cSVQ.Carga();
            // el escenario es responsable de actualizar la fecha de control
            // Ahora no hay evento porque recibe directamente GeoSeries, que lo tiene actualizado con la fecha de control

            if (!CArgadoDatos)
            {
                int err;
                // Incident-file and label errors are only reported and loading continues; every
                // later G_er failure aborts with 1.
                err = Control.abre_inci();
                if (err > 0) 
                {
                    WriteInfo(QTX.ErrorArchivoIncidencias, 0m);
                }

                err = Control.lec_etis("Q_Etiquetas.csv");
                if (err > 0)
                {
                    WriteInfo(QTX.ErrorArchivoEtiquetas, 0m);
                }
                if (!G_er(Control.lec_coeficientes("Q_Coeficientes.csv"))) return 1;
                if (!G_er(Control.lec_XdEscenario("XDEscenario.csv"))) return 1;
                if (!G_er(Red.Lect_tomas("XD_DemandaToma.csv"))) return 1;
            }

            // The network is rebuilt, ordered and written to QS_ordenflujo.csv on every load, into
            // the dictionaries of this instance.
            if (!G_er(Red.Crea_RF(nodos, transfers, "XDElementos.csv"))) return 1;
            if (!G_er(Red.OrdenaRF(nodos, transfers))) return 1;
            if (!G_er(Red.EscribeRF(nodos, transfers, "QS_ordenflujo.csv"))) return 1;
            if (!CArgadoDatos)
            {
                if (!G_er(Res_sim.Lect_aqtGraf(rs, "aqtGraf.info"))) return 1;
                // The number of time steps is computed from aqtTabla.csv only for origin codes
                // below 10.
                if (CodPrograma < 10)
                {
                    if (!G_er(Res_sim.Calcula_NumTiempo("aqtTabla.csv"))) return 1;
                }
                string file = "Q_Contaminantes.csv";
                if (!G_er(Co.lec_control_cont(file))) return 1;
                // Mass containers for nodes and transfers are created only on the first load,
                // after the contaminant list is read.
                if (!G_er(Co.Crea_Masas(nodos, transfers))) return 1;
                if (!G_er(Co.Conc_Inic(cSVQ.GeoSeries, "Q_CondInicial.csv"))) return 1;
                if (!G_er(Co.Constantes1("Q_Arb.csv"))) return 1;
                // Dissolved-oxygen constants are read only when the eutrophication option is
                // active.
                if (Co.eutro_od > 0)
                {
                    if (!G_er(Co.Ctes_eutro("Q_OD.csv"))) return 1;
                }
                if (!G_er(Co.Lect_Difu("Q_Difu.csv"))) return 1;
                if (!G_er(Co.Lect_Depu("Q_Depu.csv"))) return 1;
            }
            if (!G_er(Calc_Rios.Lect_DGConducciones(conducs, "Q_Conducc.csv"))) return 1;
            if (!G_er(Calc_Rios.Lect_Cond_acu(conducs, "XDConducciones.csv"))) return 1;
            // The conduit module reads time series directly from the shared GeoSeries.
            Calc_Rios.series = cSVQ.GeoSeries;  //Por imitar a Calc_Emb
            // Reservoir data is read only when the control file declares reservoirs; Calcula1
            // still indexes embalses for every node of type 12.
            if (Control.num_emb > 0)
            {
                if (!G_er(Calc_Emb.Lect_DGEmbalses(embalses, "Q_Emb.csv"))) return 1;
                if (!G_er(Calc_Emb.Lect_GeomEmbalses(embalses, "XD_EmbGeom.csv"))) return 1;
                if (!G_er(Calc_Emb.ordena_geom_emb(embalses))) return 1;
                if (!G_er(Calc_Emb.conc_ini_emb(embalses))) return 1;
                if (!G_er(Calc_Emb.Lect_Embalses(embalses, cSVQ.GeoSeries, "Q_AuxEmb.csv"))) return 1;
                Calc_Emb.series = cSVQ.GeoSeries; //Por imitar a Calc_Rios
            }

            // Origin code 10 opens and closes the results table around each simulation itself, so
            // it is not opened here.
            if (CodPrograma != 10) // aqtSim3 necesita abrir/cerrar para cada simulación
                Res_sim.Apertura_aqtTablacsv("aqtTabla.csv");

            // Set only after every earlier step succeeded; any earlier return of 1 leaves it
            // unchanged.
            CArgadoDatos = true; // Al primer recálculo no vuelve a cargar los datos, más tarde se resetea por si hay otro escenario

            // Output files are opened only for the options that are enabled, and escribeResumen
            // closes them under the same flags.
            if (Control.op_res_grl == 1)
            {
                if (!G_er(Resultados.Abre_arch_res("QS_Calidad.csv"))) return 1;
            }
            if (Control.op_res_par == 1)
            {
                if (!G_er(Calc_Rios.abre_res_par_cond("QS_conduc.csv"))) return 1;
            }
            if (Control.op_res_par == 1)
            {
                if (!G_er(Calc_Emb.abre_res_par_emb("QS_emb.csv"))) return 1;
            }

            // para riesgo
            numtotcont = Co.num_cont;
            // Risk results and each step's mass loops use this count of contaminants from the
            // contaminant file.
            return 0;
        }

        /// <summary>
        /// Calculo Recorre la red de parámetros de calidad y cantidad para generar una series temporales de calidad
        /// </summary>
        public void Calculo()
        {
            // Reopens the results table so its lines are read from the start; the return code is
            // not used.
            int err;
            err = Res_sim.Apertura_aqtTablacsv("aqtTabla.csv");

            if (Control.op_res_rsk == 1)
            {
                // One date slot per time step is kept for the risk summary.
                Control.fecha_rsk = new string[Control.num_tiemp];
            }

            if (Control.op_res_rsk == 1)
                Control.num_tiemp_rsk++;
            // Each step loads rs, records the date for risk output, reports progress, computes,
            // writes results, then advances the date.
            for (int i_t = 0; i_t < Control.num_tiemp; i_t++)
            {
                Res_sim.Leelinea_aqtTablacsv(rs);
                if (Control.op_res_rsk == 1)
                    Control.fecha_rsk[i_t] = Control.fecha;
                // Progress fraction is i_t / (num_tiemp + 1); with num_tiemp = 9 and i_t = 5 it is
                // 0.5, reported as 5000 / 101 = 49.
                WriteInfo($"... {QTX.Calculando}: {Control.fecha}", (decimal)i_t / (Control.num_tiemp + 1));
                // A nonzero result aborts the whole run with the step number; Calcula1 as shown
                // always returns 0.
                if (Calcula1(i_t) != 0)
                {
                    throw new Exception($"{QTX.ErrorSimulacionPaso} {i_t}");
                }
                SiagesEscrituraResultados(i_t);
                Fechas.siguientePaso();      // para las simulaciones desde aqtGS no se incrementa en la simulación
            }

            err = Res_sim.Cierre_aqtTablacsv();

        }

        /// <summary>
        /// Calcula1 Calcula los valores de un time_step
        /// </summary>
        /// <param name="i_t"></param>
        /// <param name="siagesPasoT">SiagesPasoTimepo es el escenario completo, con sus nodos, consumos...</param>
        /// <returns></returns>
        public int Calcula1(int i_t, bool siagesPasoT=true)
        {
            // Key collections are reused for every order pass below.
            Dictionary<int, Nodo>.KeyCollection hn;
            Dictionary<int, Transfer>.KeyCollection ht;

            //ponemos a cero flujos y masas
            hn = nodos.Keys;
            // Flows and masses are zeroed on every step, because the passes below accumulate into
            // them with +=.
            foreach (int i_n in hn)
            {
                nodos[i_n].qe = 0;
                nodos[i_n].qs = 0;
                for (int i_c = 0; i_c < numtotcont; i_c++)
                {
                    int idc = Co.cod_cont[i_c];
                    nodos[i_n].Me[idc] = 0;
                    nodos[i_n].Ms[idc] = 0;
                }
            }
            ht = transfers.Keys;
            foreach (int i_tr in ht)
            {
                transfers[i_tr].qe = 0;
                transfers[i_tr].qs = 0;
                for (int i_c = 0; i_c < numtotcont; i_c++)
                {
                    int idc = Co.cod_cont[i_c];
                    transfers[i_tr].Me[idc] = 0;
                    transfers[i_tr].Ms[idc] = 0;
                }
            }

            // Passing false reuses the contribution concentrations from the previous call, e.g.
            // for repeated risk runs over the same step.
            if (siagesPasoT) // igual no siempre es importante actualizar inputs y salvar resultados. Puede servir para análisis de riesgo
            {
                Co.ActualizaLineaApoCont(apo_c_t, cSVQ.GeoSeries, i_t);
            }

            // Orders run from 0 to max_ord inclusive; a node is handled only in the pass matching
            // its orden, so the transfers feeding it are already computed by nodes of lower order.
            for (int i_o = 0; i_o < Red.max_ord + 1; i_o++)
            {  //Recorro los nodos
                foreach (int i_n in hn)
                {
                    if (nodos[i_n].orden == i_o)
                    {// calcula los nodos de un mismo orden
                        // Each contribution adds its flow, result 310, and mass = concentration *
                        // flow; a concentration of 2 with a flow of 5 adds 10.
                        for (int i_la = 0; i_la < nodos[i_n].apos.Count(); i_la++)
                        {  //recorre las aportaciones al nodo
                           //sumo al flujo de entrada el parámetro de cantidad
                            int apo = nodos[i_n].apos[i_la];
                            nodos[i_n].qe = nodos[i_n].qe + rs[ll(apo, 310)];
                            for (int i_c = 0; i_c < numtotcont; i_c++)
                            {  // Suma las masas en la entrada
                                int idc = Co.cod_cont[i_c];
                                nodos[i_n].Me[idc] += apo_c_t[ll(idc, apo)] * rs[ll(apo, 310)];
                            }
                        }
                        //suma entradas de transfer
                        for (int i_ta = 0; i_ta < nodos[i_n].tr_agarr.Count(); i_ta++)
                        {
                            int tr = nodos[i_n].tr_agarr[i_ta];
                            if (nodos[i_n].tipo == 30)
                            {
                                // Consumption nodes take the transfer inflow less its return
                                // share: qe 10 with coefret 0.3 adds 7; other nodes take the
                                // transfer outflow qs.
                                nodos[i_n].qe = nodos[i_n].qe + transfers[tr].qe * (1 - transfers[tr].coefret);
                            }
                            else
                            {
                                nodos[i_n].qe = nodos[i_n].qe + transfers[tr].qs;
                            }
                            for (int i_c = 0; i_c < numtotcont; i_c++)
                            {
                                int idc = Co.cod_cont[i_c];
                                if (nodos[i_n].tipo == 30)
                                {
                                    nodos[i_n].Me[idc] += transfers[tr].Me[idc] * (1 - transfers[tr].coefret);
                                }
                                else
                                {
                                    nodos[i_n].Me[idc] += transfers[tr].Ms[idc];
                                }
                            }
                            // Runs after each incoming transfer is added, so the final overwrite
                            // uses qe after all contributions and incoming transfers.
                            if (nodos[i_n].tipo == 90)
                            {   // aplicación de depuración para modificación de concentraciones
                                for (int i_c = 0; i_c < numtotcont; i_c++)
                                {
                                    int idc = Co.cod_cont[i_c];
                                    string ll = this.ll(idc, i_n);
                                    // The contaminant mass is replaced only when depuration is
                                    // flagged for this contaminant at this node and the series
                                    // gives a concentration above -1; otherwise the mixed mass is
                                    // kept.
                                    if (Co.depu.ContainsKey(ll) && Co.depu[ll] == true)
                                    { // (si depu(idc) es falso ⟩ se mantiene la ctracion resultante del mezclado de las dos aportaciones)
                                        double concapo = cSVQ.GeoSeries.DameDatoCalidadDepuracion(i_n, idc); // de momento la concentración del GS
                                        if (concapo > -1)
                                            nodos[i_n].Me[idc] = concapo * Co.ctmt[idc].und * nodos[i_n].qe;
                                    }
                                }
                            }
                        }
                        // saldo en nodos
                        switch (nodos[i_n].tipo)
                        {
                            // Reservoir outflow comes from result 324; Calc_Emb.calculo_emb then
                            // computes the reservoir from the node and rs, and its return code is
                            // ignored.
                            case 12: // Embalse
                                nodos[i_n].qs = rs[ll(i_n, 324)];
                                // calculo de evaporacin
                                int err = Calc_Emb.calculo_emb(embalses[i_n], nodos[i_n], i_n, rs);
                                break;
                            // Every other known node type passes flow and masses straight through.
                            case 1:  //   FV                      
                            case 10: // CONTORNO
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 90: // Convencional
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 112: // Planta Depuración 
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 110: // Superficial AUMM
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 111: // Subterraneo AUMM
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 113: // Tomadora DMAinterna
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 117: // Hidrodinámico
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            case 30: // Consumo
                                nodos[i_n].qs = nodos[i_n].qe;
                                nodos[i_n].Ms = nodos[i_n].Me;
                                break;
                            // An unknown node type is only reported; its outflow stays 0 from the
                            // reset.
                            default:
                                //mensaje de error
                                WriteInfo(QTX.ErrorNodo, 0m);
                                break;
                        } // switch
                          // saldo en transfers
                        for (int i_tb = 0; i_tb < nodos[i_n].tr_agab.Count(); i_tb++)
                        {
                            int tr = nodos[i_n].tr_agab[i_tb];
                            switch (transfers[tr].tipo)
                            {
                                // Aquifer transfer: flow is result 330, and masses take the node's
                                // output share qe / qs; with Ms 100, qs 20 and qe 5 the transfer
                                // carries 25.
                                case 50: // acuifero
                                    double apotrans = 0;
                                    string LLave = ll(tr, 351);
                                    if (rs.ContainsKey(LLave))
                                    {
                                        apotrans = rs[LLave];
                                    }
                                    transfers[tr].qe = rs[ll(tr, 330)];
                                    transfers[tr].qs = transfers[tr].qe;
                                    for (int i_c = 0; i_c < numtotcont; i_c++)
                                    {
                                        int idc = Co.cod_cont[i_c];
                                        // A node with zero outflow gives zero transfer mass, which
                                        // avoids dividing by zero.
                                        if (nodos[i_n].qs == 0)
                                        {
                                            transfers[tr].Me[idc] = 0;
                                        }   // según el texto la entrada y salida al ciclo urbano: el Mo=Mi*(Qo/Qi), Qi es la cota piezometrica del nodo de salida del acuifero
                                        else
                                        {
                                            transfers[tr].Me[idc] = nodos[i_n].Ms[idc] * (transfers[tr].qe / nodos[i_n].qs);
                                        }
                                        transfers[tr].Ms[idc] = transfers[tr].Me[idc];
                                    }
                                    // The conduit for this transfer code is then processed by
                                    // Calc_Rios.calculo_cond, so conducs must hold an entry for
                                    // every aquifer transfer.
                                    Calc_Rios.calculo_cond(conducs[tr], transfers[tr], tr);
                                    break;
                                // Source transfer: flow is result 400, and mass is the
                                // contaminant's initial concentration at the transfer's origin
                                // times that flow.
                                case 60: // fuente
                                    transfers[tr].qe = rs[ll(tr, 400)];
                                    transfers[tr].qs = transfers[tr].qe;
                                    for (int i_c = 0; i_c < numtotcont; i_c++)
                                    {
                                        int idc = Co.cod_cont[i_c];
                                        double v = Co.c_ini[ll(Co.cod_cont[i_c], transfers[tr].origen)];
                                        transfers[tr].Me[idc] = v * transfers[tr].qe;
                                        transfers[tr].Ms[idc] = transfers[tr].Me[idc];
                                    }
                                    break;
                                // Urban-cycle diversion: flow is result 391, and masses use the
                                // same proportional share of node output as the aquifer case.
                                case 80: // Derivacion al ciclo urbano. Los datos provienen de demanda_ciclo
                                    transfers[tr].qe = rs[ll(tr, 391)];
                                    transfers[tr].qs = transfers[tr].qe;
                                    for (int i_c = 0; i_c < numtotcont; i_c++)
                                    {
                                        int idc = Co.cod_cont[i_c];
                                        if (nodos[i_n].qs == 0)
                                        {
                                            transfers[tr].Me[idc] = 0;
                                        }   //nodos[i_n] es siempre un convencional. Nunca debería ser cero el 
                                            // según el texto la entrada y salida al ciclo urbano: el Mo=Mi*(Qo/Qi), 
                                            // en este caso Qi es el caudal aportado al ciclo urbano desde el convencional
                                        else
                                        {
                                            transfers[tr].Me[idc] = nodos[i_n].Ms[idc] * (transfers[tr].qe / nodos[i_n].qs);
                                        }
                                        transfers[tr].Ms[idc] = transfers[tr].Me[idc];
                                    }
                                    break;
                                // Reservoir outflow transfer: flow is result 302; with coefret
                                // above 0, qs = qe * coefret, e.g. 10 * 0.2 = 2.
                                case 40: //salida a embalse
                                    transfers[tr].qe = rs[ll(tr, 302)];
                                    if (transfers[tr].coefret > 0)
                                    {
                                        transfers[tr].qs = transfers[tr].qe * transfers[tr].coefret;
                                    }
                                    else
                                    {
                                        transfers[tr].qs = transfers[tr].qe;
                                    }
                                    for (int i_c = 0; i_c < numtotcont; i_c++)
                                    {
                                        int idc = Co.cod_cont[i_c];
                                        if (nodos[i_n].qs == 0)
                                        {
                                            transfers[tr].Me[idc] = 0;
                                        }
                                        else
                                        {
                                            transfers[tr].Me[idc] = nodos[i_n].Ms[idc] * (transfers[tr].qe / nodos[i_n].qs);
                                        }
                                        // With coefret above 0, output mass keeps the share 1 -
                                        // coefret: Me 50 with coefret 0.2 gives Ms 40.
                                        if (transfers[tr].coefret > 0)
                                        {
                                            transfers[tr].Ms[idc] = transfers[tr].Me[idc] * (1 - transfers[tr].coefret);
                                        }
                                        else
                                        {
                                            transfers[tr].Ms[idc] = transfers[tr].Me[idc];
                                        }
                                    }
                                    break;
                                // Pass transfer: flow is result 380, and output masses equal input
                                // masses for each contaminant.
                                case 90: //paso
                                    transfers[tr].qe = rs[ll(tr, 380)];
                                    transfers[tr].qs = transfers[tr].qe;
                                    transfers[tr].Me = nodos[tr].Ms;
                                    for (int i_c = 0; i_c < numtotcont; i_c++)
                                    {  // manual: La calidad en el transfer es igual a la calidad de entrada
                                        int idc = Co.cod_cont[i_c];
                                        transfers[tr].Ms[idc] = transfers[tr].Me[idc];
                                    }
                                    break;
                                // An unknown transfer type is only reported; its flows and masses
                                // stay at the values reset for this step.
                                default:
                                    //mensaje de error
                                    WriteInfo(QTX.ErrorTransfer, 0m);
                                    break;
                            } // switch
                        }  // for nodos[i_n].tr_agab.Count()
                    }// if tipo
                } // for hn
            }
            return 0;
        }

        /// <summary>
        /// Writes one result line for the step from the current transfer, node and conduit states.
        /// </summary>
        public void SiagesEscrituraResultados(int i_t)
        {
            Resultados.cal_linea(i_t, transfers, nodos, conducs);
        }


        /// <summary>
        /// Returns 1 at the first failing step, after logging its incident; later files in the list
        /// then stay open.
        /// </summary>
        public int escribeResumen()
        {
            if (Control.op_res_rsk == 1)
            {
                if (!G_er(Resultados.res_rsk(transfers, nodos,conducs, "QS_Calidad_rsk.csv"))) return 1;
            }
            if (Control.op_res_grl == 1)
            {
                if (!G_er(Resultados.cierra_archres())) return 1;
            }
            if (Control.op_res_par == 1)
            {
                if (!G_er(Calc_Rios.cierra_res_par_cond())) return 1;
            }
            if (Control.op_res_par == 1)
            {
                if (!G_er(Calc_Emb.cierra_res_par_emb())) return 1;
            }
            return 0;
        }
        /// <summary>
        /// Builds the composite key used for rs, apo_c_t, depu and c_ini, e.g. ll(12, 324) gives
        /// "12_324".
        /// </summary>
        string ll(int codelem, int codres)
        {
            return codelem.ToString() + "_" + codres.ToString();
        }
        /// <summary>
        /// Converts a module return code into success; a nonzero code is written to the incident
        /// file, which is then closed.
        /// </summary>
        bool G_er(int cod)
        {
            if (cod == 0) return true;
            Control.escri_inci(cod);
            Control.cierra_inci();
            return false;
        }
        /// <summary>
        /// Fills rs from a values vector instead of reading a line of aqtTabla.csv.
        /// </summary>
        public int dameLineaResultadosGestion(float[] vector)
        {
            return Res_sim.recibelinea_aqtTablacsv(rs, vector);
        }
        /// <summary>
        /// Asks every reservoir to reset its stored concentrations before a step is recomputed.
        /// </summary>
        public void RecuperaEstadoInicialPasoTiempo()
        {
            // Resetear a 0 los caudales y contaminantes almacenados en embalses
            Dictionary<int, Emb>.KeyCollection he = embalses.Keys;
            foreach (int i_e in he)
            {
                embalses[i_e].reinicia_conc();
            }

        }

        /// <summary>
        /// Static, so subscribers receive progress from all Calc instances.
        /// </summary>
        public static event CalculandoPasoTiempoEventHandler? CalculandoPasoTiempo;

        public static void OnCalculandoPasoTiempo(int iPaso, int nPasos, string descriptor = "")
        {
            // escala 0..100
            var p = 100 * iPaso / (nPasos + 1);
            // Scales progress to 0..100 with integer division by nPasos + 1: 100 out of 100
            // becomes 99.
            CalculandoPasoTiempo?.Invoke(p, 100, descriptor); // evento
        }

        /// <summary>
        /// Writes the message to the console log and raises progress with the fraction converted to
        /// a whole percent; 0.5m becomes 50 before scaling.
        /// </summary>
        public static void WriteInfo(string s, Decimal fraccionAvance)
        {
            AqtCal.Comunes.miConsola.WriteLine(s);
            OnCalculandoPasoTiempo((int)(fraccionAvance * 100), 100, s);
        }
    }
}
