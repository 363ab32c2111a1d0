/*
 * Renders a side panel for the element passed in as XdElemento. The panel shows its type and code,
 * an input that writes the edited name straight into the element, and a save button that raises
 * NombreChanged to the parent. Each ActivaBoton method decides from the element type, the scenario
 * flags in Listas.XdEscenario or the stored results whether a button is visible. The matching btn
 * method opens a Radzen dialog for a data sheet or chart, passing the element under the parameter
 * name "Elemento". Every helper dereferences XdElemento without a check, so the render method
 * calls them only inside its null guard.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Fichas.Acuifero;
using MiraRa.Webview.Pages.Fichas.Aportacion;
using MiraRa.Webview.Pages.Fichas.Bombeo;
using MiraRa.Webview.Pages.Fichas.CentralHidro;
using MiraRa.Webview.Pages.Fichas.Conduccion;
using MiraRa.Webview.Pages.Fichas.Demanda;
using MiraRa.Webview.Pages.Fichas.Embalse;
using MiraRa.Webview.Pages.Fichas.IndicadorAlarma;
using MiraRa.Webview.Pages.Fichas.Toma;
using MiraRa.Webview.Pages.Fichas;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using Radzen.Blazor;
using MiraRa.Webview.Pages.Calidad.Fichas;
using MiraRa.Compartido.Proyecto;
using MiraRa.Webview.Pages.Fichas.AQTSeguimiento;
using MiraRa.Webview.Pages.FichasResultados;
using MiraRa.Webview.Clases;
using MiraRa.CSV.seguimiento;
using aqtComunes;
using Textos;

namespace MiraRa.Webview.Pages.Componentes
{
    /// <summary>
    /// Razor-free Blazor component: the whole markup is produced in BuildRenderTree, so any change
    /// to the panel's layout is made there with builder calls.
    /// </summary>
    public class PropiedadesElemento : ComponentBase
    {
        /// <summary>
        /// Injected project; only its ArchivoZip is read, to decide whether stored results exist
        /// for the element.
        /// </summary>
        [Inject]
        Proyecto proyecto { get; set; }
        /// <summary>
        /// Radzen dialog service used by every button handler and by ShowMensaje; it must be
        /// registered in the container or injection fails when the component is created.
        /// </summary>
        [Inject]
        private DialogService? DialogService { get; set; }
        /// <summary>
        /// The element shown and edited; when null the panel renders an empty div and no button
        /// logic runs.
        /// </summary>
        [Parameter]
        public XDElemento? XdElemento { get; set; }       //el elemento a editar
        /// <summary>
        /// Raised by Guardar with the same element instance, after the name input has already
        /// written the new name into it.
        /// </summary>
        [Parameter]
        public EventCallback<XDElemento> NombreChanged { get; set; } //emitir el cambio de nombre
        [Parameter]
        public bool Editar { get; set; }

        /// <summary>
        /// Hides the characteristics button for Generica and Conector, which have no data sheet;
        /// every other type shows it.
        /// </summary>
        private bool ActivaBotonEditar()
        {
            if (XdElemento.CodTipoElem == eTipoElemento.Generica || XdElemento.CodTipoElem == eTipoElemento.Conector)
            { return false; }
            return true;
        }


        /// <summary>
        /// Opens the basic data sheet that matches the element type and awaits it until the dialog
        /// is closed. Types without a case fall through the switch and nothing opens.
        /// </summary>
        public async Task btnEditarAsync()
        {
            // Filled before the switch so every dialog case receives the element under "Elemento".
            // That key must match a parameter name on each opened sheet component.
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("Elemento", XdElemento );
            // Several types share one sheet through stacked case labels. Width is 50% for the
            // simpler sheets (Aportacion, Bombeo, Recarga) and 90% for the rest.
            switch (XdElemento.CodTipoElem )
            {
                // Generica, Conector and Consumo only get a message dialog; the button is hidden
                // for the first two, so in practice the message appears only for Consumo.
                case eTipoElemento.Generica:
                    await ShowMensaje("Sin características adicionales");
                    break;
                case eTipoElemento.Conector:
                    await ShowMensaje("Sin características adicionales");
                    break;
                // Dialog title is the element name; Draggable is false and Resizable true here as
                // in most cases below.
                case eTipoElemento.Embalse:
                    await DialogService.OpenAsync<FichaEmbalse>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                break;
                // Cabecera and AportacionIntermedia reuse the Aportacion sheet.
                case eTipoElemento.Aportacion:
                case eTipoElemento.Cabecera:
                case eTipoElemento.AportacionIntermedia:
                    await DialogService.OpenAsync<FichaAportacion>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "50%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                break;
                // The only case whose dialog is draggable.
                case eTipoElemento.TomaDirecta:
                    await DialogService.OpenAsync<FichaToma>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = true,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                // Derivadora and Retornos open the same FichaDemanda sheet as Demanda below, with
                // identical options.
                case eTipoElemento.TomaDirDerivadora:
                case eTipoElemento.Retornos:
                    await DialogService.OpenAsync<FichaDemanda>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                case eTipoElemento.Demanda:
                    await DialogService.OpenAsync<FichaDemanda>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                // All conduction variants, including the entry and exit links, share
                // FichaConduccion.
                case eTipoElemento.Conduccion:
                case eTipoElemento.SalidaDesde:
                case eTipoElemento.EntradaA:
                case eTipoElemento.ConduccionTipo4:
                case eTipoElemento.ConduccionTipo5:
                     await DialogService.OpenAsync<FichaConduccion>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                // Transferencia opens the reservoir-intake sheet, not a separate transfer sheet.
                case eTipoElemento.Transferencia:
                    await DialogService.OpenAsync<FichaTomaDeEmbalse>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                case eTipoElemento.Bombeo:
                case eTipoElemento.BombeoAdicional:
                    await DialogService.OpenAsync<FichaBombeo>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "50%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                case eTipoElemento.Recarga:
                    await DialogService.OpenAsync<FichaBombeo>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "50%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                case eTipoElemento.CentralHidro:
                    await DialogService.OpenAsync<FichaCentralHidro>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                case eTipoElemento.Consumo:
                    await ShowMensaje("Sin características adicionales");
                    break;
                // The two indicator cases use a fixed title instead of the element name and hide
                // the close button; Esc or an overlay click still closes the dialog.
                case eTipoElemento.IndicadorEstado:
                    await DialogService.OpenAsync<FichaIndicadorAlarma>("Editar Indicador Estado", pars, new DialogOptions()
                        {
                            ShowClose=false ,
                            Height = "90%",
                            Width="90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                case eTipoElemento.IndicadorRestriccion:
                    await DialogService.OpenAsync<FichaIndicadorRestriccion>("Editar Indicador Restricción", pars, new DialogOptions()
                        {
                            ShowClose = false,
                            Height = "90%",
                            Width = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
                // All aquifer, well and confined-node variants open the same FichaAcuifero sheet.
                case eTipoElemento.Acuifero:
                case eTipoElemento.AcuiferoElem:
                case eTipoElemento.AcuiferoLimite:
                case eTipoElemento.PozoExtraccionElem:
                case eTipoElemento.PozoExtraccionLimite:
                case eTipoElemento.NodoConfinadoElem:
                case eTipoElemento.NodoConfinadoLimite:
                case eTipoElemento.PozoInyeccionElem:
                    await DialogService.OpenAsync<FichaAcuifero>(XdElemento.NomElem, pars, new DialogOptions()
                        {
                            Draggable = false,
                            Resizable = true,
                            Width = "90%",
                            Height = "90%",
                            CloseDialogOnEsc = true,
                            CloseDialogOnOverlayClick = true
                        }
                    );
                    break;
            }
        }
        /// <summary>
        /// Visible when stored results exist for the element code, or when any of the three
        /// RevisaResultados checks (management, quality, probability) accepts the code. The
        /// stored-results check runs first and short-circuits the others.
        /// </summary>
        private bool ActivaBotonGraficos()
        {
            if (proyecto.ArchivoZip.DimeSiTengoResultadosAlmacenados(XdElemento.CodElemento))
            { return true; }
             if (RevisionDatos.Resultados.RevisaResultados.PuedoGraficarGestion(XdElemento.CodElemento) ||
                RevisionDatos.Resultados.RevisaResultados.PuedoGraficarCalidad(XdElemento.CodElemento) ||
                RevisionDatos.Resultados.RevisaResultados.PuedoGraficarProbabilidad(XdElemento.CodElemento))
            { return true; }
            return false;
        }
        /// <summary>
        /// Chooses the chart dialog in the same order as ActivaBotonGraficos: stored results take
        /// priority and open GraficoEscenarios, otherwise GestorGraficos is opened.
        /// </summary>
        public async Task btnGraficosAsync()
        {
            Dictionary<string, object> pars = new Dictionary<string, object>();
            // Same check as in ActivaBotonGraficos; when true, the scenario comparison chart wins
            // even if the RevisaResultados checks would also pass.
            if (proyecto.ArchivoZip.DimeSiTengoResultadosAlmacenados(XdElemento.CodElemento))
            {
                pars.Add("Elemento", XdElemento);
                await DialogService.OpenAsync<GraficoEscenarios>(XdElemento.NomElem, pars, new DialogOptions()
                {
                    Draggable = false,
                    Resizable = true,
                    Width = "90%",
                    Height = "90%",
                    CloseDialogOnEsc = true,
                    CloseDialogOnOverlayClick = true
                });
            }
            else if (XdElemento.CodTipoElem==eTipoElemento.Conector || XdElemento.CodTipoElem==eTipoElemento.Generica)
            {
                
                // Reached only when the button was shown through a RevisaResultados check for a
                // Generica or Conector element; these types get a message instead of a chart.
                await this.ShowMensaje("Sin resultados para mostrar");
            }
            else
            {
                // Any other type without stored results reaches GestorGraficos, which receives the
                // same "Elemento" parameter.
                pars.Add("Elemento", XdElemento);
                await DialogService.OpenAsync<GestorGraficos>(XdElemento.NomElem, pars, new DialogOptions()
                {
                    Draggable = false,
                    Resizable = true,
                    Width = "90%",
                    Height = "90%",
                    CloseDialogOnEsc = true,
                    CloseDialogOnOverlayClick = true
                });
            }
        }
        /// <summary>
        /// Tenemos la opción de abrir la ficha de entrada de datos del modelo AQTCal
        /// </summary>
        private bool ActivaBotonAqtCal()
        {
            // Starts false so that a disabled AqtCal flag or a type outside the list keeps the
            // button hidden.
            bool retorno = false;
            // The scenario must have AqtCal turned on; only then is the element type checked.
            if(Listas.XdEscenario.AqtCal == true)
            {
                switch (XdElemento.CodTipoElem)
                {
                    case eTipoElemento.Embalse:
                    case eTipoElemento.Conduccion:
                    case eTipoElemento.TomaDirecta:      //misma ficha que Aportacion
                    case eTipoElemento.Consumo:          //misma ficha que Aportacion
                    case eTipoElemento.Aportacion:
                    case eTipoElemento.AcuiferoElem:
                    case eTipoElemento.AcuiferoLimite:
                    case eTipoElemento.PozoExtraccionElem:
                    case eTipoElemento.PozoExtraccionLimite:
                    case eTipoElemento.NodoConfinadoElem:
                    case eTipoElemento.NodoConfinadoLimite:
                    case eTipoElemento.PozoInyeccionElem:
                        retorno = true;
                        break;
                }
            }
            return retorno;
        }
        /// <summary>
        /// Opens the water-quality sheet for the types accepted by ActivaBotonAqtCal. The parameter
        /// is added inside each case, so a type with no case opens nothing and pars stays empty.
        /// </summary>
        public async Task btnEditarAqtCalAsync()
        {
            Dictionary<string, object> pars = new Dictionary<string, object>();
            // The four groups here cover every type that ActivaBotonAqtCal lets through, so a
            // visible button always opens a sheet.
            switch (XdElemento.CodTipoElem)
            {
                case eTipoElemento.Embalse:
                    pars.Add("Elemento", XdElemento);
                    await DialogService.OpenAsync<FichaCalidadEmbalse>(XdElemento.NomElem, pars, new DialogOptions()
                    {
                        Draggable = false,
                        Resizable = true,
                        Width = "90%",
                        Height = "90%",
                        CloseDialogOnEsc = true,
                        CloseDialogOnOverlayClick = true
                    });
                    break;
                // TomaDirecta and Consumo share the Aportacion quality sheet, as the labels below
                // note.
                case eTipoElemento.Aportacion:
                case eTipoElemento.TomaDirecta:      //misma ficha que Aportacion
                case eTipoElemento.Consumo:          //misma ficha que Aportacion
                    pars.Add("Elemento", XdElemento);
                    await DialogService.OpenAsync<AportacionCalidad>(XdElemento.NomElem, pars, new DialogOptions()
                    {
                        Draggable = false,
                        Resizable = true,
                        Width = "50%",
                        Height = "90%",
                        CloseDialogOnEsc = true,
                        CloseDialogOnOverlayClick = true
                    });
                    break;
                case eTipoElemento.Conduccion:
                    pars.Add("Elemento", XdElemento);
                    await DialogService.OpenAsync<FichaCalidadConduccion>(XdElemento.NomElem, pars, new DialogOptions()
                    {
                        Draggable = false,
                        Resizable = true,
                        Width = "90%",
                        Height = "90%",
                        CloseDialogOnEsc = true,
                        CloseDialogOnOverlayClick = true
                    });
                    break;
                // All groundwater variants share one quality sheet at half width.
                case eTipoElemento.AcuiferoElem:
                case eTipoElemento.AcuiferoLimite:
                case eTipoElemento.PozoExtraccionElem:
                case eTipoElemento.PozoExtraccionLimite:
                case eTipoElemento.NodoConfinadoElem:
                case eTipoElemento.NodoConfinadoLimite:
                case eTipoElemento.PozoInyeccionElem:
                    pars.Add("Elemento", XdElemento);
                    await DialogService.OpenAsync<FichaCalidadAcuifero>(XdElemento.NomElem, pars, new DialogOptions()
                    {
                        Draggable = false,
                        Resizable = true,
                        Width = "50%",
                        Height = "90%",
                        CloseDialogOnEsc = true,
                        CloseDialogOnOverlayClick = true
                    });
                    break;
            }
        }
        /// <summary>
        /// Permitimos editar datos para RISK desde seran pantalal general
        /// </summary>
        private bool ActivaBotonRISK()
        {
            // Only RISK-model scenarios show this button, and only for reservoirs, demands,
            // returns and diverting intakes.
            if (Listas.XdEscenario.CodModelo == ECodModelo.RISK)
            {
                switch (XdElemento.CodTipoElem)
                {
                    case eTipoElemento.Embalse:
                    case eTipoElemento.Demanda:
                    case eTipoElemento.Retornos:
                    case eTipoElemento.TomaDirDerivadora:
                        return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Opens the RISK data sheet for the element with the same 90% dialog options as the other
        /// sheets.
        /// </summary>
        public async Task btnEditarRISKAsync()
        {
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("Elemento", XdElemento);
            // Title is the type label followed by the name. EticElemento is indexed by the enum's
            // integer value, so with CodTipoElem equal to 3 the title reads EticElemento[3] + ": "
            // + NomElem. The array needs an entry for every value that can reach here, or the
            // indexer throws.
            await DialogService.OpenAsync<RISK_DatosElementos>(Comm.EticElemento[(int)XdElemento.CodTipoElem] + ": " + XdElemento.NomElem, pars, new DialogOptions()
                    {
                        Draggable = false,
                        Resizable = true,
                        Width = "90%",
                        Height = "90%",
                        CloseDialogOnEsc = true,
                        CloseDialogOnOverlayClick = true
                    });
        }
        /// <summary>
        /// Permitimos editar datos para SegAQT desde seran pantalal general
        /// </summary>
        private bool ActivaBotonSEG()
        {
            // Only SEG-model scenarios show this button, for reservoirs, conductions, hydro
            // plants, direct intakes, returns and inflows.
            if (Listas.XdEscenario.CodModelo == ECodModelo.SEG )
            {
                switch (XdElemento.CodTipoElem)
                {
                    case eTipoElemento.Embalse:
                    case eTipoElemento.Conduccion:
                    case eTipoElemento.CentralHidro:
                    case eTipoElemento.TomaDirecta:
                    case eTipoElemento.Retornos:
                    case eTipoElemento.Aportacion:
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Dark when Listas.sG_Elementos contains an entry whose CodElemento equals this element's
        /// code; Lighter when the list is null or has no match. The render method applies it to the
        /// SEG button so the two states look different.
        /// </summary>
        private Shade BotonSeg_Shade
        {
            get
            {
                // The null test comes first so Any is never called on a missing list.
                if (Listas.sG_Elementos != null && Listas.sG_Elementos.Any(o => o.CodElemento == XdElemento.CodElemento))
                {
                    return Shade.Dark;
                }
                return Shade.Lighter;
            }
        }
        /// <summary>
        /// Opens FichaAforoElemento with a title built the same way as the RISK sheet, with the
        /// same indexing requirement on EticElemento.
        /// </summary>
        public async Task btnEditarSEGAsync()
        {
            Dictionary<string, object> pars = new Dictionary<string, object>();
            pars.Add("Elemento", XdElemento);
            // The title indexes EticElemento by the enum's integer value in the same way as the
            // RISK dialog above.
            await DialogService.OpenAsync<FichaAforoElemento>(Comm.EticElemento[(int)XdElemento.CodTipoElem] + ": " + XdElemento.NomElem, pars, new DialogOptions()
            {
                Draggable = false,
                Resizable = true,
                Width = "90%",
                Height = "90%",
                CloseDialogOnEsc = true,
                CloseDialogOnOverlayClick = true
            });
        }


        /// <summary>
        /// The name is already stored in XdElemento by the input's change binder, so this handler
        /// only notifies the parent with the same instance.
        /// </summary>
        private void Guardar(MouseEventArgs Valor)
        {
            //Simplemente lanzamos el evento para que el componente padre guarde los cambios
            NombreChanged.InvokeAsync(XdElemento);
        }
        /// <summary>
        /// Only shows a message dialog; it is wired to the first header button.
        /// </summary>
        private async Task Dibujo()
        {
            await ShowMensaje("Diseño gráfico de la línea pendiente de programar");
        }
        /// <summary>
        /// Lists the types for which the first header button is visible: inflows, intakes,
        /// transfers, conductions, pumps, recharge, hydro plants and consumption. Every other type
        /// hides it.
        /// </summary>
        private bool EditarDibujo
        {
            get
            {
                switch (XdElemento.CodTipoElem)
                {
                    case eTipoElemento.Aportacion:case eTipoElemento.Cabecera:
                    case eTipoElemento.TomaDirecta:
                    case eTipoElemento.Transferencia:
                    case eTipoElemento.Conduccion:
                    case eTipoElemento.SalidaDesde:
                    case eTipoElemento.EntradaA:
                    case eTipoElemento.ConduccionTipo4:
                    case eTipoElemento.ConduccionTipo5:
                    case eTipoElemento.Bombeo:
                    case eTipoElemento.BombeoAdicional:
                    case eTipoElemento.Recarga:
                    case eTipoElemento.CentralHidro:
                    case eTipoElemento.Consumo:
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Sequence numbers passed to the builder identify each position for Blazor's diffing. They
        /// must stay literal, unique and in increasing order in the source, so a new element takes
        /// new numbers instead of reusing or computing them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The outer div is always emitted, so the component keeps a root node even without an
            // element.
            builder.OpenElement(0, "div");
            // Guard for every helper below: ActivaBoton methods, BotonSeg_Shade and EditarDibujo
            // all dereference XdElemento.
            if (XdElemento != null)
            {
                builder.OpenElement(1, "div");
                builder.AddAttribute(2, "class", "propiedades_elemento shadow");
                builder.OpenElement(3, "div");
                builder.AddAttribute(4, "class", "card");

                // Header: type label on the left, element code on the right, then the name input
                // and the two small buttons.
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "class", "card-header");
                builder.OpenElement(7, "div");
                builder.OpenElement(8, "p");
                builder.AddAttribute(9, "class", "cabecera letra-sm float-left");
                builder.AddContent(10, General.DameTipoElemento((int)XdElemento.CodTipoElem));
                builder.CloseElement();
                builder.OpenElement(11, "p");
                builder.AddAttribute(12, "class", "cabecera letra-sm float-right");
                builder.AddContent(13, XdElemento.CodElemento);
                builder.CloseElement();
                builder.CloseElement();

                // Name input bound by hand, which is the same code a Razor @bind would produce.
                builder.OpenElement(14, "input");
                builder.AddAttribute(15, "class", "input-box");
                builder.AddAttribute(16, "value", BindConverter.FormatValue(XdElemento.NomElem));
                // The binder runs on the change event, when the input loses focus, and assigns the
                // new text to XdElemento.NomElem at once; nothing reaches the parent until the
                // save button is pressed.
                builder.AddAttribute(17, "onchange", EventCallback.Factory.CreateBinder(this, value => XdElemento.NomElem = value, XdElemento.NomElem));
                // Tells the renderer that the change event updates the value attribute, so a later
                // render keeps the typed text and the attribute in sync.
                builder.SetUpdatesAttributeName("value");
                builder.CloseElement();

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "float-left");
                // Visible follows EditarDibujo, and Disabled is set to true, so the button can
                // show while clicks do not run Dibujo.
                builder.OpenComponent<RadzenButton>(20);
                builder.AddAttribute(21, "Icon", "opacity");
                builder.AddAttribute(22, "IconColor", "var(--rz-warning)");
                builder.AddAttribute(23, "Size", ButtonSize.ExtraSmall);
                builder.AddAttribute(24, "Variant", Variant.Text);
                builder.AddAttribute(25, "ButtonStyle", ButtonStyle.Warning);
                // Visibility is recomputed on each render from the current element type.
                builder.AddAttribute(26, "Visible", EditarDibujo);
                builder.AddAttribute(27, "Disabled", true);
                builder.AddAttribute(28, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Dibujo));
                builder.CloseComponent();
                builder.CloseElement();

                // Save button on the right; its click raises NombreChanged through Guardar.
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "float-right");
                builder.OpenComponent<RadzenButton>(31);
                builder.AddAttribute(32, "Icon", "save");
                builder.AddAttribute(33, "Size", ButtonSize.ExtraSmall);
                builder.AddAttribute(34, "IconColor", "var(--rz-black)");
                builder.AddAttribute(35, "Variant", Variant.Text);
                builder.AddAttribute(36, "ButtonStyle", ButtonStyle.Secondary);
                // The handler receives the MouseEventArgs of the click but does not read them.
                builder.AddAttribute(37, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, Guardar));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                // Body holds the action buttons. Each one is always added to the tree and is shown
                // or hidden only through its Visible attribute.
                builder.OpenElement(38, "div");
                builder.AddAttribute(39, "class", "card-body");

                // Visible unless the element is Generica or Conector.
                builder.OpenComponent<RadzenButton>(40);
                builder.AddAttribute(41, "ButtonStyle", ButtonStyle.Secondary);
                builder.AddAttribute(42, "ButtonType", ButtonType.Button);
                builder.AddAttribute(43, "class", "btn");
                builder.AddAttribute(44, "Visible", ActivaBotonEditar());
                builder.AddAttribute(45, "Text", TX.Caracteristicas);
                builder.AddAttribute(46, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnEditarAsync));
                builder.CloseComponent();

                builder.OpenComponent<RadzenButton>(47);
                builder.AddAttribute(48, "ButtonStyle", ButtonStyle.Secondary);
                builder.AddAttribute(49, "ButtonType", ButtonType.Button);
                builder.AddAttribute(50, "class", "btn");
                builder.AddAttribute(51, "Visible", ActivaBotonAqtCal());
                builder.AddAttribute(52, "Text", TX.EditarAqtCal);
                builder.AddAttribute(53, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnEditarAqtCalAsync));
                builder.CloseComponent();

                builder.OpenComponent<RadzenButton>(54);
                builder.AddAttribute(55, "ButtonStyle", ButtonStyle.Secondary);
                builder.AddAttribute(56, "ButtonType", ButtonType.Button);
                builder.AddAttribute(57, "class", "btn");
                builder.AddAttribute(58, "Visible", ActivaBotonRISK());
                builder.AddAttribute(59, "Text", TX.EditarRISK);
                builder.AddAttribute(60, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnEditarRISKAsync));
                builder.CloseComponent();

                // The SEG button uses the Info style, and its shade comes from BotonSeg_Shade on
                // every render.
                builder.OpenComponent<RadzenButton>(61);
                builder.AddAttribute(62, "ButtonStyle", ButtonStyle.Info);
                builder.AddAttribute(63, "ButtonType", ButtonType.Button);
                builder.AddAttribute(64, "class", "btn");
                builder.AddAttribute(65, "Visible", ActivaBotonSEG());
                // The shade reflects the state of Listas.sG_Elementos at render time; it changes
                // only when the component renders again.
                builder.AddAttribute(66, "Shade", BotonSeg_Shade);
                builder.AddAttribute(67, "Text", TX.SG_EditaSEG);
                builder.AddAttribute(68, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnEditarSEGAsync));
                builder.CloseComponent();

                // Full-width results button, shown when ActivaBotonGraficos finds stored or
                // computable results.
                builder.OpenComponent<RadzenButton>(69);
                builder.AddAttribute(70, "ButtonStyle", ButtonStyle.Success);
                builder.AddAttribute(71, "ButtonType", ButtonType.Button);
                builder.AddAttribute(72, "Size", ButtonSize.Small);
                builder.AddAttribute(73, "class", "btn-block");
                builder.AddAttribute(74, "Visible", ActivaBotonGraficos());
                builder.AddAttribute(75, "Text", TX.Graficoresultados);
                builder.AddAttribute(76, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnGraficosAsync));
                builder.CloseComponent();

                // These three closes match the card-body, card and propiedades_elemento divs
                // opened above, in reverse order.
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        /// <summary>
        /// Shows a short modal message and returns once the user closes it.
        /// </summary>
        private async Task ShowMensaje(string Mensaje)
        {
            // The dialog title is fixed. The content is a render fragment built from the captured
            // message, and clicking the overlay also closes the dialog.
            await DialogService.OpenAsync("MiraRa", ds =>
            {
                return (builder) =>
                {
                    // This fragment has its own builder, so its sequence numbers start again at 0
                    // without clashing with the panel's.
                    builder.OpenElement(0, "div");
                    builder.OpenElement(1, "h4");
                    builder.AddContent(2, Mensaje);
                    builder.CloseElement();
                    builder.CloseElement();
                };
            }, new DialogOptions() { CloseDialogOnOverlayClick = true });
        }
    }
}
