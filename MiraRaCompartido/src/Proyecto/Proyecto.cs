/*
 * Acts as the go-between for one planning scenario, its zipped CSV archive and the user interface.
 * CSVCargar reads the version and scenario header first. It then reads the series, map geometry,
 * elements, aquifers, reservoirs, alarm indicators, demands and intakes, and last the quality,
 * risk or monitoring tables that the header switches on. CSVGuardar writes the same groups back in
 * much the same order. Most readers fill a list held by the shared Escenario object only when that
 * list is null or empty, so data already held is kept, and the remaining On methods mostly raise
 * interface events.
 */
namespace MiraRa.Compartido.Proyecto
{
    using MiraRa.CSV;
    using MiraRa.CSV.aqtcal;
    using MiraRa.CSV.seguimiento;
    using GeoJSON.Net.Feature;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static MiraRa.CSV.Listas;

    /// <summary>
    /// Both ArchivoZip and Escenario must be set before any load or save method runs, because every
    /// one of those methods uses them without a null check.
    /// </summary>
    public class Proyecto
    {
        #region "Eventos"

        /// <summary>
        /// Raised by OnElementoSeleccionado with the element code and the mode. As with every event
        /// here, the null-conditional invoke means nothing happens when no handler is attached.
        /// </summary>
        public event CodElementoEventHandler ElementoSeleccionado;

        /// <summary>
        /// Raised by OnGuardarElemento only after the scenario has stored the element, so handlers
        /// see the stored state.
        /// </summary>
        public event ElementoEventHandler GuardarElemento;

        public event ElementoEventHandler NombreChanged;

        /// <summary>
        /// Raised by OnCierraVentana with a null sender and null arguments, so handlers must not
        /// rely on either.
        /// </summary>
        public event EventHandler CierraVentana;

        /// <summary>
        /// Carries archive load errors as a function name and a message. It is fed only during
        /// CSVCargar, while the relay handler is attached to the archive.
        /// </summary>
        public event CSV.EscenarioEventHandler ErrorCarga;

        public event MenuEventHandler Menu;

        #endregion "Eventos"

        /// <summary>
        /// Shared state for the whole class: the Dame methods fill its lists, and the Save methods
        /// write those same lists back to the archive.
        /// </summary>
        public Escenario Escenario { get; set; }

        #region "Comunicación.CSV"

        public CSV.ArchivoZip ArchivoZip { get; set; }

        public List<string> MRU { get; set; }

