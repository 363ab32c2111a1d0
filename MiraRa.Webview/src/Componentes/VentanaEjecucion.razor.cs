/*
 * Runs a simulation, calibration or series generation on a background thread while a dialog shows
 * its progress, current step text and any reported problem, and lets the dialog close only once
 * the run ends. The engine's callbacks fire on the worker thread and only write the shared fields
 * Paso, Max, Progreso, Problemas and Ejecutando. They then ask the renderer, through InvokeAsync,
 * to redraw from those fields. The Close button passes back whether any problem description was
 * reported.
 */
using AqtCal.Calculo;
using aqt.GeneradorSeries;
using aqtOptimizador;
using MiraRa.CSV;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace MiraRa.Webview.Pages.Componentes
{
    public class VentanaEjecucion : ComponentBase
    {
        [Inject]
        private DialogService dialogo { get; set; }
        [Inject]
        private Proyecto proyecto { get; set; }
        [Parameter]
        public ECodModelo Modelo { get; set; } = ECodModelo.AQT_SIM;
        /// <summary>
        /// Paso and Max feed the progress bar directly. Max starts at 100, so the bar reads empty
        /// until the first step callback replaces it.
        /// </summary>
        private int Paso = 0;
        private int Max = 100;
        /// <summary>
        /// Starts true so Cerrar is disabled from the first render. It becomes false when the run
        /// ends, when it throws, or when a problem is reported.
        /// </summary>
        private bool Ejecutando = true;
        private string Problemas = string.Empty;
        private string Progreso = string.Empty;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // The work runs off the UI thread so rendering keeps going during a long run. Because
            // of this, every state change below must go through InvokeAsync before
            // StateHasChanged.
            Task.Run(() =>
            {
                try
                {
                    // Makes the scenario database's folder the process working directory, so
                    // relative file names such as "esquema.mirara" below resolve against it.
                    Directory.SetCurrentDirectory(Directory.GetParent(proyecto.Escenario.FileNameDB).FullName);
                    if (Modelo == ECodModelo.AQT_CAL)
                    {
                        Calc cal = new Calc();
                        Calc.CalculandoPasoTiempo += Pp_CalculandoPasoTiempo;
                        try
                        {
                            cal.ProcesoCompleto(proyecto.ArchivoZip);
                        }
                        finally
                        {
                            Calc.CalculandoPasoTiempo -= Pp_CalculandoPasoTiempo;
                        }
                    }
                    else if (Modelo == ECodModelo.GENERA_SERIES)
                    {
                        GestorSeries gs = new GestorSeries(proyecto.ArchivoZip, "esquema.mirara");
                        GestorSeries.CalculandoPasoTiempo += Pp_CalculandoPasoTiempo;
                        try
                        {
                            gs.ProcesoCompleto();
                        }
                        finally
                        {
                            GestorSeries.CalculandoPasoTiempo -= Pp_CalculandoPasoTiempo;
                        }
                    }
                    else
                    {
                        // Every code other than AQT_CAL and GENERA_SERIES lands here. The engine
                        // receives the Modelo parameter, the model chosen in the menu.
                        Sistema0 problema = new Sistema0(Modelo, proyecto.Escenario.FileNameDB, String.Empty, true);
                        problema.CalculandoPasoTiempo += Pp_CalculandoPasoTiempo;
                        problema.InformaProblemas += Pp_InformaProblemas;
                        problema.ProcesoCompleto();
                    }
                    // Re-enables Cerrar once the chosen engine returns normally.
                    Ejecutando = false;
                    InvokeAsync(() => { StateHasChanged(); });
                }
                catch (Exception ex)
                {
                    // After an exception the dialog is still unlocked and the message is shown in
                    // an alert. Problemas keeps whatever value it already had.
                    Ejecutando = false;
                    InvokeAsync(() => { StateHasChanged(); });
                    dialogo.Alert(ex.Message);
                }
            });
        }
        private void Pp_InformaProblemas(string descriptor)
        {
            // A non-empty description is rendered under the step text. It also makes Close report
            // false.
            Problemas = descriptor;
            Ejecutando = false;
            InvokeAsync(() => { StateHasChanged(); });
        }

        private void Pp_CalculandoPasoTiempo(int iPaso, int nPasos, string descriptor = "")
        {
            // Example: iPaso 25 with nPasos 200 gives a bar filled to 12.5 percent.
            Max = nPasos;
            Paso = iPaso;
            Progreso = descriptor;
            InvokeAsync(() => { StateHasChanged(); });
        }

        /// <summary>
        /// Sequence numbers are fixed literals, one per source position. Blazor uses them to diff
        /// successive renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "h3");
            builder.AddContent(1, Textos.TX.Ejecutandosimulacion);
            builder.CloseElement();
            // This label follows the Modelo parameter. Any other code adds no label.
            switch (Modelo)
            {
                case ECodModelo.AQT_OPT:
                    builder.AddMarkupContent(2, "<span>AQT-OPT</span>");
                    break;
                case ECodModelo.AQT_SIM:
                    builder.AddMarkupContent(3, "<span>AQT-SIM</span>");
                    break;
                case ECodModelo.AQT_RISK:
                    builder.AddMarkupContent(4, "<span>AQT-RISK</span>");
                    break;
                case ECodModelo.AQT_CAL:
                    builder.AddMarkupContent(5, "<span>AQT-CAL</span>");
                    break;
                case ECodModelo.GENERA_SERIES:
                    builder.AddMarkupContent(6, "<span>Generación de series</span>");
                    break;
            }
            builder.OpenComponent<RadzenProgressBar>(7);
            builder.AddAttribute(8, "Value", (double)Paso);
            builder.AddAttribute(9, "Max", (double)Max);
            builder.CloseComponent();
            builder.OpenElement(10, "div");
            builder.AddAttribute(11, "class", "row mt-2");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col");
            builder.OpenElement(14, "h4");
            builder.AddContent(15, Progreso);
            builder.CloseElement();
            if (!string.IsNullOrEmpty(Problemas))
            {
                builder.OpenElement(16, "h3");
                builder.AddContent(17, Problemas);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "row mt-2");
            builder.AddMarkupContent(20, "<div class=\"col\"></div>");
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-auto");
            builder.OpenComponent<RadzenButton>(23);
            builder.AddAttribute(24, "Text", "Cerrar");
            // The dialog result is true exactly when no problem description was received.
            builder.AddAttribute(25, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => { dialogo.Close(string.IsNullOrEmpty(Problemas)); }));
            builder.AddAttribute(26, "ButtonStyle", ButtonStyle.Success);
            builder.AddAttribute(27, "Disabled", Ejecutando);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
