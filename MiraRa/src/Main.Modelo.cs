namespace MiraRa._2021
{
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class Main : Form
    {
        public enum eTipoModelo
        {
            SimGes = 1,
            OptiGes = 2,
            SimRisk = 3,
            OptiRisk = 4,
            MultiRisk = 5,
            GesCal = 6,
            EvalHid = 9
        }

        /// <summary>
        /// Opens a project file and returns true only when every load step finishes without an
        /// exception. It returns false when the path is already open, when a .bda migration is
        /// cancelled or fails, or when the backup copy cannot be made. A .bda file is first
        /// migrated to a .mirara file with the same base name, and that new file is the one opened.
        /// After that it makes a backup, rebuilds Escenario and ArchivoZip, loads the CSV data,
        /// updates the MRU list and sets up GIS features.
        /// </summary>
        public bool AbrirModelo(string FileName, int BuscarTopo = -1)
        {
            bool result;
            // Visual Basic string comparison treats null as an empty string, so with no scenario
            // open an empty FileName also counts as the open file. The false argument makes the
            // match case-sensitive.
            if (Operators.CompareString(proyecto.Escenario?.SysFileName, FileName, false) == 0)
            {
                Interaction.MsgBox(MiraRa._2021.My.Resources.Resources.dataError2, MsgBoxStyle.Information);
                result = false;
            }
            else
            {
                if (proyecto.Escenario == null)
                    proyecto.Escenario = new MiraRa.Compartido.Proyecto.Escenario();
                // The previous path is kept here so the FileNotFound and general catches below can
                // put praBaseDatos back before returning false.
                var res = proyecto.Escenario?.praBaseDatos;
                proyecto.Escenario.praBaseDatos = FileName;
                // ----------------------------------------  MIGRACIÓN / MODELOS ANTIGUOS
                if (Operators.CompareString(Path.GetExtension(FileName).ToLower(), ".bda", false) == 0)
                {
                    try
                    {
                        // The using declaration disposes the migration dialog when the try block
                        // ends, including on the early returns for a cancelled dialog or a failed
                        // migration.
                        using var temp = new MiraRa.Webview.UserControls.MigracionBDA(proyecto.Escenario.praBaseDatos);
                        // Escenario and ArchivoZip are rebuilt from the .bda path before the
                        // dialog opens, because the dialog's scenario list is read through
                        // Escenario.bda.
                        proyecto.Escenario = new MiraRa.Compartido.Proyecto.Escenario(proyecto.Escenario.praBaseDatos);
                        proyecto.ArchivoZip = new MiraRa.CSV.ArchivoZip(proyecto.Escenario.praBaseDatos);
                        temp.ListaEscenarios = proyecto.Escenario.bda.DameListaEscenarios();
                        temp.proyecto = proyecto;
                        // Any dialog result other than OK ends the open and returns false, so the
                        // migration never starts.
                        if (temp.ShowDialog() != DialogResult.OK)
                        {
                            result = false;
                            return result;
                        }
                        // MigracionBda returns a flag, and false stops the open here. Only a
                        // thrown exception reaches the catches that restore the previous path.
                        var res2 = proyecto.Escenario.bda.MigracionBda(proyecto.Escenario.praBaseDatos);
                        if (!res2)
                        {
                            result = false;
                            return result;
                        }

                        // Crear propiedades para MAPA GIS
                        proyecto.Escenario.GisCoordenadas = new(){ new(){ multX=1,multY=1, SumaX=0, SumaY=0 } };
                        // The single GisCoordenadas entry assigned just above (multX and multY at
                        // 1, SumaX and SumaY at 0) is saved for the migrated project before its
                        // path is switched.
                        proyecto.OnSaveGisCoordenadas();
                        // From here on the method works on the migrated file, so rio.bda becomes
                        // rio.mirara for the backup, the reload and the MRU entry.
                        FileName = Path.ChangeExtension(FileName, ".mirara");
                        proyecto.Escenario.praBaseDatos = FileName;
                    }
                    catch (FileNotFoundException e)
                    {
                        // FileNotFoundException is caught before the general Exception catch so
                        // that a missing file gets the "project not found" message with its path
                        // rather than the raw exception text.
                        ProjectData.SetProjectError(e);
                        var ex = e;
                        Interaction.MsgBox(_2021.My.Resources.Resources.msgNoSeHaEncontradoelProyecto + proyecto.Escenario.praBaseDatos, MsgBoxStyle.Critical);
                        proyecto.Escenario.praBaseDatos = res;
                        result = false;
                        ProjectData.ClearProjectError();
                        return result;
                    }
                    catch (Exception e)
                    {
                        ProjectData.SetProjectError(e);
                        var ex = e;
                        Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical);
                        proyecto.Escenario.praBaseDatos = res;
                        result = false;
                        ProjectData.ClearProjectError();
                        return result;
                    }
                }
                // ----------------------------------------  FIN  MIGRACIÓN

                // Crear Archivo de Backup
                try
                {
                    // The .bak copy is the restore point CerrarProyecto uses. Answering No there
                    // copies it back over the project, and answering Yes deletes it. overwrite:
                    // true replaces a .bak left by an earlier session.
                    File.Copy(FileName, FileName + ".bak", overwrite: true);
                }
                catch (FileNotFoundException e)
                {
                    ProjectData.SetProjectError(e);
                    var ex = e;
                    Interaction.MsgBox(_2021.My.Resources.Resources.msgNoSeHaEncontradoelProyecto + proyecto.Escenario.praBaseDatos, MsgBoxStyle.Critical);
                    proyecto.Escenario.praBaseDatos = res;
                    result = false;
                    ProjectData.ClearProjectError();
                    return result;
                }
                catch (Exception e)
                {
                    ProjectData.SetProjectError(e);
                    var ex = e;
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical);
                    proyecto.Escenario.praBaseDatos = res;
                    result = false;
                    ProjectData.ClearProjectError();
                    return result;
                }

                proyecto.Escenario.SinCambios = true;

                // Cargar datos
                try
                {
                    // Escenario is rebuilt from the stored path, which replaces the object used
                    // for migration and backup. ArchivoZip is rebuilt from the same path so both
                    // read the same file.
                    proyecto.Escenario = new MiraRa.Compartido.Proyecto.Escenario(proyecto.Escenario.praBaseDatos);
                    proyecto.ArchivoZip = new MiraRa.CSV.ArchivoZip(proyecto.Escenario.praBaseDatos);
                    CSVCargar();

                    // Actualizar el MRU
                    ActualizarMRU(FileName);

                    // The completion handler is called directly with null arguments. It reads
                    // neither argument and only clears CargandoAsync, refreshes secondary
                    // relations and updates the menu items.
                    BackgroundWorker1_RunWorkerCompleted(null, null);
                    proyecto.Escenario.SetEscenario(proyecto.Escenario.PraCodEscenario);
                    // GIS features are loaded only when the scenario has elements. A false result
                    // from CargaFeatures only shows a message, and the open still returns true.
                    if (proyecto.Escenario.ListaElementos.Any())
                    {
                        var resGis = proyecto.Escenario.CargaFeatures();
                        if (!resGis)
                            Interaction.MsgBox("No se ha podido cargar la información GIS", MsgBoxStyle.Critical);
                    }

                    // SysFileName is set only after a successful load, so the duplicate-open check
                    // at the top of the method matches only a fully opened project.
                    proyecto.Escenario.SysFileName = FileName;

                    result = true;
                }
                catch (Exception e)
                {
                    ProjectData.SetProjectError(e);
                    var ex = e;
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical);
                    ProjectData.ClearProjectError();
                    result = false;
                }

                return result;
            }

            return result;
        }

        /// <summary>
        /// Loads the project's CSV data and then reconciles its stored data version against 1.7.
        /// </summary>
        private void CSVCargar()
        {
            if (proyecto.Escenario == null)
            {
                proyecto.Escenario = new MiraRa.Compartido.Proyecto.Escenario(proyecto.Escenario.praBaseDatos);
                proyecto.ArchivoZip = new MiraRa.CSV.ArchivoZip(proyecto.Escenario.praBaseDatos);
            }

            // Avisar del error si hay alguno
            proyecto.ErrorCarga += ErrorCarga;
            // The ErrorCarga handler is subscribed only around this call, so load problems appear
            // as message boxes. Removing it afterwards stops handlers from piling up across
            // repeated loads.
            proyecto.CSVCargar();
            proyecto.ErrorCarga -= ErrorCarga;

            // Comprobar versión de base de datos
            if (proyecto.Escenario.XdVersion.Version > 1.7m)
            {
                Interaction.MsgBox("El proyecto que está abriendo corresponde a una versión (v" + Conversions.ToString(proyecto.Escenario.XdVersion.Version) + ") posterior del programa (" + Conversions.ToString(1.7m) + "). Debería actualizar su versión de AquaTool. Cierre sin guardar cámbios si quiere conservar los datos actualizados del proyecto.", MsgBoxStyle.Critical, "MiraRa");
            }
            else if (proyecto.Escenario.XdVersion.Version < 1.7m)
            {
                // Actualiza número de versión de los elementos
                MiraRa.CSV.ControlVersiones.ActualizaVersiones();
            }
            // The version is set to 1.7 whatever it was. For example, 1.5 is upgraded through
            // ActualizaVersiones and then becomes 1.7, and 1.8 shows the warning and also becomes
            // 1.7, so a later save writes 1.7.
            proyecto.Escenario.XdVersion.Version = 1.7m;
        }

        /// <summary>
        /// Receives the failing function name and error text from proyecto.ErrorCarga and shows
        /// them as "Problema cargando {0}. {1}".
        /// </summary>
        private void ErrorCarga(string Funcion, string ex)
        {
            Interaction.MsgBox(string.Format("Problema cargando {0}. {1}", Funcion, ex), MsgBoxStyle.Critical, "MiraRa");
        }

        /// <summary>
        /// Creates an empty Escenario when none exists, so proyecto.CSVGuardar always has a
        /// scenario to write.
        /// </summary>
        private void CSVGuardar()
        {
            if (proyecto.Escenario == null)
                proyecto.Escenario = new MiraRa.Compartido.Proyecto.Escenario();
            proyecto.CSVGuardar();
        }

        /// <summary>
        /// Returns false only when the user picks Cancel. In every other case it clears the
        /// scenario, resets the shared lists and returns true. The caller's Pregunta picks the
        /// buttons, which are combined with the question icon. The prompt appears only when
        /// SinCambios is explicitly false, and a null Escenario skips it.
        /// </summary>
        public bool CerrarProyecto(MsgBoxStyle Pregunta)
        {
            if (proyecto.Escenario?.SinCambios == false)
            {
                switch (Interaction.MsgBox(MiraRa._2021.My.Resources.Resources.msgGuardarCambios, Pregunta | MsgBoxStyle.Question, "MiraRa"))
                {
                    // Restaurar copia de seguridad
                    case MsgBoxResult.No:
                        {
                            // No discards the session by copying the .bak made by AbrirModelo back
                            // over the project file and then removing the .bak.
                            if (File.Exists(proyecto.Escenario.praBaseDatos + ".bak"))
                            {
                                File.Copy(proyecto.Escenario.praBaseDatos + ".bak", proyecto.Escenario.praBaseDatos, overwrite: true);
                                File.Delete(proyecto.Escenario.praBaseDatos + ".bak");
                            }
                            break;
                        }

                    case MsgBoxResult.Yes:
                        {
                            // Saving goes through the Save menu handler with a placeholder sender.
                            // The .bak is removed afterwards because the saved file is now the
                            // current state.
                            SaveToolStripMenuItem_Click(RuntimeHelpers.GetObjectValue(new object()), new System.EventArgs());
                            if (File.Exists(proyecto.Escenario.praBaseDatos + ".bak"))
                                File.Delete(proyecto.Escenario.praBaseDatos + ".bak");
                            break;
                        }

                    case MsgBoxResult.Cancel:
                        {
                            return false;
                        }
                }
            }

            // Any other dialog result, for example from a button set without Cancel, also reaches
            // this point and closes the project.
            proyecto.Escenario = null;
            MiraRa.CSV.Listas.NewListas();

            return true;
        }

        /// <summary>
        /// Keeps a five-entry recent-files list in settings with MRU1 as the newest, and saves the
        /// settings on every call. The parameter named File hides System.IO.File inside this
        /// method.
        /// </summary>
        private void ActualizarMRU(string File)
        {
            var variable = File;
            // Comprobar que no esté en la lista
            if (Operators.CompareString(variable, My.MySettingsProperty.Settings.MRU1.ToString(), false) == 0)
            {
                // Ya es el primero de la lista
            }
            else if (Operators.CompareString(variable, My.MySettingsProperty.Settings.MRU2.ToString(), false) == 0)
                My.MySettingsProperty.Settings.MRU2 = My.MySettingsProperty.Settings.MRU1;
            else if (Operators.CompareString(variable, My.MySettingsProperty.Settings.MRU3.ToString(), false) == 0)
            {
                // An entry found in MRU3 moves to the front. MRU3 takes MRU2 and MRU2 takes MRU1,
                // MRU4 and MRU5 keep their values, and MRU1 is set below, so no entry appears
                // twice.
                My.MySettingsProperty.Settings.MRU3 = My.MySettingsProperty.Settings.MRU2;
                My.MySettingsProperty.Settings.MRU2 = My.MySettingsProperty.Settings.MRU1;
            }
            else if (Operators.CompareString(variable, My.MySettingsProperty.Settings.MRU4.ToString(), false) == 0)
            {
                My.MySettingsProperty.Settings.MRU4 = My.MySettingsProperty.Settings.MRU3;
                My.MySettingsProperty.Settings.MRU3 = My.MySettingsProperty.Settings.MRU2;
                My.MySettingsProperty.Settings.MRU2 = My.MySettingsProperty.Settings.MRU1;
            }
            else
            {
                // A path not in the list shifts every entry down one place. The old MRU5 is
                // dropped and the new path becomes MRU1.
                My.MySettingsProperty.Settings.MRU5 = My.MySettingsProperty.Settings.MRU4;
                My.MySettingsProperty.Settings.MRU4 = My.MySettingsProperty.Settings.MRU3;
                My.MySettingsProperty.Settings.MRU3 = My.MySettingsProperty.Settings.MRU2;
                My.MySettingsProperty.Settings.MRU2 = My.MySettingsProperty.Settings.MRU1;
            }

            My.MySettingsProperty.Settings.MRU1 = File;
            My.MySettingsProperty.Settings.Save();
        }

        /// <summary>
        /// Reports progress from any thread by marshalling onto the UI thread with Invoke. A Valor
        /// of -1 hides the status strip unless CargandoTopoAsync is set. A Valor of 0 starts a bar
        /// with a title and a maximum. Any other value sets the bar position, which has to lie
        /// between 0 and the Maximum set by the last 0 call, or the ProgressBar throws.
        /// </summary>
        private void Progreso(string Titulo, int Valor, int Maximo)
        {
            Invoke(() =>
            {
                switch (Valor)
                {
                    case -1:
                        if (!CargandoTopoAsync)
                            StatusStrip.Visible = false;
                        break;
                    case 0:
                        StatusStrip.Visible = true;
                        lblEstado.Text = Titulo;
                        BarraProgreso.Maximum = Maximo;
                        BarraProgreso.Value = 0;
                        Application.DoEvents();
                        break;
                    default:
                        BarraProgreso.Value = Valor;
                        Application.DoEvents();
                        break;
                }
            });
        }

        /// <summary>
        /// Also called directly by AbrirModelo after a load, with null arguments.
        /// </summary>
        private void BackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            CargandoAsync = false;

            // Control Relaciones secundarias
            RelSecundarias(-1);

            // Control del menú secundario
            Dis_EnableMenuItems();
        }

        public bool ComprobarLicencia(bool VerVentana = false)
        {
            return false;
        }

        private void ExportarResultadosABDToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Interaction.MsgBox("En construcción...", MsgBoxStyle.ApplicationModal);
        }

        /// <summary>
        /// An empty path, or a null one under Visual Basic comparison, shows errSeleccionarModelo
        /// instead.
        /// </summary>
        private void ValidarDiseñoEsquemaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
            {
                Interaction.MsgBox("En construcción...", MsgBoxStyle.ApplicationModal);
            }
            else
            {
                Interaction.MsgBox(MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
            }
        }

        private void ConfiguraciónToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Settings are saved only when the configuration dialog closes with OK.
            using var f = new ConfiguracionVisores();
            if (f.ShowDialog() == DialogResult.OK) My.MySettingsProperty.Settings.Save();
        }
