/*
 * Edits a two-component alarm indicator. The rendered form binds the calculation scale straight
 * onto Datos and hands each component's curve and thresholds to child components, with index 0 for
 * A and 1 for B. It then shows either a button or a grid of state names. State names live in the
 * shared CSV.Listas.XDIAEstados list: Estados holds this indicator's entries, and Estados2
 * arranges them in rows by A level and columns by B level. The grid size comes from nEstadosA and
 * nEstadosB, which are recounted from the series list on every read, and OnInitialized fills
 * Estados before OnParametersSet makes OrdenaEtiquetas read it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public class FichaIndicadorCurvaDoble : ComponentBase
    {
        [Parameter] public CSV.XDElemento Elemento { get; set; }
        [Parameter] public CSV.XDIndicAlarma Datos { get; set; } //Indicador
        [Inject] private DialogService dialogo { get; set; }

        /// <summary>
        /// True until this indicator has stored states; it switches the last form row between the
        /// generate button and the name grid.
        /// </summary>
        private bool EtiquetasNoGeneradas { get; set; } = true;
        /// <summary>
        /// Only decides whether states already exist for this indicator; if any entry is present,
        /// the grid is shown instead of the generate button.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            //Busca si hay descriptores de estado:
            Estados = CSV.Listas.XDIAEstados.Where(o => o.CodIndicador == Datos.CodIndicador).ToList();
            if (Estados.Any()) { EtiquetasNoGeneradas = false; }
        }
 
        /// <summary>
        /// Runs on every parameter update. Once labels exist, btnGeneraEtiquetas reconciles them
        /// with the current A and B sizes, so a change in thresholds adds or trims states.
        /// Otherwise only the grid is rebuilt from what Estados holds.
        /// </summary>
        protected override void OnParametersSet()
        {
            base.OnParametersSet();

            OrdenaEtiquetas();
            if (!EtiquetasNoGeneradas) { btnGeneraEtiquetas(); }
        }
        /// <summary>
        /// Brings the stored states to exactly nEstadosA × nEstadosB entries. Ids at or past the
        /// product are removed from the shared list, missing ids are added with a default name, and
        /// blank names are refilled, while existing non-empty names are kept. It also serves as the
        /// click handler of the generate button.
        /// </summary>
        private void btnGeneraEtiquetas()
        {
            Estados = CSV.Listas.XDIAEstados.Where(o => o.CodIndicador == Datos.CodIndicador).ToList();

            //Comprueba si hay que descartar los que sobran
            if (Estados.Count > nEstadosA*nEstadosB) { CSV.Listas.XDIAEstados.RemoveAll(o => o.CodIndicador == Datos.CodIndicador && o.IdEstado >= nEstadosA * nEstadosB); }
            
            //Se crean los estados que no previamente no existiesen
            for (int c = 0; c < nEstadosA; c++)
            {
                for (int d = 0; d < nEstadosB; d++)
                {
                    // A varies fastest: with nEstadosA = 3, c = 2 and d = 1 give id 5 and the
                    // default name A3B2. OrdenaEtiquetas places states in the grid with the same
                    // formula.
                    int id = c + d*nEstadosA;

                    if (Estados.Any(o => o.IdEstado == id))
                    {
                        // Estados holds the same objects as the shared list, so filling the name
                        // here updates the stored state.
                        if (Estados.First(o => o.IdEstado == id).NombreEstado == "") { Estados.First(o => o.IdEstado == id).NombreEstado = $"A{c + 1}B{d + 1}"; }
                    }
                    else
                    {
                        // New states go straight into the shared list and not into Estados, which
                        // is why Estados is reloaded after the loops.
                        CSV.Listas.XDIAEstados.Add(new CSV.XD_IAEstados { CodIndicador = Datos.CodIndicador, IdEstado = id, NombreEstado = $"A{c + 1}B{d + 1}" });
                    }
                }
            }

            // Reload so that Estados reflects both the removals and the additions before the grid
            // is rebuilt.
            Estados = CSV.Listas.XDIAEstados.Where(o => o.CodIndicador == Datos.CodIndicador).ToList();
            EtiquetasNoGeneradas = false;
            OrdenaEtiquetas();
        }

        private List<CSV.XD_IAEstados> Estados { get; set; }

        /// <summary>
        /// Number of A levels: the distinct Cod2TipoDato values among this indicator's Magnitud_A
        /// series rows, plus one, so two distinct values give three levels and none gives one. As a
        /// computed property it rescans the series list on each read, including every loop test
        /// above.
        /// </summary>
        private int nEstadosA => CSV.Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == this.Datos.CodIndicador && o.TipoDato == CSV.eTipoValor.Magnitud_A).Select(o => o.Cod2TipoDato).Distinct().Count() + 1;
        private int nEstadosB => CSV.Listas.XdSeriesMensualMedio.Where(o => o.CodElemento == this.Datos.CodIndicador && o.TipoDato == CSV.eTipoValor.Magnitud_B).Select(o => o.Cod2TipoDato).Distinct().Count() + 1;

        /// <summary>
        /// Grid of states with the outer index as the A level and the inner index as the B level; a
        /// cell is null when Estados has no state with the matching id.
        /// </summary>
        private List<List<CSV.XD_IAEstados>> Estados2 { get; set; }

        /// <summary>
        /// Row counter reused while rendering the row headers of the grid.
        /// </summary>
        private int IA { get; set; } //Componente A


        # region Tipo de escala
        /// <summary>
        /// Pairs a scale value with its display text for the scale dropdown. The dropdown reads
        /// Tipo and Descripcion by name through ValueProperty and TextProperty, so renaming either
        /// property breaks the binding.
        /// </summary>
        internal class IATipoEscalaCalculo
        {
            public CSV.eIAEscalaCalculo Tipo { get; set; }
            public string Descripcion { get; set; }
            public IATipoEscalaCalculo(CSV.eIAEscalaCalculo tipo, string descripcion)
            {
                this.Tipo = tipo;
                this.Descripcion = descripcion;
            }

            public static readonly List<IATipoEscalaCalculo> TiposEscalaCalculo = new()
            {
                new IATipoEscalaCalculo(CSV.eIAEscalaCalculo.mensual, Textos.TX.Mensual),
                new IATipoEscalaCalculo(CSV.eIAEscalaCalculo.trimestral, Textos.TX.Trimestral),
                new IATipoEscalaCalculo(CSV.eIAEscalaCalculo.anual, Textos.TX.Anual)
            };
        }
        #endregion

        /// <summary>
        /// Rebuilds Estados2 from Estados: cell [a][b] takes the state whose IdEstado is a + b ×
        /// nEstadosA, the same numbering btnGeneraEtiquetas uses.
        /// </summary>
        private void OrdenaEtiquetas()
        {
            Estados2 = new List<List<CSV.XD_IAEstados>>();

            for (int a = 0; a < nEstadosA; a++)
            {
                var EstadosTemp = new List<CSV.XD_IAEstados>();
                for (int b = 0; b < nEstadosB; b++) { EstadosTemp.Add(Estados.FirstOrDefault(o => o.IdEstado == a + b*nEstadosA)); }

                Estados2.Add(EstadosTemp);
            }
        }

        /// <summary>
        /// Builds the form by hand. Sequence numbers are fixed per source position so that Blazor's
        /// diffing can match elements between renders. Inside loops the same number repeats for
        /// every item, and gaps in the numbering are harmless.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "table");
            builder.AddAttribute(1, "class", "margin-top");
            builder.OpenElement(2, "thead");
            builder.AddAttribute(3, "class", "framework-title");
            builder.AddContent(4, Textos.TX.IACriterioDoble);
            builder.CloseElement();
            builder.OpenElement(6, "tbody");

            //Escala de cálculo
            builder.OpenElement(7, "tr");
            builder.OpenElement(8, "td");
            builder.OpenElement(9, "span");
            builder.AddContent(10, Textos.TX.IAEscalaControl);
            builder.CloseElement();
            builder.OpenComponent<RadzenDropDown<CSV.eIAEscalaCalculo>>(12);
            builder.AddAttribute(13, "Data", IATipoEscalaCalculo.TiposEscalaCalculo);
            builder.AddAttribute(14, "AllowClear", false);
            builder.AddAttribute(15, "Placeholder", "Escala");
            builder.AddAttribute(16, "TextProperty", "Descripcion");
            builder.AddAttribute(17, "ValueProperty", "Tipo");
            // The dropdown is bound directly to Datos.EscalaCalculo: ValueChanged writes the
            // choice back, and ValueExpression tells the component which member is bound.
            builder.AddAttribute(18, "Value", (object)Datos.EscalaCalculo);
            builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<CSV.eIAEscalaCalculo>(this, valor => Datos.EscalaCalculo = valor));
            builder.AddAttribute(20, "ValueExpression", (Expression<Func<CSV.eIAEscalaCalculo>>)(() => Datos.EscalaCalculo));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            //Componente A
            builder.OpenElement(22, "tr");
            builder.OpenElement(23, "td");
            builder.OpenElement(24, "table");
            builder.AddAttribute(25, "class", "margin-top");
            builder.OpenElement(26, "thead");
            builder.AddAttribute(27, "class", "framework-title");
            builder.OpenElement(28, "span");
            builder.AddContent(29, Textos.TX.IAPrimerComponenteIndicador);
            builder.AddContent(30, " (A)");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(32, "tbody");
            builder.OpenElement(33, "tr");
            builder.OpenElement(34, "td");
            builder.OpenComponent<FichaIndicadorCurvaGenerica>(35);
            builder.AddAttribute(36, "Datos", Datos);
            builder.AddAttribute(37, "Elemento", Elemento);
            // Index 0 selects component A in both child components; the B block below passes 1.
            builder.AddAttribute(38, "Indice", (int?)0);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(40, "td");
            builder.OpenComponent<DefineUmbralesEscala>(41);
            builder.AddAttribute(42, "Indicador", Datos);
            builder.AddAttribute(43, "Indice", 0);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            //Componente B
            builder.OpenElement(45, "tr");
            builder.OpenElement(46, "td");
            builder.OpenElement(47, "table");
            builder.AddAttribute(48, "class", "margin-top");
            builder.OpenElement(49, "thead");
            builder.AddAttribute(50, "class", "framework-title");
            builder.OpenElement(51, "span");
            builder.AddContent(52, Textos.TX.IASegundoComponenteIndicador);
            builder.AddContent(53, " (B)");
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(55, "tbody");
            builder.OpenElement(56, "tr");
            builder.OpenElement(57, "td");
            builder.OpenComponent<FichaIndicadorCurvaGenerica>(58);
            builder.AddAttribute(59, "Datos", Datos);
            builder.AddAttribute(60, "Elemento", Elemento);
            builder.AddAttribute(61, "Indice", (int?)1);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(63, "td");
            builder.OpenComponent<DefineUmbralesEscala>(64);
            builder.AddAttribute(65, "Indicador", Datos);
            builder.AddAttribute(66, "Indice", 1);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            //Descriptores de estado
            builder.OpenElement(68, "tr");
            // The button shows until states exist. Clicking it runs btnGeneraEtiquetas, which
            // clears the flag, and because the callback targets this component, the component
            // re-renders afterwards and shows the grid.
            if (EtiquetasNoGeneradas)
            {
                builder.OpenElement(69, "td");
                builder.OpenComponent<RadzenButton>(70);
                builder.AddAttribute(71, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnGeneraEtiquetas));
                builder.AddAttribute(72, "Text", Textos.TX.DescriptoresEstados);
                builder.AddAttribute(73, "ButtonStyle", ButtonStyle.Primary);
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(74, "td");
                builder.OpenElement(75, "table");
                builder.AddAttribute(76, "class", "margin-top");
                builder.OpenElement(77, "thead");
                builder.AddAttribute(78, "class", "framework-title");
                builder.OpenElement(79, "tr");
                builder.OpenElement(80, "td");
                // Assigning IA = 0 both resets the row counter and writes 0 into the corner cell.
                builder.AddContent(81, IA = 0);
                builder.CloseElement();
                for (int d = 0; d < nEstadosB; d++)
                {
                    builder.OpenElement(82, "td");
                    builder.AddMarkupContent(83, "B-");
                    builder.AddContent(84, d + 1);
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(86, "tbody");
                foreach (var fila in Estados2)
                {
                    builder.OpenElement(87, "tr");
                    builder.OpenElement(88, "td");
                    builder.AddAttribute(89, "class", "framework-title");
                    builder.AddMarkupContent(90, "A-");
                    // Pre-increment numbers the rows from A-1.
                    builder.AddContent(91, ++IA);
                    builder.CloseElement();
                    foreach (var estado in fila)
                    {
                        builder.OpenElement(92, "td");
                        builder.OpenComponent<RadzenTextBox>(93);
                        builder.AddAttribute(94, "Style", "width: 100%");
                        builder.AddAttribute(95, "Value", estado.NombreEstado);
                        // Each textbox captures its own estado, because the foreach variable is
                        // fresh on each iteration, and writes the edited name straight into the
                        // shared state object.
                        builder.AddAttribute(96, "ValueChanged", EventCallback.Factory.Create<string>(this, valor => estado.NombreEstado = valor));
                        builder.AddAttribute(97, "ValueExpression", (Expression<Func<string>>)(() => estado.NombreEstado));
                        builder.CloseComponent();
                        builder.CloseElement();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            // Closes the state row, the outer tbody and the outer table opened at the top.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
