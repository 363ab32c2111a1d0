/*
 * Edits the conveyance record of one scenario element, finding or creating it by element code when
 * the page initializes. The switch properties write the record's definition flags and then re-pick
 * the selected tab. The generator-flow switch instead adds or removes this element's entry in a
 * shared list. Conduccion must be set in OnInitialized before any switch property or render reads
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Radzen.Blazor;

namespace MiraRa.Webview.Pages.Fichas.Conduccion
{
	public partial class FichaConduccion
	{
		/// <summary>
		/// Index handed to the tabs; only SeleccionaTab changes it.
		/// </summary>
		private int selectedIndex = 0;
		private RadzenTabs tabs;


		[Inject]
		public MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }




		[Parameter]
		public XDElemento Elemento { get; set; }
		private XDConduccion Conduccion { get; set; }

		public bool tab1
		{
			// An unset flag reads as false.
			get => Conduccion.DefCaudalMinimo.GetValueOrDefault();
			set
			{ 
				Conduccion.DefCaudalMinimo = value;
				SeleccionaTab();
			}
		}
		public bool tab2
		{
			get => Conduccion.DefCapacidad.GetValueOrDefault();
			set { Conduccion.DefCapacidad = value;
				SeleccionaTab();
			}
		}
		public bool tab3
		{
			get => Conduccion.DefControlCaudalMaximo.GetValueOrDefault();
			set
			{
				Conduccion.DefControlCaudalMaximo = value;
				SeleccionaTab();
			}
		}
		public bool tab4
		{
			get => Conduccion.DefFiltracion.GetValueOrDefault();
			set
			{
				Conduccion.DefFiltracion = value;
				SeleccionaTab();
			}
		}
		public bool tab5
		{
			get => Conduccion.DefConexionAcuifero.GetValueOrDefault();
			set
			{
				Conduccion.DefConexionAcuifero = value;
				SeleccionaTab();
			}
		}

		public bool tab6
		{
			get => Conduccion.DefCriterioGestion.GetValueOrDefault();
			set
			{
				Conduccion.DefCriterioGestion = value;
				SeleccionaTab();
			}
		}

		/// <summary>
		/// Picks the first enabled option in a fixed order. For example, with only capacity and
		/// seepage on, the index becomes 1; with nothing on, it keeps its previous value.
		/// </summary>
		private void SeleccionaTab()
		{
			if (Conduccion.DefCaudalMinimo.GetValueOrDefault())
			{
				selectedIndex = 0;
			}
			else if (Conduccion.DefCapacidad.GetValueOrDefault())
			{
				selectedIndex = 1;
			}
			else if (Conduccion.DefControlCaudalMaximo.GetValueOrDefault())
			{
				selectedIndex = 2;
			}
			else if (Conduccion.DefFiltracion.GetValueOrDefault())
			{
				selectedIndex = 3;
			}
			else if (Conduccion.DefConexionAcuifero.GetValueOrDefault())
			{
				selectedIndex = 4;
			}
			else if (Conduccion.DefCriterioGestion.GetValueOrDefault())
			{
				selectedIndex = 5;
			} else if (TabCaudalGenerador )
			{
				selectedIndex = 6;
			}
			// Re-renders so the new index and the tabs' visibility show.
			StateHasChanged();
		}

		private bool _SimulaCaudalGenerador { get; set; } = false;
		private bool TabCaudalGenerador
		{
			get
			{
				return _SimulaCaudalGenerador;
			}
			// The bound value is ignored: every set flips the flag. Turning it on loads or creates
			// the entry, while turning it off removes this element's entry from the shared list.
			set
			{
				_SimulaCaudalGenerador = !_SimulaCaudalGenerador;
				if (_SimulaCaudalGenerador)
				{
					CargaCaudalGenerador();
					SeleccionaTab();
				}
				else
				{
					if ((DatosQGen = Listas.XdConducQGen.FirstOrDefault(o => o.CodElemento == Conduccion.CodElemento)) != null)
					{
						Listas.XdConducQGen.Remove(DatosQGen);
					}
				}
			}
		}


		private XD_Concuc_QGen DatosQGen { get; set; }


		/// <summary>
		/// Runs once at initialization: an existing entry for this element switches the simulation
		/// on, but only when minimum flow is defined.
		/// </summary>
		private void IniciaCaudalGenerador()
		{
			if (this.Conduccion.DefCaudalMinimo == true)
			{
				if (Listas.XdConducQGen.Any(o => o.CodElemento == Conduccion.CodElemento))
				{
					_SimulaCaudalGenerador = true;
				}
				if(_SimulaCaudalGenerador)
				{
					CargaCaudalGenerador();
				}
			}
		}

		/// <summary>
		/// Reuses this element's entry if one exists and otherwise adds a new one, so this path
		/// never makes a second entry per element.
		/// </summary>
		private void CargaCaudalGenerador()
		{
			if (Listas.XdConducQGen.Any(o => o.CodElemento == Conduccion.CodElemento))
			{
				DatosQGen = Listas.XdConducQGen.FirstOrDefault(o => o.CodElemento == Conduccion.CodElemento);
			}
			else
			{
				DatosQGen = new XD_Concuc_QGen() { CodElemento = this.Conduccion.CodElemento };
				Listas.XdConducQGen.Add(DatosQGen);
			}
		}

		/// <summary>
		/// Expects DatosQGen to hold the entry loaded when the simulation was switched on.
		/// </summary>
		private void MesInicialChanged(int valor)
		{
			DatosQGen.PeriodoMesInicio = valor;
		}
		private void MesFinalChanged(int valor) {
			DatosQGen.PeriodoMesFinal = valor;
		}

		protected override void OnInitialized()
		{
			base.OnInitialized();


			if(!proyecto.Escenario.XdConducciones.Any( o => o.CodElemento == Elemento.CodElemento))
			{
				var _Nueva = new XDConduccion() { CodElemento = Elemento.CodElemento };
				proyecto.Escenario.XdConducciones.Add(_Nueva);
			}
			// Runs after the add above, so a match always exists here.
			Conduccion = proyecto.Escenario.XdConducciones.FirstOrDefault(o =>  o.CodElemento == Elemento.CodElemento);
			IniciaCaudalGenerador();
			SeleccionaTab();
		}
	}
}
