/*
 * Holds every loaded model table as a static property, so readers and record classes share one
 * copy. For example, XDAcuiferos looks up elements and aquifer rows here each time it computes a
 * count or a name. NewListas clears the model before another is loaded. It replaces the version
 * and gives ListaElementos an empty list, while most other lists become null until they are
 * filled, so any code that reads them must allow for null.
 */
using System.Collections.Generic;

namespace MiraRa.CSV
{
    public static class Listas
    {
        /// <summary>
        /// Resets state between models. QEscenario, XdConducQGen, sG_Cambios and
        /// rsListaSeriesResultVolumen are not cleared here, so they keep the previous model's
        /// values.
        /// </summary>
        public static void NewListas()
        {
            // The fresh XDVersion takes whatever its constructor sets, not the Version = 1 from
            // the property initializer.
            XdVersion = new XDVersion();
            XdEscenario = null;
            // This is the only list given an empty instance, so lookups on it find no match
            // instead of throwing.
            ListaElementos = new();
            XdSeriesTiempos = null;
            XdSeriesTiempoMensual = null;
            XdConducciones = null;
            XdEmbalses = null;
            XdAportaciones = null;
            XdDemandas = null;
            XdCoducDemNiveles = null;
            XdAquival = null;
            XdTomas = null;
            XdTomasDeEmbalse = null;
            XdBombeos = null;
            XdCentralHidro = null;
            XD_EmbGeometrias = null;
            XdSeriesCttes = null;
            XdSeriesMensualMedio = null;
            XdSeriesMedio = null;
            AcuifAccElem = null;
            XdAcuiferos = null;
            AcuifAlfas = null;
            AcuifMatrizCoef = null;
            AcuifParCont = null;
            XDIndicadoresAlarma = null;
            XDIARestricciones = null;
            XDIAVolCoefs = null;
            XDIAElementos = null;
            XDIAEstados = null;
            Xd_Isop = null;
            Rk_Elementos = null;
            Rk_Estadisticas = null;
            Rs_SeleccionGraficosElementos = null;
            Rs_SeleccionGraficosTipo = null;
            SMOdelosGeneracion = null;
            SDatosHistoricos = null;
            SDatosHistoricosId = null;
            SDatosHistoricosElementos = null;
            QContaminantes = null;
            Q_Coeficientes = null;
            QArb = null;
            QConducciones = null;
            QEmbalses = null;
            QCondInicial = null;
            QOD = null;
            QDepu = null;
            QFuenteApoCal = null;
            QSeriesCtte = null;
            QSeriesMensual = null;
            QSeriesMedio = null;
            QSeriesTiempo = null;
            QSeriesDistribucion = null;
            sG_Elementos = null;
            sG_SeriesAforos = null;
            ArchivosExternos = null;
            TodosResultadosFecha = null;
            TodosResultadosPaso = null;
            TodosResultadosMensual = null;
        }

