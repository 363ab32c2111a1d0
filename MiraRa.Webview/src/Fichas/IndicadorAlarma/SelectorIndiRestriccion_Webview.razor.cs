/*
 * Shows a dropdown of the scenario's restriction indicators bound to Valor and ValorChanged, and
 * keeps the matching element in current each time Valor is set. Nuevo and Editar follow the alarm
 * selector. Nuevo appends a numbered restriction element to the scenario and then opens
 * FichaIndicadorRestriccion on it. Editar opens that same dialog on current. The render tree holds
 * only the dropdown.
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

    public class SelectorIndicRestriccion : ComponentBase
    {
        [Inject]
        private DialogService dialogo { get; set; }

        [Inject]
        private MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }

        private int? _Valor;
        private XDElemento current;
        [Parameter]
        public int? Valor { get => _Valor; set
            {
                _Valor = value;
                // current is null when the value is null or no element has that code.
                current = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == value);
            }
        }

        [Parameter]
        public EventCallback<int?> ValorChanged { get; set; }

        void btnAction(RadzenSplitButtonItem item)
        {
            // With no item, the choice follows current: no match creates a new element, otherwise
            // the matched one is edited.
            if(item == null)
            {
                if (current == null)
                    Nuevo();
                else
                    Editar();
                return;
            }

            // Values other than 1 or 2 fall back to creating.
            switch (int.Parse(item.Value))
            {
                case 1:
                    Nuevo();
                    break;
                case 2:
                    Editar();
                    break;

                default:
                    Nuevo();
                    break;
            }
        }
        void Editar()
        {
            if (current != null)
            {
                var parametros = new Dictionary<string, object>
                {
                    { "Elemento", current }
                };

                dialogo.OpenAsync<FichaIndicadorRestriccion>("Editar Indicador Restricción", parametros, new DialogOptions() { ShowClose = false, Height = "600px", Width = "1015px" });
            }
        }
        void Nuevo()
        {
            // The code is unique across all elements, but the number counts only restriction
            // indicators. With element codes up to 40 and restriction numbers up to 2, the new
            // element gets code 41, number 3 and the name "Indicador Restricción nº 3".
            var ir = new XDElemento()
            {
                CodElemento = (proyecto.Escenario.ListaElementos?.Max(o => (int?)o.CodElemento) ?? 0) + 1,
                CodTipoElem = eTipoElemento.IndicadorRestriccion,
                NumUser = ((proyecto.Escenario.ListaElementos?.Where(o => o.CodTipoElem == eTipoElemento.IndicadorRestriccion)?.Max(o => o.NumUser)) ?? 0) + 1,

            };
            ir.NomElem = $"Indicador Restricción nº {ir.NumUser}";

            // Added before the dialog opens, so the dialog edits the element already in the list.
            proyecto.Escenario.ListaElementos.Add(ir);
            
            var parametros = new Dictionary<string, object>
                {
                    { "Elemento", ir }
                };

            // Not awaited, so the method returns while the dialog is open.
            dialogo.OpenAsync<FichaIndicadorRestriccion>("Nuevo Indicador Restricción", parametros, new DialogOptions() { ShowClose = false, Height = "600px", Width = "1015px" });
        }

        void ValueChanged(int? Valor)
        {
            // Only the field is set here, and current is refreshed when the parent sets Valor
            // again.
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
            // The list is shown by NomElem and selected by CodElemento. Clearing sends a null
            // value through ValueChanged.
            builder.AddAttribute(4, "Data", (object)proyecto.Escenario.ListaIndicadoresRestriccion(-1));
            builder.AddAttribute(5, "AllowClear", true);
            builder.AddAttribute(6, "Placeholder", "Restricción");
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<int?>(this, ValueChanged));
            builder.AddAttribute(8, "Value", (object)Valor);
            builder.AddAttribute(9, "TextProperty", "NomElem");
            builder.AddAttribute(10, "ValueProperty", "CodElemento");
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();
        }
    }
}
