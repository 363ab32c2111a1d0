using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using MiraRa._2021;

namespace MiraRa._2021
{
    public partial class Main : System.Windows.Forms.Form
    {

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            MenuStrip = new MenuStrip();
            FileMenu = new ToolStripMenuItem();
            NewToolStripMenuItem = new ToolStripMenuItem();
            OpenToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator3 = new ToolStripSeparator();
            SaveToolStripMenuItem = new ToolStripMenuItem();
            SaveAsToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator17 = new ToolStripSeparator();
            ExportarGeoJSonToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator10 = new ToolStripSeparator();
            mnuImportarEsquemaToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator4 = new ToolStripSeparator();
            ImportarProyectoEvalHidToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator13 = new ToolStripSeparator();
            PrintToolStripMenuItem = new ToolStripMenuItem();
            PrintPreviewToolStripMenuItem = new ToolStripMenuItem();
            PrintSetupToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator5 = new ToolStripSeparator();
            MRU1 = new ToolStripMenuItem();
            MRU2 = new ToolStripMenuItem();
            MRU3 = new ToolStripMenuItem();
            MRU4 = new ToolStripMenuItem();
            MRU5 = new ToolStripMenuItem();
            MRUSep = new ToolStripSeparator();
            ExitToolStripMenuItem = new ToolStripMenuItem();
            mnuVer = new ToolStripMenuItem();
            ToolStripSeparator6 = new ToolStripSeparator();
            mnuVerResultadosSimGes = new ToolStripMenuItem();
            mnuVerEcoDeDatos = new ToolStripMenuItem();
            mnuVerDatosAportaciones = new ToolStripMenuItem();
            mnuVerResumenDeResultados = new ToolStripMenuItem();
            mnuVerResultadosAnuales = new ToolStripMenuItem();
            mnuVerIncidenciasDeLaSimulación = new ToolStripMenuItem();
            ExportarResultadosABDToolStripMenuItem1 = new ToolStripMenuItem();
            mnuVerResultadosGesCal = new ToolStripMenuItem();
            mnuVerCalidadDeAportaciones = new ToolStripMenuItem();
            mnuVerResultadosParcialesDeConducciones = new ToolStripMenuItem();
            mnuVerResultadosParcialesDeEmbalses = new ToolStripMenuItem();
            mnuVerDatosParaCalibraciónDeConducciones = new ToolStripMenuItem();
            mnuVerDatosParaCalibraciónDeEmbalses = new ToolStripMenuItem();
            mnuVerIncidenciasDelModelo = new ToolStripMenuItem();
            GenerarGráficoDinámicoToolStripMenuItem1 = new ToolStripMenuItem();
            mnuVerResultadosOptiGes = new ToolStripMenuItem();
            mnuVerEcoDeDatosOptiGes = new ToolStripMenuItem();
            mnuVerResumenDeResultadosOptiGes = new ToolStripMenuItem();
            mnuVerResultadosEvalHid = new ToolStripMenuItem();
            ArchivoPrecipitacionesToolStripMenuItem = new ToolStripMenuItem();
            ArchivoETPToolStripMenuItem = new ToolStripMenuItem();
            ArchivoTemperaturaToolStripMenuItem = new ToolStripMenuItem();
            ExportarResultadosABDToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator8 = new ToolStripSeparator();
            VerRelacionesSecundariasToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator11 = new ToolStripSeparator();
            VisorToolStripMenuItem = new ToolStripMenuItem();
            TopologiaToolStripMenuItem = new ToolStripMenuItem();
            GISToolStripMenuItem = new ToolStripMenuItem();
            ModeloToolStripMenuItem = new ToolStripMenuItem();
            MapsToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator15 = new ToolStripSeparator();
            ConfiguraciónToolStripMenuItem = new ToolStripMenuItem();
            VisorGeográficoToolStripMenuItem = new ToolStripMenuItem();
            ToolsMenu = new ToolStripMenuItem();
            EvalHidToolStripMenuItem1 = new ToolStripMenuItem();
            GenerarDatosPrecipETPTempToolStripMenuItem = new ToolStripMenuItem();
            AsignaciónMúltipleDeParámetrosToolStripMenuItem = new ToolStripMenuItem();
            CargaParámetrosSimulaciónToolStripMenuItem = new ToolStripMenuItem();
            CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator14 = new ToolStripSeparator();
            GisSimGesToolStripMenuItem = new ToolStripMenuItem();
            RenumerarElementosToolStripMenuItem = new ToolStripMenuItem();
            HerramientasExternasToolStripMenuItem = new ToolStripMenuItem();
            HerramientasSeparator = new ToolStripSeparator();
            ExportarTopologíaToolStripMenuItem = new ToolStripMenuItem();
            ModelosToolStripMenuItem = new ToolStripMenuItem();
            SimGesToolStripMenuItem = new ToolStripMenuItem();
            mnuSimGesParametros = new ToolStripMenuItem();
            mnuValidarDiseno = new ToolStripMenuItem();
            mnuSimGesCrearArchivosDeDatos = new ToolStripMenuItem();
            mnuEjecutarSimges = new ToolStripMenuItem();

            GescalToolStripMenuItem = new ToolStripMenuItem();
            mnuCalidadParametros = new ToolStripMenuItem();
            mnuValidarDisenoGesCal = new ToolStripMenuItem();
            mnuGesCalCrearArchivosDeDatos = new ToolStripMenuItem();
            mnuEjecutarGesCal = new ToolStripMenuItem();

