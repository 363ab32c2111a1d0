/*
 * Fields of the Main form that its partial files use and none declares: the backing fields of the
 * menu, toolbar and state properties, the designer's component container, and the form's working
 * state (open file name, the embedded Blazor pages, the start WebView2, the print helper).
 */
namespace MiraRa._2021
{
    public partial class Main
    {
        private System.ComponentModel.IContainer components;

        // MiraRa_2021.Main.Designer.cs
        private System.Windows.Forms.ToolStripMenuItem _HelpMenu;
        private System.Windows.Forms.ToolStripMenuItem _AboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator2;
        private System.Windows.Forms.ToolStripButton _PrintPreviewToolStripButton;
        private System.Windows.Forms.ToolTip _ToolTip;
        private System.Windows.Forms.ToolStripStatusLabel _lblEstado;
        private System.Windows.Forms.StatusStrip _StatusStrip;
        private System.Windows.Forms.ToolStripButton _PrintToolStripButton;
        private System.Windows.Forms.ToolStripButton _NewToolStripButton;
        private System.Windows.Forms.ToolStrip _ToolStrip;
        private System.Windows.Forms.ToolStripButton _OpenToolStripButton;
        private System.Windows.Forms.ToolStripButton _SaveToolStripButton;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem _PrintPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _PrintToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem _ExitToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem _PrintSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _SaveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _NewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _FileMenu;
        private System.Windows.Forms.ToolStripMenuItem _OpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _SaveToolStripMenuItem;
        private System.Windows.Forms.MenuStrip _MenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _ToolsMenu;
        private System.Windows.Forms.ToolStripMenuItem _MRU1;
        private System.Windows.Forms.ToolStripMenuItem _MRU2;
        private System.Windows.Forms.ToolStripSeparator _MRUSep;
        private System.Windows.Forms.ToolStripMenuItem _MRU3;
        private System.Windows.Forms.ToolStripMenuItem _MRU4;
        private System.Windows.Forms.ToolStripMenuItem _MRU5;
        private System.Windows.Forms.ToolStripMenuItem _GisSimGesToolStripMenuItem;
        private System.Windows.Forms.ToolStripLabel _Escenario;
        private System.Windows.Forms.ToolStripMenuItem _mnuVer;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator _ToolStripButton1;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator7;
        private System.Windows.Forms.ToolStripButton _btnFicha;
        private System.Windows.Forms.ToolStripMenuItem _ModelosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _SimGesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _GescalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _mnuSimGesParametros;
        private System.Windows.Forms.ToolStripMenuItem _mnuCalidadParametros;
        private System.Windows.Forms.ToolStripMenuItem _mnuGesCalCrearArchivosDeDatos;
        private System.Windows.Forms.ToolStripMenuItem _mnuSimGesCrearArchivosDeDatos;

