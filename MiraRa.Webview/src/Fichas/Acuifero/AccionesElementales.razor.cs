/*
 * Renders an aquifer's elementary actions as a table of names and per-cell distribution
 * coefficients, and keeps the scenario's action and coefficient lists in step with the action
 * count and NumCeldas. OnInitialized counts the aquifer's actions and adds action 1 if there are
 * none. Changing NumAcciones adds or removes actions and their coefficients, then calls
 * ComprobarMatrizCoefs, which also runs whenever parameters are set. That method gives each action
 * a coefficient row for every cell index from 1 to NumCeldas and drops rows for cells above it.
 * For aquifers with subsystem, the count input is disabled and coefficients are shown read-only.
 */
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using Radzen.Blazor;

using System.Linq.Expressions;

using Textos;

namespace MiraRa.Webview.Pages.Fichas.Acuifero
{
    public class AccionesElementales : Microsoft.AspNetCore.Components.ComponentBase
    {
        [Inject]
        private Compartido.Proyecto.Proyecto proyecto { get; set; }

        [Parameter]
        public XDElemento Elemento { get; set; }

        /// <summary>
        /// The cell count comes from the parent, and the setter only stores it; coefficient rows
        /// are reconciled in OnParametersSet instead.
        /// </summary>
        private int _NumCeldas = 0;

        [Parameter]
        public int NumCeldas
        {
            get => _NumCeldas;
            set
            {
                _NumCeldas = value;
            }
        }

        /// <summary>
        /// Number of this aquifer's actions, loaded in OnInitialized. The setter treats codes
        /// 1..count as the existing actions, so growing appends codes after the old count and
        /// shrinking drops codes above the new one.
        /// </summary>
        private int _NumAcciones = 0;

        public int NumAcciones
        {
            get => _NumAcciones;
            set
            {
                // Shrinking, for example from 4 to 2, removes actions 3 and 4 and their
                // elementary-action coefficient rows; coefficient rows of the other esAE0PC1 kind
                // are left alone.
                if (_NumAcciones > value)
                {
                    proyecto.Escenario.AcuifAccElem.RemoveAll(o => o.CodElemento == Elemento.CodElemento && o.CodAcElem > value);
                    proyecto.Escenario.AcuifMatrizCoef.RemoveAll(o => o.CodElemento == Elemento.CodElemento && o.CodAEoPC > value && o.esAE0PC1 == CSV.CodAEoPC.Accion_elemental);
                }
                if (_NumAcciones < value)
                {
                    // Growing, for example from 2 to 4, appends actions 3 and 4 with default
                    // names; their coefficient rows are created by ComprobarMatrizCoefs below.
                    for (var i = _NumAcciones + 1; i <= value; i++)
                    {
                        XD_AcuifAccElem val = new XD_AcuifAccElem
                        {
                            CodElemento = Elemento.CodElemento,
                            CodAcElem = i,
                            Nombre = $"Acción nº {i}"
                        };
                        proyecto.Escenario.AcuifAccElem.Add(val);
                    }
                }
                _NumAcciones = value;

                // This runs after the count is updated, so newly added actions get a row for every
                // cell.
                ComprobarMatrizCoefs();
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized(); // Esto es necesario cuando se sobreescribe el método

            // The count is read directly into the field, bypassing the setter, so nothing is added
            // or removed on load.
            _NumAcciones = proyecto.Escenario.AcuifAccElem.Count(o => o.CodElemento == Elemento.CodElemento);
            // The aquifer always starts with at least one action, which matches the Min of 1 on
            // the count input.
            if (_NumAcciones == 0)
            {
                XD_AcuifAccElem val = new XD_AcuifAccElem
                {
                    CodElemento = Elemento.CodElemento,
                    CodAcElem = 1,
                    Nombre = "Acción nº 1"
                };
                proyecto.Escenario.AcuifAccElem.Add(val);
                _NumAcciones++;
            }
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Reconciles coefficient rows each time parameters arrive, so a changed NumCeldas adds
            // rows for new cells and removes those beyond it. On first render this runs after
            // OnInitialized, so the default action added there also gets its rows.
            ComprobarMatrizCoefs();
        }

        private void ComprobarMatrizCoefs()
        {

            // For every action of this aquifer and every cell index from 1 to NumCeldas, adds a
            // coefficient row with default Valor if one is missing. With NumCeldas of 3 and 2
            // actions this yields 6 rows; with NumCeldas of 0 none are added.
            foreach (var item in proyecto.Escenario.AcuifAccElem.Where(o => o.CodElemento == Elemento.CodElemento))
                for (int i = 1; i <= NumCeldas; i++)
                {
                    var coef = proyecto.Escenario.AcuifMatrizCoef.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.IndiceAutovalor == i && o.CodAEoPC == item.CodAcElem && o.esAE0PC1 == CSV.CodAEoPC.Accion_elemental);
                    if (coef == null)
                    {
                        coef = new XD_AcuifMatrizCoef
                        {
                            CodElemento = Elemento.CodElemento,
                            esAE0PC1 = CSV.CodAEoPC.Accion_elemental,
                            CodAEoPC = item.CodAcElem,
                            IndiceAutovalor = i
                        };
                        proyecto.Escenario.AcuifMatrizCoef.Add(coef);
                    }
                }
            
            // Removes this aquifer's action coefficients for cells above NumCeldas, for example
            // the cell 4 rows after NumCeldas drops from 4 to 3.
            proyecto.Escenario.AcuifMatrizCoef.RemoveAll(o => (o.CodElemento == Elemento.CodElemento && o.esAE0PC1 == CSV.CodAEoPC.Accion_elemental) && (o.IndiceAutovalor > NumCeldas));
        }

