/*
 * Lets the user edit the current scenario's general settings in place and open related dialogs. On
 * initialisation a copy of the project's scenario is kept as a snapshot, while every edit goes
 * straight into the live scenario object. Accepting only closes the dialog; cancelling puts a copy
 * of the snapshot back into the project. The time-scale choice is an enum whose setter uses a list
 * of OpcionesTiempo entries to write the scenario's CodTiempo and Escala. Changing the model type
 * adjusts that choice and loads model-specific CSV data, and running a simulation writes the
 * scenario back before opening the execution window.
 */
using MiraRa.CSV;
using static MiraRa.CSV.Listas;
using MiraRa.RevisionDatos;
using MiraRa.Webview.Pages.Calidad;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Componentes.SeriesTiempo;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using Textos;

namespace MiraRa.Webview.Pages
{
    [Route("/win_datosgenerales")]

	public partial class DatosGeneralesSimulacion : ComponentBase
	{
        [Inject] public Compartido.Proyecto.Proyecto proyecto { get; set; }
        [Inject] DialogService dialogo { get; set; }
        [Parameter]
        public ECodModelo Opcion { get; set; }
        [Inject] NavigationManager NavigationManager { get; set; }
        [Parameter] public bool ? simulacion { get; set; } =false;
        bool Desactivar = true;

        List<RevisaDatos.InfoRevisaModelo> IncidenciasModelo;
        /// <summary>
        /// Set only through HayIncideniasFatales, which also triggers a re-render.
        /// </summary>
        public bool HayIncidenciasFatales { get; private set; }
		/// <summary>
		/// Snapshot taken in OnInitialized and only read afterwards, either to restore it on cancel
		/// or to fall back to its Escala.
		/// </summary>
		XDEscenario xDEscenarioOriginal { get; set; }
		/// <summary>
		/// Same object as proyecto.Escenario.XdEscenario, also after a run gives the project a new
		/// one, so bound edits apply to the project immediately.
		/// </summary>
		XDEscenario xDEscenario { get; set; }

        List<OpcionesTiempo> misOpcionesTiempo;
        eOpcionesTiempo _OpcionTiempoElegida;
        /// <summary>
        /// Setting this writes through to the scenario: the matching option's CodTiempo is copied,
        /// and Escala is replaced only for non-calendar options. Picking Mensual gives CodTiempo 0
        /// and Escala 12, while picking Fecha keeps the stored Escala. The value must already be in
        /// misOpcionesTiempo, which is why OnInitialized adds the otra entry before selecting it.
        /// </summary>
        eOpcionesTiempo OpcionTiempoElegida
        {
            get { return _OpcionTiempoElegida; }
            set {
                var op = misOpcionesTiempo.FirstOrDefault(o => o.Valor == value);
                xDEscenario.CodTiempo = op.CodTiempo;
                xDEscenario.Escala = op.CodTiempo == 1 ? xDEscenario.Escala : op.Escala;                
                _OpcionTiempoElegida = value;
            }
        }
        

        protected override void OnInitialized()
		{
			// The snapshot must be built before any option is selected, because the
			// OpcionTiempoElegida setter already modifies the live scenario.
			xDEscenarioOriginal = new(proyecto.Escenario.XdEscenario);
			xDEscenario = proyecto.Escenario.XdEscenario;
            misOpcionesTiempo = new List<OpcionesTiempo>() 
            { 
                new(eOpcionesTiempo.Fecha),
                new(eOpcionesTiempo.Dias360),
                new(eOpcionesTiempo.Mensual),
                new(eOpcionesTiempo.Semanal),
                new(eOpcionesTiempo.Semanas2),
                new(eOpcionesTiempo.Dias10)
               
            };

            if (xDEscenario.CodTiempo == 1)
                OpcionTiempoElegida = eOpcionesTiempo.Fecha;
            else
            {
                // The cast assumes the enum's numeric values match Escala values. When Escala is
                // null or matches no listed option, the setter throws before changing anything.
                // The catch then adds an otra entry that keeps the stored Escala and shows it in
                // its label.
                try
                {
                    OpcionTiempoElegida = (eOpcionesTiempo)xDEscenario.Escala.Value;
                }
                catch (Exception)
                {
                    misOpcionesTiempo.Add(new(eOpcionesTiempo.otra));
                    OpcionTiempoElegida = eOpcionesTiempo.otra;
                }
            }

            

            base.OnInitialized();
        }
		void btnAceptar()
		{
			// Nothing is written back here because the edits were made directly on the project's
			// scenario.
			dialogo.Close();			
			proyecto.OnCierraVentana();
		}
		private void btnCancelar()
		{
			// Replaces the project's scenario with a new object built from the snapshot, which
			// discards the edits.
			proyecto.Escenario.XdEscenario = new(xDEscenarioOriginal);
			dialogo.Close();			
			proyecto.OnCierraVentana();
			
		}
        