        /// <summary>
        /// Carga los datos del archivo .ZIP en su correspondiente estructura
        /// </summary>
        public void CSVCargar()
        {
            // Attached for the length of the load so archive errors reach ErrorCarga subscribers.
            // It is detached at the end so repeated loads do not stack handlers; removing works
            // with a new delegate instance because delegates compare equal by target and method.
            ArchivoZip.ErrorCarga += new CSV.EscenarioEventHandler(Escenario_ErrorCarga);
            OnDameVersion(); // DameXdVersion
            // The header is read before anything else because its AqtCal and CodModelo values
            // decide, near the end, which optional groups are loaded.
            OnDameXdEscenario();
            OnDameSeriesTiempos();
            // Monthly series are read by the same reader as the main time series, only with
            // another file name.
            XdSeriesTiempoMensual = ArchivoZip.DameXdSeriesTiempo("XDSeriesMensualTemporal.csv");
            XdSeriesCttes = ArchivoZip.DameXdSeriesCttes();
            OnDameXdSeriesMensualMedio();
            OnDameXdSeriesMedio();
            OnDameGisElementos();
            OnDameGisPuntos();
            OnDameGisCoordenadas();
            OnDameElementos();
            OnDameAcuifAccElem();
            OnDameAcuifAlfas();
            OnDameAcuifMatrizCoef();
            OnDameAcuifParCont();
            OnDameAcuiferos();
            OnDameAquival();
            // Direct assignments like this one bypass the null-or-empty guard used by the Dame
            // methods, so these lists are always replaced by what the archive returns.
            XdBombeos = ArchivoZip.DameXdBombeos();
            XdConducciones = ArchivoZip.DameXdConducciones();
            XdEmbalses = ArchivoZip.DameXdEmbalses();
            OnDameXD_EmbGeom();
            OnDameIndicadoresAlarma(); // DameXdIndicadoresAlarma
            OnDameIAElementos(); // DameXdIAElementos
            OnDameIARestricciones(); // DameXdIARestricciones
            OnDameIAVolCoefs(); // DameXdIAVolCoefs
            XDIAEstados = ArchivoZip.DameXdIAEstados();
            OnDameAportaciones();
            XdDemandas = ArchivoZip.DameXdDemandas();
            OnDameCoducDemNiveles();
            XdConducQGen = ArchivoZip.DameXdConducQGen();
            XdTomas = ArchivoZip.DameXdTomas();
            OnDameTomasDeEmbalse();
            XdCentralHidro = ArchivoZip.DameXdCentralHidros();
            // Calidad
            if (XdEscenario.AqtCal == true) CSVCargarCalidad();
            // Quality tables, loaded only when AqtCal is true, are read before the model-specific
            // ones so that CSVCargarRisk finds QSeriesDistribucion already set. RISK and SEG are
            // values of the same CodModelo, so at most one of these two branches runs.
            if (XdEscenario.CodModelo == ECodModelo.RISK) CSVCargarRisk();
            if (XdEscenario.CodModelo == ECodModelo.SEG) CSVCargarSeguimiento();
            // The graph selection tables are read for every model, after the optional groups.
            Rs_SeleccionGraficosElementos = ArchivoZip.DameRSSelecGrafElementos();
            Rs_SeleccionGraficosTipo = ArchivoZip.DameRSSelecGrafTipo();
            ArchivoZip.ErrorCarga -= new CSV.EscenarioEventHandler(Escenario_ErrorCarga);
        }

        /// <summary>
        /// Reads the ten quality tables unconditionally, replacing whatever was held. CSVCargar
        /// calls it only when AqtCal is true.
        /// </summary>
        public void CSVCargarCalidad()
        {
            // Calidad
            QEscenario = ArchivoZip.DameQEscenario();
            Listas.Q_Coeficientes = ArchivoZip.DameQCoeficientes();
            QContaminantes = ArchivoZip.DameQContaminantes();
            QFuenteApoCal = ArchivoZip.DameQFuenteApoCal();
            QDepu = ArchivoZip.DameQDepuracion();
            QConducciones = ArchivoZip.DameQConducciones();
            QEmbalses = ArchivoZip.DameQEmbalses();
            QOD = ArchivoZip.DameQOD();
            QArb = ArchivoZip.DameQArb();
            QSeriesDistribucion = ArchivoZip.DameQSeriesDistribucion();
        }

        /// <summary>
        /// Reads the risk statistics, risk elements, generation models and historical data, all
        /// replacing any held lists.
        /// </summary>
        public void CSVCargarRisk()
        {
            // Risk
            Rk_Estadisticas = ArchivoZip.DameRKEstadisticas();
            Rk_Elementos = ArchivoZip.DameRKElementos();
            SMOdelosGeneracion = ArchivoZip.DameSModelosGeneracion();
            SDatosHistoricos = ArchivoZip.DameSDatosHistoricos();
            SDatosHistoricosId = ArchivoZip.DameSDatosHistoricosId();
            SDatosHistoricosElementos = ArchivoZip.DameSDatosHistoricosElems();
            SDatosHistoricos = ArchivoZip.DameSDatosHistoricos();
            // The distribution series is shared with the quality group, so it is read here only
            // when nothing has set it yet. Example: in a RISK scenario with AqtCal true,
            // CSVCargarCalidad has already filled it and this read is skipped.
            if (QSeriesDistribucion == null)
                QSeriesDistribucion = ArchivoZip.DameQSeriesDistribucion();
        }

