/*
 * Holds the main window's menu items and save dialog in private fields behind properties, and the
 * setters keep each menu item's Click event wired to its handler. When a new item is assigned, the
 * setter detaches the handler from the old item, stores the new one, then attaches the handler to
 * it. This way a replaced item stops firing and the item now in the field is always live. Several
 * report items share one handler: five for the simulation reports, six for the water-quality
 * reports and two for the optimisation reports. Such a handler learns which item was clicked only
 * from its sender argument. Parent menus, separators and the dialog have plain setters with no
 * event wiring.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Process = System.Diagnostics.Process;

namespace MiraRa._2021
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
	public partial class Main : Form
	{
		/// <summary>
		/// Backing field for the save dialog; all access from outside goes through the Save1
		/// property.
		/// </summary>
		private SaveFileDialog _Save1;

		/// <summary>
		/// Plain property with no events to manage, so the setter only stores the reference.
		/// </summary>
		internal virtual SaveFileDialog Save1
		{
			get => _Save1;
			// For an instance member, Synchronized makes the setter lock on the form object
			// itself, so two assignments cannot interleave. The getters carry no such attribute
			// and are not locked.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _Save1 = value;
		}

		/// <summary>
		/// Backing field for the item that runs the basin simulation; only the property setter
		/// should write it, or the Click wiring goes out of step.
		/// </summary>
		private ToolStripMenuItem _mnuEjecutarSimges;

		internal virtual ToolStripMenuItem mnuEjecutarSimges
		{
			get => _mnuEjecutarSimges;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// A new delegate is built on each call. Removal still finds the one added earlier,
				// because delegates compare equal when target and method match.
				EventHandler value2 = mnuEjecutarSimges_Click;
				ToolStripMenuItem item = _mnuEjecutarSimges;
				if (item != null)
				{
					// Detaching first means an item that is replaced but still shown elsewhere no
					// longer runs the simulation when clicked.
					item.Click -= value2;
				}

				// Assigning the same item again removes the handler and then adds it once. For
				// example, assigning it twice still leaves exactly one subscription, so a click
				// never runs the handler twice.
				_mnuEjecutarSimges = value;
				item = _mnuEjecutarSimges;
				// The null checks make null a valid value: assigning null unhooks the old item and
				// leaves nothing subscribed.
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		/// <summary>
		/// Backing field for the item that runs the water-quality model, wired the same way as the
		/// simulation run item.
		/// </summary>
		private ToolStripMenuItem _mnuEjecutarGesCal;

		internal virtual ToolStripMenuItem mnuEjecutarGesCal
		{
			get => _mnuEjecutarGesCal;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Each run item has its own handler, unlike the report items further down, which
				// share handlers by group.
				EventHandler value2 = mnuEjecutarGesCal_Click;
				ToolStripMenuItem item = _mnuEjecutarGesCal;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuEjecutarGesCal = value;
				item = _mnuEjecutarGesCal;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		/// <summary>
		/// Backing field for the parent menu that groups the simulation reports.
		/// </summary>
		private ToolStripMenuItem _mnuVerResultadosSimGes;

		/// <summary>
		/// The parent has no Click wiring; the clicks come from its child items below, which all go
		/// to one shared handler.
		/// </summary>
		internal virtual ToolStripMenuItem mnuVerResultadosSimGes
		{
			get => _mnuVerResultadosSimGes;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _mnuVerResultadosSimGes = value;
		}

		private ToolStripMenuItem _mnuVerEcoDeDatos;

		internal virtual ToolStripMenuItem mnuVerEcoDeDatos
		{
			get => _mnuVerEcoDeDatos;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// First of five simulation-report items routed to mnuVerSimGes_Click; the handler
				// must use its sender to know that this echo-of-data item was chosen.
				EventHandler value2 = mnuVerSimGes_Click;
				ToolStripMenuItem toolStripMenuItem = _mnuVerEcoDeDatos;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_mnuVerEcoDeDatos = value;
				toolStripMenuItem = _mnuVerEcoDeDatos;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerDatosAportaciones;

		internal virtual ToolStripMenuItem mnuVerDatosAportaciones
		{
			get => _mnuVerDatosAportaciones;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Shares mnuVerSimGes_Click with the other simulation reports; here the sender is
				// the inflow-data item.
				EventHandler value2 = mnuVerSimGes_Click;
				ToolStripMenuItem toolStripMenuItem = _mnuVerDatosAportaciones;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_mnuVerDatosAportaciones = value;
				toolStripMenuItem = _mnuVerDatosAportaciones;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerResumenDeResultados;

		internal virtual ToolStripMenuItem mnuVerResumenDeResultados
		{
			get => _mnuVerResumenDeResultados;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Same shared handler; here the sender is the results-summary item.
				EventHandler value2 = mnuVerSimGes_Click;
				ToolStripMenuItem item = _mnuVerResumenDeResultados;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerResumenDeResultados = value;
				item = _mnuVerResumenDeResultados;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerResultadosAnuales;

		internal virtual ToolStripMenuItem mnuVerResultadosAnuales
		{
			get => _mnuVerResultadosAnuales;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Same shared handler; here the sender is the annual-results item.
				EventHandler value2 = mnuVerSimGes_Click;
				ToolStripMenuItem toolStripMenuItem = _mnuVerResultadosAnuales;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_mnuVerResultadosAnuales = value;
				toolStripMenuItem = _mnuVerResultadosAnuales;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerIncidenciasDeLaSimulación;

		internal virtual ToolStripMenuItem mnuVerIncidenciasDeLaSimulación
		{
			get => _mnuVerIncidenciasDeLaSimulación;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Last of the five items on the shared simulation-report handler; here the sender
				// is the simulation-incidents item.
				EventHandler value2 = mnuVerSimGes_Click;
				ToolStripMenuItem item = _mnuVerIncidenciasDeLaSimulación;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerIncidenciasDeLaSimulación = value;
				item = _mnuVerIncidenciasDeLaSimulación;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		/// <summary>
		/// Backing field for the parent menu of the water-quality reports; like the simulation
		/// parent, it is never wired to a handler.
		/// </summary>
		private ToolStripMenuItem _mnuVerResultadosGesCal;

		internal virtual ToolStripMenuItem mnuVerResultadosGesCal
		{
			get => _mnuVerResultadosGesCal;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _mnuVerResultadosGesCal = value;
		}

		private ToolStripMenuItem _mnuVerCalidadDeAportaciones;

		internal virtual ToolStripMenuItem mnuVerCalidadDeAportaciones
		{
			get => _mnuVerCalidadDeAportaciones;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// First of six water-quality report items sent to mnuVerResultadosGesCal_Click.
				// Adding a new report here means wiring it the same way and having that handler
				// recognise the new sender.
				EventHandler value2 = mnuVerResultadosGesCal_Click;
				ToolStripMenuItem toolStripMenuItem = _mnuVerCalidadDeAportaciones;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_mnuVerCalidadDeAportaciones = value;
				toolStripMenuItem = _mnuVerCalidadDeAportaciones;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerResultadosParcialesDeConducciones;

		internal virtual ToolStripMenuItem mnuVerResultadosParcialesDeConducciones
		{
			get => _mnuVerResultadosParcialesDeConducciones;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Shares the water-quality report handler; the sender is the partial-results item
				// for conduits.
				EventHandler value2 = mnuVerResultadosGesCal_Click;
				ToolStripMenuItem item = _mnuVerResultadosParcialesDeConducciones;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerResultadosParcialesDeConducciones = value;
				item = _mnuVerResultadosParcialesDeConducciones;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerResultadosParcialesDeEmbalses;

		internal virtual ToolStripMenuItem mnuVerResultadosParcialesDeEmbalses
		{
			get => _mnuVerResultadosParcialesDeEmbalses;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Shares the water-quality report handler; the sender is the partial-results item
				// for reservoirs.
				EventHandler value2 = mnuVerResultadosGesCal_Click;
				ToolStripMenuItem item = _mnuVerResultadosParcialesDeEmbalses;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerResultadosParcialesDeEmbalses = value;
				item = _mnuVerResultadosParcialesDeEmbalses;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerDatosParaCalibraciónDeConducciones;

		internal virtual ToolStripMenuItem mnuVerDatosParaCalibraciónDeConducciones
		{
			get => _mnuVerDatosParaCalibraciónDeConducciones;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Shares the water-quality report handler; the sender is the conduit
				// calibration-data item.
				EventHandler value2 = mnuVerResultadosGesCal_Click;
				ToolStripMenuItem item = _mnuVerDatosParaCalibraciónDeConducciones;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerDatosParaCalibraciónDeConducciones = value;
				item = _mnuVerDatosParaCalibraciónDeConducciones;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerDatosParaCalibraciónDeEmbalses;

		internal virtual ToolStripMenuItem mnuVerDatosParaCalibraciónDeEmbalses
		{
			get => _mnuVerDatosParaCalibraciónDeEmbalses;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Shares the water-quality report handler; the sender is the reservoir
				// calibration-data item.
				EventHandler value2 = mnuVerResultadosGesCal_Click;
				ToolStripMenuItem item = _mnuVerDatosParaCalibraciónDeEmbalses;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerDatosParaCalibraciónDeEmbalses = value;
				item = _mnuVerDatosParaCalibraciónDeEmbalses;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerIncidenciasDelModelo;

		internal virtual ToolStripMenuItem mnuVerIncidenciasDelModelo
		{
			get => _mnuVerIncidenciasDelModelo;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Sixth and last item on the water-quality report handler; the sender is the
				// model-incidents item.
				EventHandler value2 = mnuVerResultadosGesCal_Click;
				ToolStripMenuItem toolStripMenuItem = _mnuVerIncidenciasDelModelo;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_mnuVerIncidenciasDelModelo = value;
				toolStripMenuItem = _mnuVerIncidenciasDelModelo;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		/// <summary>
		/// Backing field for the item that renumbers model elements.
		/// </summary>
		private ToolStripMenuItem _RenumerarElementosToolStripMenuItem;

		internal virtual ToolStripMenuItem RenumerarElementosToolStripMenuItem
		{
			get => _RenumerarElementosToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Renumbering has its own handler and does not share one with any report item.
				EventHandler value2 = RenumerarElementosToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _RenumerarElementosToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_RenumerarElementosToolStripMenuItem = value;
				toolStripMenuItem = _RenumerarElementosToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		/// <summary>
		/// Separators only divide menu groups and raise no events, so their setters simply store
		/// the value.
		/// </summary>
		private ToolStripSeparator _ToolStripSeparator8;

		internal virtual ToolStripSeparator ToolStripSeparator8
		{
			get => _ToolStripSeparator8;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _ToolStripSeparator8 = value;
		}

		/// <summary>
		/// Second plain separator, stored without any event wiring.
		/// </summary>
		private ToolStripSeparator _ToolStripSeparator9;

		internal virtual ToolStripSeparator ToolStripSeparator9
		{
			get => _ToolStripSeparator9;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _ToolStripSeparator9 = value;
		}

		/// <summary>
		/// Backing field for the project-options item.
		/// </summary>
		private ToolStripMenuItem _OpcionesDelProyectoToolStripMenuItem;

		internal virtual ToolStripMenuItem OpcionesDelProyectoToolStripMenuItem
		{
			get => _OpcionesDelProyectoToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Project options are reached only through this handler binding.
				EventHandler value2 = OpcionesDelProyectoToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _OpcionesDelProyectoToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_OpcionesDelProyectoToolStripMenuItem = value;
				toolStripMenuItem = _OpcionesDelProyectoToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		/// <summary>
		/// Backing field for the item that validates the simulation model design.
		/// </summary>
		private ToolStripMenuItem _mnuValidarDiseno;

		internal virtual ToolStripMenuItem mnuValidarDiseno
		{
			get => _mnuValidarDiseno;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Validation of the simulation design is wired separately from validation of the
				// water-quality design below.
				EventHandler value2 = mnuValidarDiseno_Click;
				ToolStripMenuItem item = _mnuValidarDiseno;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuValidarDiseno = value;
				item = _mnuValidarDiseno;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		/// <summary>
		/// Backing field for the item that validates the water-quality model design.
		/// </summary>
		private ToolStripMenuItem _mnuValidarDisenoGesCal;

		internal virtual ToolStripMenuItem mnuValidarDisenoGesCal
		{
			get => _mnuValidarDisenoGesCal;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// A separate handler from mnuValidarDiseno_Click, so each model is checked by its
				// own routine.
				EventHandler value2 = mnuValidarDisenoGesCal_Click;
				ToolStripMenuItem item = _mnuValidarDisenoGesCal;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuValidarDisenoGesCal = value;
				item = _mnuValidarDisenoGesCal;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		/// <summary>
		/// Plain separator with no wiring.
		/// </summary>
		private ToolStripSeparator _ToolStripSeparator10;

		internal virtual ToolStripSeparator ToolStripSeparator10
		{
			get => _ToolStripSeparator10;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _ToolStripSeparator10 = value;
		}

		/// <summary>
		/// Parent of the risk-simulation commands; its children carry the clicks, so this property
		/// has no event code.
		/// </summary>
		private ToolStripMenuItem _SimRiskToolStripMenuItem;

		internal virtual ToolStripMenuItem SimRiskToolStripMenuItem
		{
			get => _SimRiskToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _SimRiskToolStripMenuItem = value;
		}

		private ToolStripMenuItem _ParámetrosModeloSimRiskToolStripMenuItem;

		internal virtual ToolStripMenuItem ParámetrosModeloSimRiskToolStripMenuItem
		{
			get => _ParámetrosModeloSimRiskToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Opens the risk-simulation model parameters through its own handler.
				EventHandler value2 = ParámetrosModeloSimRiskToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _ParámetrosModeloSimRiskToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_ParámetrosModeloSimRiskToolStripMenuItem = value;
				toolStripMenuItem = _ParámetrosModeloSimRiskToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _EjecutarSimRiskToolStripMenuItem;

		internal virtual ToolStripMenuItem EjecutarSimRiskToolStripMenuItem
		{
			get => _EjecutarSimRiskToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Runs the risk simulation; it is wired independently of the parameter and
				// validation items.
				EventHandler value2 = EjecutarSimRiskToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _EjecutarSimRiskToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_EjecutarSimRiskToolStripMenuItem = value;
				toolStripMenuItem = _EjecutarSimRiskToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _DatosRestriccionesGeneralesToolStripMenuItem;

		internal virtual ToolStripMenuItem DatosRestriccionesGeneralesToolStripMenuItem
		{
			get => _DatosRestriccionesGeneralesToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// General-constraints data item with its own handler.
				EventHandler value2 = DatosRestriccionesGeneralesToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _DatosRestriccionesGeneralesToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_DatosRestriccionesGeneralesToolStripMenuItem = value;
				toolStripMenuItem = _DatosRestriccionesGeneralesToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuValidarDatosSimRisk;

		internal virtual ToolStripMenuItem mnuValidarDatosSimRisk
		{
			get => _mnuValidarDatosSimRisk;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The handler name ValidarDatosSimRiskToolStripMenuItem_Click does not follow the
				// property name mnuValidarDatosSimRisk, so a search by the property name will not
				// find it.
				EventHandler value2 = ValidarDatosSimRiskToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _mnuValidarDatosSimRisk;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_mnuValidarDatosSimRisk = value;
				toolStripMenuItem = _mnuValidarDatosSimRisk;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		/// <summary>
		/// Parent of the optimisation commands; plain setter with no events.
		/// </summary>
		private ToolStripMenuItem _OptiGesToolStripMenuItem;

		internal virtual ToolStripMenuItem OptiGesToolStripMenuItem
		{
			get => _OptiGesToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _OptiGesToolStripMenuItem = value;
		}

		private ToolStripMenuItem _mnuOptiGesParametros;

		internal virtual ToolStripMenuItem mnuOptiGesParametros
		{
			get => _mnuOptiGesParametros;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Optimisation parameters item bound to mnuOptiGesParametros_Click.
				EventHandler value2 = mnuOptiGesParametros_Click;
				ToolStripMenuItem item = _mnuOptiGesParametros;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuOptiGesParametros = value;
				item = _mnuOptiGesParametros;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuValidarDiseñoOptiGes;

		internal virtual ToolStripMenuItem mnuValidarDiseñoOptiGes
		{
			get => _mnuValidarDiseñoOptiGes;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Validation of the optimisation design, wired separately from the other two
				// validation items.
				EventHandler value2 = mnuValidarDiseñoOptiGes_Click;
				ToolStripMenuItem item = _mnuValidarDiseñoOptiGes;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuValidarDiseñoOptiGes = value;
				item = _mnuValidarDiseñoOptiGes;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuOptiGesCrearArchivoDatos;

		internal virtual ToolStripMenuItem mnuOptiGesCrearArchivoDatos
		{
			get => _mnuOptiGesCrearArchivoDatos;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The item that creates the optimisation data file has its own handler.
				EventHandler value2 = mnuOptiGesCrearArchivoDatos_Click;
				ToolStripMenuItem item = _mnuOptiGesCrearArchivoDatos;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuOptiGesCrearArchivoDatos = value;
				item = _mnuOptiGesCrearArchivoDatos;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuEjecutarOptiGes;

		internal virtual ToolStripMenuItem mnuEjecutarOptiGes
		{
			get => _mnuEjecutarOptiGes;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Runs the optimisation through mnuEjecutarOptiGes_Click.
				EventHandler value2 = mnuEjecutarOptiGes_Click;
				ToolStripMenuItem item = _mnuEjecutarOptiGes;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuEjecutarOptiGes = value;
				item = _mnuEjecutarOptiGes;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		/// <summary>
		/// Parent of the language choices; the language items below carry the clicks.
		/// </summary>
		private ToolStripMenuItem _IdiomaToolStripMenuItem;

		internal virtual ToolStripMenuItem IdiomaToolStripMenuItem
		{
			get => _IdiomaToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _IdiomaToolStripMenuItem = value;
		}

		private ToolStripMenuItem _EspañolToolStripMenuItem;

		internal virtual ToolStripMenuItem EspañolToolStripMenuItem
		{
			get => _EspañolToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Spanish and English each get their own handler rather than one shared language
				// handler.
				EventHandler value2 = EspañolToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _EspañolToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_EspañolToolStripMenuItem = value;
				toolStripMenuItem = _EspañolToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _InglesToolStripMenuItem;

		internal virtual ToolStripMenuItem InglesToolStripMenuItem
		{
			get => _InglesToolStripMenuItem;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The English item is wired to InglesToolStripMenuItem_Click.
				EventHandler value2 = InglesToolStripMenuItem_Click;
				ToolStripMenuItem toolStripMenuItem = _InglesToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click -= value2;
				}

				_InglesToolStripMenuItem = value;
				toolStripMenuItem = _InglesToolStripMenuItem;
				if (toolStripMenuItem != null)
				{
					toolStripMenuItem.Click += value2;
				}
			}
		}

		/// <summary>
		/// Parent of the optimisation reports; unwired, like the other report parents.
		/// </summary>
		private ToolStripMenuItem _mnuVerResultadosOptiGes;

		internal virtual ToolStripMenuItem mnuVerResultadosOptiGes
		{
			get => _mnuVerResultadosOptiGes;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set => _mnuVerResultadosOptiGes = value;
		}

		private ToolStripMenuItem _mnuVerEcoDeDatosOptiGes;

		internal virtual ToolStripMenuItem mnuVerEcoDeDatosOptiGes
		{
			get => _mnuVerEcoDeDatosOptiGes;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// First of two items routed to mnuVerOptiGes_Click; the sender tells the handler
				// that the data-echo report was chosen.
				EventHandler value2 = mnuVerOptiGes_Click;
				ToolStripMenuItem item = _mnuVerEcoDeDatosOptiGes;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerEcoDeDatosOptiGes = value;
				item = _mnuVerEcoDeDatosOptiGes;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}

		private ToolStripMenuItem _mnuVerResumenDeResultadosOptiGes;

		internal virtual ToolStripMenuItem mnuVerResumenDeResultadosOptiGes
		{
			get => _mnuVerResumenDeResultadosOptiGes;
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Second item on the shared optimisation-report handler; here the sender is the
				// results-summary item.
				EventHandler value2 = mnuVerOptiGes_Click;
				ToolStripMenuItem item = _mnuVerResumenDeResultadosOptiGes;
				if (item != null)
				{
					item.Click -= value2;
				}

				_mnuVerResumenDeResultadosOptiGes = value;
				item = _mnuVerResumenDeResultadosOptiGes;
				if (item != null)
				{
					item.Click += value2;
				}
			}
		}
	}
}