        /// <summary>
        /// Cultura reads nothing from here, so after changing the version it must be passed to
        /// Cultura.CulturaInfo for number formats to follow.
        /// </summary>
        public static XDVersion XdVersion { get; set; } = new XDVersion() { Version = 1 };
        public static XDEscenario? XdEscenario { get; set; } = null;
        /// <summary>
        /// There is no initializer, so this is null until NewListas runs or a list is assigned;
        /// XDAcuiferos then catches the failed lookup and returns 0 or an empty name.
        /// </summary>
        public static List<XDElemento> ListaElementos { get; set; }
        public static List<XDSeriesTiempo>? XdSeriesTiempos { get; set; } = null;
        public static List<XDSeriesTiempo>? XdSeriesTiempoMensual { get; set; } = null;
        public static List<XDConduccion>? XdConducciones { get; set; } = null;
        public static List<XDAportacion>? XdAportaciones { get; set; }
        public static List<XDDemanda>? XdDemandas { get; set; }
        public static List<XDEmbalses>? XdEmbalses { get; set; } = null;
        public static List<XD_CoducDemNiveles>? XdCoducDemNiveles { get; set; }
        public static List<XDAquival>? XdAquival { get; set; }
        public static List<XD_DemandaToma>? XdTomas { get; set; }
        public static List<XD_TomaDeEmbalse>? XdTomasDeEmbalse { get; set; }
        public static List<XD_Bombeo>? XdBombeos { get; set; }
        public static List<XDCentralHidro>? XdCentralHidro { get; set; }
        public static List<XD_EmbGeom>? XD_EmbGeometrias { get; set; }
        public static List<XDSeriesCtte>? XdSeriesCttes { get; set; } = null;
        public static List<XDSeriesMensualMedio>? XdSeriesMensualMedio { get; set; }
        public static List<XDSeriesMedio>? XdSeriesMedio { get; set; }
        public static List<XD_AcuifAccElem>? AcuifAccElem { get; set; }
        public static List<XDAcuiferos>? XdAcuiferos { get; set; }
        public static List<XD_AcuifAlfas>? AcuifAlfas { get; set; }
        public static List<XD_AcuifMatrizCoef>? AcuifMatrizCoef { get; set; }
        public static List<XD_AcuifParCont>? AcuifParCont { get; set; }
        public static List<XDIndicAlarma>? XDIndicadoresAlarma { get; set; }
        public static List<XD_IARestricciones>? XDIARestricciones { get; set; }
        public static List<XD_IAVolCoef>? XDIAVolCoefs { get; set; }
        public static List<XD_IAElementos>? XDIAElementos { get; set; }
        public static List<XD_IAEstados>? XDIAEstados { get; set; }
        public static List<XD_Isop>? Xd_Isop { get; set; }
        public static List<RK_Elementos>? Rk_Elementos { get; set; }
        public static List<RK_Estadisticas>? Rk_Estadisticas { get; set; }
        public static List<CSV.resultados.RS_SeleccionGraficosElemento>? Rs_SeleccionGraficosElementos { get; set; }
        public static List<CSV.resultados.RS_SeleccionGraficosTipo>? Rs_SeleccionGraficosTipo { get; set; }
        public static List<CSV.GenerarSeries.S_ModeloGeneracionSeries>? SMOdelosGeneracion { get; set; }
        public static List<CSV.GenerarSeries.S_DatosHistoricos>? SDatosHistoricos { get; set; }
        public static List<CSV.GenerarSeries.S_DatosHistoricosId>? SDatosHistoricosId { get; set; }
        public static List<CSV.GenerarSeries.S_DatosHistoricosElementos>? SDatosHistoricosElementos { get; set; }
        /// <summary>
        /// A single scenario object, not a list, and NewListas leaves it as it is.
        /// </summary>
        public static CSV.aqtcal.Q_Escenario? QEscenario { get; set; }
        public static List<CSV.aqtcal.Q_Contaminantes>? QContaminantes { get; set; }
        public static List<CSV.aqtcal.Q_Coeficientes>? Q_Coeficientes { get; set; }
        public static List<CSV.aqtcal.Q_Arb>? QArb { get; set; }
        public static List<CSV.aqtcal.Q_Conducc>? QConducciones { get; set; }
        public static List<CSV.aqtcal.Q_Emb>? QEmbalses { get; set; }
        public static List<CSV.aqtcal.Q_CondInicial>? QCondInicial { get; set; }
        public static List<CSV.aqtcal.Q_OD>? QOD { get; set; }
        public static List<CSV.aqtcal.Q_Depu>? QDepu { get; set; }
        public static List<CSV.aqtcal.Q_Apo>? QFuenteApoCal { get; set; }
        /// <summary>
        /// The Q series lists reuse the XD series record types but are separate lists, so filling
        /// one set does not fill the other.
        /// </summary>
        public static List<XDSeriesMedio>? QSeriesMedio { get; set; }
        public static List<XDSeriesTiempo>? QSeriesTiempo { get; set; }
        public static List<XDSeriesMensualMedio>? QSeriesMensual { get; set; }
        public static List<XDSeriesCtte>? QSeriesCtte { get; set; }
        public static List<CSV.GenerarSeries.Q_XdSeriesDistribucion>? QSeriesDistribucion { get; set; }
        public static List<XD_Concuc_QGen>? XdConducQGen { get; set; } = null;
        public static List<CSV.seguimiento.SG_Elementos>? sG_Elementos { get; set; }
        public static List<CSV.seguimiento.SG_SeriesAforo>? sG_SeriesAforos { get; set; }
        public static List<CSV.seguimiento.SG_Cambios>? sG_Cambios { get; set; }
        public static List<CSV.resultados.ListaSeriesResultados>? rsListaSeriesResultVolumen { get; set; }
        public static List<CSV.aqtcal.ArchivoSeriesExternas>? ArchivosExternos { get; set; }
        public static List<CSV.resultados.TablaResultadosFecha>? TodosResultadosFecha { get; set; }
        public static List<CSV.resultados.TablaResultadosPaso>? TodosResultadosPaso { get; set; }
        public static List<CSV.resultados.TablaResultadosFecha>? TodosResultadosMensual { get; set; }
    }
}