		void CodModelo_Change(ECodModelo? valor)
		{
			if (valor != null)
			{
				switch (valor.Value)
				{
                    // This branch never leaves the calendar selected: Fecha is moved to Mensual
                    // (CodTiempo 0, Escala 12), and any other choice is kept.
                    case ECodModelo.optimizacion:
                        if (_OpcionTiempoElegida == eOpcionesTiempo.Fecha)
                            OpcionTiempoElegida = eOpcionesTiempo.Mensual;
                        
                        break;
                    // Clears AqtCal and loads the risk CSV data.
                    case ECodModelo.estadistico:
                        xDEscenario.AqtCal = false;
                        proyecto.CSVCargarRisk();
                        break;
                    // Loads the monitoring CSV data and forces the calendar scale, which
                    // EscalaTemporalDisabled then locks.
                    case ECodModelo.seguimiento:
                        proyecto.CSVCargarSeguimiento();
                        OpcionTiempoElegida = eOpcionesTiempo.Fecha;
                        break;
                    // Other models, and a cleared selection, go back to the scale taken from the
                    // snapshot's Escala; a scale that no option offers takes "otra" when it is listed and
                    // otherwise keeps the current one.
                    default:
                        ElegirOpcionOriginal();
						break;
				}
			}
            else
                ElegirOpcionOriginal();

			StateHasChanged();

		}

		private void ElegirOpcionOriginal()
		{
			var original = (eOpcionesTiempo?)xDEscenarioOriginal.Escala;
			if (misOpcionesTiempo.Any(o => o.Valor == original))
				OpcionTiempoElegida = original.Value;
			else if (misOpcionesTiempo.Any(o => o.Valor == eOpcionesTiempo.otra))
				OpcionTiempoElegida = eOpcionesTiempo.otra;
		}

		/// <summary>
		/// The time-scale control is locked for monitoring, where Fecha is forced, and whenever
		/// Opcion is above zero.
		/// </summary>
		bool EscalaTemporalDisabled => xDEscenario.CodModelo == ECodModelo.seguimiento || Opcion > 0;
		async Task btnSimularAsync()
        {
			// Gives the project a new scenario built from the edited one before the run. For
			// monitoring, the CSV data is saved first and reloaded once the execution window
			// closes.
			proyecto.Escenario.XdEscenario = new(xDEscenario);
			xDEscenario = proyecto.Escenario.XdEscenario;
			if (xDEscenario.CodModelo == ECodModelo.seguimiento)
            {
                proyecto.CSVGuardar();
            }
						
            var parameters = new Dictionary<string, object>
            {
                ["Modelo"] = Opcion
            };

            // The window cannot be closed by Esc, an overlay click or a close button, so this
            // await ends only when VentanaEjecucion closes itself.
            await dialogo.OpenAsync<VentanaEjecucion>("Simulación", parameters, new DialogOptions { CloseDialogOnEsc = false, CloseDialogOnOverlayClick = false, ShowClose = false });

            if (xDEscenario.CodModelo == ECodModelo.seguimiento)
            {
                proyecto.CSVCargar();
            }


        }
		private void HayIncideniasFatales(bool Hay)
        {
            HayIncidenciasFatales = Hay;
            // The re-render is dispatched through the component's renderer context, whatever
            // thread calls this method.
            InvokeAsync(() => {StateHasChanged();});
        }
        /// <summary>
        /// Exposes AqtCal as a one-item selection for a list control: false yields {1} and true
        /// yields {0}. A null AqtCal is set to false on read.
        /// </summary>
        IEnumerable<int> ValuesAqtCal
        {
            get
            {
                var q = new[] { !(xDEscenario.AqtCal ??= false) ? 1 : 0 };

                return q;
            }
            // The incoming value is ignored. Every set toggles AqtCal, and turning it on loads the
            // water-quality CSV data.
            set
            {

                (xDEscenario.AqtCal) = !xDEscenario.AqtCal;
                if(xDEscenario.AqtCal == true)
                    proyecto.CSVCargarCalidad();

            }
        }

