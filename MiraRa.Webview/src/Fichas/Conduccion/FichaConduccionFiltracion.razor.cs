/*
 * Renders a Blazor panel for editing the seepage settings of an XDConduccion. It shows three
 * numeric inputs for the coefficients of F = A + B·q^C and a dropdown that picks the receiving
 * aquifer from the project's scenario. Every input writes its value back to the Conduccion
 * parameter through a ValueChanged callback, so edits land on the bound object at once. When the
 * chosen aquifer has one of three element types, as judged by ElegirAccionElemental, a second
 * dropdown appears that lists the elemental actions for that aquifer. The injected proyecto and
 * its Escenario are read on every render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MiraRa.CSV;
using Radzen;
using Radzen.Blazor;
using static MiraRa.CSV.eTipoElemento;

namespace MiraRa.Webview.Pages.Fichas.Conduccion
{
    public class FichaConduccionFiltracion : ComponentBase
    {
        [Parameter]
        public XDConduccion Conduccion { get; set; }

        [Inject]
        Compartido.Proyecto.Proyecto proyecto { get; set; }


        /// <summary>
        /// Returns the scenario's aquifer list as it is. It is called on each render, so the
        /// dropdown always shows the current list.
        /// </summary>
        IEnumerable<XDElemento>? DameAcuiferos()
        {
            var t = proyecto.Escenario.ListaAcuiferos();
            return t;
        }

        /// <summary>
        /// Returns true only when the code matches an aquifer whose CodTipoElem is
        /// Subterraneo_DetPiez_111, Sintetico_117 or Subterraneo_VertDispLinea_113. For example,
        /// code 7 with type Sintetico_117 gives true. A null code, an unknown code or any other
        /// type gives false.
        /// </summary>
        private bool ElegirAccionElemental(int? CodAcuifero)
        {
            if (CodAcuifero != null)
            {
                try
                {
                    // First throws InvalidOperationException when no aquifer has this code, and
                    // the catch below turns that into false.
                    var t = proyecto.Escenario.ListaAcuiferos().First(o => o.CodElemento == CodAcuifero).CodTipoElem;
                    if (t == eTipoElemento.Subterraneo_DetPiez_111)
                        return true;
                    if (t == Sintetico_117)
                        return true;
                    if (t == Subterraneo_VertDispLinea_113)
                        return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Sequence numbers are fixed literals so that Blazor's diffing can match frames across
        /// renders. The conditional block keeps its own fixed numbers, 30 to 46, whether or not it
        /// is emitted.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col");
            builder.OpenElement(5, "p");
            builder.AddContent(6, Textos.TX.Parametrosfiltraciones);
            // The formula text follows the translated caption, and the exponent C is emitted as
            // raw markup so that it renders as a superscript.
            builder.AddContent(7, ". F=A + B * q");
            builder.AddMarkupContent(8, "<sup>C</sup>");
            builder.CloseElement();

            builder.OpenElement(9, "div");
            // PintarCoeficiente reuses sequence numbers 0 to 10 on each call. Each region gives a
            // call its own numbering space, so the three coefficient blocks do not collide.
            builder.OpenRegion(10);
            PintarCoeficiente(builder, " A [m", "<sup>3</sup>/día]",
                Conduccion.FiltracionCoeficienteA,
                v => Conduccion.FiltracionCoeficienteA = v,
                () => Conduccion.FiltracionCoeficienteA);
            builder.CloseRegion();
            builder.OpenRegion(11);
            PintarCoeficiente(builder, " B", null,
                Conduccion.FiltracionCoeficienteB,
                v => Conduccion.FiltracionCoeficienteB = v,
                () => Conduccion.FiltracionCoeficienteB);
            builder.CloseRegion();
            builder.OpenRegion(12);
            PintarCoeficiente(builder, " C", null,
                Conduccion.FiltracionCoeficienteC,
                v => Conduccion.FiltracionCoeficienteC = v,
                () => Conduccion.FiltracionCoeficienteC);
            builder.CloseRegion();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col");
            builder.OpenElement(15, "div");

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "mr-3");
            builder.AddMarkupContent(18, "<div><label>Acuífero destino</label></div>");
            builder.OpenComponent<RadzenDropDown<int?>>(19);
            builder.AddAttribute(20, "Data", DameAcuiferos());
            builder.AddAttribute(21, "AllowClear", true);
            builder.AddAttribute(22, "AllowFiltering", true);
            builder.AddAttribute(23, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddAttribute(24, "TextProperty", "NomElem");
            builder.AddAttribute(25, "ValueProperty", "CodElemento");
            builder.AddAttribute(26, "Placeholder", "Seleccione Acuífero");
            // Value, ValueChanged and ValueExpression together do the work of @bind-Value. The
            // expression tells the component which field it edits.
            builder.AddAttribute(27, "Value", Conduccion.CodAcuifero);
            builder.AddAttribute(28, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => Conduccion.CodAcuifero = v));
            builder.AddAttribute(29, "ValueExpression", (Expression<Func<int?>>)(() => Conduccion.CodAcuifero));
            builder.CloseComponent();
            builder.CloseElement();

            // With a null CodAcuifero the lifted comparison is false. Clearing the aquifer, or a
            // code of zero or less, therefore hides the action dropdown without calling
            // ElegirAccionElemental.
            if (Conduccion.CodAcuifero > 0 && ElegirAccionElemental(Conduccion.CodAcuifero))
            {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "mr-2");
                builder.OpenElement(32, "div");
                builder.OpenElement(33, "label");
                builder.AddContent(34, Textos.TX.Accionelemental);
                builder.AddContent(35, "");
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenComponent<RadzenDropDown<int?>>(36);
                // Lists the actions of the selected aquifer plus entries whose CodElemento is -1.
                // Those -1 entries are offered for every aquifer.
                builder.AddAttribute(37, "Data", proyecto.Escenario.AcuifAccElem.Where(o => o.CodElemento == Conduccion.CodAcuifero || o.CodElemento == -1));
                builder.AddAttribute(38, "AllowClear", true);
                builder.AddAttribute(39, "AllowFiltering", true);
                builder.AddAttribute(40, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                builder.AddAttribute(41, "TextProperty", "Nombre");
                builder.AddAttribute(42, "ValueProperty", "CodAcElem");
                builder.AddAttribute(43, "Placeholder", "Seleccione Acción");
                builder.AddAttribute(44, "Value", Conduccion.CodAccionElemental);
                builder.AddAttribute(45, "ValueChanged", EventCallback.Factory.Create<int?>(this, v => Conduccion.CodAccionElemental = v));
                builder.AddAttribute(46, "ValueExpression", (Expression<Func<int?>>)(() => Conduccion.CodAccionElemental));
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Closes, in order, the inner container, the second column, the row div and the
            // outermost div.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Emits one labelled input: the translated "coefficient" caption, the name and an optional
        /// unit. The unit is added as markup so that the superscript in "m³/día" renders, and a
        /// null unit leaves it out. The value is the current coefficient, asignar stores edits, and
        /// expresion identifies the bound field.
        /// </summary>
        private void PintarCoeficiente(RenderTreeBuilder builder, string nombre, string? unidad,
            double? valor, Action<double?> asignar, Expression<Func<double?>> expresion)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "mr-2");
            builder.OpenElement(2, "div");
            builder.OpenElement(3, "label");
            builder.AddContent(4, Textos.TX.Coeficiente);
            builder.AddContent(5, nombre);
            if (unidad != null)
                builder.AddMarkupContent(6, unidad);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenComponent<InputDecimal<double?>>(7);
            builder.AddAttribute(8, "Value", valor);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<double?>(this, asignar));
            builder.AddAttribute(10, "ValueExpression", expresion);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