#pragma warning disable CA1822
        private void CompruebaGeografico()
#pragma warning restore CA1822
        {
            // Each call appends one more GisCoordenadas entry, even when entries already exist.
            proyecto.Escenario.GisCoordenadas.Add(new(){ multX=1,multY=1, SumaX=0, SumaY=0 });
        }

        /// <summary>
        /// Shows the status strip with the bar at 25 of 100 and calls DoEvents so it paints before
        /// the web view is swapped for the map. It hides the strip again afterwards.
        /// </summary>
        private void IniciarGeoaquaWeb()
        {
            bool NavegarPorDefecto = false;

            StatusStrip.Visible = true;
            lblEstado.Text = "Conectando...";
            BarraProgreso.Maximum = 100;
            BarraProgreso.Value = 25;
            Application.DoEvents();

            // esquema web bienvenida
            OcultarWebVELDEVIK();
            MostrarMapaBlazor();

            StatusStrip.Visible = false;
        }

        /// <summary>
        /// Replaces any existing map control with a new one bound to proyecto. Errors show as a
        /// message that includes the inner exception text.
        /// </summary>
        private void MostrarMapaBlazor()
        {
            try
            {
                if (WebMap != null)
                {
                    WebMap.Dispose();
                    WebMap = null;
                    // Removes whatever control sits at index 0 of PanelFondo, taken here to be the
                    // old map.
                    if (PanelFondo.Controls.Count > 0)
                        PanelFondo.Controls.RemoveAt(0);
                }

                WebMap = new(proyecto) { Dock = DockStyle.Fill };
                PanelFondo.Controls.Add((Control)WebMap);
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                var ex = e;
                Interaction.MsgBox("MostrarMapaBlazor: " + ex.Message + " " + ex.InnerException?.Message, MsgBoxStyle.ApplicationModal);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Drops the embedded map and shows the start-menu web page in its place.
        /// </summary>
        private void OcultarMapaBlazor()
        {
            WebMap.Dispose();
            WebMap = null;
            PanelFondo.Controls.Remove(WebMap);
            MostrarWebVELDEVIK();
        }

        public void CerrarGeoaquaWeb()
        {
            try
            {
                WebVELDEVIK.NavigateToString("");
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                var ex = e;
                Interaction.MsgBox("Mostrar mapa: " + ex.Message, MsgBoxStyle.ApplicationModal);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Opens the external map window maximized and non-modally, then hides the embedded map.
        /// When the window closes, the web view is hidden and a fresh embedded map is built.
        /// </summary>
        private void btnMapaExterno_Click(object sender, EventArgs e)
        {
            try
            {
                var a = new MapaExterno(proyecto);
                a.WindowState = FormWindowState.Maximized;
                a.FormClosed += (_, _) =>
                {
                    OcultarWebVELDEVIK();
                    MostrarMapaBlazor();
                };
                a.Show();
                // The external window is shown before the embedded map is disposed. If Show
                // throws, the embedded map stays in place.
                OcultarMapaBlazor();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e2 = ex;
                Interaction.MsgBox("Mapa externo: " + e2.Message, MsgBoxStyle.Critical);
                ProjectData.ClearProjectError();
            }
        }

        private void SeriesTemporalesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using var f = new SeriesTemporales(proyecto);
            f.ShowDialog();
        }

        private void DatosGeneralesProyectoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MostrarDatosgenerales();
        }

        /// <summary>
        /// Shows the general data dialog modally for the current project. Any exception is reported
        /// in a message box instead of being passed on.
        /// </summary>
        private void MostrarDatosgenerales()
        {
            try
            {
                datosGeneralesSimulacion = new DatosGeneralesSimulacion(proyecto);
                datosGeneralesSimulacion.ShowDialog();
                datosGeneralesSimulacion.Dispose();
            }
            catch (Exception e2)
            {
                ProjectData.SetProjectError(e2);
                Exception e = e2;
                Exception ex = e;
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Critical);

                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Copies the scenario's GeoJSON as text to the clipboard only when features exist and the
        /// list is non-empty. Otherwise it shows msgProyectoSinGis.
        /// </summary>
        private void ExportarGeoJSonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (proyecto?.Escenario?.features != null && proyecto.Escenario.features.Count > 0)
            {
                var geojson = proyecto.Escenario.GetGeoJson();
                Clipboard.SetText(geojson, TextDataFormat.Text);
                Interaction.MsgBox(MiraRa._2021.My.Resources.Resources.msgGeoJsonCopiado, MsgBoxStyle.ApplicationModal, "MiraRa");
            }
            else
            {
                Interaction.MsgBox(MiraRa._2021.My.Resources.Resources.msgProyectoSinGis, MsgBoxStyle.ApplicationModal, "MiraRa");
            }
        }

        /// <summary>
        /// Same flow as btnMapaExterno_Click: it shows the external map, hides the embedded one and
        /// restores it when the external window closes.
        /// </summary>
        private void MapaExternoToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                var a = new MapaExterno(proyecto);
                a.WindowState = FormWindowState.Maximized;
                a.FormClosed += (_, _) =>
                {
                    OcultarWebVELDEVIK();
                    MostrarMapaBlazor();
                };
                a.Show();
                OcultarMapaBlazor();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e2 = ex;
                Interaction.MsgBox("Mapa externo: " + e2.Message, MsgBoxStyle.Critical);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Runs as async void, so callers continue before the web view is ready. The code after the
        /// await resumes on the UI thread once WebView2 has been initialised with the application's
        /// shared environment.
        /// </summary>
        private async void MostrarWebVELDEVIK()
        {
            await WebVELDEVIK.EnsureCoreWebView2Async(My.MyProject.Application.env);
            WebVELDEVIK.Dock = DockStyle.Fill;
            // The start-menu page is a new control bound to proyecto. It is added to PanelFondo on
            // each call.
            var temp = new MiraRa.Webview.UserControls.Pagina<MiraRa.Webview.Pages.Componentes.MenuInicial>(proyecto) { Dock = DockStyle.Fill };
            WebMenuInicial = temp;
            PanelFondo.Controls.Add(WebMenuInicial);
        }
    }
}