        void AQTCAL()
		{
			// The task is not awaited, so this returns as soon as the dialog has been requested.
			btnIrAGescalAsync();
		}
		async Task btnIrAGescalAsync()
		{
			await Task.Run(async () => await dialogo.OpenAsync<DatosGeneralesSimCalidad>("Datos Generales Simulación calidad", null, new DialogOptions() { CloseDialogOnEsc = false, CloseDialogOnOverlayClick = false, ShowClose = false }));


		}
        async Task btnGenerarSeriesAsync()
        {            
            
            // Passes the edited scenario to GeneracionSeries, in a dialog that can be resized but
            // not dragged.
            var parameters = new Dictionary<string, object>
            {
                ["xDEscenario"] = xDEscenario
            };
            await dialogo.OpenAsync<GeneracionSeries>("Generación de series de datos temporales para análisis de riesgos",
                parameters, new DialogOptions() { Draggable = false, Resizable= true});
        }

        /// <summary>
        /// When PasoIni is null the control shows 10 without storing it; only the change handler
        /// writes PasoIni.
        /// </summary>
        private int MesInicial { get => xDEscenario.PasoIni.GetValueOrDefault(10); set => xDEscenario.PasoIni = value; } 
        void MesInicialChanged(int valor)
        {
            xDEscenario.PasoIni = valor;
        }
        /// <summary>
        /// Shows 9 when PasoFin is null, again without writing it until MesFinalChanged runs.
        /// </summary>
        private int MesFinal { get => xDEscenario.PasoFin.GetValueOrDefault(9); set => xDEscenario.PasoFin = value; }
        void MesFinalChanged(int valor)
        {
            xDEscenario.PasoFin = valor;
        }

        /// <summary>
        /// One entry of the time-scale list. Setting Valor derives CodTiempo (1 for the calendar, 0
        /// otherwise), Escala and the display Nombre together.
        /// </summary>
        private class OpcionesTiempo
        {
            private eOpcionesTiempo valor;

            public OpcionesTiempo(eOpcionesTiempo o)
            {
                Valor = o;
            }

            public eOpcionesTiempo Valor
            {
                get { return valor; }
                set
                {
                    valor = value;
                    switch (value)
                    {
                        // The calendar entry leaves Escala at 0. The outer setter ignores that
                        // value because it keeps the scenario's Escala when CodTiempo is 1.
                        case eOpcionesTiempo.Fecha:
                            CodTiempo = 1;
                            Nombre = TX.Calendario;
                            break;
                        case eOpcionesTiempo.Dias360:
                            CodTiempo = 0;
                            Escala = 360;
                            Nombre = TX.Diario360;
                            break;
                        case eOpcionesTiempo.Mensual:
                            CodTiempo = 0;
                            Escala = 12;
                            Nombre = TX.Mensual;
                            break;
                        case eOpcionesTiempo.Semanal:
                            CodTiempo = 0;
                            Escala = 48;
                            Nombre = TX.Semanal;
                            break;
                        case eOpcionesTiempo.Dias10:
                            CodTiempo = 0;
                            Escala = 36;
                            Nombre = TX.Decenal;
                            break;
                        case eOpcionesTiempo.Semanas2:
                            CodTiempo = 0;
                            Escala = 24;
                            Nombre = TX.Semanal2;
                            break;
                        // Takes Escala from the scenario's current value, so an Escala of 52 gives
                        // a label built from TX.OtraEscala, 52 and TX.pasosaño; none gives 0.
                        case eOpcionesTiempo.otra:
                            CodTiempo = 0;
                            Escala = XdEscenario.Escala.GetValueOrDefault();
                            Nombre = $"{TX.OtraEscala}: {Escala} {TX.pasosaño}";
                            break;
                    }
                }
            }

            public string Nombre { get; private set; }
            public int CodTiempo { get; private set; }
            public int Escala { get; private set; }
        }
        
    }
}