        /// <summary>
        /// Reads the three monitoring tables used when CodModelo is SEG.
        /// </summary>
        public void CSVCargarSeguimiento()
        {
            sG_Elementos = ArchivoZip.DameSGElementos();
            sG_SeriesAforos = ArchivoZip.DameSGSeries();
            sG_Cambios = ArchivoZip.DameSGCambios();
        }

        /// <summary>
        /// Relays each archive error unchanged to whoever listens on ErrorCarga.
        /// </summary>
        private void Escenario_ErrorCarga(string Funcion, string Error)
        {
            ErrorCarga?.Invoke(Funcion, Error);
        }

        /// <summary>
        /// Always rereads the version, unlike the guarded readers below it.
        /// </summary>
        public void OnDameVersion()
        {
            Escenario.XdVersion = ArchivoZip.DameXdVersion();
        }

        /// <summary>
        /// Reads the header only when none is held, so a header set before loading is kept and
        /// returned as it is.
        /// </summary>
        public XDEscenario OnDameXdEscenario()
        {
            if (Escenario.XdEscenario == null)
            {
                Escenario.XdEscenario = ArchivoZip.DameXdEscenario();
            }
            return Escenario.XdEscenario;
        }

        /// <summary>
        /// Sets the guarded pattern repeated by the readers below: the archive is read only when
        /// the held list is null or has no items. A populated list is kept, while an empty one, for
        /// example 0 series, triggers a new read that may again yield 0.
        /// </summary>
        public List<XDSeriesTiempo> OnDameSeriesTiempos()
        {
            if (Escenario.XdSeriesTiempos == null ||
                Escenario.XdSeriesTiempos.Count() == 0)
            {
                Escenario.XdSeriesTiempos = ArchivoZip.DameXdSeriesTiempo("XDSeriesTiempo.csv");
            }
            return Escenario.XdSeriesTiempos;
        }

        public List<XDAquival> OnDameAquival()
        {
            if (Escenario.XdAquival == null ||
                Escenario.XdAquival.Count() == 0)
            {
                Escenario.XdAquival = ArchivoZip.DameXdAquival();
            }
            return Escenario.XdAquival;
        }

        public void OnDameConduciones()
        {
            if (Escenario.XdConducciones == null ||
                Escenario.XdConducciones.Count() == 0)
            {
                Escenario.XdConducciones = ArchivoZip.DameXdConducciones();
            }
        }

        /// <summary>
        /// The four alarm indicator readers follow the same guard, so a list edited in memory is
        /// not overwritten by a later call.
        /// </summary>
        public void OnDameIndicadoresAlarma()
        {
            if (Escenario.XDIndicadoresAlarma == null ||
                Escenario.XDIndicadoresAlarma.Count() == 0)
            {
                Escenario.XDIndicadoresAlarma = ArchivoZip.DameXdIndicadoresAlarma();
            }
        }

        public void OnDameIAElementos()
        {
            if (Escenario.XDIAElementos == null ||
                Escenario.XDIAElementos.Count() == 0)
            {
                Escenario.XDIAElementos = ArchivoZip.DameXdIAElementos();
            }
        }

        public void OnDameIARestricciones()
        {
            if (Escenario.XDIARestricciones == null ||
                Escenario.XDIARestricciones.Count() == 0)
            {
                Escenario.XDIARestricciones = ArchivoZip.DameXdIARestricciones();
            }
        }

        public void OnDameIAVolCoefs()
        {
            if (Escenario.XDIAVolCoefs == null ||
                Escenario.XDIAVolCoefs.Count() == 0)
            {
                Escenario.XDIAVolCoefs = ArchivoZip.DameXdIAVolCoefs();
            }
        }

        public void OnDameAportaciones()
        {
            if (Escenario.XdAportaciones == null ||
                Escenario.XdAportaciones.Count() == 0)
            {
                Escenario.XdAportaciones = ArchivoZip.DameXdAportaciones();
            }
        }

