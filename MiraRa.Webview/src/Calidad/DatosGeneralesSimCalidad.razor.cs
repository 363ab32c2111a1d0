/*
 * Sets the general options of a water-quality scenario inside a dialog and writes changes straight
 * into the shared Listas.QEscenario and Listas.QContaminantes as soon as a switch moves. On
 * initialization it makes sure a Q_Escenario exists and fetches a volume-coherence message, which
 * the render tree writes out as raw markup. The oxygen and nitrogen switches set a scenario flag
 * and add or remove the matching pollutant records by code. When simulacion is true the controls
 * are disabled and a data-review card is added. That card's fatal-incidence callback enables or
 * disables the Simular button, which opens the execution window.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;


using MiraRa.Compartido.Proyecto;
using MiraRa.RevisionDatos;
using Microsoft.AspNetCore.Components.Forms;
using MiraRa.CSV;
using Textos;
using Microsoft.AspNetCore.Components.Rendering;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.RevisionDatos.Calidad;

namespace MiraRa.Webview.Pages.Calidad
{
    /// <summary>
    /// Renders by hand in BuildRenderTree, so every visible element and event binding of the dialog
    /// is defined in this class.
    /// </summary>
    public class DatosGeneralesSimCalidad : ComponentBase
    {
        #region Parametros     

        [Inject]
        public Proyecto proyecto { get; set; }



        [Inject]
        private DialogService dialogo { get; set; }

        [Inject]
        NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Read on every render, so changing it switches the dialog between edit mode and
        /// simulation mode without reinitializing.
        /// </summary>
        [Parameter]
        public bool simulacion { get; set; } //Si no está en simulación se pueden cambiar los parámetros y se muestran los botones Aceptar y Cancelar, si está en simulación se deshabilitan y se muestran la revisión de incidencias y el botón Simular

        #endregion  Parametros               

        /// <summary>
        /// Stays null until VistaRevisionDatos reports through IncidenciasModeloChanged; it is then
        /// passed back to that component on each render, forming a two-way binding.
        /// </summary>
        List<MiraRa.RevisionDatos.RevisaDatos.InfoRevisaModelo> IncidenciasModelo; //Por defecto no tienen incidencias

        XDEscenario xDEscenario;

        /// <summary>
        /// Starts false, so Simular is enabled until the review component reports a fatal incidence
        /// through HayIncideniasFatales.
        /// </summary>
        public bool HayIncidenciasFatales { get; private set; } 

        protected override void OnInitialized()
        {
            xDEscenario = new XDEscenario(proyecto.Escenario.XdEscenario);
            // BuildRenderTree reads Listas.QEscenario flags directly, so the first render would
            // throw a NullReferenceException if no scenario object existed yet.
            if (Listas.QEscenario == null)
            {
                Listas.QEscenario = new MiraRa.CSV.aqtcal.Q_Escenario();
            }

            //Revisa datos de volumen no coherente####################
            RevisaDatosCalidad revisaDatosCalidad = new RevisaDatosCalidad();
            // Computed only once here and not refreshed by the switches; the result is rendered as
            // HTML, not as escaped text.
            infoSimVolumen = revisaDatosCalidad.RevisaSimulacionVolumen();

            base.OnInitialized();
        }
        private void btnAceptar()
        {
            // Changes are already applied to the lists by the switch handlers, so true only tells
            // the awaiting caller the user accepted.
            dialogo.Close(true);
        }
        private void btnCancelar()
        {
            // Nothing is undone here; any switch changes made before cancelling remain in Listas.
            dialogo.Close(false);
        }

        
        string infoSimVolumen;


        /// <summary>
        /// Sets the oxygen flag, then looks up DBO (code 2) and OD (code 3) once each before
        /// branching. Switching on adds whichever is missing, and switching off removes the found
        /// records. Only the first record with each code is looked up, so a second record with the
        /// same code would stay.
        /// </summary>
        private void OxigenoDisueltoChange(bool valor)
        {
            Listas.QEscenario.SimulaOxigenoDisuelto = valor;

            var dbo = Listas.QContaminantes.Where(x => x.CodContaminante == 2).FirstOrDefault();
            var ox = Listas.QContaminantes.Where(x => x.CodContaminante == 3).FirstOrDefault();

            // Adding only when absent means toggling on again creates no duplicates and keeps any
            // data already on an existing record.
            if (valor)// si simula el oxigeno añade la dbo y el od en caso que no esten añadidos
            {
                if (dbo == null)
                {
                    dbo = new MiraRa.CSV.aqtcal.Q_Contaminantes()
                    { CodContaminante = 2, NombreContaminante = TX.DBO };
                    Listas.QContaminantes.Add(dbo);
                }

                if (ox == null)
                {
                    ox = new MiraRa.CSV.aqtcal.Q_Contaminantes()
                    { CodContaminante = 3, NombreContaminante = TX.OD };
                    Listas.QContaminantes.Add(ox);
                }
            }
            else// si no simula el oxigeno elimina la dbo y el od
            {
                if (dbo != null) Listas.QContaminantes.Remove(dbo);
                if (ox != null) Listas.QContaminantes.Remove(ox);
                NitrogenoChange(false);
            }

        }

        /// <summary>
        /// Same pattern as OxigenoDisueltoChange for codes 4, 5 and 6. Its switch is usable only while
        /// oxygen is simulated, and switching oxygen off also switches it off.
        /// </summary>
        private void NitrogenoChange(bool valor)
        {
            Listas.QEscenario.SimulaCicloNitrogeno = valor;

            var norg = Listas.QContaminantes.Where(x => x.CodContaminante == 4).FirstOrDefault();
            var nh4 = Listas.QContaminantes.Where(x => x.CodContaminante == 5).FirstOrDefault();
            var no3 = Listas.QContaminantes.Where(x => x.CodContaminante == 6).FirstOrDefault();

            if (valor)
            {
                if (norg == null) 
                {
                    norg = new MiraRa.CSV.aqtcal.Q_Contaminantes()
                    { CodContaminante = 4, NombreContaminante = TX.NOrg};
                    Listas.QContaminantes.Add(norg);
                }

                if (nh4 == null)
                {
                    nh4 = new MiraRa.CSV.aqtcal.Q_Contaminantes()
                    { CodContaminante = 5, NombreContaminante = TX.NH4 };
                    Listas.QContaminantes.Add(nh4);
                }

                if (no3 == null)
                {
                    no3 = new MiraRa.CSV.aqtcal.Q_Contaminantes()
                    { CodContaminante = 6, NombreContaminante = TX.NO3 };
                    Listas.QContaminantes.Add(no3);
                }
            }
            else
            {
                if (norg != null) Listas.QContaminantes.Remove(norg);
                if (nh4 != null) Listas.QContaminantes.Remove(nh4);
                if (no3 != null) Listas.QContaminantes.Remove(no3);
            }

            
        }

        /// <summary>
        /// Invoked through an EventCallback by VistaRevisionDatos. InvokeAsync schedules
        /// StateHasChanged on the renderer's context, so the Simular button's Disabled value is
        /// re-read with the new flag.
        /// </summary>
        private void HayIncideniasFatales(bool Hay)
        {
            HayIncidenciasFatales = Hay;
            InvokeAsync(() => { StateHasChanged(); });
        }

        /// <summary>
        /// Passes the quality model code as the "Modelo" parameter and blocks Esc, overlay clicks
        /// and the close button. The execution window can therefore only close from its own code,
        /// and this method waits until it does.
        /// </summary>
        private async Task btnSimularAsync()
        {
            var parametros = new Dictionary<string, object>();
            parametros.Add("Modelo", ECodModelo.aqtCalidad);

            await dialogo.OpenAsync<VentanaEjecucion>("Simulación", parametros,
            new DialogOptions { CloseDialogOnEsc = false, CloseDialogOnOverlayClick = false, ShowClose = false });

        }

        /// <summary>
        /// Each sequence number is tied to one fixed position in this method and must stay unique
        /// and unchanged. Blazor's diff uses them to match frames between renders, so reused or
        /// shifting numbers would make it update the wrong elements.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<RadzenCard>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(contenido =>
            {
                // Información de la revisión del volumen
                contenido.OpenElement(2, "div");
                contenido.AddAttribute(3, "class", "row");
                contenido.OpenElement(4, "div");
                contenido.AddAttribute(5, "class", "col");
                // The cast to MarkupString inserts the review message as HTML, so any tags in it
                // are rendered rather than shown as text.
                contenido.AddContent(6, (MarkupString)infoSimVolumen);
                contenido.CloseElement();
                contenido.CloseElement();
                contenido.AddMarkupContent(7, "\r\n\r\n    ");

                // Oxígeno disuelto y materia orgánica
                contenido.OpenElement(8, "div");
                contenido.AddAttribute(9, "class", "row mt-2");
                contenido.OpenElement(10, "div");
                contenido.AddAttribute(11, "class", "col");
                contenido.OpenComponent<RadzenLabel>(12);
                contenido.AddAttribute(13, "Text", TX.Simulación_del_Oxígeno_disuelto_y_Materia_Orgánica);
                contenido.CloseComponent();
                contenido.AddMarkupContent(14, "\r\n            ");
                contenido.OpenComponent<RadzenSwitch>(15);
                // One-way value; the model is updated only through the Change callback, which also
                // keeps the pollutant list in step.
                contenido.AddAttribute(16, "Value", Listas.QEscenario.SimulaOxigenoDisuelto);
                contenido.AddAttribute(17, "Change", EventCallback.Factory.Create<bool>(this, OxigenoDisueltoChange));
                contenido.AddAttribute(18, "Disabled", simulacion);
                contenido.CloseComponent();
                contenido.CloseElement();
                contenido.CloseElement();
                contenido.AddMarkupContent(19, "\r\n\r\n    ");

                // Ciclo del nitrógeno
                contenido.OpenElement(20, "div");
                contenido.AddAttribute(21, "class", "row mt-2");
                contenido.OpenElement(22, "div");
                contenido.AddAttribute(23, "class", "col");
                contenido.OpenComponent<RadzenLabel>(24);
                contenido.AddAttribute(25, "Text", TX.Ciclo_del_nitrógeno);
                contenido.CloseComponent();
                contenido.AddMarkupContent(26, "\r\n            ");
                contenido.OpenComponent<RadzenSwitch>(27);
                contenido.AddAttribute(28, "Change", EventCallback.Factory.Create<bool>(this, NitrogenoChange));
                // Disabled unless oxygen is simulated, and always disabled in simulation mode. For
                // example, with oxygen off and simulacion false, the expression gives true ||
                // false = true.
                contenido.AddAttribute(29, "Disabled", !Listas.QEscenario.SimulaOxigenoDisuelto || simulacion);
                contenido.AddAttribute(30, "Value", Listas.QEscenario.SimulaCicloNitrogeno);
                // ValueChanged sets only the flag, while the Change callback above also adds or
                // removes the nitrogen pollutants; both receive the new value.
                contenido.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<bool>(this, (bool valor) => { Listas.QEscenario.SimulaCicloNitrogeno = valor; }));
                contenido.AddAttribute(32, "ValueExpression", (Expression<Func<bool>>)(() => Listas.QEscenario.SimulaCicloNitrogeno));
                contenido.CloseComponent();
                contenido.CloseElement();
                contenido.CloseElement();
                contenido.AddMarkupContent(33, "\r\n\r\n    ");

                // Contaminantes de primer orden
                contenido.OpenElement(34, "div");
                contenido.AddAttribute(35, "class", "row mt-2");
                contenido.OpenElement(36, "div");
                contenido.AddAttribute(37, "class", "col");
                contenido.OpenComponent<RadzenLabel>(38);
                contenido.AddAttribute(39, "Text", TX.Contaminantes_con_dinámica_de_primer_orden);
                contenido.CloseComponent();
                contenido.AddMarkupContent(40, "\r\n            ");
                contenido.OpenComponent<ContaminantesPrimerOrden>(41);
                // The first-order pollutant list receives the same mode flag, so it is read-only
                // together with the rest of the dialog.
                contenido.AddAttribute(42, "Simulacion", simulacion);
                contenido.CloseComponent();
                contenido.CloseElement();
                contenido.CloseElement();
                contenido.AddMarkupContent(43, "\r\n\r\n    ");

                // Botones
                contenido.OpenElement(44, "div");
                contenido.AddAttribute(45, "class", "row mt-2");
                contenido.OpenElement(46, "div");
                contenido.AddAttribute(47, "class", "col-auto");
                contenido.OpenComponent<RadzenButton>(48);
                contenido.AddAttribute(49, "ButtonStyle", ButtonStyle.Danger);
                contenido.AddAttribute(50, "Text", "Simular");
                contenido.AddAttribute(51, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnSimularAsync));
                // Blocked while the review reports fatal incidences, and shown only in simulation
                // mode, so in edit mode it takes no space beyond its column.
                contenido.AddAttribute(52, "Disabled", HayIncidenciasFatales);
                contenido.AddAttribute(53, "Visible", simulacion);
                contenido.CloseComponent();
                contenido.CloseElement();
                contenido.AddMarkupContent(54, "\r\n        <div class=\"col\"></div>\r\n        ");
                contenido.OpenElement(55, "div");
                contenido.AddAttribute(56, "class", "col-auto");
                // Aceptar and Cancelar exist only in edit mode; in simulation mode this column
                // stays empty, and the dialog is left through the execution window.
                if (!simulacion)
                {
                    contenido.OpenComponent<RadzenButton>(57);
                    contenido.AddAttribute(58, "Icon", "save");
                    contenido.AddAttribute(59, "Text", TX.Aceptar);
                    contenido.AddAttribute(60, "ButtonStyle", ButtonStyle.Primary);
                    contenido.AddAttribute(61, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => btnAceptar()));
                    contenido.CloseComponent();
                    contenido.AddMarkupContent(62, "\r\n            ");
                    contenido.OpenComponent<RadzenButton>(63);
                    contenido.AddAttribute(64, "Icon", "cancel");
                    contenido.AddAttribute(65, "Text", TX.Cancelar);
                    contenido.AddAttribute(66, "ButtonStyle", ButtonStyle.Secondary);
                    contenido.AddAttribute(67, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, (MouseEventArgs args) => btnCancelar()));
                    contenido.AddAttribute(68, "class", "ml-2");
                    contenido.CloseComponent();
                }
                contenido.CloseElement();
                contenido.CloseElement();
            }));
            builder.CloseComponent();

            // The review card is built only in simulation mode; its sequence numbers start above
            // those of the main card so the two never overlap.
            if (simulacion)
            {
                // Revisión de incidencias del modelo
                builder.OpenComponent<RadzenCard>(69);
                builder.AddAttribute(70, "ChildContent", (RenderFragment)(contenido =>
                {
                    contenido.OpenElement(71, "div");
                    contenido.OpenElement(72, "div");
                    contenido.OpenComponent<VistaRevisionDatos>(73);
                    contenido.AddAttribute(74, "OpcionEsquema", true);
                    // Connects the review's fatal-incidence report to HayIncideniasFatales, which
                    // drives the Simular button's Disabled state.
                    contenido.AddAttribute(75, "HayIncidenciasFatales", EventCallback.Factory.Create<bool>(this, HayIncideniasFatales));
                    contenido.AddAttribute(76, "CodModelo", ECodModelo.aqtCalidad);
                    // Together with IncidenciasModelo changed below, this keeps the review's
                    // incidence list across re-renders of this dialog.
                    contenido.AddAttribute(77, "IncidenciasModelo", IncidenciasModelo);
                    contenido.AddAttribute(78, "IncidenciasModeloChanged",
                        EventCallback.Factory.Create<List<MiraRa.RevisionDatos.RevisaDatos.InfoRevisaModelo>>(this,
                            (List<MiraRa.RevisionDatos.RevisaDatos.InfoRevisaModelo> valor) => { IncidenciasModelo = valor; }));
                    contenido.CloseComponent();
                    contenido.CloseElement();
                    contenido.CloseElement();
                }));
                builder.CloseComponent();
            }
        }
    }
}
