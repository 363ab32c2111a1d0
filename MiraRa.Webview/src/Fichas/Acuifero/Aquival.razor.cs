/*
 * Backs the aquifer screen. On start it checks for external eigenvalue data beside the scenario
 * database, which enables loading and shows the model description. Loading swaps this element's
 * stored model text for the file's contents, while editing writes that text to a .aqv file and
 * hands it to the shell.
 */
using Radzen;

using System;
using System.Collections.Generic;
using System.Linq;

using MiraRa.CSV;
using MiraRa.Compartido.Proyecto;

using Textos;

namespace MiraRa.Webview.Pages.Fichas.Acuifero
{
	public partial class Aquival
	{
		[Microsoft.AspNetCore.Components.Inject]
		public Proyecto proyecto { get; set; }
		[Microsoft.AspNetCore.Components.Inject]
		public DialogService dialogo { get; set; }
		[Microsoft.AspNetCore.Components.Parameter]
		public XDElemento Elemento { get; set; }
		string Descripcion_Modelo
		{
			get { return ArchivosCSVExtenos.Autovalores.Descripcion_Modelo; }
		}
		bool tengoDatos{ get; set; }
		protected override void OnInitialized()
		{
			base.OnInitialized();
			tengoDatos = ArchivosCSVExtenos.Autovalores.TengoDatos(System.IO.Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);
		}
		void cargaAquival()
		{
			// Removes any earlier entry for this element first, so reloading does not add a second
			// one.
			var aqv = Listas.XdAquival.FirstOrDefault(o => o.CodElemento == this.Elemento.CodElemento);
			Listas.XdAquival.Remove(aqv);


			string archivoAQIVAL = ArchivosCSVExtenos.Autovalores.cargaAquival(Elemento.CodElemento);
			var aq = new XDAquival();
			aq.CodElemento = Elemento.CodElemento;
			using (var read=new System.IO.StreamReader(archivoAQIVAL))
			{
				aq.Archivo = read.ReadToEnd();
			}
			Listas.XdAquival.Add(aq);
			this.StateHasChanged();
		}
		void EditaAquival()
		{
			var xd = proyecto.Escenario.XdAquival.Find(o => o.CodElemento == Elemento.CodElemento);
			if (xd != null)
			{
				System.IO.File.WriteAllText(System.IO.Path.Combine(proyecto.ArchivoZip.RutaBD, $"{Elemento.CodElemento}.aqv"), xd.Archivo);
			}
			try
			{
				using var _AQIVAL = new System.Diagnostics.Process();
				_AQIVAL.StartInfo.FileName = System.IO.Path.Combine(proyecto.ArchivoZip.RutaBD, $"{Elemento.CodElemento}.aqv");
				// Shell execution opens the file in the program associated with .aqv, and any
				// failure to start it surfaces as the alert below.
				_AQIVAL.StartInfo.UseShellExecute = true;
				_AQIVAL.Start();
			}
			catch (Exception)
			{
				dialogo.Alert($"No se ha podido abrir el archivo {Elemento.CodElemento}.aqv", "Error");
			}
		}
	}
}
