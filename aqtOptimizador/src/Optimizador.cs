/*
 * Drives a complete simulation. The constructor opens the log, builds the sim1cuenca model and
 * applies the settings file. IniciaDatos then loads data and prepares the results, IniciaSistema
 * prepares the model, and ProcesoCompleto runs the time steps. Each step goes through calcula1,
 * which solves and collects results, and EscrituraResultadosYAvanzaFecha, which writes at period
 * end and moves on; calculaserie loops over these. Risk programs repeat that loop once per series
 * and reset initial storage each time, while Fechas and Comm hold the shared step and program
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using aqtComunes;
using aqtIteradores;
using aqtOptimizador;
using aqtRedFlujo;
using MiraRa.CSV;
using Textos;

namespace aqtOptimizador
{
    /// <summary>
    /// When the event is raised through OnCalculandoPasoTiempo, handlers receive a percentage in
    /// iPaso, and nPasos is always 100.
    /// </summary>
    public delegate void CalculandoPasoTiempoEventHandler(int iPaso, int nPasos, string descriptor = "");
    public delegate void ProblemasEventHandler(string descriptor);


    /// <summary>
    /// Clase de sistemaAdministración
    /// </summary>
    public class Sistema0
    {
        public sim1cuenca miSimQnk;
        private Resultados misResultados;
        private aqtResultados.ResultadosRISK misResultadosRisk;

        private string archDat;
        /// <summary>
        /// A copy of ConfigAqt.EcoFObj taken in the constructor; it stays -1 if the settings read
        /// fails.
        /// </summary>
        private int EcoFObj;
        public event CalculandoPasoTiempoEventHandler CalculandoPasoTiempo;
        public event ProblemasEventHandler InformaProblemas;
        public void OnCalculandoPasoTiempo(int iPaso, int nPasos, string descriptor = "")
        {
            // Integer percentage over nPasos+1, so 100 is reached only past the end: (99,100)
            // gives 9900/101 = 98, (100,100) gives 99, and (101,100) gives 100, which is why
            // ProcesoCompleto raises 101 last.
            int porPaso = 100 * iPaso / (nPasos + 1);
            CalculandoPasoTiempo?.Invoke(porPaso, 100, descriptor);
        }
        public void OnInformaProblemas(string descriptor)
        {
            InformaProblemas?.Invoke(descriptor);
        }

        /// <summary>
        /// Resultados de la simulación
        /// </summary>
        public Resultados ResultadosSimulacion => misResultados;


        public bool EnExe { get; set; } = false;

        /// <summary>
        /// Constructor del simulador con importación de datos
        /// </summary>
        public Sistema0(MiraRa.CSV.ECodModelo _Emodelo, string archivo = "", string Tit = "", bool log = true)
        {
            int _EmodeloInt = (int)_Emodelo;
            // An empty archivo keeps the project file already in Comm, and ConfigAqt.Lee may still
            // assign one from the settings.
            if (archivo.Length > 0)
            {
                Comm.ArchivoProyecto = archivo;
            }
            Comm.CodPrograma = _EmodeloInt;

            float Version = Comm.Version;
            miConsola.MiArchivoLog = $"{Comm.MiPrograma}.log";
            miConsola.IniciaArchivo();

            // crea sim1cuenca
            try
            {
                // The model is created before the settings are read, because ConfigAqt reaches the
                // rounding and cost data through miSimQnk.RF.
                EcoFObj = -1;
                miSimQnk = new sim1cuenca();
            }
            catch (Exception ex)
            {
                string msg = ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace + "\n" + ex.TargetSite + "\n";
                miConsola.WriteLine(msg);
                // lanza excepción
                throw new Exception(Comm.msg(410));
            }

            // Errors while reading settings are only logged, so construction still succeeds and
            // the run continues with the settings already in place.
            try
            {
                miConsola.WriteLine(Tit);
                ConfigAqt confAqt = new ConfigAqt
                {
                    RF = miSimQnk.RF
                };
                confAqt.Lee(false, archivo);
                EcoFObj = confAqt.EcoFObj;
            }
            catch (Exception ex)
            {
                string msg = ex.Message + "\n";
                miConsola.WriteLine(msg);
            }
        }

        /// <summary>
        /// Inicia datos para la simulación
        /// </summary>
        public int IniciaDatos()
        {
            try
            {
                // The scenario is loaded only while Fechas is not initiated; ProcesoCompleto
                // clears Fechas.iniciado at the end so a later run reloads it. Elements are
                // reloaded on every call.
                if (Fechas.iniciado == false)
                {
                    if (miSimQnk.misDatos.miBD == null)
                    {
                        miSimQnk.misDatos.miBD = new aqtDatos.XdBaseDatos();
                        // Settings found in the data archive are read with enZip true, so the
                        // working directory and project file are left alone.
                        if (miSimQnk.misDatos.miBD.Zip.ExtraeConfigAQT())
                        {
                            ConfigAqt ConfAqt = new ConfigAqt
                            {
                                RF = miSimQnk.RF
                            };
                            ConfAqt.Lee(true);
                        }
                    }

                    miSimQnk.misDatos.CargaXDEscenario();
                }
                miSimQnk.misDatos.CargaElementos();

                // crea el objeto de resultados
                miConsola.WriteLine(Comm.msg(31));  //Objeto resultados
                misResultados = new Resultados();


                misResultados.inicia(miSimQnk.misDatos, miSimQnk);
                misResultados.DefineFecha1();

                // The risk results object is created for both risk programs and is linked into
                // misResultados before the result files are opened.
                if (Comm.MiPrograma == ECodModelo.AQTOPTIMIZADORRISK || Comm.MiPrograma == ECodModelo.AQTOPTIMIZADORRISKPORTABLE)
                {
                    misResultadosRisk = new aqtResultados.ResultadosRISK(misResultados);
                    misResultados.RISK = misResultadosRisk;
                }
                misResultados.IniciaArchivos();
            }
            catch (Exception ex)
            {
                miConsola.WriteLine(ex.Message);
                OnInformaProblemas(ex.Message);
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// ProcesoCompleto calls this after IniciaDatos; like IniciaDatos, it returns 0 or throws.
        /// </summary>
        public int IniciaSistema()
        {
            try
            {
                // inicializa iteradores, creando objetos iteradores
                miConsola.WriteLine(Comm.msg(32)); //Iteradores
                miSimQnk.iniciaSistema();
            }
            catch (Exception ex)
            {
                miConsola.WriteLine(ex.Message);
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Pone el estado inicial para iniciar RISK
        /// </summary>
        public void DefineEstadoInicial()
        {
            // Runs before every risk series, so each series starts from the historic initial
            // volumes rather than from the state left by the previous one.
            Fechas.reinicia();

            redflujo RF = miSimQnk.RF;
            int nElem = miSimQnk.misDatos.nElem(12);
            for (int i = 0; i < nElem; i++)
            {
                try
                {
                    miSimQnk.misDatos.Embalse_DefVolInicialHistor(i, RF);
                }
                catch (Exception)
                {
                    // The message carries the index of the element that failed.
                    throw new Exception(Comm.msg(406) + i.ToString());
                }
            }

            int nElem_2 = miSimQnk.misDatos.nElem(110);
            for (int i = 0; i < nElem_2; i++)
            {
                try
                {
                    // The same index i selects both the data element and misAcuiferos[i], so both
                    // lists must be in the same order and misAcuiferos must hold at least
                    // nElem(110) entries.
                    miSimQnk.misDatos.Acuifero_DefVolInicialHistor(i, RF, miSimQnk.misAcuiferos[i].miModelo);
                }
                catch (Exception)
                {
                    throw new Exception(Comm.msg(407) + i.ToString());
                }
            }
            // para asegurarse si hubiera que leer en archivo
            miSimQnk.misDatos.misSeries.reIniciaLecturaRISK(miSimQnk.misDatos.miBD.Zip);
        }

        /// <summary>
        /// Solves the step given by Fechas.opt_i and loads its results; it does not advance the
        /// date, which is left to EscrituraResultadosYAvanzaFecha.
        /// </summary>
        public int calcula1(bool siages4vcRepiteSimulacion = false)
        {
            try
            {
                // Program code 3 and the portable risk program print only the step number. Other
                // programs print the year at the first step of each year and a step line, and
                // raise progress.
                if (Comm.CodPrograma != 3 && Comm.CodPrograma != (int)ECodModelo.AQTOPTIMIZADORRISKPORTABLE)
                {
                    string msg = "";
                    if (Fechas.paso_i_annio(0) == 1)
                    {
                        miConsola.WriteLine(Comm.msg(152) + " " + Fechas.fecha_annio(0).ToString());
                    }
                    msg = Comm.msg(16) + Fechas.opt_i.ToString() + ". " + Fechas.strFecha();
                    miConsola.Write(msg);
                    OnCalculandoPasoTiempo(Fechas.paso_i, Fechas.Pasos_total, msg);
                }
                else
                {
                    miConsola.Write(Fechas.opt_i.ToString() + " ");
                }
                miSimQnk.Calcula1(Fechas.opt_i, EcoFObj, siages4vcRepiteSimulacion);
                misResultados.cargaResultados(miSimQnk);
                // With EcoFObj left at -1 and non-negative step indices, no step matches, so
                // rf.map and rf.txt are written only when the settings name a step.
                if (Fechas.opt_i == EcoFObj)
                {
                    miSimQnk.RF.escribe("rf.map", Fechas.opt_i);
                    miSimQnk.RF.OOK.escribe("rf.txt");
                }
            }
            catch (Exception ex)
            {
                miConsola.WriteLine(ex.Message);
                OnInformaProblemas(ex.Message);
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Returns true when the step closed a period. The table is written before Fechas.siguiente
        /// so it covers the finished period, and DefineFecha1 runs after it so the next period
        /// starts from the new date.
        /// </summary>
        public bool EscrituraResultadosYAvanzaFecha()
        {
            if (Fechas.esFinPeriodo())
            {
                if (Comm.CodPrograma != 3 && Comm.CodPrograma != (int)ECodModelo.AQTOPTIMIZADORRISKPORTABLE)
                    miConsola.WriteLine(Comm.msg(66));         // Fin de periodo
                else
                    miConsola.WriteLine("");

                // On the last step of the last period, progress is raised as 99/100, which shows
                // as 98.
                if (Fechas.opt_i == Fechas.opt_n() - 1) OnCalculandoPasoTiempo(99, 100, Textos.TX.EscrituraFinal);
                misResultados.escribeTabla();
                Fechas.siguiente();
                misResultados.DefineFecha1();
                return true;
            }
            else
            {
                Fechas.siguiente();
                return false;
            }
        }

        /// <summary>
        /// The loop counter only bounds the run to the opt_n value captured at the start. The step
        /// index used by calcula1 comes from Fechas and is moved on by Fechas.siguiente in each
        /// pass.
        /// </summary>
        public int calculaserie()
        {
            try
            {
                // Situarse al principio
                int nPasosCalcular = Fechas.opt_n();
                misResultados.DefineFecha1();
                miConsola.WriteLine("--------------\n" + Comm.msg(154) + "\n" + Comm.msg(394) + Fechas.opt_n().ToString());    // Se calcula la serie de pasos de tiempo y para cada uno Optimizador
                // TipoPaso 0 shows start and end as year-step pairs, with the final step printed
                // one higher than pasoFin returns; other step types show calendar dates.
                if (Fechas.TipoPaso == 0)
                    miConsola.WriteLine("          " + Comm.msg(155) + " " + Fechas.fecha_annio1.ToString() + "-" + Fechas.paso_1_Annio.ToString() + " " +
                      Comm.msg(156) + " " + Fechas.annioFin().ToString() + "-" + (Fechas.pasoFin() + 1).ToString());
                else
                    miConsola.WriteLine("          " + Comm.msg(155) + " " + Fechas.fecha_1.ToString("dd/MMM/yyyy") + " " + Comm.msg(156) + " " + Fechas.fechaF.ToString("dd/MMM/yyyy"));

                for (int opt_i = 0; opt_i < nPasosCalcular; opt_i++)
                {
                    calcula1(false);
                    EscrituraResultadosYAvanzaFecha();
                }

                if (Comm.CodPrograma != 3 && Comm.CodPrograma != (int)ECodModelo.AQTOPTIMIZADORRISKPORTABLE)
                    miConsola.WriteLine(Comm.msg(17));      // FIN del Proceso
            }
            catch (Exception ex)
            {
                miConsola.WriteLine(ex.Message);
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 for any program code. Codes outside the two groups run no steps but still
        /// write the simulation info and clear Fechas.iniciado.
        /// </summary>
        public int ProcesoCompleto()
        {
            miConsola.WriteTime();  // Fecha y hora
            OnCalculandoPasoTiempo(0, 100, Textos.TX.InicioPrograma);
            if (IniciaDatos() != 0) return 1;
            if (IniciaSistema() != 0) return 1;

            // Dates are reset after set-up so the run begins at the first step.
            Fechas.reinicia();
            switch (Comm.CodPrograma)
            {
                case (int)ECodModelo.AQTOPTIMIZADOR:
                case (int)ECodModelo.AQTCOMPRUEBASECAS:
                case (int)ECodModelo.AQTOPTIMIZADORPORTABLE:
                case (int)ECodModelo.AQTOPTIMIZADORLIGHT:
                case (int)ECodModelo.SeguimientoEjecucion:
                    calculaserie();
                    OnCalculandoPasoTiempo(99, 100, Textos.TX.EscrituraFinal);
                    // Balances are written once, after every step of the series has been written.
                    misResultados.escribeBalances(Fechas.acum_PasosAnnio, Fechas.numAnnios);
                    break;
                case (int)ECodModelo.AQTOPTIMIZADORRISK:
                case (int)ECodModelo.AQTOPTIMIZADORRISKPORTABLE:
                    // Progress for series i of n is 100*i/(n+1), so series 2 of 4 shows 40. Each
                    // series sets rkiSerie, restores initial storage, runs all steps, and then
                    // moves the series data on with NuevaSerieRISK.
                    for (int i = 0; i < Fechas.rkNSeries; i++)
                    {
                        string descriptor = $"{TX.Simulacion} {i} / {Fechas.rkNSeries}";
                        miConsola.Write(descriptor + ":");
                        OnCalculandoPasoTiempo(i, Fechas.rkNSeries, descriptor);
                        Fechas.rkiSerie = i;
                        // Pone el estado inicial para la serie
                        DefineEstadoInicial();
                        // hidrologia de la serie
                        calculaserie();
                        miSimQnk.misDatos.misSeries.NuevaSerieRISK();
                    }
                    // Statistics are computed only after the loop, once every series has been run.
                    miConsola.WriteLine(Comm.msg(17));      // FIN del Proceso
                    OnCalculandoPasoTiempo(99, 100, Textos.TX.EscrituraFinal);

                    // calcula estadisticos IRISK

                    misResultadosRisk.rk_calculaEstadisticos(miSimQnk.misDatos);
                    break;
            }
            OnCalculandoPasoTiempo(100, 100, Textos.TX.Fin);
            EscribeInfoSimulacion();
            OnCalculandoPasoTiempo(101, 100, Textos.TX.Fin);
            Fechas.iniciado = false;
            miConsola.WriteTime();  // Fecha y hora

            return 0;
        }
        /// <summary>
        /// Guarda la fecha y hora de la simulación en un archivo
        /// </summary>
        private void EscribeInfoSimulacion()
        {
            // The scenario is stamped with the current time before writing, so the stamp is set
            // even when the file write fails. The stamp is written as a single-record CSV in the
            // working directory, formatted with Cultura.culturaInfo.
            XDEscenario XDEscenario = Listas.XdEscenario;
            XDEscenario.UltimaSimulacionVolumen = DateTime.Now;
            try
            {
                using (StreamWriter writer = new StreamWriter("InfoUltimaSimulacion.csv"))
                using (var csv = new CsvHelper.CsvWriter(writer, Cultura.culturaInfo, false))
                {
                    csv.WriteRecords(new List<XDEscenario> { XDEscenario });
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