        // Main.Controles.Designer.cs
        private System.Windows.Forms.ToolStripMenuItem _HerramientasExternasToolStripMenuItem;
        /// <summary>
        /// Every field in this group is read and written through a property of the same name
        /// without the leading underscore. Each setter is marked MethodImplOptions.Synchronized, so
        /// a write locks on the Main instance while a read takes no lock.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator _HerramientasSeparator;
        /// <summary>
        /// This is the same typed DataSet that the external-tools dialog edits: one Herramientas
        /// table whose Titulo column defaults to "". The dialog saves "" rather than XML when the
        /// table has no rows, and skips ReadXml on an empty string, so an empty setting is read
        /// back as an empty list.
        /// </summary>
        private global::MiraRa._2021.HerramientasDataSet _HerramientasDataSet1;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem _VisorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _TopologiaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _GISToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ModeloToolStripMenuItem;
        private System.Windows.Forms.ToolStripProgressBar _BarraProgreso;
        private System.Windows.Forms.ToolStripMenuItem _DatosParaCalculoDeEstadisticosToolStripMenuItem;
        private System.ComponentModel.BackgroundWorker _BackgroundWorker1;
        private System.Windows.Forms.ToolStripMenuItem _LicenciaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator12;
        /// <summary>
        /// Its property setter only stores the value. The handler
        /// ExportarResultadosABDToolStripMenuItem_Click is wired through the property of
        /// _ExportarResultadosABDToolStripMenuItem, the field without the trailing 1.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem _ExportarResultadosABDToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem _GenerarGráficoDinámicoToolStripMenuItem1;
        private System.Windows.Forms.ToolStripProgressBar _BarraProgresoTopo;
        /// <summary>
        /// Its property setter detaches VerRelacionesSecundariasToolStripMenuItem_Click from the
        /// old item and attaches it to the new one, skipping null on either side. Assigning the
        /// field directly would leave the new item without a Click handler and the old one still
        /// wired. The removal works because a new EventHandler built on the same method and
        /// instance compares equal to the one added. The same holds for every other field here
        /// whose property names a handler.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem _VerRelacionesSecundariasToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton _btnResultados;
        /// <summary>
        /// Through their property setters, BT_Simges, BT_Gescal, BT_Optiges and BT_Simrisk get
        /// mnuEjecutarSimges_Click, mnuEjecutarGesCal_Click, mnuEjecutarOptiGes_Click and
        /// EjecutarSimRiskToolStripMenuItem_Click respectively.
        /// </summary>
        private System.Windows.Forms.ToolStripButton _BT_Simges;
        private System.Windows.Forms.ToolStripButton _BT_Gescal;
        private System.Windows.Forms.ToolStripButton _BT_Optiges;
        private System.Windows.Forms.ToolStripButton _BT_Simrisk;
        private System.Windows.Forms.ToolStripMenuItem _mnuImportarEsquemaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _EvalHidToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _CrearArchivoDatosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _EjecutarEvalHidToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ImportarProyectoEvalHidToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator13;
        private System.Windows.Forms.ToolStripMenuItem _TurcoToolStripMenuItem;
        /// <summary>
        /// Unlike the four buttons above, its property setter attaches no Click handler.
        /// </summary>
        private System.Windows.Forms.ToolStripButton _BT_EvalHid;
        private System.Windows.Forms.ToolStripMenuItem _mnuVerResultadosEvalHid;
        private System.Windows.Forms.ToolStripMenuItem _ArchivoPrecipitacionesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ArchivoETPToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ArchivoTemperaturaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _EvalHidToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem _CargaParámetrosSimulaciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _CopiarSeriesDeAportacionesCalculadasAAquatoolToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator14;
        private System.Windows.Forms.ToolStripMenuItem _MapsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ExportarTopologíaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _GenerarDatosPrecipETPTempToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _AsignaciónMúltipleDeParámetrosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ExportarResultadosABDToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ValidarDiseñoEsquemaToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator15;
        private System.Windows.Forms.ToolStripMenuItem _ConfiguraciónToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _VisorGeográficoToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton _btnVisorGeografico;
        private System.Windows.Forms.ToolStripButton _btnVisorGeograficoLocal;
        private System.Windows.Forms.ToolStripMenuItem _OptiDiaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DatosGeneralesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _DatosGeneralesProyectoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _MapaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _ExportarGeoJSonToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _ToolStripSeparator17;

        // Main.Proyecto.cs
        private System.Windows.Forms.Panel _PanelFondo;
        private global::MiraRa.Compartido.Proyecto.Proyecto _proyecto;
        private global::MiraRa.Compartido.Database.XdDataBase _GeoDb;
        private bool _CargandoAsync;
        private bool _CargandoTopoAsync;
        private LocalizedBackgroundWorker __backgroundWorker;
        private bool _ProyectoNuevo;

        private string m_FileName;
        private int m_ChildFormNumber;
        private bool VerFichas;
        private Microsoft.Web.WebView2.WinForms.WebView2 WebVELDEVIK;
        private global::MiraRa.Webview.UserControls.Pagina<global::MiraRa.Webview.Pages.Mapa> WebMap;
        private global::MiraRa.Webview.UserControls.Pagina<global::MiraRa.Webview.Pages.Componentes.MenuInicial> WebMenuInicial;
        private Print clsPrint;
        private DatosGeneralesSimulacion datosGeneralesSimulacion;
    }
}
