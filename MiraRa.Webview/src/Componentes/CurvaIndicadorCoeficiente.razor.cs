/*
 * Renders an editable grid backed directly by the scenario's shared XDIAVolCoefs list from the
 * injected project, filtering it on every render with EsDeLaCurva against the two parameters. Rows
 * for existing pairs bind their inputs straight to the list objects, so typing changes the
 * scenario in place, and their remove button deletes that object from the list. The bottom entry
 * row binds to the pending Nuevo object. AgregaItem stamps it with the current code and month,
 * appends it to the list, swaps in a blank object and moves focus back to the first entry input,
 * which is captured into ElemFocus during rendering.
 */
using MiraRa.CSV;
using MiraRa.Webview.Clases;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
namespace MiraRa.Webview.Pages.Componentes
{
    public class CurvaIndicadorCoeficiente:ComponentBase
    {
        /// <summary>
        /// Bare attribute added to every rendered element so that the component's scoped style
        /// rules match it; any new element in BuildRenderTree needs it too.
        /// </summary>
        private const string Ambito = "b-po864n8isy";

        [Inject] private MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }
        [Parameter] public int CodCorrecion { get; set; }
        /// <summary>
        /// Null is a valid selection: EsDeLaCurva compares with ==, so a null Mes shows only pairs
        /// whose Mes is also null.
        /// </summary>
        [Parameter] public int? Mes { get; set; }

        /// <summary>
        /// Assigned by the reference capture on the entry row's first input, so it stays null until
        /// the first render has run.
        /// </summary>
        private InputDecimal<double> ElemFocus;
        /// <summary>
        /// Holds what is typed in the entry row; this very object is what gets added to the list.
        /// </summary>
        public XD_IAVolCoef Nuevo { get; set; } = new XD_IAVolCoef();

        /// <summary>
        /// Takes out the object bound to the row, not a copy; the re-render rebuilds the filtered
        /// list without it.
        /// </summary>
        private void btnRemoveSerie(XD_IAVolCoef item)
        {
            proyecto.Escenario.XDIAVolCoefs.Remove(item);
            StateHasChanged();
        }
        private void btnAddSerie()
        {
            if (IsComplete())
            {
                AgregaItem();
            }
        }

        private bool IsComplete()
        {
            return true;
        }
        /// <summary>
        /// Code and month are stamped at click time, so the pair joins whichever curve is selected
        /// then. Nuevo must be replaced before rendering, or the entry row would stay bound to the
        /// object now in the list and further typing would edit it. The first render shows the
        /// cleared row before focus moves. Example: with CodCorrecion 3 and Mes 5, entering 120 and
        /// 0.8 appends {3, 5, 120, 0.8} and resets both inputs to defaults.
        /// </summary>
        private async void AgregaItem()
        {
            Nuevo.CodCorreccion = CodCorrecion;
            Nuevo.Mes = Mes;
            proyecto.Escenario.XDIAVolCoefs.Add(Nuevo);
            Nuevo = new XD_IAVolCoef();
            StateHasChanged();
            await  ElemFocus.FocusAsync();
            StateHasChanged();
        }
        private void btnPaste()
        {

        }
        private void btnCopiar()
        {

        }

