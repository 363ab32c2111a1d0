/*
 * Shows the design-error results for either the whole model or a single element, with
 * OpcionEsquema choosing the mode. On initialization it runs the matching check, RevisaModelo or
 * RevisaDatos. It stores the result in the bound list parameter and reports it through the paired
 * Changed callback. A null list means the check has not finished yet, so BuildRenderTree shows a
 * waiting heading until a result arrives. The refresh button in model mode and the Acordeon's
 * Refresh in element mode re-run the same check and share the busy flag while it runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MiraRa.CSV;
using MiraRa.RevisionDatos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using Textos;

namespace MiraRa.Webview.Pages.Componentes
{
    public class VistaRevisionDatos : ComponentBase
    {
        [Inject]
        private DialogService dialogo { get; set; } = default!;

        [Inject]
        private MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; } = null!;

        [Parameter]
        public XDElemento? Elemento { get; set; }
        /// <summary>
        /// Shared by both refresh paths and passed as IsBusy to the button or the Acordeon, so the
        /// control that started a check shows progress until it finishes.
        /// </summary>
        private bool busy;

        /// <summary>
        /// True selects the whole-model check and false the single-element check; both
        /// OnInitializedAsync and BuildRenderTree read it, so it must not change after the
        /// component is created.
        /// </summary>
        [Parameter]
        public bool OpcionEsquema { get; set; }

        [Parameter]
        public CSV.ECodModelo CodModelo { get; set; } = CSV.ECodModelo.redar;

        [Parameter]
        public List<string>? IncidenciasElemento { get; set; }
        [Parameter]
        public EventCallback<List<string>> IncidenciasElementoChanged { get; set; }

        [Parameter]
        public List<RevisaDatos.InfoRevisaModelo>? IncidenciasModelo { get; set; }
        [Parameter]
        public EventCallback<List<RevisaDatos.InfoRevisaModelo>> IncidenciasModeloChanged { get; set; }

        /// <summary>
        /// Raised only from RevisaModelo, so element mode never reports fatal issues through it.
        /// </summary>
        [Parameter]
        public EventCallback<bool> HayIncidenciasFatales { get; set; }

        /// <summary>
        /// Passed only to the element check; the model check in RevisaModelo never sets
        /// RevisaDatosExternos.
        /// </summary>
        [Parameter]
        public bool OpcionDatosExternos { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            if (OpcionEsquema)
            {
                // Null and empty mean different things: null means the first check is still
                // pending, while an empty list skips the error panel but still renders the refresh
                // button below.
                if (IncidenciasModelo == null)
                {
                    builder.OpenElement(1, "h3");
                    builder.AddAttribute(2, "class", "alert-warning");
                    builder.AddContent(3, TX.Evaluandoincidenciasdiseno);
                    builder.CloseElement();
                }
                else
                {
                    if (IncidenciasModelo.Count > 0)
                    {
                        // Every builder call uses a fixed sequence number, which Blazor uses to
                        // match nodes between renders; any new call needs its own constant number,
                        // not a computed one.
                        RenderFragment cabecera = header =>
                        {
                            header.OpenElement(8, "h5");
                            header.AddAttribute(9, "class", "m-0 d-flex align-items-center");
                            header.OpenComponent<RadzenIcon>(10);
                            header.AddAttribute(11, "Icon", "fact_check");
                            header.AddAttribute(12, "Class", "me-1");
                            header.CloseComponent();
                            header.OpenElement(13, "b");
                            header.AddContent(14, TX.Controlerroresdiseno);
                            header.CloseElement();
                            header.CloseElement();
                        };

                        // For each InfoRevisaModelo it builds a card with an "Elemento | Posibles
                        // errores" header row. The row with the element name and one small
                        // paragraph per resultados entry is added only when hayMensajes is true,
                        // so an item without messages shows just the header row.
                        RenderFragment<RevisaDatos.InfoRevisaModelo> plantilla = item => card =>
                        {
                            RenderFragment contenido = content =>
                            {
                                content.OpenElement(27, "div");
                                content.AddAttribute(28, "class", "row");
                                content.OpenElement(29, "div");
                                content.AddAttribute(30, "class", "col");
                                content.OpenElement(31, "p");
                                content.AddContent(32, TX.Elemento);
                                content.CloseElement();
                                content.CloseElement();
                                content.AddMarkupContent(33, "\r\n                                            ");
                                content.OpenElement(34, "div");
                                content.AddAttribute(35, "class", "col");
                                content.OpenElement(36, "p");
                                content.AddContent(37, TX.Posibleserrores);
                                content.CloseElement();
                                content.CloseElement();
                                content.CloseElement();
                                if (item.hayMensajes)
                                {
                                    content.OpenElement(38, "div");
                                    content.AddAttribute(39, "class", "row");
                                    content.OpenElement(40, "div");
                                    content.AddAttribute(41, "class", "col");
                                    content.OpenElement(42, "p");
                                    content.AddContent(43, item.NomElemento);
                                    content.CloseElement();
                                    content.CloseElement();
                                    content.AddMarkupContent(44, "\r\n                                                ");
                                    content.OpenElement(45, "div");
                                    content.AddAttribute(46, "class", "col");
                                    foreach (var res in item.resultados)
                                    {
                                        content.OpenElement(47, "p");
                                        content.OpenElement(48, "small");
                                        content.AddContent(49, res);
                                        content.CloseElement();
                                        content.CloseElement();
                                    }
                                    content.CloseElement();
                                    content.CloseElement();
                                }
                            };

                            card.OpenComponent<RadzenCard>(25);
                            card.AddAttribute(26, "ChildContent", contenido);
                            card.CloseComponent();
                        };

                        RenderFragment lista = list =>
                        {
                            list.OpenComponent<RadzenDataList<RevisaDatos.InfoRevisaModelo>>(19);
                            list.AddAttribute(20, "PageSize", 4);
                            list.AddAttribute(21, "WrapItems", true);
                            list.AddAttribute(22, "AllowPaging", true);
                            // The list pages through the results four cards at a time and wraps
                            // them; the cast only changes the static type passed as Data.
                            list.AddAttribute(23, "Data", (IEnumerable<RevisaDatos.InfoRevisaModelo>)IncidenciasModelo);
                            list.AddAttribute(24, "Template", plantilla);
                            list.CloseComponent();
                        };

                        RenderFragment cuerpo = body =>
                        {
                            body.OpenComponent<RadzenCard>(16);
                            body.AddAttribute(17, "Class", "mt-3");
                            body.AddAttribute(18, "ChildContent", lista);
                            body.CloseComponent();
                        };

                        RenderFragment resumenTexto = text =>
                        {
                            text.OpenElement(54, "b");
                            // This counts InfoRevisaModelo entries, not individual messages; for
                            // example, three elements carrying five resultados in total display "3
                            // Errores".
                            text.AddContent(55, IncidenciasModelo.Count);
                            text.AddContent(56, " Errores");
                            text.CloseElement();
                        };

                        RenderFragment resumen = summary =>
                        {
                            summary.OpenComponent<RadzenCard>(51);
                            summary.AddAttribute(52, "class", "mt-3");
                            summary.AddAttribute(53, "ChildContent", resumenTexto);
                            summary.CloseComponent();
                        };

                        // The panel starts collapsed, so the user first sees the header and the
                        // summary card with the count; the paged card list appears on expand.
                        builder.OpenComponent<RadzenPanel>(4);
                        builder.AddAttribute(5, "AllowCollapse", true);
                        builder.AddAttribute(6, "Collapsed", true);
                        builder.AddAttribute(7, "HeaderTemplate", cabecera);
                        builder.AddAttribute(15, "ChildContent", cuerpo);
                        builder.AddAttribute(50, "SummaryTemplate", resumen);
                        builder.CloseComponent();
                    }
                    // Rendered whenever a model result exists, even an empty one, so the check can
                    // be repeated after the model has been edited.
                    builder.OpenComponent<RadzenButton>(57);
                    builder.AddAttribute(58, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, args => RevisarEsquema()));
                    builder.AddAttribute(59, "IsBusy", busy);
                    builder.AddAttribute(60, "Icon", "refresh");
                    builder.AddAttribute(61, "ButtonStyle", ButtonStyle.Light);
                    builder.CloseComponent();
                }
            }
            else if (IncidenciasElemento == null)
            {
                builder.OpenElement(62, "h3");
                builder.AddAttribute(63, "class", "alert-warning");
                builder.AddContent(64, TX.Evaluandoincidenciasdiseno);
                builder.CloseElement();
            }
            else
            {
                // Each message string becomes its own small paragraph inside the Acordeon body, in
                // list order.
                RenderFragment paneles = panels =>
                {
                    foreach (var panel in IncidenciasElemento)
                    {
                        panels.OpenElement(74, "p");
                        panels.OpenElement(75, "small");
                        panels.AddContent(76, panel);
                        panels.CloseElement();
                        panels.CloseElement();
                    }
                };

                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "marginTop");
                builder.OpenComponent<Acordeon>(67);
                builder.AddAttribute(68, "Collapsed", true);
                builder.AddAttribute(69, "Title", TX.Incidencias);
                // Passed as text, so two messages show "2" and an empty list shows "0".
                builder.AddAttribute(70, "Value", IncidenciasElemento.Count.ToString());
                // The argument the Acordeon supplies is ignored; any Refresh simply re-runs the
                // element check.
                builder.AddAttribute(71, "Refresh", EventCallback.Factory.Create(this, (object args) => RevisarElemento()));
                builder.AddAttribute(72, "IsBusy", busy);
                builder.AddAttribute(73, "ChildContent", paneles);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The check always runs, so a non-null list supplied by the parent is shown at first and
        /// then replaced by the fresh result. Blazor renders while the await is pending, which is
        /// when the waiting heading appears for a null list.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                if (OpcionEsquema)
                {
                    IncidenciasModelo = await RevisaModelo();
                    await IncidenciasModeloChanged.InvokeAsync(IncidenciasModelo);
                }
                else
                {
                    IncidenciasElemento = await RevisaDatos();
                    await IncidenciasElementoChanged.InvokeAsync(IncidenciasElemento);
                }
            }
            catch (Exception ex)
            {
                // On failure the list keeps its previous value, so with no parent-supplied list
                // the waiting heading stays on screen under the alert.
                await dialogo.Alert(ex.ToString());
            }
            await base.OnInitializedAsync();
        }

        /// <summary>
        /// A new checker is built on every call, with this component's model code and external-data
        /// option. Elemento is dereferenced with the null-forgiving operator, so element mode
        /// relies on the parent supplying it.
        /// </summary>
        public async Task<List<string>> RevisaDatos()
        {
            var revisa = new RevisaDatos() { CodModelo = this.CodModelo, RevisaDatosExternos = OpcionDatosExternos };

            var incidencias = await revisa.RevisaElementoAsync(Elemento!, proyecto, true);
            return incidencias;
        }

        /// <summary>
        /// The fatal flag is reported before the result is returned, so during initialization the
        /// parent receives HayIncidenciasFatales before IncidenciasModeloChanged.
        /// </summary>
        public async Task<List<RevisaDatos.InfoRevisaModelo>> RevisaModelo()
        {
            var revisa = new RevisaDatos() { CodModelo = this.CodModelo };
            var resultado = await revisa.RevisaModeloAsync(proyecto);

            await HayIncidenciasFatales.InvokeAsync(revisa.HayIncidenciasFatales);

            return resultado;
        }


        /// <summary>
        /// Because the Refresh callback targets this component, Blazor re-renders at its first
        /// await and again when it completes. That shows busy as true during the check and false
        /// afterwards, and the parent's bound list is updated through IncidenciasElementoChanged
        /// before the redraw.
        /// </summary>
        private async Task RevisarElemento()
        {
            busy = true;
            try
            {
                IncidenciasElemento = await RevisaDatos();
                await IncidenciasElementoChanged.InvokeAsync(IncidenciasElemento);
                await InvokeAsync(() => { StateHasChanged(); });
            }
            catch (Exception ex)
            {
                await dialogo.Alert(ex.ToString());
            }
            finally
            {
                busy = false;
            }
        }

        /// <summary>
        /// Same busy handling as RevisarElemento; the parent receives HayIncidenciasFatales, raised
        /// inside RevisaModelo, and then the result through IncidenciasModeloChanged.
        /// </summary>
        private async Task RevisarEsquema()
        {
            busy = true;
            try
            {
                IncidenciasModelo = await RevisaModelo();
                await IncidenciasModeloChanged.InvokeAsync(IncidenciasModelo);
                await InvokeAsync(() => { StateHasChanged(); });
            }
            catch (Exception ex)
            {
                await dialogo.Alert(ex.ToString());
            }
            finally
            {
                busy = false;
            }
        }
    }
}
