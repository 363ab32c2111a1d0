/*
 * Partial of the Main form that runs the project life cycle: startup, opening, creating, saving
 * and closing .mirara or .bda models, plus the recent-files list and menu enabling. Main_Load sets
 * the culture, makes sure a WebView2 runtime is present, shows the start page and opens a model
 * given on the command line. Each open path (command line, MRU_Click, AbrirProyecto,
 * NuevoProyecto) runs CerrarProyecto, then AbrirModelo, MostrarVentanas and IniciarGeoaquaWeb.
 * They share m_FileName and the proyecto object, and Dis_EnableMenuItems derives what the menus
 * allow from proyecto.Escenario.praBaseDatos. Menu routes proyecto's Menu event to the same
 * actions; Main_Load subscribes it at its end and Main_FormClosing unsubscribes it.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using System.Windows.Forms;



namespace MiraRa._2021
{
    public partial class Main
    {


        /// <summary>
        /// Host panel for the start-page web view; OcultarWebVELDEVIK and Main_FormClosing remove
        /// controls from it. The setter is Synchronized, so it takes a lock on this form instance
        /// while assigning.
        /// </summary>
        internal virtual Panel PanelFondo
        {
            get
            {
                return this._PanelFondo;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._PanelFondo = value;
            }
        }
        /// <summary>
        /// Shared project state read by every open, save and menu path, mostly without null checks,
        /// so it must be set before Main_Load runs; CargarMRU writes proyecto.MRU straight away.
        /// </summary>
        public Proyecto proyecto
        {
            get
            {
                return this._proyecto;
            }

            set
            {
                this._proyecto = value;
            }
        }
        public global::MiraRa.Compartido.Database.XdDataBase GeoDb
        {
            get
            {
                return this._GeoDb;
            }

            set
            {
                this._GeoDb = value;
            }
        }
        public bool CargandoAsync
        {
            get
            {
                return this._CargandoAsync;
            }

            set
            {
                this._CargandoAsync = value;
            }
        }
        public bool CargandoTopoAsync
        {
            get
            {
                return this._CargandoTopoAsync;
            }

            set
            {
                this._CargandoTopoAsync = value;
            }
        }

        /// <summary>
        /// Assigning a worker moves the RunWorkerCompleted subscription: the old worker loses
        /// BackgroundWorker1_RunWorkerCompleted and the new one gains it. A fresh delegate can
        /// remove the old subscription because delegates compare equal by target and method.
        /// Assigning null only unsubscribes.
        /// </summary>
        private LocalizedBackgroundWorker _backgroundWorker
        {
            get
            {
                return this.__backgroundWorker;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                RunWorkerCompletedEventHandler value2 = new RunWorkerCompletedEventHandler(this.BackgroundWorker1_RunWorkerCompleted);
                if (this.__backgroundWorker != null)
                    this.__backgroundWorker.RunWorkerCompleted -= value2;
                this.__backgroundWorker = value;
                if (this.__backgroundWorker != null)
                    this.__backgroundWorker.RunWorkerCompleted += value2;
            }
        }
        /// <summary>
        /// Set to true only while NuevoProyecto shows the project options dialog for a model it has
        /// just created, and reset right after.
        /// </summary>
        public bool ProyectoNuevo
        {
            get
            {
                return this._ProyectoNuevo;
            }

            set
            {
                this._ProyectoNuevo = value;
            }
        }

        /// <summary>
        /// CerrarProyecto with YesNoCancel decides the close; a false result cancels it and leaves
        /// the form and project open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Main_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!this.CerrarProyecto(MsgBoxStyle.YesNoCancel))
            {
                e.Cancel = true;
            }
            else
            {
                // The web controls are disposed here, before EndApp ends the process.
                if (this.WebMap != null)
                    this.WebMap.Dispose();
                if (this.WebVELDEVIK != null)
                {
                    this.PanelFondo.Controls.Remove(this.WebVELDEVIK);
                    ((System.ComponentModel.Component)this.WebVELDEVIK).Dispose();
                }

                // Mirrors the subscription made at the end of Main_Load; removing a handler that
                // was never added is a no-op for events.
                proyecto.Menu -= Menu;
                ProjectData.EndApp();
            }
        }

        /// <summary>
        /// Order matters: the version check, the worker, the menus and the MRU list come first,
        /// then the culture, then the WebView2 check. Only after that is a command-line model
        /// opened and the Menu event hooked.
        /// </summary>
        private void Main_Load(object sender, EventArgs e)
        {
            // CompruebaVersionAQT returns false for any input, so this branch never closes the
            // form.
            if (CompruebaVersionAQT("AquaTool+", false))
            {
                this.Close();
                return;
            }

            // The worker is built with the saved language before the thread culture is changed
            // below.
            _backgroundWorker = new LocalizedBackgroundWorker(My.MySettingsProperty.Settings.Idioma);


            // No model is open yet, so this disables the project menus; a null Escenario yields
            // false there.
            Dis_EnableMenuItems();
            ComprobarLicencia(false);
            CargarMRU();

            // The saved language becomes the culture and UI culture of this thread. A language
            // chosen later through Menu only takes effect after a restart, because it is applied
            // here.
            var ciCliente = new System.Globalization.CultureInfo(My.MySettingsProperty.Settings.Idioma);
            System.Threading.Thread.CurrentThread.CurrentCulture = ciCliente;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ciCliente;

            try
            {

                // An empty version string and any exception from this query are handled alike: the
                // bundled installer runs and the app closes.
                var Version = CoreWebView2Environment.GetAvailableBrowserVersionString();

                if (string.IsNullOrEmpty(Version))
                {
                    Interaction.MsgBox("Se va a proceder a la instalación del componente Edge Webview runtime.\r\n\r\nAcepte las opciones por defecto", MsgBoxStyle.ApplicationModal);

                    // The installer is expected beside the executable; WaitForExit blocks the UI
                    // thread until it finishes.
                    var Archivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MicrosoftEdgeWebview2Setup.exe");
                    Process.Start(Archivo).WaitForExit();

                    Interaction.MsgBox($"Componente instalado.\r\n\r\nSe va a cerrar la aplicación", MsgBoxStyle.ApplicationModal);

                    // The form is closed instead of going on, so the user has to start the app
                    // again after the install.
                    Close();
                    return;

                }
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("Se va a proceder a la instalación del componente Edge Webview runtime.\r\n\r\nAcepte las opciones por defecto", MsgBoxStyle.ApplicationModal);

                var Archivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MicrosoftEdgeWebview2Setup.exe");
                Process.Start(Archivo).WaitForExit();

                Interaction.MsgBox($"Componente instalado.\r\n\r\nSe va a cerrar la aplicación", MsgBoxStyle.ApplicationModal);

                Close();
                return;
            }
            // Reached only when a runtime version was found.
            MostrarWebVELDEVIK();



            VerRelacionesSecundariasToolStripMenuItem.Checked = My.MySettingsProperty.Settings.VerRelacionesSecundarias;

            // Only exactly one argument is taken as a model path; zero or several arguments open
            // nothing.
            if (My.MyProject.Application.CommandLineArgs.Count == 1)
            {
                m_FileName =
                        My.MyProject.Application.CommandLineArgs[0].ToString();
                // Opened with -1 as in MRU_Click and AbrirProyecto; NuevoProyecto passes 0.
                if (AbrirModelo(My.MyProject.Application.CommandLineArgs[0].ToString(), -1))
                {
                    try
                    {
                        // A failure while showing the windows closes the form, whereas a failure
                        // in IniciarGeoaquaWeb only shows its message and the model stays open.
                        MostrarVentanas();
                    }
                    catch (Exception ex)
                    {
                        Interaction.MsgBox(My.Resources.Resources.msgErrorInicioAQT + "\r\n\r\n" + ex.Message, MsgBoxStyle.Critical, "MiraRa");
                        Close();
                        return;
                    }
                    try
                    {
                        IniciarGeoaquaWeb();
                    }
                    catch (Exception ex)
                    {
                        Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, "MiraRa");
                    }
                }
            }

            // Any early return above skips this subscription, so Menu then gets no events from
            // proyecto.
            proyecto.Menu += this.Menu;
        }

        /// <summary>
        /// Dispatches the actions raised through proyecto's Menu event to the same routines the
        /// form's own menus use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void Menu(eFuncionMenus Funcion, String Opcion)
        {
            switch (Funcion)

            {
                case eFuncionMenus.CambiaIdioma:
                    // The new language is only saved; the restart message is shown because the
                    // culture is applied in Main_Load.
                    My.MySettingsProperty.Settings.Idioma = Opcion;
                    My.MySettingsProperty.Settings.Save();
                    Interaction.MsgBox(My.Resources.Resources.msgDebeReiniciarAplicacion, MsgBoxStyle.Critical);
                    break;
                case eFuncionMenus.Acerca:
                    My.MyProject.Forms.SplashScreen1.ShowDialog();
                    break;

                case eFuncionMenus.Nuevo:
                    NuevoProyecto();
                    break;
                case eFuncionMenus.Abrir:
                    AbrirProyecto(Opcion);
                    break;
                case eFuncionMenus.Guardar:
                    GuardarProyecto();
                    break;

                case eFuncionMenus.GuardarComo:
                    SaveAsToolStripMenuItem_Click(this, EventArgs.Empty);
                    break;
                case eFuncionMenus.Cerrar:
                    // The result of CerrarProyecto is not checked here; the menus are refreshed
                    // and the map hidden whatever the user answered.
                    CerrarProyecto(MsgBoxStyle.YesNo);
                    Dis_EnableMenuItems();
                    OcultarMapaBlazor();
                    break;
                case eFuncionMenus.Salir:
                    // Close raises FormClosing, which runs Main_FormClosing before EndApp is
                    // reached.
                    if (CerrarProyecto(MsgBoxStyle.YesNoCancel))
                    {
                        Close();
                        ProjectData.EndApp();
                    }

                    break;
            }
        }

        /// <summary>
        /// Clears the start page content, if its CoreWebView2 exists, and removes WebMenuInicial
        /// from the host panel. The ?. lets this run before the web view has initialized.
        /// </summary>
        private void OcultarWebVELDEVIK()
        {
            WebVELDEVIK.CoreWebView2?.NavigateToString("");
            this.PanelFondo.Controls.Remove(WebMenuInicial);
        }

        #region Actualizacion

        /// <summary>
        /// Returns false for any name and flag, so it never stops startup.
        /// </summary>
        private bool CompruebaVersionAQT(string appName = "", bool HArdCheck = false)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Opens a recent file, using the clicked menu item's text as the full path, so that text
        /// must hold a complete file name.
        /// </summary>
        private void MRU_Click(object sender, EventArgs e)
        {
            if (!CerrarProyecto(MsgBoxStyle.YesNo))
                return;
            m_FileName = ((ToolStripMenuItem)sender).Text;
            try
            {
                // The working directory moves to the model's folder; if that fails the message is
                // shown and nothing is opened. The current project is already closed by then.
                My.MyProject.Computer.FileSystem.CurrentDirectory = My.MyProject.Computer.FileSystem.GetParentPath(m_FileName);
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(((Exception)ex).Message, MsgBoxStyle.ApplicationModal);
                return;
            }

            if (AbrirModelo(m_FileName, -1))
            {
                try
                {
                    MostrarVentanas();
                }
                catch (Exception ex)
                {
                    Interaction.MsgBox(My.Resources.Resources.msgErrorInicioAQT + "\r\n\r\n" + ex.Message, MsgBoxStyle.Critical, "MiraRa");
                    Close();
                    return;
                }
                try
                {
                    IniciarGeoaquaWeb();
                }
                catch (Exception ex)
                {
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, "MiraRa");
                }
            }
        }

        /// <summary>
        /// Needs proyecto.Escenario.XdEscenario to be loaded, because its Titulo fills the
        /// Escenario label. The wait cursor covers the title update and the refresh of the models
        /// drop-down, which is done by calling its DropDownOpening handler directly.
        /// </summary>
        private void MostrarVentanas()
        {
            InicializarForms();
            var OldCursor = Cursor;
            Cursor = Cursors.WaitCursor;
            this.Escenario.Text = proyecto.Escenario.XdEscenario.Titulo;
            this.ModelosToolStripMenuItem_DropDownOpening(RuntimeHelpers.GetObjectValue(new object()), new EventArgs());

            Cursor = OldCursor;
        }

        /// <summary>
        /// Fills five fixed slots from settings MRU1 to MRU5; an empty setting hides its menu item,
        /// and the separator follows MRU1 only. proyecto.MRU is rebuilt from the non-empty slots in
        /// order, so list positions can differ from slot numbers. Example: MRU1 empty and MRU2 set
        /// gives a one-item list with MRU2 at index 0.
        /// </summary>
        private void CargarMRU()
        {
            proyecto.MRU = new System.Collections.Generic.List<string>();
            if (Strings.Len(My.MySettingsProperty.Settings.MRU1) == 0)
            {
                MRU1.Visible = false;
                MRUSep.Visible = false;
            }
            else
            {
                MRU1.Text = My.MySettingsProperty.Settings.MRU1.ToString();
                MRUSep.Visible = true;
                proyecto.MRU.Add(My.MySettingsProperty.Settings.MRU1);
            }

            if (Strings.Len(My.MySettingsProperty.Settings.MRU2) == 0)
            {
                MRU2.Visible = false;
            }
            else
            {
                MRU2.Text = My.MySettingsProperty.Settings.MRU2.ToString();
                proyecto.MRU.Add(My.MySettingsProperty.Settings.MRU2);
            }

            if (Strings.Len(My.MySettingsProperty.Settings.MRU3) == 0)
            {
                MRU3.Visible = false;
            }
            else
            {
                MRU3.Text = My.MySettingsProperty.Settings.MRU3.ToString();
                proyecto.MRU.Add(My.MySettingsProperty.Settings.MRU3);
            }

            if (Strings.Len(My.MySettingsProperty.Settings.MRU4) == 0)
            {
                MRU4.Visible = false;
            }
            else
            {
                MRU4.Text = My.MySettingsProperty.Settings.MRU4.ToString();
                proyecto.MRU.Add(My.MySettingsProperty.Settings.MRU4);
            }

            if (Strings.Len(My.MySettingsProperty.Settings.MRU5) == 0)
            {
                MRU5.Visible = false;
            }
            else
            {
                MRU5.Text = My.MySettingsProperty.Settings.MRU5.ToString();
                proyecto.MRU.Add(My.MySettingsProperty.Settings.MRU5);
            }
        }

        private void Nuevo(object sender, EventArgs e)
        {
            NuevoProyecto();
        }

        /// <summary>
        /// Creates a new model file in Documents\MiraRa\Modelos. The path is written by CSVGuardar
        /// and then opened with AbrirModelo, after which the project options dialog is shown for
        /// it.
        /// </summary>
        private void NuevoProyecto()
        {
            if (!CerrarProyecto(MsgBoxStyle.YesNo))
                return;
            Dis_EnableMenuItems();

            // The parent folder is created before Modelos, so both exist before the dialog opens
            // there.
            if (!Directory.Exists(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa\Modelos"))
            {
                if (!Directory.Exists(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa"))
                    Directory.CreateDirectory(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa");
                Directory.CreateDirectory(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa\Modelos");
            }
            Save1.InitialDirectory = My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments +
                @"\MiraRa\Modelos";
            // The dialog does not ask about overwriting; an existing file is refused below, after
            // the extension has been added.
            Save1.OverwritePrompt = false;
            if (Save1.ShowDialog() == DialogResult.OK)
            {
                this.StatusStrip.Visible = true;
                this.lblEstado.Text = "Inicializando base de datos...";
                this.BarraProgreso.Visible = true;
                BarraProgreso.Value = 60;
                Application.DoEvents();
                // The compare is binary and case-sensitive. "rio" becomes "rio.mirara", and
                // "rio.MIRARA" becomes "rio.MIRARA.mirara".
                if (Operators.CompareString(Path.GetExtension(Save1.FileName), ".mirara", false) != 0)
                    Save1.FileName = Save1.FileName + ".mirara";
                var Dir = Path.GetDirectoryName(Save1.FileName);
                // Refusing here returns with the status strip and progress bar still showing.
                if (File.Exists(Save1.FileName))
                {
                    Interaction.MsgBox(My.Resources.Resources.msgYaExisteElModelo, MsgBoxStyle.Critical, "MiraRa");
                    return;
                }
                m_FileName = Save1.FileName;
                BarraProgreso.Value = 90;
                Application.DoEvents();
                // A new Escenario, ArchivoZip and lists are made only when no Escenario exists.
                // XdEscenario defaults are likewise filled only when it is missing.
                if (proyecto.Escenario is null)
                {
                    proyecto.Escenario = new global::MiraRa.Compartido.Proyecto.Escenario(m_FileName);
                    proyecto.ArchivoZip = new CSV.ArchivoZip(m_FileName);
                    CSV.Listas.NewListas();
                }

                if (proyecto.Escenario.XdEscenario is null)
                    proyecto.Escenario.XdEscenario = new CSV.XDEscenario()
                    {
                        CodModelo = CSV.ECodModelo.MiraRa,
                        CodTiempo = 0,
                        Escala = 12,
                        AnyoIni = 2000,
                        PasoIni = 10,
                        AnyoFin = 2020,
                        PasoFin = 9
                    };

                // The file is written first so that AbrirModelo has something to open.
                CSVGuardar();
                if (AbrirModelo(m_FileName, 0))
                {
                    ProyectoNuevo = true;
                    OpcionesDelProyectoToolStripMenuItem_Click(RuntimeHelpers.GetObjectValue(new object()), new EventArgs());
                    ProyectoNuevo = false;
                    try
                    {
                        MostrarVentanas();
                    }
                    catch (Exception ex)
                    {
                        Interaction.MsgBox(My.Resources.Resources.msgErrorInicioAQT + "\r\n\r\n" + ex.Message, MsgBoxStyle.Critical, "MiraRa");
                        Close();
                        return;
                    }
                    try
                    {
                        IniciarGeoaquaWeb();
                    }
                    catch (Exception ex)
                    {
                        Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, "MiraRa");
                    }
                }

                // Runs after any OK from the dialog, whether or not the model opened.
                Dis_EnableMenuItems();
            }

            Application.DoEvents();
        }

        /// <summary>
        /// The flag is true only when an Escenario exists and its praBaseDatos is a non-empty
        /// string; a null Escenario gives false through the ?. chain. Every listed menu item and
        /// button gets the same flag, so they are all enabled or all disabled together.
        /// </summary>
        private void Dis_EnableMenuItems()
        {
            var e = (proyecto.Escenario?.praBaseDatos is not null) && proyecto.Escenario.praBaseDatos is object && !string.IsNullOrEmpty(proyecto.Escenario.praBaseDatos) ? true : false;
            this.mnuVerResultadosSimGes.Enabled = e;
            this.mnuVerResultadosGesCal.Enabled = e;
            this.mnuVerResultadosOptiGes.Enabled = e;
            this.VisorToolStripMenuItem.Enabled = e;
            this.ToolsMenu.Enabled = e;
            this.ModelosToolStripMenuItem.Enabled = e;
            this.BT_Simges.Enabled = e;
            this.BT_Gescal.Enabled = e;
            this.BT_Optiges.Enabled = e;
            this.BT_Simrisk.Enabled = e;
            this.BT_EvalHid.Enabled = e;
            this.SaveToolStripMenuItem.Enabled = e;
            this.SaveAsToolStripMenuItem.Enabled = e;
            this.mnuImportarEsquemaToolStripMenuItem.Enabled = e;
            this.PrintToolStripMenuItem.Enabled = e;
            this.PrintPreviewToolStripMenuItem.Enabled = e;
            this.PrintSetupToolStripMenuItem.Enabled = e;
            this.SaveToolStripButton.Enabled = e;
            this.PrintToolStripButton.Enabled = e;
            this.PrintPreviewToolStripButton.Enabled = e;
            this.ImportarProyectoEvalHidToolStripMenuItem.Enabled = e;
            this.VisorGeográficoToolStripMenuItem.Enabled = e;
            this.btnVisorGeografico.Enabled = e;
            this.btnVisorGeograficoLocal.Enabled = e;
        }

        public void ModelarGesCal(bool PrimeraVez)
        {
        }

        /// <summary>
        /// Each call increments m_ChildFormNumber and puts the current m_FileName in the window
        /// title.
        /// </summary>
        private void InicializarForms()
        {
            m_ChildFormNumber += 1;
            Text = "MiraRa " + m_FileName;
        }

        private void OpenFile(object sender, EventArgs e)
        {
            // An empty name makes AbrirProyecto show the file dialog.
            AbrirProyecto("");
        }

        /// <summary>
        /// Closes the current project, swaps the start page for the map and asks for a file when
        /// none is given. A cancelled dialog hides the map again and returns.
        /// </summary>
        private void AbrirProyecto(string _Filename)
        {
            if (!CerrarProyecto(MsgBoxStyle.YesNo))
                return;
            OcultarWebVELDEVIK();
            MostrarMapaBlazor();
            if (string.IsNullOrEmpty(_Filename))
            {
                var OFD = new OpenFileDialog();
                if (!Directory.Exists(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments +
                                                                    @"\MiraRa\Modelos"))
                {
                    if (!Directory.Exists(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa"))
                        Directory.CreateDirectory(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa");
                    Directory.CreateDirectory(My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments + @"\MiraRa\Modelos");
                }
                OFD.InitialDirectory = My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments +
                    @"\MiraRa\Modelos";
                // The first filter entry lists both .mirara and .bda, so old .bda files show by
                // default.
                OFD.Filter = "MiraRa (*.mirara)|*.mirara;*.bda|Aquatool (*.bda)|*.bda";
                var Resultado = OFD.ShowDialog(this);
                if (Resultado == DialogResult.Cancel)
                {
                    OcultarMapaBlazor();
                    return;
                }
                _Filename = OFD.FileName;
            }
            Dis_EnableMenuItems();
            // m_FileName and the menus are updated before the extension check, even when the file
            // is then not opened.
            m_FileName = _Filename;

            // The extension is lower-cased, so ".BDA" and ".Mirara" are accepted; any other
            // extension opens nothing.
            if (Operators.CompareString(Path.GetExtension(m_FileName).ToLower(), ".bda", false) == 0 ||
                 Operators.CompareString(Path.GetExtension(m_FileName).ToLower(), ".mirara", false) == 0)
            {
                if (AbrirModelo(m_FileName, -1))
                {
                    try
                    {
                        MostrarVentanas();
                    }
                    catch (Exception ex)
                    {
                        Interaction.MsgBox(My.Resources.Resources.msgErrorInicioAQT + "\r\n\r\n" + ex.Message, MsgBoxStyle.Critical, "MiraRa");
                        Close();
                        return;
                    }
                    try
                    {
                        IniciarGeoaquaWeb();
                    }
                    catch (Exception ex)
                    {
                        Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical, "MiraRa");
                    }
                }
            }
        }

        private void SaveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var SaveFileDialog = new SaveFileDialog();
            // This dialog starts in Documents, not in the Modelos folder used by NuevoProyecto and
            // AbrirProyecto, and it keeps the default overwrite prompt.
            SaveFileDialog.InitialDirectory = My.MyProject.Computer.FileSystem.SpecialDirectories.MyDocuments;
            SaveFileDialog.Filter = "MiraRa (*.mirara)|*.mirara";
            if (SaveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                var FileName = SaveFileDialog.FileName;
                // m_FileName points at the new file before the save runs.
                m_FileName = FileName;
                GuardarProyectoComo(FileName);
            }
        }

        /// <summary>
        /// Guarda el proyecto abierto en otro .mirara: una copia del archivo abierto (con sus
        /// resultados) donde se guardan los datos, que después se abre como al abrir un modelo
        /// (Escenario y ArchivoZip del archivo nuevo, SysFileName y MRU). Sobre el mismo archivo
        /// abierto no hay copia: se guarda como en Guardar.
        /// </summary>
        private void GuardarProyectoComo(string FileName)
        {
            // Full paths are compared case-insensitively, so the same file named another way is
            // not copied onto itself. overwrite is set because the dialog has already asked about
            // replacing.
            if (!string.Equals(Path.GetFullPath(FileName), Path.GetFullPath(proyecto.Escenario.praBaseDatos), StringComparison.OrdinalIgnoreCase))
                File.Copy(proyecto.Escenario.praBaseDatos, FileName, overwrite: true);
            // XdVersion is kept across the new ArchivoZip, so the value the open model had is
            // still set when CSVGuardar runs.
            var version = proyecto.Escenario.XdVersion;
            proyecto.ArchivoZip = new CSV.ArchivoZip(FileName);
            proyecto.Escenario.XdVersion = version;
            CSVGuardar();
            // Marked unchanged before reopening, since the data was just written.
            proyecto.Escenario.SinCambios = true;
            AbrirModelo(FileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private void ExitToolsStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ends the app directly after a confirmed close, without going through Close and
            // FormClosing.
            if (CerrarProyecto(MsgBoxStyle.YesNoCancel))
                ProjectData.EndApp();
        }

        private void CascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void TileVerticleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void TileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }

        private void ArrangeIconsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.ArrangeIcons);
        }

        private void CloseAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // MdiChildren returns an array, so closing children while looping does not change the
            // sequence being iterated.
            foreach (var childForm in MdiChildren)
                childForm.Close();
        }

        private void SaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GuardarProyecto();
        }

        /// <summary>
        /// Does nothing when no Escenario exists; otherwise it writes the data and clears the
        /// changed flag.
        /// </summary>
        private void GuardarProyecto()
        {
            if (proyecto.Escenario is not null)
            {
                CSVGuardar();
                proyecto.Escenario.SinCambios = true;
            }
        }

        private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            My.MyProject.Forms.SplashScreen1.ShowDialog();
        }

        private void PrintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows a notice only; nothing is printed.
            Interaction.MsgBox("En construcción...", MsgBoxStyle.ApplicationModal);
        }

        private void PrintPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Reads proyecto.Escenario without a null check, so an Escenario must exist; the
            // preview opens only when it has a file path.
            if (!string.IsNullOrEmpty(proyecto.Escenario.praBaseDatos))
                clsPrint.PrintPreview();
        }

        private void PrintSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Page setup runs whether or not a model is open.
            clsPrint.PageSetup();
        }
    }
}