        /// <summary>
        /// Used both to choose between the data rows and the empty message and to filter the rows.
        /// </summary>
        private bool EsDeLaCurva(XD_IAVolCoef o)
        {
            return o.CodCorreccion == CodCorrecion && o.Mes == Mes;
        }

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match elements between renders;
        /// keep them unique and do not compute them.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, Ambito);
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "tabla");
            builder.AddAttribute(4, Ambito);
            builder.OpenElement(5, "table");
            builder.AddAttribute(6, "class", "table-hover");
            builder.AddAttribute(7, Ambito);

            builder.OpenElement(8, "thead");
            builder.AddAttribute(9, Ambito);
            builder.OpenElement(10, "tr");
            builder.AddAttribute(11, Ambito);
            builder.OpenElement(12, "th");
            builder.AddAttribute(13, Ambito);
            builder.AddContent(14, Textos.TX.ValordelIndicador);
            builder.CloseElement();
            builder.OpenElement(15, "th");
            builder.AddAttribute(16, Ambito);
            builder.AddContent(17, Textos.TX.Coeficientecorrectorasignacion);
            builder.CloseElement();
            builder.OpenElement(18, "th");
            builder.AddAttribute(19, Ambito);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(20, "tbody");
            builder.AddAttribute(21, Ambito);
            // An empty selection gets a single message row instead of an empty virtualized list.
            if (proyecto.Escenario.XDIAVolCoefs.Any(EsDeLaCurva))
            {
                builder.OpenComponent<Virtualize<XD_IAVolCoef>>(22);
                // A fresh snapshot each render; it holds references to the list's objects, so
                // edits reach the scenario, while adds and removes appear only on the next render.
                builder.AddAttribute(23, "Items", (ICollection<XD_IAVolCoef>)proyecto.Escenario.XDIAVolCoefs.Where(EsDeLaCurva).ToList());
                // Each row's lambdas close over its own item, so bindings and the remove click act
                // on that row's object.
                builder.AddAttribute(24, "ChildContent", (RenderFragment<XD_IAVolCoef>)(item => fila =>
                {
                    fila.OpenElement(25, "tr");
                    fila.AddAttribute(26, Ambito);

                    fila.OpenElement(27, "td");
                    fila.AddAttribute(28, Ambito);
                    fila.OpenComponent<InputDecimal<double>>(29);
                    fila.AddAttribute(30, "class", "form-control");
                    fila.AddAttribute(31, "Value", item.Volumen);
                    // Writes into the shared object at once; there is no separate save step or
                    // undo.
                    fila.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<double>(this, valor => item.Volumen = valor));
                    // Together with Value and ValueChanged this forms the two-way binding that
                    // bind-Value would produce.
                    fila.AddAttribute(33, "ValueExpression", (Expression<Func<double>>)(() => item.Volumen));
                    fila.CloseComponent();
                    fila.CloseElement();

                    fila.OpenElement(34, "td");
                    fila.AddAttribute(35, Ambito);
                    fila.OpenComponent<InputDecimal<double>>(36);
                    fila.AddAttribute(37, "Value", item.Coeficiente);
                    fila.AddAttribute(38, "ValueChanged", EventCallback.Factory.Create<double>(this, valor => item.Coeficiente = valor));
                    fila.AddAttribute(39, "ValueExpression", (Expression<Func<double>>)(() => item.Coeficiente));
                    fila.CloseComponent();
                    fila.CloseElement();

                    fila.OpenElement(40, "td");
                    fila.AddAttribute(41, Ambito);
                    fila.OpenComponent<RadzenButton>(42);
                    fila.AddAttribute(43, "ButtonStyle", ButtonStyle.Danger);
                    fila.AddAttribute(44, "ButtonType", ButtonType.Button);
                    fila.AddAttribute(45, "Size", ButtonSize.Small);
                    fila.AddAttribute(46, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, () => btnRemoveSerie(item)));
                    fila.AddAttribute(47, "Icon", "remove_circle_outline");
                    fila.CloseComponent();
                    fila.CloseElement();

                    fila.CloseElement();
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(48, "tr");
                builder.AddAttribute(49, Ambito);
                builder.OpenElement(50, "td");
                builder.AddAttribute(51, Ambito);
                builder.AddContent(52, Textos.TX.Nohaydatos);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Always rendered, even with no data, so the first pair of a curve can be entered.
            builder.OpenElement(53, "tr");
            builder.AddAttribute(54, Ambito);

            builder.OpenElement(55, "td");
            builder.AddAttribute(56, Ambito);
            builder.OpenComponent<InputDecimal<double>>(57);
            builder.AddAttribute(58, "class", "form-control");
            builder.AddAttribute(59, "Value", Nuevo.Volumen);
            builder.AddAttribute(60, "ValueChanged", EventCallback.Factory.Create<double>(this, valor => Nuevo.Volumen = valor));
            builder.AddAttribute(61, "ValueExpression", (Expression<Func<double>>)(() => Nuevo.Volumen));
            // Runs on every render, keeping ElemFocus pointing at the current entry input.
            builder.AddComponentReferenceCapture(62, referencia => ElemFocus = (InputDecimal<double>)referencia);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(63, "td");
            builder.AddAttribute(64, Ambito);
            builder.OpenComponent<InputDecimal<double>>(65);
            builder.AddAttribute(66, "class", "form-control");
            builder.AddAttribute(67, "Value", Nuevo.Coeficiente);
            builder.AddAttribute(68, "ValueChanged", EventCallback.Factory.Create<double>(this, valor => Nuevo.Coeficiente = valor));
            builder.AddAttribute(69, "ValueExpression", (Expression<Func<double>>)(() => Nuevo.Coeficiente));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(70, "td");
            builder.AddAttribute(71, Ambito);
            builder.OpenComponent<RadzenButton>(72);
            builder.AddAttribute(73, "ButtonStyle", ButtonStyle.Success);
            builder.AddAttribute(74, "ButtonType", ButtonType.Button);
            builder.AddAttribute(75, "Size", ButtonSize.Small);
            builder.AddAttribute(76, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnAddSerie));
            builder.AddAttribute(77, "Icon", "add_circle_outline");
            builder.CloseComponent();
            builder.CloseElement();

            // Closes, in order, the entry row, tbody, table, the tabla div and the outer div.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