        public void OnDameDemandas()
        {
            if (Escenario.XdDemandas == null ||
                Escenario.XdDemandas.Count() == 0)
            {
                Escenario.XdDemandas = ArchivoZip.DameXdDemandas();
            }
        }

        public void OnDameTomas()
        {
            if (Escenario.XdTomas == null ||
                Escenario.XdTomas.Count() == 0)
            {
                Escenario.XdTomas = ArchivoZip.DameXdTomas();
            }
        }

        public void OnDameTomasDeEmbalse()
        {
            if (Escenario.XdTomasDeEmbalse == null ||
                Escenario.XdTomasDeEmbalse.Count() == 0)
            {
                Escenario.XdTomasDeEmbalse = ArchivoZip.DameXdTomasDeEmbalse();
            }
        }

        public void OnDameBombeos()
        {
            if (Escenario.XdBombeos == null ||
                Escenario.XdBombeos.Count() == 0)
            {
                Escenario.XdBombeos = ArchivoZip.DameXdBombeos();
            }
        }

        public void OnDameCentralHidros()
        {
            if (Escenario.XdCentralHidro == null ||
                Escenario.XdCentralHidro.Count() == 0)
            {
                Escenario.XdCentralHidro = ArchivoZip.DameXdCentralHidros();
            }
        }

        public void OnDameCoducDemNiveles()
        {
            if (Escenario.XdCoducDemNiveles == null ||
                Escenario.XdCoducDemNiveles.Count() == 0)
            {
                Escenario.XdCoducDemNiveles = ArchivoZip.DameXdCoducDemNiveles();
            }
        }

        public void OnDameXdSeriesCtte()
        {
            if (Escenario.XdSeriesCttes == null ||
                Escenario.XdSeriesCttes.Count() == 0)
            {
                Escenario.XdSeriesCttes = ArchivoZip.DameXdSeriesCttes();
            }
        }

        public void OnDameXdSeriesMensualMedio()
        {
            if (Escenario.XdSeriesMensualMedio == null ||
                Escenario.XdSeriesMensualMedio.Count() == 0)
            {
                Escenario.XdSeriesMensualMedio = ArchivoZip.DameXdSeriesMensualMedio();
            }
        }

        public void OnDameXdSeriesMedio()
        {
            if (Escenario.XdSeriesMedio == null ||
                Escenario.XdSeriesMedio.Count() == 0)
            {
                Escenario.XdSeriesMedio = ArchivoZip.DameXdSeriesMedio();
            }
        }