        /// <summary>
        /// Returns a red style when an action's coefficients across all cells do not sum to exactly
        /// 1. For example, 0.5, 0.3 and 0.2 only get centering, while 0.5 and 0.4 sum to 0.9 and
        /// are flagged.
        /// </summary>
        private string DameEstilo(XD_AcuifAccElem item)
        {
            if (proyecto.Escenario.AcuifMatrizCoef.Where(o => o.CodElemento == Elemento.CodElemento && o.CodAEoPC == item.CodAcElem && o.esAE0PC1 == CSV.CodAEoPC.Accion_elemental).Sum(o => o.Valor) != 1)
                return "color:white;background-color:#c62828; text-align: center;";
            return "text-align: center;";
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Serves as the minimum action count and as the upper bound of each coefficient, which
            // must lie between 0 and 1.
            int unidad = 1;

            builder.OpenElement(0, "div");
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col");
            builder.OpenElement(5, "p");
            builder.AddContent(6, TX.NAccionessobreacuifero);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col");
            builder.OpenComponent<InputIntegerUpDown<int>>(9);
            builder.AddAttribute(10, "Min", (decimal?)unidad);
            // For aquifers with subsystem, the number of actions cannot be changed here.
            builder.AddAttribute(11, "Disabled", Elemento.CodTipoElem == eTipoElemento.Acuífero_Simple_con_subsistema);
            builder.AddAttribute(12, "Value", NumAcciones);
            // Writing through the NumAcciones setter adds or removes actions and coefficient rows
            // in the shared scenario before the re-render.
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<int>(this, valor => NumAcciones = valor));
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<int>>)(() => NumAcciones));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(15, "div");
            builder.OpenElement(16, "table");
            builder.AddAttribute(17, "class", "table table-bordered table-hover table-sm tablaCoefs");
            builder.OpenElement(18, "thead");
            builder.OpenElement(19, "tr");
            builder.AddMarkupContent(20, "<th rowspan=\"2\">Nombre</th>");
            builder.OpenElement(21, "th");
            builder.AddAttribute(22, "colspan", NumCeldas);
            builder.AddContent(23, TX.Coeficientesrepartoentreceldas);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(24, "tr");
            // The second header row numbers the cells 1..NumCeldas, in the same order as the
            // coefficient cells below, which are sorted by IndiceAutovalor.
            for (int celda = 1; celda <= NumCeldas; celda++)
            {
                builder.OpenElement(25, "td");
                builder.AddContent(26, celda);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(27, "tbody");
            // Rows are listed in action-code order, and each name box writes straight into the
            // shared action object.
            foreach (var item in proyecto.Escenario.AcuifAccElem.Where(o => o.CodElemento == Elemento.CodElemento).OrderBy(o => o.CodAcElem))
            {
                builder.OpenElement(28, "tr");
                builder.OpenElement(29, "td");
                builder.OpenComponent<RadzenTextBox>(30);
                builder.AddAttribute(31, "Value", item.Nombre);
                builder.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<string>(this, valor => item.Nombre = valor));
                builder.AddAttribute(33, "ValueExpression", (Expression<Func<string>>)(() => item.Nombre));
                builder.CloseComponent();
                builder.CloseElement();

                // Adds one cell per coefficient row of this action, ordered by cell index; because
                // ComprobarMatrizCoefs fills indices 1..NumCeldas, the columns line up with the
                // header.
                foreach (var coef in proyecto.Escenario.AcuifMatrizCoef.Where(o => o.CodElemento == Elemento.CodElemento && o.CodAEoPC == item.CodAcElem && o.esAE0PC1 == CSV.CodAEoPC.Accion_elemental).OrderBy(o => o.IndiceAutovalor))
                {
                    builder.OpenElement(34, "td");
                    // Subsystem aquifers show coefficients as plain text; the others get an input
                    // limited to 0..1 that writes into the shared coefficient object.
                    if (Elemento.CodTipoElem == eTipoElemento.Acuífero_Simple_con_subsistema)
                    {
                        builder.OpenElement(35, "span");
                        builder.AddContent(36, coef.Valor);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.OpenComponent<InputDecimal<double>>(37);
                        builder.AddAttribute(38, "Min", (decimal?)0m);
                        builder.AddAttribute(39, "Max", (decimal?)unidad);
                        builder.AddAttribute(40, "Value", coef.Valor);
                        builder.AddAttribute(41, "ValueChanged", EventCallback.Factory.Create<double>(this, valor => coef.Valor = valor));
                        builder.AddAttribute(42, "ValueExpression", (Expression<Func<double>>)(() => coef.Valor));
                        builder.CloseComponent();
                    }
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
