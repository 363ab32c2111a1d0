/*
 * Handles the main form's menu and toolbar events for a water resource model project. Nearly every
 * model command first checks proyecto.Escenario.praBaseDatos, and an empty value means no model is
 * selected, so an error message is shown instead. Run commands call CSVGuardar to save data before
 * setting the scenario's SinCambios flag to false, while parameter commands set the flag without
 * saving. Language choices store the Idioma setting, pass it to a separate eGraf.exe process and
 * ask the user to restart. The Tools menu is rebuilt from an XML string in the
 * HerramientasExternas setting each time it opens, and RenumerarNombre and TipoModelo_ToString
 * turn enum values into display names.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Image = System.Drawing.Image;
using Label = System.Windows.Forms.Label;

namespace MiraRa._2021 
{
	public partial class Main : System.Windows.Forms.Form
	{
		
		/// <summary>
		/// Maps each model type to its fixed display name. The switch gives every path a value, so
		/// the null start value is never returned.
		/// </summary>
		public string TipoModelo_ToString(global::MiraRa._2021.Main.eTipoModelo eTipo)
		{
			string result = null;
			switch (eTipo)
			{
				
				case global::MiraRa._2021.Main.eTipoModelo.GesCal:
					{
						result = "GesCal";
						break;
					}
				case global::MiraRa._2021.Main.eTipoModelo.MultiRisk:
					{
						result = "MultiRisk";
						break;
					}
				case global::MiraRa._2021.Main.eTipoModelo.OptiGes:
					{
						result = "OptiGes";
						break;
					}
				case global::MiraRa._2021.Main.eTipoModelo.OptiRisk:
					{
						result = "OptiRisk";
						break;
					}
				case global::MiraRa._2021.Main.eTipoModelo.SimGes:
					{
						result = "SimGes";
						break;
					}
				case global::MiraRa._2021.Main.eTipoModelo.SimRisk:
					{
						result = "SimRisk";
						break;
					}
				case global::MiraRa._2021.Main.eTipoModelo.EvalHid:
					{
						result = "EvalHid";
						break;
					}

				// Any value without a case, including undefined enum integers, gives the empty
				// string rather than throwing.
				default:
					{
						result = "";
						break;
					}
			}
			return result;
		}
		
		/// <summary>
		/// The Ficha and Resultados buttons act as an exclusive pair. Clicking the button that is
		/// already checked does nothing, so one of them stays checked. Checking Ficha unchecks
		/// Resultados and sets VerFichas to true.
		/// </summary>
		private void btnFicha_Click(object sender, EventArgs e)
		{
			
			// Selecciona para ver las fichas del modelo
			
			if (this.btnFicha.CheckState != CheckState.Checked)
			{
				this.btnFicha.CheckState = CheckState.Checked;
				this.btnResultados.CheckState = CheckState.Unchecked;

				this.VerFichas = true;
			}
		}
		
		/// <summary>
		/// Mirror of btnFicha_Click: it checks Resultados, unchecks Ficha and sets VerFichas to
		/// false, and only when Resultados was not already checked.
		/// </summary>
		private void btnResultados_Click(object sender, EventArgs e)
		{
			
			// Selecciona para ver los resultados del modelo
			
			if ((this.btnResultados.CheckState) != CheckState.Checked)
			{
				this.btnResultados.CheckState = CheckState.Checked;
				this.btnFicha.CheckState = CheckState.Unchecked;
				this.VerFichas = false;
			}
		}
		
		private void mnuCalidadParametros_Click(object sender, EventArgs e)
		{
			ParametrosYSimulaCalidad(false);
		}
		
		private void mnuGesCalCrearArchivosDeDatos_Click(object sender, EventArgs e)
		{
			Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.msgPendiente, MsgBoxStyle.ApplicationModal);
		}
		
		private void mnuSimGesCrearArchivosDeDatos_Click(object sender, EventArgs e)
		{
			Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.msgPendiente, MsgBoxStyle.ApplicationModal);
		}
		
		private void mnuSimGesParametros_Click(object sender, EventArgs e)
		{
			// CompareString with false compares ordinally and treats a null string as empty, so
			// both null and "" in praBaseDatos count as no model selected. Every model menu below
			// repeats this guard, and with no model it changes no state.
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
				// Hay un modelo seleccionado
				// Cambios sin guardar
				proyecto.Escenario.SinCambios = false;
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		/// <summary>
		/// The data is saved through CSVGuardar before SinCambios is set to false. With no model
		/// selected, nothing is saved and only the message appears.
		/// </summary>
		private void mnuEjecutarSimges_Click(object sender, EventArgs e)
		{
			
			// simula el modelo SimGes
			
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				
				// Se ha seleccionado un modelo
				
				CSVGuardar();
				
				// Cambios sin guardar
				
				proyecto.Escenario.SinCambios = false;
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuEjecutarGesCal_Click(object sender, EventArgs e)
		{
			// Simula la calidad
			ParametrosYSimulaCalidad(true);
		}
		/// <summary>
		/// Shared by the quality parameter menu (simular false) and the GesCal run menu (simular
		/// true). Only the run saves through CSVGuardar first, but both paths set SinCambios to
		/// false when a model is selected.
		/// </summary>
		private void ParametrosYSimulaCalidad(bool simular = false)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
            {
				// Se ha seleccionado un modelo
				if (simular)
					CSVGuardar();
				proyecto.Escenario.SinCambios = false;
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuAsiganarNudoFinal_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
            {

            }
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuDesasignarNudoFinal_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{

			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		
		private void mnuVerSimGes_Click(object sender, EventArgs e)
		{
		}
		
		private void mnuVerResultadosGesCal_Click(object sender, EventArgs e)
		{
		}
		
		private void mnuReglasOperacion_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				// Se ha seleccionado un modelo
				MostrarIndicadores(false);
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		/// <summary>
		/// Shows a modal message and always returns 0, whatever the value of Nuevo. The caller in
		/// this document ignores the result.
		/// </summary>
		public int MostrarIndicadores(bool Nuevo)
		{
			int result;
			result = 0;
			

			Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
			return result;
		}
		
		/// <summary>
		/// Runs each time the Ver menu opens. If the SimGes results item is disabled, the four
		/// result items are hidden without any message. If it is enabled and a model is selected,
		/// visibility is left unchanged.
		/// </summary>
		private void mnuVer_DropDownOpening(object sender, EventArgs e)
		{
			if (!mnuVerResultadosSimGes.Enabled)
			{
				mnuVerResultadosGesCal.Visible = false;
				mnuVerResultadosSimGes.Visible = false;
				mnuVerResultadosOptiGes.Visible = false;
				mnuVerResultadosEvalHid.Visible = false;
			}
			else if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
			}
			else
			{
				// With no model selected, all four result items are hidden here.
				mnuVerResultadosGesCal.Visible = false;
				mnuVerResultadosSimGes.Visible = false;
				mnuVerResultadosOptiGes.Visible = false;
				mnuVerResultadosEvalHid.Visible = false;

				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
			}
		}
		
		/// <summary>
		/// With a model selected, the general project data item is made visible. Without one it
		/// keeps its current visibility, and the error message appears every time the menu opens.
		/// </summary>
		private void ModelosToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				DatosGeneralesProyectoToolStripMenuItem.Visible = true;
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuBuscarElemento_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{

				Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void RenumerarElementosToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{

				Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}

		/// <summary>
		/// Returns the default name for the new number Num only when NomElem is still the default
		/// name built from the old number NumUser. Any name the user has changed is returned as it
		/// is. Element types without a case return the empty string, not NomElem.
		/// </summary>
		public string RenumerarNombre(int Num, global::MiraRa.CSV.eTipoElemento Tipo, string NomElem, string NumUser)
		{
			string result = "";
			switch (Tipo)
			{
				
				case global::MiraRa.CSV.eTipoElemento.Nudo:
					{
						// Example: Num 12, NumUser "7" and NomElem "Nudo nº 7" give "Nudo nº 12",
						// while NomElem "Río" stays "Río". The comparison is ordinal and
						// case-sensitive, so "nudo nº 7" is also kept unchanged.
						if (Operators.CompareString(NomElem, "Nudo nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Nudo nº " + Conversions.ToString(Num);
						break;
					}
				// All aquifer variants share the single "Acuífero nº" prefix, so renaming ignores
				// which aquifer kind the element is.
				case global::MiraRa.CSV.eTipoElemento.Acuífero:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoDrenajeNatural:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoDrenajeProducido:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoDeBalanceDeMasasConcreto:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoDeBalanceDeMasasPolinomico:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoDeBombeoPorPozos:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoDeIntercambioConAguaSuperficial:
				case global::MiraRa.CSV.eTipoElemento.AcuíferoSumaMentidaDeProcesos:
					{
						if (Operators.CompareString(NomElem, "Acuífero nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Acuífero nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Aportación:
					{
						if (Operators.CompareString(NomElem, "Aportación nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Aportación nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Bombeo:
					{
						if (Operators.CompareString(NomElem, "Bombeo nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Bombeo nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.CentralHidroeléctrica:
					{
						if (Operators.CompareString(NomElem, "Central Hidroeléctrica nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Central Hidroeléctrica nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.ConduccionTipo1:
				case global::MiraRa.CSV.eTipoElemento.ConduccionTipo2:
				case global::MiraRa.CSV.eTipoElemento.ConduccionTipo3:
				case global::MiraRa.CSV.eTipoElemento.ConduccionTipo4:
				case global::MiraRa.CSV.eTipoElemento.ConduccionTipo5:
					{
						// The number in the name is derived as the enum's integer value minus 50
						// plus 1. For example, an enum value of 52 with NumUser "4" matches
						// "Conducción tipo3 nº 4", and there is no space before the digit. The
						// checked arithmetic throws OverflowException instead of wrapping.
						if (Operators.CompareString(NomElem, "Conducción tipo" + Conversions.ToString(checked((int)Tipo - 50 + 1)) + " nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Conducción tipo" + Conversions.ToString(checked((int)Tipo - 50 + 1)) + " nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Demanda:
					{
						if (Operators.CompareString(NomElem, "Demanda nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Demanda nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Embalse:
					{
						if (Operators.CompareString(NomElem, "Embalse nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Embalse nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Recarga:
					{
						if (Operators.CompareString(NomElem, "Recarga nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Recarga nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Retorno:
					{
						if (Operators.CompareString(NomElem, "Retorno nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Retorno nº " + Conversions.ToString(Num);
						break;
					}
				case global::MiraRa.CSV.eTipoElemento.Toma:
					{
						if (Operators.CompareString(NomElem, "Toma nº " + NumUser, false) != 0)
							result = NomElem;
						else
							result = "Toma nº " + Conversions.ToString(Num);
						break;
					}
			}
			return result;
		}
		
		private void VerRelacionesSecundariasToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The checkbox state is written to the settings before the model check, so the
			// preference changes even when no model is selected. Only the redraw call depends on a
			// model being selected.
			global::MiraRa._2021.My.MySettingsProperty.Settings.VerRelacionesSecundarias = VerRelacionesSecundariasToolStripMenuItem.Checked;
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
				RelSecundarias(-1);
		}
		public void RelSecundarias(int CodElem)
		{
		}
		
		private void OpcionesDelProyectoToolStripMenuItem_Click(object sender, EventArgs e)
        {
		}

		private void mnuValidarDiseno_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{

			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuValidarDisenoGesCal_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{

			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}

		

		private void ParámetrosModeloSimRiskToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
				// Hay un modelo seleccionado
				
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		/// <summary>
		/// Unlike the SimGes and OptiGes runs, this saves through CSVGuardar but leaves SinCambios
		/// as it is.
		/// </summary>
		private void EjecutarSimRiskToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
				// Se ha seleccionado un modelo
				CSVGuardar();
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void DatosRestriccionesGeneralesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
				// Hay un modelo seleccionado
				
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void ValidarDatosSimRiskToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
				// Hay un modelo seleccionado
				
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuOptiGesParametros_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
				// Hay un modelo seleccionado
				// Cambios sin guardar
				proyecto.Escenario.SinCambios = false;
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuValidarDiseñoOptiGes_Click(object sender, EventArgs e)
		{
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
				Interaction.MsgBox("En construcción...", MsgBoxStyle.ApplicationModal);
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		private void mnuOptiGesCrearArchivoDatos_Click(object sender, EventArgs e)
		{
			Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.msgPendiente, MsgBoxStyle.ApplicationModal);
		}
		
		/// <summary>
		/// Same order as the SimGes run: save the data first, then set SinCambios to false.
		/// </summary>
		private void mnuEjecutarOptiGes_Click(object sender, EventArgs e)
		{
			
			// simula el modelo OptiGes
			
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
			{
				
				// Se ha seleccionado un modelo
				
				CSVGuardar();
				
				proyecto.Escenario.SinCambios = false;
			}
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
		
		
		/// <summary>
		/// Settings are saved before eGraf.exe is launched, so the language choice persists even if
		/// the launch fails. The restart message is shown in either case.
		/// </summary>
		private void EspañolToolStripMenuItem_Click(object sender, EventArgs e)
		{
			global::MiraRa._2021.My.MySettingsProperty.Settings.Idioma = "es";
			global::MiraRa._2021.My.MySettingsProperty.Settings.Save();
			SeteGrafLanguage();
			Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.msgDebeReiniciarAplicacion, MsgBoxStyle.Critical);
		}
		
		private void InglesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			global::MiraRa._2021.My.MySettingsProperty.Settings.Idioma = "en";
			global::MiraRa._2021.My.MySettingsProperty.Settings.Save();
			SeteGrafLanguage();
			Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.msgDebeReiniciarAplicacion, MsgBoxStyle.Critical);
		}
		
		private void TurcoToolStripMenuItem_Click(object sender, EventArgs e)
		{
			global::MiraRa._2021.My.MySettingsProperty.Settings.Idioma = "tr";
			global::MiraRa._2021.My.MySettingsProperty.Settings.Save();
			SeteGrafLanguage();
			Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.msgDebeReiniciarAplicacion, MsgBoxStyle.Critical);
		}
        /// <summary>
        /// Passes the current Idioma setting to eGraf.exe, which is taken from the application's
        /// own directory. Any failure to start the process is shown to the user and swallowed, so
        /// the language handlers always go on to the restart message.
        /// </summary>
        private void SeteGrafLanguage()
        {
            try
            {
                // Example: with Idioma "en", the argument string is "<Language>en</Language>".
                // Process.Start returns without waiting for the process to exit.
                Process.Start(global::MiraRa._2021.My.MyProject.Application.Info.DirectoryPath + "\\eGraf.exe", "<Language>" + global::MiraRa._2021.My.MySettingsProperty.Settings.Idioma + "</Language>")?.Dispose();
            }
            catch (Exception exc)
            {
                // Typical failures here are a missing executable or a Win32 start error. Only the
                // exception message is shown, with no stack trace.
                System.Exception e = exc;
                Interaction.MsgBox(e.Message, MsgBoxStyle.ApplicationModal);
            }
        }

        private void mnuVerOptiGes_Click(object sender, EventArgs e)
		{

			Interaction.MsgBox("En contrucción...", MsgBoxStyle.ApplicationModal);
		}

		/// <summary>
		/// Shown modally, so the main form is blocked until the dialog closes. The Tools menu is
		/// not changed here; it is rebuilt from the setting the next time it opens.
		/// </summary>
		private void HerramientasExternasToolStripMenuItem_Click(object sender, EventArgs e)
		{
			global::MiraRa._2021.My.MyProject.Forms.HerramientasExternas.ShowDialog();
		}

		/// <summary>
		/// Rebuilds the tool entries from the XML stored in the HerramientasExternas setting. When
		/// that setting is empty, the menu is left as it is, so items added on an earlier opening
		/// stay.
		/// </summary>
		private void ToolsMenu_DropDownOpening(object sender, EventArgs e)
		{
			string Herramientas = global::MiraRa._2021.My.MySettingsProperty.Settings.HerramientasExternas;
			if (Operators.CompareString(Herramientas, "", false) != 0)
			{
				// The table is cleared first because ReadXml adds rows to the table. Without
				// clearing, each opening would list every tool again.
				HerramientasDataSet1.Herramientas.Clear();
				int z;
				// Disposing a ToolStripItem removes it from its owner's collection, so the loop
				// runs backwards to keep the remaining indices valid. Every item not tagged with
				// the string "fijo", including untagged ones, is removed. Only fixed items
				// survive.
				for (z = ToolsMenu.DropDownItems.Count - 1; z >= 0; z += -1)
				if (Operators.ConditionalCompareObjectNotEqual(ToolsMenu.DropDownItems[z].Tag, "fijo", false))
					ToolsMenu.DropDownItems[z].Dispose();

				// Malformed XML in the setting makes ReadXml throw out of this handler, because
				// there is no catch here.
				var xml = new System.IO.StringReader(Herramientas);
				var cData = HerramientasDataSet1.ReadXml(xml);
				foreach (var Herramientas_row_loopVariable in HerramientasDataSet1.Herramientas)
				{
					
					// Each tool becomes an item titled with its Titulo column. All of these items
					// share the single HerramientasExternas_Click handler.
					ToolsMenu.DropDown.Items.Add(new ToolStripMenuItem(Herramientas_row_loopVariable.Titulo, null, HerramientasExternas_Click));
				}
			}
			
			// The separator is shown only when the dropdown holds more than six items in total,
			// counting the fixed ones.
			HerramientasSeparator.Visible = ToolsMenu.DropDown.Items.Count > 6;
		}
		/// <summary>
		/// Handles clicks on every generated tool item. The sender is not inspected, so all tools
		/// behave the same: a message when a model is selected, or the select-model error
		/// otherwise.
		/// </summary>
		private void HerramientasExternas_Click(object sender, EventArgs e)
        {
			if (Operators.CompareString(proyecto.Escenario.praBaseDatos, "", false) != 0)
				Interaction.MsgBox("En construcción...", MsgBoxStyle.ApplicationModal);
			else
				Interaction.MsgBox(global::MiraRa._2021.My.Resources.Resources.errSeleccionarModelo, MsgBoxStyle.Information);
		}
	}
}