        /// <summary>
        /// Writes in roughly the load order. The version and header go first, and the header's
        /// AqtCal and CodModelo then pick the optional groups near the end, mirroring CSVCargar.
        /// </summary>
        public void CSVGuardar()
        {
            OnSaveVersion(); // DameXdVersion
            OnSaveXdEscenario();
            OnSaveXdSeriesTiempos();
            // These four series groups are converted with AutoMapper into DTO lists before
            // writing, so each file is produced from the DTO type rather than the model type.
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XDSeriesTiempoDto>>(XdSeriesTiempoMensual), "XDSeriesMensualTemporal.csv");
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XDSeriesCtteDto>>(XdSeriesCttes), "XDSeriesCttes.csv");
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XDSeriesMensualMedioDto>>(XdSeriesMensualMedio), "XDSeriesMensualMedio.csv");
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XDSeriesMedioDto>>(XdSeriesMedio), "XDSeriesMedio.csv");
            OnSaveGisCoordenadas();
            OnSaveGisElementos();
            OnSaveGisPuntos();
            OnSaveElementos();
            OnSaveAcuifAccElem();
            OnSaveAcuifAlfas();
            OnSaveAcuifMatrizCoef();
            OnSaveAcuifParCont();
            OnSaveAcuiferos();
            ArchivoZip.SaveXd(XdBombeos, "XD_Bombeo.csv");
            OnSaveAquival();
            OnSaveConducciones();
            // Generated conduit flows are written straight from the held list, with no conversion.
            ArchivoZip.SaveXd(XdConducQGen, "XD_Concuc_QGen.csv");
            OnSaveEmbalses();
            OnSaveXD_EmbGeom();
            OnSaveIndicadoresAlarma(); // DameXdIndicadoresAlarma
            OnSaveIAElementos(); // DameXdIAElementos
            OnSaveIARestricciones(); // DameXdIARestricciones
            OnSaveIAVolCoefs(); // DameXdIAVolCoefs
            ArchivoZip.SaveXd(XDIAEstados, "XD_IAEstados.csv");
            OnSaveAportaciones();
            OnSaveDemandas();
            OnSaveCoducDemNiveles();
            OnSaveTomas();
            OnSaveTomasDeEmbalse();
            OnSaveBombeos();
            OnSaveCentralHidros();
            // Calidad
            if (XdEscenario.AqtCal == true) CSVGuardarCalidad();
            // Quality is written before risk. CSVGuardarRISK writes the shared distribution series
            // only when quality did not, so Q_XdSeriesDistribucion.csv is written once per save.
            if (XdEscenario.CodModelo == ECodModelo.RISK) CSVGuardarRISK();
            if (XdEscenario.CodModelo == ECodModelo.SEG) CSVGuardarSEG();
            // The graph selection tables are written for every model, as they are read for every
            // model.
            ArchivoZip.SaveXd(Rs_SeleccionGraficosElementos, "RS_SelecGrafsElemento.csv");
            ArchivoZip.SaveXd(Rs_SeleccionGraficosTipo, "Rs_SelecGrafTipo.csv");
            // The list of external series files is saved through a separate static helper rather
            // than through ArchivoZip, after all the archive tables.
            CSV.ArchivosCSVExtenos.SaveListaArchivosSeriesExternas(ArchivosExternos);
        }

        /// <summary>
        /// Writes each quality table to its own fixed file name. It is reached only when AqtCal is
        /// true.
        /// </summary>
        private void CSVGuardarCalidad()
        {
            // The single scenario record goes through the same list-based SaveXd as the other
            // tables by being wrapped in a one-item list.
            ArchivoZip.SaveXd(new List<Q_Escenario>() { QEscenario }, "Q_Escenario.csv");
            ArchivoZip.SaveXd(QContaminantes, "Q_Contaminantes.csv");
            ArchivoZip.SaveXd(QFuenteApoCal, "Q_Apo.csv");
            ArchivoZip.SaveXd(QArb, "Q_Arb.csv");
            ArchivoZip.SaveXd(Listas.Q_Coeficientes, "Q_Coeficientes.csv");
            ArchivoZip.SaveXd(QConducciones, "Q_Conducc.csv");
            ArchivoZip.SaveXd(QDepu, "Q_Depu.csv");
            ArchivoZip.SaveXd(QEmbalses, "Q_Emb.csv");
            ArchivoZip.SaveXd(QOD, "Q_OD.csv");
            ArchivoZip.SaveXd(QSeriesDistribucion, "Q_XdSeriesDistribucion.csv");
        }

        /// <summary>
        /// Writes the risk tables and the historical data used when CodModelo is RISK.
        /// </summary>
        private void CSVGuardarRISK()
        {
            ArchivoZip.SaveXd(Rk_Elementos, "RK_Elementos.csv");
            ArchivoZip.SaveXd(Rk_Estadisticas, "RK_Estadisticas.csv");
            ArchivoZip.SaveXd(SMOdelosGeneracion, "S_ModeloGeneracionSeries.csv");
            ArchivoZip.SaveXd(SDatosHistoricos, "S_DatosHistoricos.csv");
            ArchivoZip.SaveXd(SDatosHistoricosId, "S_DatosHistoricosId.csv");
            ArchivoZip.SaveXd(SDatosHistoricosElementos, "S_DatosHistoricosElementos.csv");
            // Example: with AqtCal true, CSVGuardarCalidad has already written the distribution
            // file, so it is skipped here. With any other AqtCal value, this is the only place it
            // is written.
            if (XdEscenario.AqtCal != true)
                ArchivoZip.SaveXd(QSeriesDistribucion, "Q_XdSeriesDistribucion.csv");
        }

        /// <summary>
        /// Writes the monitoring elements as held; the gauging series and the changes are first
        /// converted to DTO lists with the archive's mapper.
        /// </summary>
        private void CSVGuardarSEG()
        {
            ArchivoZip.SaveXd(sG_Elementos, "SG_Elementos.csv");
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<SG_SeriesAforoDto>>(sG_SeriesAforos), "SG_SeriesAforo.csv");
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<SG_CambiosDto>>(sG_Cambios), "SG_Cambios.csv");
        }

        public void OnSaveVersion()
        {
            // Writes the held version even when it is null, since there is no guard.
            ArchivoZip.SaveXdVersion(Escenario.XdVersion);
        }

        public void OnSaveXdEscenario()
        {
            ArchivoZip.SaveXdEscenario(Escenario.XdEscenario);
        }

        public void OnSaveXdSeriesTiempos()
        {
            // The list returned by the save replaces the held one, so later code sees whatever the
            // archive returned rather than the list passed in.
            Escenario.XdSeriesTiempos = ArchivoZip.SaveXdSeriesTiempos(Escenario.XdSeriesTiempos);
        }

        public void OnSaveAportaciones()
        {
            ArchivoZip.SaveXdAportaciones(Escenario.XdAportaciones);
        }

        public void OnSaveDemandas()
        {
            ArchivoZip.SaveXdDemandas(Escenario.XdDemandas);
        }

        public void OnSaveTomas()
        {
            // Intakes are mapped to DTOs with the archive's mapper before writing. Other tables,
            // such as the reservoir intakes below, are written as held.
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XD_DemandaTomaDto>>(Escenario.XdTomas), "XD_DemandaToma.csv");
        }

        public void OnSaveTomasDeEmbalse()
        {
            ArchivoZip.SaveXd(Escenario.XdTomasDeEmbalse, "XD_TomaDeEmbalse.csv");
        }

        public void OnSaveBombeos()
        {
            ArchivoZip.SaveXd(Escenario.XdBombeos, "XD_Bombeo.csv");
        }

        public void OnSaveCentralHidros()
        {
            // Hydro plants are converted to DTOs before writing, like the intakes.
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XDCentralHidroDto>>(Escenario.XdCentralHidro), "XDCentralHidro.csv");
        }

        public void OnSaveCoducDemNiveles()
        {
            ArchivoZip.SaveXdCoducDemNiveles(Escenario.XdCoducDemNiveles);
        }

        public void OnSaveConducciones()
        {
            ArchivoZip.SaveXdConducciones(Escenario.XdConducciones);
        }

        public void OnSaveIndicadoresAlarma()
        {
            ArchivoZip.SaveXdIndicadoresAlarma(Escenario.XDIndicadoresAlarma);
        }

        public void OnSaveIAElementos()
        {
            // Alarm indicator elements are converted to DTOs. The restrictions and volume
            // coefficients below are written as held.
            ArchivoZip.SaveXd(CSV.ArchivoZip.mapper.Map<List<XD_IAElementosDto>>(Escenario.XDIAElementos), "XD_IAElementos.csv");
        }

        public void OnSaveIARestricciones()
        {
            ArchivoZip.SaveXd(Escenario.XDIARestricciones, "XD_IARestricciones.csv");
        }

        public void OnSaveIAVolCoefs()
        {
            ArchivoZip.SaveXd(Escenario.XDIAVolCoefs, "XD_IAVolCoef.csv");
        }

        /// <summary>
        /// Writes the constant series through the archive's dedicated saver; CSVGuardar writes the
        /// same file through SaveXd with a DTO conversion instead.
        /// </summary>
        public void OnSaveXDSeriesCttes()
        {
            ArchivoZip.SaveXDSeriesCttes(Escenario.XdSeriesCttes);
        }

        public void OnSaveXDSeriesMensualMedio()
        {
            ArchivoZip.SaveXDSeriesMensualMedio(Escenario.XdSeriesMensualMedio);
        }

        public void OnSaveXDSeriesMedio()
        {
            ArchivoZip.SaveXDSeriesMedio(Escenario.XdSeriesMedio);
        }

        #endregion "Comunicación.CSV"

        /// <summary>
        /// Raises CierraVentana with no sender or arguments, for handlers that close the window.
        /// </summary>
        public void OnCierraVentana()
        {
            CierraVentana?.Invoke(null, null);
        }

        /// <summary>
        /// Map coordinates, elements and points each follow the guarded read, so geometry edited in
        /// memory is kept across calls.
        /// </summary>
        public List<GisCoordenadas> OnDameGisCoordenadas()
        {
            if (Escenario.GisCoordenadas == null ||
                Escenario.GisCoordenadas.Count() == 0)
            {
                Escenario.GisCoordenadas = ArchivoZip.DameGisCoordenadas();
            }
            return Escenario.GisCoordenadas;
        }

        public List<GisElementos> OnDameGisElementos()
        {
            if (Escenario.GisElementos == null ||
                Escenario.GisElementos.Count() == 0)
            {
                Escenario.GisElementos = ArchivoZip.DameGisElementos();
            }
            return Escenario.GisElementos;
        }

        public List<GisPuntos> OnDameGisPuntos()
        {
            if (Escenario.GisPuntos == null ||
                Escenario.GisPuntos.Count() == 0)
            {
                Escenario.GisPuntos = ArchivoZip.DameGisPuntos();
            }
            return Escenario.GisPuntos;
        }

        /// <summary>
        /// The three GIS savers write the held lists without a null check.
        /// </summary>
        public void OnSaveGisCoordenadas()
        {
            ArchivoZip.SaveGisCoordenadas(Escenario.GisCoordenadas);
        }

        public void OnSaveGisElementos()
        {
            ArchivoZip.SaveGisElementos(Escenario.GisElementos);
        }

        public void OnSaveGisPuntos()
        {
            ArchivoZip.SaveGisPuntos(Escenario.GisPuntos);
        }

        /// <summary>
        /// Reads the network elements from the archive only when the scenario's element list is
        /// null or empty.
        /// </summary>
        public List<XDElemento> OnDameElementos()
        {
            if (Escenario.ListaElementos == null ||
                Escenario.ListaElementos.Count() == 0)
            {
                ListaElementos = ArchivoZip.DameElementos();
            }
            return Escenario.ListaElementos;
        }

        public void OnSaveElementos()
        {
            ArchivoZip.SaveElementos(Escenario.ListaElementos);
        }

        public void OnDameEmbalse()
        {
            if (Escenario.XdEmbalses == null ||
                Escenario.XdEmbalses.Count() == 0)
            {
                Escenario.XdEmbalses = ArchivoZip.DameXdEmbalses();
            }
        }

        public void OnSaveEmbalses()
        {
            ArchivoZip.SaveXdEmbalses(Escenario.XdEmbalses);
        }

        /// <summary>
        /// Reads reservoir geometries only when none are held; CSVCargar calls it right after
        /// loading the reservoirs.
        /// </summary>
        public void OnDameXD_EmbGeom()
        {
            if (Escenario.XD_EmbGeometrias == null ||
                Escenario.XD_EmbGeometrias.Count() == 0)
            {
                Escenario.XD_EmbGeometrias = ArchivoZip.DameXD_EmbGeometrias();
            }
        }

        public void OnSaveXD_EmbGeom()
        {
            ArchivoZip.SaveXd_EmbGeometrias(Escenario.XD_EmbGeometrias);
        }

        /// <summary>
        /// Relays a selection with its element code and mode to the interface; the scenario itself
        /// is not changed.
        /// </summary>
        public void OnElementoSeleccionado(int CodElemento, eModo modo)
        {
            ElementoSeleccionado?.Invoke(CodElemento, modo);
        }

        /// <summary>
        /// The scenario stores the element and its map feature first, so GuardarElemento handlers
        /// already see the updated data.
        /// </summary>
        public void OnGuardarElemento(CSV.XDElemento elemento, Feature feature)
        {
            Escenario.GuardaElemento(elemento, feature);
            GuardarElemento?.Invoke(elemento);
        }

        /// <summary>
        /// The aquifer readers follow the same null-or-empty guard. CSVCargar reads their access
        /// elements, alphas, coefficient matrix and parameters before the aquifers themselves.
        /// </summary>
        public List<CSV.XDAcuiferos> OnDameAcuiferos()
        {
            if (Escenario.XdAcuiferos == null ||
                Escenario.XdAcuiferos.Count() == 0)
            {
                Escenario.XdAcuiferos = ArchivoZip.DameXdAcuiferos();
            }
            return Escenario.XdAcuiferos;
        }

        public void OnSaveAcuiferos()
        {
            ArchivoZip.SaveXdAcuiferos(Escenario.XdAcuiferos);
        }

        public List<CSV.XD_AcuifAccElem> OnDameAcuifAccElem()
        {
            if (Escenario.AcuifAccElem == null ||
                Escenario.AcuifAccElem.Count() == 0)
            {
                Escenario.AcuifAccElem = ArchivoZip.DameXdAcuifAccElem();
            }
            return Escenario.AcuifAccElem;
        }

        public void OnSaveAcuifAccElem()
        {
            ArchivoZip.SaveXdAcuifAccElem(Escenario.AcuifAccElem);
        }

        public List<CSV.XD_AcuifAlfas> OnDameAcuifAlfas()
        {
            if (Escenario.AcuifAlfas == null ||
                Escenario.AcuifAlfas.Count() == 0)
            {
                Escenario.AcuifAlfas = ArchivoZip.DameXdAcuifAlfas();
            }
            return Escenario.AcuifAlfas;
        }

        public void OnSaveAcuifAlfas()
        {
            ArchivoZip.SaveXdAcuifAlfas(Escenario.AcuifAlfas);
        }

        public List<CSV.XD_AcuifMatrizCoef> OnDameAcuifMatrizCoef()
        {
            if (Escenario.AcuifMatrizCoef == null ||
                Escenario.AcuifMatrizCoef.Count() == 0)
            {
                Escenario.AcuifMatrizCoef = ArchivoZip.DameXdAcuifMatrizCoef();
            }
            return Escenario.AcuifMatrizCoef;
        }

        public void OnSaveAcuifMatrizCoef()
        {
            ArchivoZip.SaveXdAcuifMatrizCoef(Escenario.AcuifMatrizCoef);
        }

        public List<CSV.XD_AcuifParCont> OnDameAcuifParCont()
        {
            if (Escenario.AcuifParCont == null ||
                Escenario.AcuifParCont.Count() == 0)
            {
                Escenario.AcuifParCont = ArchivoZip.DameXdAcuifParCont();
            }
            return Escenario.AcuifParCont;
        }

        public void OnSaveAcuifParCont()
        {
            ArchivoZip.SaveXdAcuifParCont(Escenario.AcuifParCont);
        }

        public void OnSaveAquival()
        {
            // This is the only saver with a null check, so a scenario with no Aquival list writes
            // nothing for it instead of passing null to the archive.
            if (Escenario.XdAquival != null)
            {
                ArchivoZip.SaveXdAquival(Escenario.XdAquival);
            }
        }

        /// <summary>
        /// Tells interface listeners that an element's name changed; the element is passed through
        /// as given.
        /// </summary>
        public void OnNombreChanged(CSV.XDElemento elemento)
        {
            NombreChanged?.Invoke(elemento);
        }

        /// <summary>
        /// Forwards a menu function and its option string to the Menu listeners unchanged.
        /// </summary>
        public void OnMenu(eFuncionMenus Funcion, string Opcion)
        {
            Menu?.Invoke(Funcion, Opcion);
         }
    }
}
