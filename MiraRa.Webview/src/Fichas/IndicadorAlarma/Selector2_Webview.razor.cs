/*
 * Shows a dropdown of the scenario's system-state alarm indicators next to a split button that
 * creates a new one or edits the chosen one. The parent binds Valor and ValorChanged. Each time
 * Valor is set, the matching element is looked up and kept in current, which decides what the
 * button does. Nuevo adds a fully numbered element to the scenario's element list first and only
 * then opens the edit dialog on it. The dialog therefore edits the very object that is already in
 * the list.
 */
namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    using MiraRa.CSV;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Radzen;
    using Radzen.Blazor;
    using System.Collections.Generic;
    using System.Linq;

    public class SelectorIndicAlarma : ComponentBase
    {
        [Inject]
        private DialogService dialogo { get; set; }

        [Inject]
        private MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }

        private int? _Valor;
        /// <summary>
        /// The element in proyecto.Escenario.ListaElementos whose CodElemento equals _Valor, or
        /// null when there is no value or no match.
        /// </summary>
        private XDElemento current;
        [Parameter]
        public int? Valor { get => _Valor; set
            {
                _Valor = value;
                // A null value matches nothing, so clearing the selection also clears current.
                current = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == value);
            }
        }

        [Parameter]
        public EventCallback<int?> ValorChanged { get; set; }

        void btnAction(RadzenSplitButtonItem item)
        {
            // A null item means the main part of the button was clicked rather than a menu entry.
            // The choice then follows current: with no matching element it creates, otherwise it
            // edits.
            if(item == null)
            {
                if (current == null)
                    Nuevo();
                else
                    Editar();
                return;
            }

            // Menu values are the strings "1" and "2" set in BuildRenderTree, so int.Parse always
            // gets a number here.
            switch (int.Parse(item.Value))
            {
                case 1:
                    Nuevo();
                    break;
                case 2:
                    Editar();
                    break;

                // Any other number falls back to creating, the same as "1".
                default:
                    Nuevo();
                    break;
            }
        }
        void Editar()
        {
            // Nothing opens when no element matches the selection.
            if (current != null)
            {
                var parametros = new Dictionary<string, object>
                {
                    { "Elemento", current }
                };

                dialogo.OpenAsync<FichaIndicadorAlarma>("Editar Indicador Estado del Sistema", parametros, new DialogOptions() { ShowClose = false, Height = "600px", Width = "1015px" });
            }
        }
        void Nuevo()
        {
            // CodElemento is the highest code over every element type plus one, so it is unique
            // across the whole list, and an empty list gives 1. NumUser counts only alarm
            // indicators: existing alarm numbers 1 and 3 give 4 and the name "Indicador alarma nº
            // 4".
            var ie = new XDElemento()
            {
                CodElemento = (proyecto.Escenario.ListaElementos?.Max(o => (int?)o.CodElemento) ?? 0) + 1,
                CodTipoElem = eTipoElemento.IndicadorEstadoSistema,
                NumUser = ((proyecto.Escenario.ListaElementos?.Where(o => o.CodTipoElem == eTipoElemento.IndicadorEstadoSistema)?.Max(o => o.NumUser)) ?? 0) + 1,

            };
            ie.NomElem = $"Indicador alarma nº {ie.NumUser}";

            // The element is added before the dialog opens, so it stays in the list even if the
            // dialog is closed without changes.
            proyecto.Escenario.ListaElementos.Add(ie);
            
            var parametros = new Dictionary<string, object>
                {
                    { "Elemento", ie }
                };

            // OpenAsync is not awaited, so Nuevo returns while the dialog is still open.
            dialogo.OpenAsync<FichaIndicadorAlarma>("Nuevo Indicador Estado del Sistema", parametros, new DialogOptions() { ShowClose = false, Height = "600px", Width = "1015px" });
        }

        void ValueChanged(int? Valor)
        {
            // The backing field is set directly, which leaves current unchanged until the parent
            // pushes Valor back through the parameter.
            _Valor = Valor;
            ValorChanged.InvokeAsync(_Valor);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            const string estiloContenedor = "display: flex;\r\n        justify-content: flex-start;\r\n    align-items: center;\r\n    flex-wrap: wrap;\r\n    flex-direction: row;gap: 10px;";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", estiloContenedor);

            builder.OpenElement(2, "div");
            builder.OpenComponent<RadzenDropDown<int?>>(3);
            // Items are shown by NomElem, and the chosen CodElemento becomes the int? value.
            // AllowClear lets the user send null.
            builder.AddAttribute(4, "Data", (object)proyecto.Escenario.ListaIndicadoresAlarma(-1));
            builder.AddAttribute(5, "AllowClear", true);
            builder.AddAttribute(6, "Placeholder", "Regla operación");
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<int?>(this, ValueChanged));
            builder.AddAttribute(8, "Value", (object)Valor);
            builder.AddAttribute(9, "TextProperty", "NomElem");
            builder.AddAttribute(10, "ValueProperty", "CodElemento");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(12, "div");
            builder.OpenComponent<RadzenSplitButton>(13);
            // The label and the visibility of the Editar entry both follow whether a value is
            // selected.
            builder.AddAttribute(14, "Text", Valor.HasValue ? "Editar..." : "Nuevo...");
            builder.AddAttribute(15, "Click", EventCallback.Factory.Create<RadzenSplitButtonItem>(this, btnAction));
            builder.AddAttribute(16, "Size", ButtonSize.Small);
            builder.AddAttribute(17, "ButtonStyle", ButtonStyle.Primary);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<RadzenSplitButtonItem>(19);
                items.AddAttribute(20, "Text", "Nuevo");
                items.AddAttribute(21, "Value", "1");
                items.CloseComponent();

                items.OpenComponent<RadzenSplitButtonItem>(23);
                items.AddAttribute(24, "Text", "Editar");
                items.AddAttribute(25, "Value", "2");
                items.AddAttribute(26, "Visible", Valor.HasValue);
                items.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