            SimRiskToolStripMenuItem = new ToolStripMenuItem();
            DatosRestriccionesGeneralesToolStripMenuItem = new ToolStripMenuItem();
            DatosParaCalculoDeEstadisticosToolStripMenuItem = new ToolStripMenuItem();
            ParámetrosModeloSimRiskToolStripMenuItem = new ToolStripMenuItem();
            mnuValidarDatosSimRisk = new ToolStripMenuItem();
            EjecutarSimRiskToolStripMenuItem = new ToolStripMenuItem();
            OptiGesToolStripMenuItem = new ToolStripMenuItem();
            mnuOptiGesParametros = new ToolStripMenuItem();
            mnuValidarDiseñoOptiGes = new ToolStripMenuItem();
            mnuOptiGesCrearArchivoDatos = new ToolStripMenuItem();
            mnuEjecutarOptiGes = new ToolStripMenuItem();
            EvalHidToolStripMenuItem = new ToolStripMenuItem();
            ValidarDiseñoEsquemaToolStripMenuItem = new ToolStripMenuItem();
            CrearArchivoDatosToolStripMenuItem = new ToolStripMenuItem();
            EjecutarEvalHidToolStripMenuItem = new ToolStripMenuItem();
            OptiDiaToolStripMenuItem = new ToolStripMenuItem();
            DatosGeneralesToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator9 = new ToolStripSeparator();
            OpcionesDelProyectoToolStripMenuItem = new ToolStripMenuItem();
            DatosGeneralesProyectoToolStripMenuItem = new ToolStripMenuItem();
            HelpMenu = new ToolStripMenuItem();
            IdiomaToolStripMenuItem = new ToolStripMenuItem();
            EspañolToolStripMenuItem = new ToolStripMenuItem();
            InglesToolStripMenuItem = new ToolStripMenuItem();
            TurcoToolStripMenuItem = new ToolStripMenuItem();
            LicenciaToolStripMenuItem = new ToolStripMenuItem();
            ToolStripSeparator12 = new ToolStripSeparator();
            AboutToolStripMenuItem = new ToolStripMenuItem();
            MapaToolStripMenuItem = new ToolStripMenuItem();
            ToolStrip = new ToolStrip();
            NewToolStripButton = new ToolStripButton();
            OpenToolStripButton = new ToolStripButton();
            SaveToolStripButton = new ToolStripButton();
            ToolStripSeparator1 = new ToolStripSeparator();
            PrintToolStripButton = new ToolStripButton();
            PrintPreviewToolStripButton = new ToolStripButton();
            ToolStripSeparator2 = new ToolStripSeparator();
            Escenario = new ToolStripLabel();
            ToolStripButton1 = new ToolStripSeparator();
            btnFicha = new ToolStripButton();
            BT_Simges = new ToolStripButton();
            BT_Gescal = new ToolStripButton();
            BT_Optiges = new ToolStripButton();
            BT_Simrisk = new ToolStripButton();
            BT_EvalHid = new ToolStripButton();
            btnResultados = new ToolStripButton();
            ToolStripSeparator7 = new ToolStripSeparator();
            btnVisorGeografico = new ToolStripButton();
            btnVisorGeograficoLocal = new ToolStripButton();
            StatusStrip = new StatusStrip();
            lblEstado = new ToolStripStatusLabel();
            BarraProgreso = new ToolStripProgressBar();
            BarraProgresoTopo = new ToolStripProgressBar();
            ToolTip = new System.Windows.Forms.ToolTip(components);
            Save1 = new SaveFileDialog();
            BackgroundWorker1 = new BackgroundWorker();
            PanelFondo = new System.Windows.Forms.Panel();
            HerramientasDataSet1 = new HerramientasDataSet();
            MenuStrip.SuspendLayout();
            ToolStrip.SuspendLayout();
            StatusStrip.SuspendLayout();
            SuspendLayout();
            // 
            // MenuStrip
            // 
            MenuStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            MenuStrip.Items.AddRange(new ToolStripItem[] { FileMenu, mnuVer, ToolsMenu, ModelosToolStripMenuItem, HelpMenu });
            resources.ApplyResources(MenuStrip, "MenuStrip");
            MenuStrip.Name = "MenuStrip";
            // 
            // FileMenu
            // 
            FileMenu.DropDownItems.AddRange(new ToolStripItem[] { NewToolStripMenuItem, OpenToolStripMenuItem, ToolStripSeparator3, SaveToolStripMenuItem, SaveAsToolStripMenuItem, ToolStripSeparator17, ExportarGeoJSonToolStripMenuItem, ToolStripSeparator10, mnuImportarEsquemaToolStripMenuItem, ToolStripSeparator4, ImportarProyectoEvalHidToolStripMenuItem, ToolStripSeparator13, PrintToolStripMenuItem, PrintPreviewToolStripMenuItem, PrintSetupToolStripMenuItem, ToolStripSeparator5, MRU1, MRU2, MRU3, MRU4, MRU5, MRUSep, ExitToolStripMenuItem });
            resources.ApplyResources(FileMenu, "FileMenu");
            FileMenu.Name = "FileMenu";
            // 
            // NewToolStripMenuItem
            // 
            resources.ApplyResources(NewToolStripMenuItem, "NewToolStripMenuItem");
            NewToolStripMenuItem.Name = "NewToolStripMenuItem";
            // 
            // OpenToolStripMenuItem
            // 
            resources.ApplyResources(OpenToolStripMenuItem, "OpenToolStripMenuItem");
            OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            // 
            // ToolStripSeparator3
            // 
            ToolStripSeparator3.Name = "ToolStripSeparator3";
            resources.ApplyResources(ToolStripSeparator3, "ToolStripSeparator3");
            // 
            // SaveToolStripMenuItem
            // 
            resources.ApplyResources(SaveToolStripMenuItem, "SaveToolStripMenuItem");
            SaveToolStripMenuItem.Name = "SaveToolStripMenuItem";
            // 
            // SaveAsToolStripMenuItem
            // 
            resources.ApplyResources(SaveAsToolStripMenuItem, "SaveAsToolStripMenuItem");
            SaveAsToolStripMenuItem.Name = "SaveAsToolStripMenuItem";
            // 
            // ToolStripSeparator17
            // 
            ToolStripSeparator17.Name = "ToolStripSeparator17";
            resources.ApplyResources(ToolStripSeparator17, "ToolStripSeparator17");
            // 
            // ExportarGeoJSonToolStripMenuItem
            // 
            ExportarGeoJSonToolStripMenuItem.Name = "ExportarGeoJSonToolStripMenuItem";
            resources.ApplyResources(ExportarGeoJSonToolStripMenuItem, "ExportarGeoJSonToolStripMenuItem");
            // 
            // ToolStripSeparator10
            // 
            ToolStripSeparator10.Name = "ToolStripSeparator10";
            resources.ApplyResources(ToolStripSeparator10, "ToolStripSeparator10");
            // 
            // mnuImportarEsquemaToolStripMenuItem
            // 
            mnuImportarEsquemaToolStripMenuItem.Name = "mnuImportarEsquemaToolStripMenuItem";
            resources.ApplyResources(mnuImportarEsquemaToolStripMenuItem, "mnuImportarEsquemaToolStripMenuItem");
            // 
            // ToolStripSeparator4
            // 
            ToolStripSeparator4.Name = "ToolStripSeparator4";
            resources.ApplyResources(ToolStripSeparator4, "ToolStripSeparator4");
            // 
            // ImportarProyectoEvalHidToolStripMenuItem
            // 
            ImportarProyectoEvalHidToolStripMenuItem.Name = "ImportarProyectoEvalHidToolStripMenuItem";
            resources.ApplyResources(ImportarProyectoEvalHidToolStripMenuItem, "ImportarProyectoEvalHidToolStripMenuItem");
            // 
            // ToolStripSeparator13
            // 
            ToolStripSeparator13.Name = "ToolStripSeparator13";
            resources.ApplyResources(ToolStripSeparator13, "ToolStripSeparator13");
            // 
            // PrintToolStripMenuItem
            // 
            resources.ApplyResources(PrintToolStripMenuItem, "PrintToolStripMenuItem");
            PrintToolStripMenuItem.Name = "PrintToolStripMenuItem";
            // 
            // PrintPreviewToolStripMenuItem
            // 
            resources.ApplyResources(PrintPreviewToolStripMenuItem, "PrintPreviewToolStripMenuItem");
            PrintPreviewToolStripMenuItem.Name = "PrintPreviewToolStripMenuItem";
            // 
            // PrintSetupToolStripMenuItem
            // 
            PrintSetupToolStripMenuItem.Name = "PrintSetupToolStripMenuItem";
            resources.ApplyResources(PrintSetupToolStripMenuItem, "PrintSetupToolStripMenuItem");
            // 
            // ToolStripSeparator5
            // 
            ToolStripSeparator5.Name = "ToolStripSeparator5";
            resources.ApplyResources(ToolStripSeparator5, "ToolStripSeparator5");
            // 
            // MRU1
            // 
            MRU1.Name = "MRU1";
            resources.ApplyResources(MRU1, "MRU1");
            // 
            // MRU2
            // 
            MRU2.Name = "MRU2";
            resources.ApplyResources(MRU2, "MRU2");
            // 
            // MRU3
            // 
            MRU3.Name = "MRU3";
            resources.ApplyResources(MRU3, "MRU3");
            // 
            // MRU4
            // 
            MRU4.Name = "MRU4";
            resources.ApplyResources(MRU4, "MRU4");
            // 
            // MRU5
            // 
            MRU5.Name = "MRU5";
            resources.ApplyResources(MRU5, "MRU5");
            // 
            // MRUSep
            // 
            MRUSep.Name = "MRUSep";
            resources.ApplyResources(MRUSep, "MRUSep");
            // 
            // ExitToolStripMenuItem
            // 
            ExitToolStripMenuItem.Name = "ExitToolStripMenuItem";
            resources.ApplyResources(ExitToolStripMenuItem, "ExitToolStripMenuItem");
            // 
            // mnuVer
            // 
            mnuVer.DropDownItems.AddRange(new ToolStripItem[] { ToolStripSeparator6, mnuVerResultadosSimGes, mnuVerResultadosGesCal, mnuVerResultadosOptiGes, mnuVerResultadosEvalHid, ToolStripSeparator8, VerRelacionesSecundariasToolStripMenuItem, ToolStripSeparator11, VisorToolStripMenuItem, VisorGeográficoToolStripMenuItem });
            mnuVer.Name = "mnuVer";
            resources.ApplyResources(mnuVer, "mnuVer");
            // 
            // ToolStripSeparator6
            // 
            ToolStripSeparator6.Name = "ToolStripSeparator6";
            resources.ApplyResources(ToolStripSeparator6, "ToolStripSeparator6");
            // 
            // mnuVerResultadosSimGes
            // 
            mnuVerResultadosSimGes.DropDownItems.AddRange(new ToolStripItem[] { mnuVerEcoDeDatos, mnuVerDatosAportaciones, mnuVerResumenDeResultados, mnuVerResultadosAnuales, mnuVerIncidenciasDeLaSimulación, ExportarResultadosABDToolStripMenuItem1 });
            resources.ApplyResources(mnuVerResultadosSimGes, "mnuVerResultadosSimGes");
            mnuVerResultadosSimGes.Name = "mnuVerResultadosSimGes";
            // 
            // mnuVerEcoDeDatos
            // 
            mnuVerEcoDeDatos.Name = "mnuVerEcoDeDatos";
            resources.ApplyResources(mnuVerEcoDeDatos, "mnuVerEcoDeDatos");
            // 
            // mnuVerDatosAportaciones
            // 
            mnuVerDatosAportaciones.Name = "mnuVerDatosAportaciones";
            resources.ApplyResources(mnuVerDatosAportaciones, "mnuVerDatosAportaciones");
            // 
            // mnuVerResumenDeResultados
            // 
            mnuVerResumenDeResultados.Name = "mnuVerResumenDeResultados";
            resources.ApplyResources(mnuVerResumenDeResultados, "mnuVerResumenDeResultados");
            // 
            // mnuVerResultadosAnuales
            // 
            mnuVerResultadosAnuales.Name = "mnuVerResultadosAnuales";
            resources.ApplyResources(mnuVerResultadosAnuales, "mnuVerResultadosAnuales");
            // 
            // mnuVerIncidenciasDeLaSimulación
            // 
            mnuVerIncidenciasDeLaSimulación.Name = "mnuVerIncidenciasDeLaSimulación";
            resources.ApplyResources(mnuVerIncidenciasDeLaSimulación, "mnuVerIncidenciasDeLaSimulación");
            // 
            // ExportarResultadosABDToolStripMenuItem1
            // 
            ExportarResultadosABDToolStripMenuItem1.Name = "ExportarResultadosABDToolStripMenuItem1";
            resources.ApplyResources(ExportarResultadosABDToolStripMenuItem1, "ExportarResultadosABDToolStripMenuItem1");
            // 
            // mnuVerResultadosGesCal
            // 
            mnuVerResultadosGesCal.DropDownItems.AddRange(new ToolStripItem[] { mnuVerCalidadDeAportaciones, mnuVerResultadosParcialesDeConducciones, mnuVerResultadosParcialesDeEmbalses, mnuVerDatosParaCalibraciónDeConducciones, mnuVerDatosParaCalibraciónDeEmbalses, mnuVerIncidenciasDelModelo, GenerarGráficoDinámicoToolStripMenuItem1 });
            resources.ApplyResources(mnuVerResultadosGesCal, "mnuVerResultadosGesCal");
            mnuVerResultadosGesCal.Name = "mnuVerResultadosGesCal";
            // 
            // mnuVerCalidadDeAportaciones
            // 
            mnuVerCalidadDeAportaciones.Name = "mnuVerCalidadDeAportaciones";
            resources.ApplyResources(mnuVerCalidadDeAportaciones, "mnuVerCalidadDeAportaciones");
            // 
            // mnuVerResultadosParcialesDeConducciones
            // 
            mnuVerResultadosParcialesDeConducciones.Name = "mnuVerResultadosParcialesDeConducciones";
            resources.ApplyResources(mnuVerResultadosParcialesDeConducciones, "mnuVerResultadosParcialesDeConducciones");
            // 
            // mnuVerResultadosParcialesDeEmbalses
            // 
            mnuVerResultadosParcialesDeEmbalses.Name = "mnuVerResultadosParcialesDeEmbalses";
            resources.ApplyResources(mnuVerResultadosParcialesDeEmbalses, "mnuVerResultadosParcialesDeEmbalses");
            // 
            // mnuVerDatosParaCalibraciónDeConducciones
            // 
            mnuVerDatosParaCalibraciónDeConducciones.Name = "mnuVerDatosParaCalibraciónDeConducciones";
            resources.ApplyResources(mnuVerDatosParaCalibraciónDeConducciones, "mnuVerDatosParaCalibraciónDeConducciones");
            // 
            // mnuVerDatosParaCalibraciónDeEmbalses
            // 
            mnuVerDatosParaCalibraciónDeEmbalses.Name = "mnuVerDatosParaCalibraciónDeEmbalses";
            resources.ApplyResources(mnuVerDatosParaCalibraciónDeEmbalses, "mnuVerDatosParaCalibraciónDeEmbalses");
            // 
            // mnuVerIncidenciasDelModelo
            // 
            mnuVerIncidenciasDelModelo.Name = "mnuVerIncidenciasDelModelo";
            resources.ApplyResources(mnuVerIncidenciasDelModelo, "mnuVerIncidenciasDelModelo");
            // 
            // GenerarGráficoDinámicoToolStripMenuItem1
            // 
            GenerarGráficoDinámicoToolStripMenuItem1.Name = "GenerarGráficoDinámicoToolStripMenuItem1";
            resources.ApplyResources(GenerarGráficoDinámicoToolStripMenuItem1, "GenerarGráficoDinámicoToolStripMenuItem1");
            // 
            // mnuVerResultadosOptiGes
            // 
            mnuVerResultadosOptiGes.DropDownItems.AddRange(new ToolStripItem[] { mnuVerEcoDeDatosOptiGes, mnuVerResumenDeResultadosOptiGes });
            resources.ApplyResources(mnuVerResultadosOptiGes, "mnuVerResultadosOptiGes");
            mnuVerResultadosOptiGes.Name = "mnuVerResultadosOptiGes";
            // 
            // mnuVerEcoDeDatosOptiGes
            // 
            mnuVerEcoDeDatosOptiGes.Name = "mnuVerEcoDeDatosOptiGes";
            resources.ApplyResources(mnuVerEcoDeDatosOptiGes, "mnuVerEcoDeDatosOptiGes");
            // 
            // mnuVerResumenDeResultadosOptiGes
            // 
            mnuVerResumenDeResultadosOptiGes.Name = "mnuVerResumenDeResultadosOptiGes";
            resources.ApplyResources(mnuVerResumenDeResultadosOptiGes, "mnuVerResumenDeResultadosOptiGes");
            // 
            // mnuVerResultadosEvalHid
            // 
            mnuVerResultadosEvalHid.DropDownItems.AddRange(new ToolStripItem[] { ArchivoPrecipitacionesToolStripMenuItem, ArchivoETPToolStripMenuItem, ArchivoTemperaturaToolStripMenuItem, ExportarResultadosABDToolStripMenuItem });
            resources.ApplyResources(mnuVerResultadosEvalHid, "mnuVerResultadosEvalHid");
            mnuVerResultadosEvalHid.Name = "mnuVerResultadosEvalHid";
            // 
            // ArchivoPrecipitacionesToolStripMenuItem
            // 
            ArchivoPrecipitacionesToolStripMenuItem.Name = "ArchivoPrecipitacionesToolStripMenuItem";
            resources.ApplyResources(ArchivoPrecipitacionesToolStripMenuItem, "ArchivoPrecipitacionesToolStripMenuItem");
            // 
            // ArchivoETPToolStripMenuItem
            // 
            ArchivoETPToolStripMenuItem.Name = "ArchivoETPToolStripMenuItem";
            resources.ApplyResources(ArchivoETPToolStripMenuItem, "ArchivoETPToolStripMenuItem");
            // 
            // ArchivoTemperaturaToolStripMenuItem
            // 
            ArchivoTemperaturaToolStripMenuItem.Name = "ArchivoTemperaturaToolStripMenuItem";
            resources.ApplyResources(ArchivoTemperaturaToolStripMenuItem, "ArchivoTemperaturaToolStripMenuItem");
            // 
            // ExportarResultadosABDToolStripMenuItem
            // 
            ExportarResultadosABDToolStripMenuItem.Name = "ExportarResultadosABDToolStripMenuItem";
            resources.ApplyResources(ExportarResultadosABDToolStripMenuItem, "ExportarResultadosABDToolStripMenuItem");
            // 
            // ToolStripSeparator8
            // 
            ToolStripSeparator8.Name = "ToolStripSeparator8";
            resources.ApplyResources(ToolStripSeparator8, "ToolStripSeparator8");
            // 
            // VerRelacionesSecundariasToolStripMenuItem
            // 
            VerRelacionesSecundariasToolStripMenuItem.CheckOnClick = true;
            VerRelacionesSecundariasToolStripMenuItem.Name = "VerRelacionesSecundariasToolStripMenuItem";
            resources.ApplyResources(VerRelacionesSecundariasToolStripMenuItem, "VerRelacionesSecundariasToolStripMenuItem");
            // 
            // ToolStripSeparator11
            // 
            ToolStripSeparator11.Name = "ToolStripSeparator11";
            resources.ApplyResources(ToolStripSeparator11, "ToolStripSeparator11");
            // 
            // VisorToolStripMenuItem
            // 
            VisorToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { TopologiaToolStripMenuItem, GISToolStripMenuItem, ModeloToolStripMenuItem, MapsToolStripMenuItem, ToolStripSeparator15, ConfiguraciónToolStripMenuItem });
            VisorToolStripMenuItem.Name = "VisorToolStripMenuItem";
            resources.ApplyResources(VisorToolStripMenuItem, "VisorToolStripMenuItem");
            // 
            // TopologiaToolStripMenuItem
            // 
            TopologiaToolStripMenuItem.Name = "TopologiaToolStripMenuItem";
            resources.ApplyResources(TopologiaToolStripMenuItem, "TopologiaToolStripMenuItem");
            // 
            // GISToolStripMenuItem
            // 
            GISToolStripMenuItem.Name = "GISToolStripMenuItem";
            resources.ApplyResources(GISToolStripMenuItem, "GISToolStripMenuItem");
            // 
            // ModeloToolStripMenuItem
            // 
            ModeloToolStripMenuItem.Name = "ModeloToolStripMenuItem";
            resources.ApplyResources(ModeloToolStripMenuItem, "ModeloToolStripMenuItem");
            // 
            // MapsToolStripMenuItem
            // 
            MapsToolStripMenuItem.Name = "MapsToolStripMenuItem";
            resources.ApplyResources(MapsToolStripMenuItem, "MapsToolStripMenuItem");
            // 
            // ToolStripSeparator15
            // 
            ToolStripSeparator15.Name = "ToolStripSeparator15";
            resources.ApplyResources(ToolStripSeparator15, "ToolStripSeparator15");
            // 
            // ConfiguraciónToolStripMenuItem
            // 
            ConfiguraciónToolStripMenuItem.Name = "ConfiguraciónToolStripMenuItem";
            resources.ApplyResources(ConfiguraciónToolStripMenuItem, "ConfiguraciónToolStripMenuItem");
            // 
            // VisorGeográficoToolStripMenuItem
            // 
            VisorGeográficoToolStripMenuItem.Name = "VisorGeográficoToolStripMenuItem";
            resources.ApplyResources(VisorGeográficoToolStripMenuItem, "VisorGeográficoToolStripMenuItem");
            // 
            // ToolsMenu
            // 
            ToolsMenu.DropDownItems.AddRange(new ToolStripItem[] { EvalHidToolStripMenuItem1, ToolStripSeparator14, GisSimGesToolStripMenuItem, RenumerarElementosToolStripMenuItem, HerramientasExternasToolStripMenuItem, HerramientasSeparator, ExportarTopologíaToolStripMenuItem });
            ToolsMenu.Name = "ToolsMenu";
            resources.ApplyResources(ToolsMenu, "ToolsMenu");
            // 
            // EvalHidToolStripMenuItem1
            // 
            EvalHidToolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] { GenerarDatosPrecipETPTempToolStripMenuItem, AsignaciónMúltipleDeParámetrosToolStripMenuItem, CargaParámetrosSimulaciónToolStripMenuItem, CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem });
            resources.ApplyResources(EvalHidToolStripMenuItem1, "EvalHidToolStripMenuItem1");
            EvalHidToolStripMenuItem1.Name = "EvalHidToolStripMenuItem1";
            EvalHidToolStripMenuItem1.Tag = "fijo";
            // 
            // GenerarDatosPrecipETPTempToolStripMenuItem
            // 
            GenerarDatosPrecipETPTempToolStripMenuItem.Name = "GenerarDatosPrecipETPTempToolStripMenuItem";
            resources.ApplyResources(GenerarDatosPrecipETPTempToolStripMenuItem, "GenerarDatosPrecipETPTempToolStripMenuItem");
            // 
            // AsignaciónMúltipleDeParámetrosToolStripMenuItem
            // 
            AsignaciónMúltipleDeParámetrosToolStripMenuItem.Name = "AsignaciónMúltipleDeParámetrosToolStripMenuItem";
            resources.ApplyResources(AsignaciónMúltipleDeParámetrosToolStripMenuItem, "AsignaciónMúltipleDeParámetrosToolStripMenuItem");
            // 
            // CargaParámetrosSimulaciónToolStripMenuItem
            // 
            CargaParámetrosSimulaciónToolStripMenuItem.Name = "CargaParámetrosSimulaciónToolStripMenuItem";
            resources.ApplyResources(CargaParámetrosSimulaciónToolStripMenuItem, "CargaParámetrosSimulaciónToolStripMenuItem");
            // 
            // CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem
            // 
            CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem.Name = "CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem";
            resources.ApplyResources(CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem, "CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem");
            // 
            // ToolStripSeparator14
            // 
            ToolStripSeparator14.Name = "ToolStripSeparator14";
            resources.ApplyResources(ToolStripSeparator14, "ToolStripSeparator14");
            ToolStripSeparator14.Tag = "fijo";
            // 
            // GisSimGesToolStripMenuItem
            // 
            GisSimGesToolStripMenuItem.Name = "GisSimGesToolStripMenuItem";
            resources.ApplyResources(GisSimGesToolStripMenuItem, "GisSimGesToolStripMenuItem");
            GisSimGesToolStripMenuItem.Tag = "fijo";
            // 
            // RenumerarElementosToolStripMenuItem
            // 
            RenumerarElementosToolStripMenuItem.Name = "RenumerarElementosToolStripMenuItem";
            resources.ApplyResources(RenumerarElementosToolStripMenuItem, "RenumerarElementosToolStripMenuItem");
            RenumerarElementosToolStripMenuItem.Tag = "fijo";
            // 
            // HerramientasExternasToolStripMenuItem
            // 
            HerramientasExternasToolStripMenuItem.Name = "HerramientasExternasToolStripMenuItem";
            resources.ApplyResources(HerramientasExternasToolStripMenuItem, "HerramientasExternasToolStripMenuItem");
            HerramientasExternasToolStripMenuItem.Tag = "fijo";
            // 
            // HerramientasSeparator
            // 
            HerramientasSeparator.Name = "HerramientasSeparator";
            resources.ApplyResources(HerramientasSeparator, "HerramientasSeparator");
            HerramientasSeparator.Tag = "fijo";
            // 
            // ExportarTopologíaToolStripMenuItem
            // 
            resources.ApplyResources(ExportarTopologíaToolStripMenuItem, "ExportarTopologíaToolStripMenuItem");
            ExportarTopologíaToolStripMenuItem.Name = "ExportarTopologíaToolStripMenuItem";
            ExportarTopologíaToolStripMenuItem.Tag = "fijo";
            // 
            // ModelosToolStripMenuItem
            // 
            ModelosToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { SimGesToolStripMenuItem, GescalToolStripMenuItem, SimRiskToolStripMenuItem, OptiGesToolStripMenuItem, EvalHidToolStripMenuItem, OptiDiaToolStripMenuItem, ToolStripSeparator9, OpcionesDelProyectoToolStripMenuItem, DatosGeneralesProyectoToolStripMenuItem });
            ModelosToolStripMenuItem.Name = "ModelosToolStripMenuItem";
            resources.ApplyResources(ModelosToolStripMenuItem, "ModelosToolStripMenuItem");
            // 
            // SimGesToolStripMenuItem
            // 
            SimGesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuSimGesParametros, mnuValidarDiseno, mnuSimGesCrearArchivosDeDatos, mnuEjecutarSimges });
            resources.ApplyResources(SimGesToolStripMenuItem, "SimGesToolStripMenuItem");
            SimGesToolStripMenuItem.Name = "SimGesToolStripMenuItem";
            // 
            // mnuSimGesParametros
            // 
            mnuSimGesParametros.Name = "mnuSimGesParametros";
            resources.ApplyResources(mnuSimGesParametros, "mnuSimGesParametros");
            // 
            // mnuValidarDiseno
            // 
            mnuValidarDiseno.Name = "mnuValidarDiseno";
            resources.ApplyResources(mnuValidarDiseno, "mnuValidarDiseno");
            // 
            // mnuSimGesCrearArchivosDeDatos
            // 
            mnuSimGesCrearArchivosDeDatos.Name = "mnuSimGesCrearArchivosDeDatos";
            resources.ApplyResources(mnuSimGesCrearArchivosDeDatos, "mnuSimGesCrearArchivosDeDatos");
            // 
            // mnuEjecutarSimges
            // 
            mnuEjecutarSimges.Name = "mnuEjecutarSimges";
            resources.ApplyResources(mnuEjecutarSimges, "mnuEjecutarSimges");
            // 
            // GescalToolStripMenuItem
            // 
            GescalToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuCalidadParametros, mnuValidarDisenoGesCal, mnuGesCalCrearArchivosDeDatos, mnuEjecutarGesCal });
            resources.ApplyResources(GescalToolStripMenuItem, "GescalToolStripMenuItem");
            GescalToolStripMenuItem.Name = "GescalToolStripMenuItem";
            // 
            // mnuCalidadParametros
            // 
            mnuCalidadParametros.Name = "mnuCalidadParametros";
            resources.ApplyResources(mnuCalidadParametros, "mnuCalidadParametros");
            // 
            // mnuValidarDisenoGesCal
            // 
            mnuValidarDisenoGesCal.Name = "mnuValidarDisenoGesCal";
            resources.ApplyResources(mnuValidarDisenoGesCal, "mnuValidarDisenoGesCal");
            // 
            // mnuGesCalCrearArchivosDeDatos
            // 
            mnuGesCalCrearArchivosDeDatos.Name = "mnuGesCalCrearArchivosDeDatos";
            resources.ApplyResources(mnuGesCalCrearArchivosDeDatos, "mnuGesCalCrearArchivosDeDatos");
            // 
            // mnuEjecutarGesCal
            // 
            mnuEjecutarGesCal.Name = "mnuEjecutarGesCal";
            resources.ApplyResources(mnuEjecutarGesCal, "mnuEjecutarGesCal");
            // 
            // SimRiskToolStripMenuItem
            // 
            SimRiskToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { DatosRestriccionesGeneralesToolStripMenuItem, DatosParaCalculoDeEstadisticosToolStripMenuItem, ParámetrosModeloSimRiskToolStripMenuItem, mnuValidarDatosSimRisk, EjecutarSimRiskToolStripMenuItem });
            resources.ApplyResources(SimRiskToolStripMenuItem, "SimRiskToolStripMenuItem");
            SimRiskToolStripMenuItem.Name = "SimRiskToolStripMenuItem";
            // 
            // DatosRestriccionesGeneralesToolStripMenuItem
            // 
            DatosRestriccionesGeneralesToolStripMenuItem.Name = "DatosRestriccionesGeneralesToolStripMenuItem";
            resources.ApplyResources(DatosRestriccionesGeneralesToolStripMenuItem, "DatosRestriccionesGeneralesToolStripMenuItem");
            // 
            // DatosParaCalculoDeEstadisticosToolStripMenuItem
            // 
            DatosParaCalculoDeEstadisticosToolStripMenuItem.Name = "DatosParaCalculoDeEstadisticosToolStripMenuItem";
            resources.ApplyResources(DatosParaCalculoDeEstadisticosToolStripMenuItem, "DatosParaCalculoDeEstadisticosToolStripMenuItem");
            // 
            // ParámetrosModeloSimRiskToolStripMenuItem
            // 
            ParámetrosModeloSimRiskToolStripMenuItem.Name = "ParámetrosModeloSimRiskToolStripMenuItem";
            resources.ApplyResources(ParámetrosModeloSimRiskToolStripMenuItem, "ParámetrosModeloSimRiskToolStripMenuItem");
            // 
            // mnuValidarDatosSimRisk
            // 
            mnuValidarDatosSimRisk.Name = "mnuValidarDatosSimRisk";
            resources.ApplyResources(mnuValidarDatosSimRisk, "mnuValidarDatosSimRisk");
            // 
            // EjecutarSimRiskToolStripMenuItem
            // 
            EjecutarSimRiskToolStripMenuItem.Name = "EjecutarSimRiskToolStripMenuItem";
            resources.ApplyResources(EjecutarSimRiskToolStripMenuItem, "EjecutarSimRiskToolStripMenuItem");
            // 
            // OptiGesToolStripMenuItem
            // 
            OptiGesToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { mnuOptiGesParametros, mnuValidarDiseñoOptiGes, mnuOptiGesCrearArchivoDatos, mnuEjecutarOptiGes });
            resources.ApplyResources(OptiGesToolStripMenuItem, "OptiGesToolStripMenuItem");
            OptiGesToolStripMenuItem.Name = "OptiGesToolStripMenuItem";
            // 
            // mnuOptiGesParametros
            // 
            mnuOptiGesParametros.Name = "mnuOptiGesParametros";
            resources.ApplyResources(mnuOptiGesParametros, "mnuOptiGesParametros");
            // 
            // mnuValidarDiseñoOptiGes
            // 
            mnuValidarDiseñoOptiGes.Name = "mnuValidarDiseñoOptiGes";
            resources.ApplyResources(mnuValidarDiseñoOptiGes, "mnuValidarDiseñoOptiGes");
            // 
            // mnuOptiGesCrearArchivoDatos
            // 
            mnuOptiGesCrearArchivoDatos.Name = "mnuOptiGesCrearArchivoDatos";
            resources.ApplyResources(mnuOptiGesCrearArchivoDatos, "mnuOptiGesCrearArchivoDatos");
            // 
            // mnuEjecutarOptiGes
            // 
            mnuEjecutarOptiGes.Name = "mnuEjecutarOptiGes";
            resources.ApplyResources(mnuEjecutarOptiGes, "mnuEjecutarOptiGes");
            // 
            // EvalHidToolStripMenuItem
            // 
            EvalHidToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { ValidarDiseñoEsquemaToolStripMenuItem, CrearArchivoDatosToolStripMenuItem, EjecutarEvalHidToolStripMenuItem });
            resources.ApplyResources(EvalHidToolStripMenuItem, "EvalHidToolStripMenuItem");
            EvalHidToolStripMenuItem.Name = "EvalHidToolStripMenuItem";
            // 
            // ValidarDiseñoEsquemaToolStripMenuItem
            // 
            ValidarDiseñoEsquemaToolStripMenuItem.Name = "ValidarDiseñoEsquemaToolStripMenuItem";
            resources.ApplyResources(ValidarDiseñoEsquemaToolStripMenuItem, "ValidarDiseñoEsquemaToolStripMenuItem");
            // 
            // CrearArchivoDatosToolStripMenuItem
            // 
            CrearArchivoDatosToolStripMenuItem.Name = "CrearArchivoDatosToolStripMenuItem";
            resources.ApplyResources(CrearArchivoDatosToolStripMenuItem, "CrearArchivoDatosToolStripMenuItem");
            // 
            // EjecutarEvalHidToolStripMenuItem
            // 
            EjecutarEvalHidToolStripMenuItem.Name = "EjecutarEvalHidToolStripMenuItem";
            resources.ApplyResources(EjecutarEvalHidToolStripMenuItem, "EjecutarEvalHidToolStripMenuItem");
            // 
            // OptiDiaToolStripMenuItem
            // 
            OptiDiaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { DatosGeneralesToolStripMenuItem });
            OptiDiaToolStripMenuItem.Name = "OptiDiaToolStripMenuItem";
            resources.ApplyResources(OptiDiaToolStripMenuItem, "OptiDiaToolStripMenuItem");
            // 
            // DatosGeneralesToolStripMenuItem
            // 
            DatosGeneralesToolStripMenuItem.Name = "DatosGeneralesToolStripMenuItem";
            resources.ApplyResources(DatosGeneralesToolStripMenuItem, "DatosGeneralesToolStripMenuItem");
            // 
            // ToolStripSeparator9
            // 
            ToolStripSeparator9.Name = "ToolStripSeparator9";
            resources.ApplyResources(ToolStripSeparator9, "ToolStripSeparator9");
            // 
            // OpcionesDelProyectoToolStripMenuItem
            // 
            OpcionesDelProyectoToolStripMenuItem.Name = "OpcionesDelProyectoToolStripMenuItem";
            resources.ApplyResources(OpcionesDelProyectoToolStripMenuItem, "OpcionesDelProyectoToolStripMenuItem");
            // 
            // DatosGeneralesProyectoToolStripMenuItem
            // 
            DatosGeneralesProyectoToolStripMenuItem.Name = "DatosGeneralesProyectoToolStripMenuItem";
            resources.ApplyResources(DatosGeneralesProyectoToolStripMenuItem, "DatosGeneralesProyectoToolStripMenuItem");
            // 
            // HelpMenu
            // 
            HelpMenu.DropDownItems.AddRange(new ToolStripItem[] { IdiomaToolStripMenuItem, LicenciaToolStripMenuItem, ToolStripSeparator12, AboutToolStripMenuItem, MapaToolStripMenuItem });
            HelpMenu.Name = "HelpMenu";
            resources.ApplyResources(HelpMenu, "HelpMenu");
            // 
            // IdiomaToolStripMenuItem
            // 
            IdiomaToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { EspañolToolStripMenuItem, InglesToolStripMenuItem, TurcoToolStripMenuItem });
            IdiomaToolStripMenuItem.Name = "IdiomaToolStripMenuItem";
            resources.ApplyResources(IdiomaToolStripMenuItem, "IdiomaToolStripMenuItem");
            // 
            // EspañolToolStripMenuItem
            // 
            resources.ApplyResources(EspañolToolStripMenuItem, "EspañolToolStripMenuItem");
            EspañolToolStripMenuItem.Name = "EspañolToolStripMenuItem";
            // 
            // InglesToolStripMenuItem
            // 
            resources.ApplyResources(InglesToolStripMenuItem, "InglesToolStripMenuItem");
            InglesToolStripMenuItem.Name = "InglesToolStripMenuItem";
            // 
            // TurcoToolStripMenuItem
            // 
            resources.ApplyResources(TurcoToolStripMenuItem, "TurcoToolStripMenuItem");
            TurcoToolStripMenuItem.Name = "TurcoToolStripMenuItem";
            // 
            // LicenciaToolStripMenuItem
            // 
            LicenciaToolStripMenuItem.Name = "LicenciaToolStripMenuItem";
            resources.ApplyResources(LicenciaToolStripMenuItem, "LicenciaToolStripMenuItem");
            // 
            // ToolStripSeparator12
            // 
            ToolStripSeparator12.Name = "ToolStripSeparator12";
            resources.ApplyResources(ToolStripSeparator12, "ToolStripSeparator12");
            // 
            // AboutToolStripMenuItem
            // 
            AboutToolStripMenuItem.Name = "AboutToolStripMenuItem";
            resources.ApplyResources(AboutToolStripMenuItem, "AboutToolStripMenuItem");
            // 
            // MapaToolStripMenuItem
            // 
            MapaToolStripMenuItem.Name = "MapaToolStripMenuItem";
            resources.ApplyResources(MapaToolStripMenuItem, "MapaToolStripMenuItem");
            // 
            // ToolStrip
            // 
            resources.ApplyResources(ToolStrip, "ToolStrip");
            ToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            ToolStrip.Items.AddRange(new ToolStripItem[] { NewToolStripButton, OpenToolStripButton, SaveToolStripButton, ToolStripSeparator1, PrintToolStripButton, PrintPreviewToolStripButton, ToolStripSeparator2, Escenario, ToolStripButton1, btnFicha, BT_Simges, BT_Gescal, BT_Optiges, BT_Simrisk, BT_EvalHid, btnResultados, ToolStripSeparator7, btnVisorGeografico, btnVisorGeograficoLocal });
            ToolStrip.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            ToolStrip.Name = "ToolStrip";
            // 
            // NewToolStripButton
            // 
            NewToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(NewToolStripButton, "NewToolStripButton");
            NewToolStripButton.Name = "NewToolStripButton";
            // 
            // OpenToolStripButton
            // 
            OpenToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(OpenToolStripButton, "OpenToolStripButton");
            OpenToolStripButton.Name = "OpenToolStripButton";
            // 
            // SaveToolStripButton
            // 
            SaveToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(SaveToolStripButton, "SaveToolStripButton");
            SaveToolStripButton.Name = "SaveToolStripButton";
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            resources.ApplyResources(ToolStripSeparator1, "ToolStripSeparator1");
            // 
            // PrintToolStripButton
            // 
            PrintToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(PrintToolStripButton, "PrintToolStripButton");
            PrintToolStripButton.Name = "PrintToolStripButton";
            // 
            // PrintPreviewToolStripButton
            // 
            PrintPreviewToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(PrintPreviewToolStripButton, "PrintPreviewToolStripButton");
            PrintPreviewToolStripButton.Name = "PrintPreviewToolStripButton";
            // 
            // ToolStripSeparator2
            // 
            ToolStripSeparator2.Name = "ToolStripSeparator2";
            resources.ApplyResources(ToolStripSeparator2, "ToolStripSeparator2");
            // 
            // Escenario
            // 
            Escenario.Name = "Escenario";
            resources.ApplyResources(Escenario, "Escenario");
            // 
            // ToolStripButton1
            // 
            ToolStripButton1.Name = "ToolStripButton1";
            resources.ApplyResources(ToolStripButton1, "ToolStripButton1");
            // 
            // btnFicha
            // 
            btnFicha.Checked = true;
            btnFicha.CheckState = CheckState.Checked;
            btnFicha.DisplayStyle = ToolStripItemDisplayStyle.Text;
            btnFicha.Name = "btnFicha";
            resources.ApplyResources(btnFicha, "btnFicha");
            // 
            // BT_Simges
            // 
            BT_Simges.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(BT_Simges, "BT_Simges");
            BT_Simges.Name = "BT_Simges";
            // 
            // BT_Gescal
            // 
            BT_Gescal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(BT_Gescal, "BT_Gescal");
            BT_Gescal.Name = "BT_Gescal";
            // 
            // BT_Optiges
            // 
            BT_Optiges.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(BT_Optiges, "BT_Optiges");
            BT_Optiges.Name = "BT_Optiges";
            // 
            // BT_Simrisk
            // 
            BT_Simrisk.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(BT_Simrisk, "BT_Simrisk");
            BT_Simrisk.Name = "BT_Simrisk";
            // 
            // BT_EvalHid
            // 
            BT_EvalHid.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(BT_EvalHid, "BT_EvalHid");
            BT_EvalHid.Name = "BT_EvalHid";
            // 
            // btnResultados
            // 
            btnResultados.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(btnResultados, "btnResultados");
            btnResultados.Name = "btnResultados";
            // 
            // ToolStripSeparator7
            // 
            ToolStripSeparator7.Name = "ToolStripSeparator7";
            resources.ApplyResources(ToolStripSeparator7, "ToolStripSeparator7");
            // 
            // btnVisorGeografico
            // 
            btnVisorGeografico.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnVisorGeografico, "btnVisorGeografico");
            btnVisorGeografico.Name = "btnVisorGeografico";
            // 
            // btnVisorGeograficoLocal
            // 
            btnVisorGeograficoLocal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(btnVisorGeograficoLocal, "btnVisorGeograficoLocal");
            btnVisorGeograficoLocal.Name = "btnVisorGeograficoLocal";
            // 
            // StatusStrip
            // 
            StatusStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            StatusStrip.Items.AddRange(new ToolStripItem[] { lblEstado, BarraProgreso, BarraProgresoTopo });
            resources.ApplyResources(StatusStrip, "StatusStrip");
            StatusStrip.Name = "StatusStrip";
            // 
            // lblEstado
            // 
            lblEstado.Name = "lblEstado";
            resources.ApplyResources(lblEstado, "lblEstado");
            // 
            // BarraProgreso
            // 
            resources.ApplyResources(BarraProgreso, "BarraProgreso");
            BarraProgreso.Name = "BarraProgreso";
            // 
            // BarraProgresoTopo
            // 
            BarraProgresoTopo.Name = "BarraProgresoTopo";
            resources.ApplyResources(BarraProgresoTopo, "BarraProgresoTopo");
            // 
            // Save1
            // 
            Save1.DefaultExt = "mirara";
            resources.ApplyResources(Save1, "Save1");
            // 
            // PanelFondo
            // 
            resources.ApplyResources(PanelFondo, "PanelFondo");
            PanelFondo.Name = "PanelFondo";
            // 
            // Main
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelFondo); // Agregar el panel a los controles del formulario
            Controls.Add(ToolStrip);
            Controls.Add(MenuStrip);
            Controls.Add(StatusStrip);
            MainMenuStrip = MenuStrip;
            Name = "Main";
            WindowState = System.Windows.Forms.FormWindowState.Maximized;
            MenuStrip.ResumeLayout(false);
            MenuStrip.PerformLayout();
            ToolStrip.ResumeLayout(false);
            ToolStrip.PerformLayout();
            StatusStrip.ResumeLayout(false);
            StatusStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
