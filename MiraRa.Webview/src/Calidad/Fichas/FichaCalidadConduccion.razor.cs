/*
 * Edits the quality-model records of one conduit element, all of which live in the shared static
 * collections of Listas and are keyed by the element's CodElemento. OnInitialized must run before
 * rendering: it creates any missing records and caches them in Conducc, OD and Q_Arbs, and
 * BuildRenderTree dereferences those without null checks. BuildRenderTree lays out a hydraulics
 * column and a quality column, then a data review view. Every input writes straight into the
 * cached records through its ValueChanged lambda. Three helpers (AgregarTitulo,
 * AgregarInterruptor, AgregarFilaNumerica) each wrap their markup in a render region, so that
 * their fixed inner sequence numbers can be reused at every call site.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Linq.Expressions;
using Radzen.Blazor;
using MiraRa.CSV.aqtcal;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Textos;

namespace MiraRa.Webview.Pages.Calidad.Fichas
{
    public class FichaCalidadConduccion : ComponentBase
    {
        [Inject]
        public Compartido.Proyecto.Proyecto proyecto { get; set; }
        /// <summary>
        /// Its CodElemento is the key for every lookup in OnInitialized and is dereferenced
        /// directly there, so the parameter must be set before initialization.
        /// </summary>
        [Parameter]
        public XDElemento Elemento { get; set; }

        /// <summary>
        /// The Q_Conducc record for this element; all hydraulic, temperature and diffuse-pollution
        /// inputs bind to its properties.
        /// </summary>
        private Q_Conducc Conducc { get; set; }


        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Creates the record first and only then looks it up. Because of that order, the
            // FirstOrDefault below finds a match and Conducc is not left null.
            if (Listas.QConducciones.Any(o => o.CodElemento == Elemento.CodElemento) == false)
            {
                Q_Conducc conducc = new Q_Conducc
                {
                    CodElemento = Elemento.CodElemento
                };
                Listas.QConducciones.Add(conducc);
            }
            Conducc = Listas.QConducciones.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);

            #region OD
            // OD is loaded only when pollutant code 2 is configured, and otherwise stays null;
            // BuildRenderTree reads OD only inside the same SimulaOD check.
            if (SimulaOD)
            {
                if (Listas.QOD.Any(o => o.CodElemento == Elemento.CodElemento) == false)
                {
                    Q_OD Q_od = new()
                    {
                        CodElemento = Elemento.CodElemento
                    };
                    Listas.QOD.Add(Q_od);
                }
                OD = Listas.QOD.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            }
            #endregion

            #region Contaminantes arbitrarios
            // Takes a snapshot of the count at initialization; rendering tests this stored value
            // rather than the live property.
            NumContArbitrarios = NumeroContaminantesArbitrarios;
            if (NumContArbitrarios > 0)
            {
                // Q_Arbs is created only when the count is positive; otherwise it stays null, and
                // the render loop runs only under the same condition.
                Q_Arbs = new List<Q_Arb>();

                // Gives each pollutant with code 10 or higher one Q_Arb per element and pollutant
                // pair, adding it to Listas.QArb when it is missing. The pairs are then collected
                // in the order of Listas.QContaminantes, which is the order the rows render in.
                foreach (var o in Listas.QContaminantes.Where(o => o.CodContaminante >= 10))
                {
                    if (Listas.QArb.Any(o1 => o1.CodElemento == Elemento.CodElemento & o1.CodContaminante == o.CodContaminante) == false)
                    {
                        Q_Arb q_Arb = new Q_Arb
                        {
                            CodElemento = Elemento.CodElemento,
                            CodContaminante = o.CodContaminante
                        };
                        Listas.QArb.Add(q_Arb);
                    }
                    Q_Arbs.Add(Listas.QArb.FirstOrDefault(o1 => o1.CodElemento == Elemento.CodElemento & o1.CodContaminante == o.CodContaminante));
                }
            }
            #endregion

            // Sets the default pollutant for the diffuse-pollution series to the first code above
            // 1 in list order. For example, codes [1, 4, 2] give 4. With only code 1 present, the
            // value stays null.
            if (Listas.QContaminantes.Any(o => o.CodContaminante > 1))
            {
                tipoValor2ContDifusa = Listas.QContaminantes.FirstOrDefault(o => o.CodContaminante > 1).CodContaminante;
            }
        }
        /// <summary>
        /// Builds a new list on every call. Its Tipo and Descriptor properties are the names the
        /// dropdown uses as ValueProperty and TextProperty.
        /// </summary>
        public static IEnumerable<ListaTipoCalculoHidraulico> ListaCalculoHidraulico()
        {
            return new List<ListaTipoCalculoHidraulico> {
                    new ListaTipoCalculoHidraulico{Tipo =eTipoCalculoHidraulico.Manning, Descriptor = "Método de Manning"},
                    new ListaTipoCalculoHidraulico{Tipo =eTipoCalculoHidraulico.Potencial, Descriptor = "Relaciones potenciales"}

            };
        }
        /// <summary>
        /// Static and re-evaluated on every access: true when any configured pollutant has code 2.
        /// </summary>
        public static bool SimulaOD
        {
            get
            {
                if (Listas.QContaminantes.Any(o => o.CodContaminante == 2))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// True when code 4 is configured. It is only consulted inside the SimulaOD branch, so the
        /// nitrogen fields appear only when both codes 2 and 4 exist.
        /// </summary>
        public static bool SimulaN
        {
            get
            {
                if (Listas.QContaminantes.Any(o => o.CodContaminante == 4))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Counts the pollutants with code 10 or higher; for codes 1, 2, 10 and 11 it returns 2.
        /// </summary>
        public static int NumeroContaminantesArbitrarios
        {
            get
            {
                return Listas.QContaminantes.Count(o => o.CodContaminante >= 10);
            }
        }
        #region OD

        private Q_OD OD { get; set; }


        #endregion
        #region Contaminantes Arbitrarios

        private int NumContArbitrarios { get; set; } = 0;
        private List<Q_Arb> Q_Arbs { get; set; }


        #endregion
        #region Temperatura
        /// <summary>
        /// Exposes the stored series type as nullable, to match the ValorChanged callback of
        /// TipoDatoSerie. The cast in the setter needs a non-null value, because casting a null
        /// nullable enum throws InvalidOperationException.
        /// </summary>
        private eTipoDatoSerie? TipoTemperatura
        {
            get
            {
                return Conducc.TipoTemperatura;
            }
            set
            {
                Conducc.TipoTemperatura = (eTipoDatoSerie)value;
            }
        }
        #endregion

        #region ContaminacionDifusa

        /// <summary>
        /// Kept only in this component, not in Conducc. It chooses which pollutant's diffuse series
        /// DatosSerie shows, and OnInitialized sets it again each time.
        /// </summary>
        private int? tipoValor2ContDifusa=null;

        #endregion


        /// <summary>
        /// Returns the name of the first pollutant with the given code. The codes passed in come
        /// from Q_Arbs, which was built from this same list.
        /// </summary>
        private static string NombreContaminante(int codContaminante)
        {
            return Listas.QContaminantes.FirstOrDefault(o => o.CodContaminante == codContaminante).NombreContaminante;
        }

        /// <summary>
        /// Sequence numbers are fixed literals per call site, so Blazor's diff can match output
        /// across renders. The loop over Q_Arbs repeats 53 to 61 on every pass without keys.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");

            #region Columna hidráulica
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-5");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");
            // When Simulacion is off, the ResultParciales switch and all hydraulic and quality
            // inputs are skipped, but the values already held in the records are left unchanged.
            AgregarInterruptor(builder, 6, TX.Simulacion, Conducc.Simulacion, valor => Conducc.Simulacion = valor);
            if (Conducc.Simulacion)
            {
                AgregarInterruptor(builder, 7, TX.ResultParciales, Conducc.ResultParciales, valor => Conducc.ResultParciales = valor);
            }
            builder.CloseElement();
            builder.AddMarkupContent(8, "<div class=\"row\"><div class=\"col\"><p></p></div></div>");

            if (Conducc.Simulacion)
            {
                AgregarTitulo(builder, 9, TX.HidraulicaConduccion);
                AgregarFilaNumerica(builder, 10, TX.Longitud + " [m]", Conducc.Longitud, valor => Conducc.Longitud = valor, () => Conducc.Longitud);

                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "row");
                builder.OpenElement(13, "div");
                builder.AddAttribute(14, "class", "col");
                builder.OpenElement(15, "span");
                builder.AddContent(16, TX.TipoCalculoHidraulico);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(17, "div");
                builder.AddAttribute(18, "class", "col");
                // The Data, TextProperty, ValueProperty, Value, ValueChanged and ValueExpression
                // attributes reproduce a two-way binding on Conducc.TipoHidraulico by hand.
                // Changing the method re-renders the labels of the four rows below.
                builder.OpenComponent<RadzenDropDown<eTipoCalculoHidraulico>>(19);
                builder.AddAttribute(20, "Data", ListaCalculoHidraulico());
                builder.AddAttribute(21, "TextProperty", "Descriptor");
                builder.AddAttribute(22, "ValueProperty", "Tipo");
                builder.AddAttribute(23, "Placeholder", "Seleccione método cálculo");
                builder.AddAttribute(24, "Value", Conducc.TipoHidraulico);
                builder.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<eTipoCalculoHidraulico>(this, valor => Conducc.TipoHidraulico = valor));
                builder.AddAttribute(26, "ValueExpression", (Expression<Func<eTipoCalculoHidraulico>>)(() => Conducc.TipoHidraulico));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();

                // The same four stored properties serve both calculation methods; only their
                // labels change. Under Manning, CoefteVeloc_Manning shows the Manning coefficient
                // label; under power-law relations it shows the velocity label.
                AgregarFilaNumerica(builder, 27, EtiquetaSegunCalculo(TX.CoefManning, TX.Velocidad), Conducc.CoefteVeloc_Manning, valor => Conducc.CoefteVeloc_Manning = valor, () => Conducc.CoefteVeloc_Manning);
                AgregarFilaNumerica(builder, 28, EtiquetaSegunCalculo(TX.AnchoSeccion, TX.ExpVelocidad), Conducc.ExpVeloc_Ancho, valor => Conducc.ExpVeloc_Ancho = valor, () => Conducc.ExpVeloc_Ancho);
                AgregarFilaNumerica(builder, 29, EtiquetaSegunCalculo(TX.PteSolera, TX.CoefProfundidad), Conducc.CoefteCalado_PteSolera, valor => Conducc.CoefteCalado_PteSolera = valor, () => Conducc.CoefteCalado_PteSolera);
                AgregarFilaNumerica(builder, 30, EtiquetaSegunCalculo(TX.PteTransversal, TX.ExpProfundidad), Conducc.ExpCalado_PteLateral, valor => Conducc.ExpCalado_PteLateral = valor, () => Conducc.ExpCalado_PteLateral);

                AgregarTitulo(builder, 31, TX.Simulacion + " calidad");
                AgregarFilaNumerica(builder, 32, TX.Dispersion + " [m]", Conducc.Dispersion, valor => Conducc.Dispersion = valor, () => Conducc.Dispersion);
                AgregarFilaNumerica(builder, 33, TX.DifCalculo + " [m]", Conducc.DifCalculo, valor => Conducc.DifCalculo = valor, () => Conducc.DifCalculo);

                // SimulaOD is evaluated live here, while OD was loaded under the value it had at
                // initialization.
                if (SimulaOD)
                {
                    AgregarTitulo(builder, 34, TX.Simulación_del_Oxígeno_disuelto_y_Materia_Orgánica);
                    AgregarFilaNumerica(builder, 35, TX.CtteReaireacionMO + " [1/d]", OD.Ka, valor => OD.Ka = valor, () => OD.Ka);
                    AgregarFilaNumerica(builder, 36, TX.CtteDegradacionMO + "  [1/d]", OD.Kd, valor => OD.Kd = valor, () => OD.Kd);
                    AgregarFilaNumerica(builder, 37, TX.CtteSedimentacionMO + "  [m/d]", OD.Vsd, valor => OD.Vsd = valor, () => OD.Vsd);

                    if (SimulaN)
                    {
                        AgregarTitulo(builder, 38, TX.Ciclo_del_nitrógeno);
                        AgregarFilaNumerica(builder, 39, TX.CtteDegradacionNO + "  [1/d]", OD.Knorg, valor => OD.Knorg = valor, () => OD.Knorg);
                        AgregarFilaNumerica(builder, 40, TX.VelocSedimentacionNO + "  [m/d]", OD.VsNorg, valor => OD.VsNorg = valor, () => OD.VsNorg);
                        AgregarFilaNumerica(builder, 41, TX.CttNitrifAmonio + "  [1/d]", OD.Knh4, valor => OD.Knh4 = valor, () => OD.Knh4);
                        AgregarFilaNumerica(builder, 42, TX.CttNitratos + "  [1/d]", OD.Kno3, valor => OD.Kno3 = valor, () => OD.Kno3);
                    }
                }
            }
            builder.CloseElement();
            #endregion

            #region Columna calidad
            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col");
            if (Conducc.Simulacion)
            {
                if (NumContArbitrarios > 0)
                {
                    AgregarTitulo(builder, 52, TX.Contaminantes_con_dinámica_de_primer_orden);
                    // Each lambda captures its own q, so an edit writes back into that pollutant's
                    // Q_Arb record.
                    foreach (Q_Arb q in Q_Arbs)
                    {
                        builder.OpenElement(53, "div");
                        builder.AddAttribute(54, "class", "row");
                        builder.AddMarkupContent(55, "<div class=\"col-2\"><p></p></div>");
                        builder.OpenElement(56, "div");
                        builder.AddAttribute(57, "class", "col");
                        builder.OpenElement(58, "p");
                        builder.AddContent(59, NombreContaminante(q.CodContaminante));
                        builder.CloseElement();
                        builder.CloseElement();
                        builder.CloseElement();

                        // Passes true so that these per-pollutant rows are indented under the
                        // pollutant name.
                        AgregarFilaNumerica(builder, 60, TX.CtteDegradacion, q.CteDegr, valor => q.CteDegr = valor, () => q.CteDegr, true);
                        AgregarFilaNumerica(builder, 61, TX.VelocSedimentacion, q.VelocSed, valor => q.VelocSed = valor, () => q.VelocSed, true);
                    }
                }

                AgregarTitulo(builder, 62, TX.DatosTemperatura);
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "row");
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "col");
                builder.OpenComponent<TipoDatoSerie>(67);
                // The selector writes through the TipoTemperatura property into Conducc. The
                // re-render then passes the new type to DatosSerie below, which is also given a
                // fixed TipoValor2 of 1.
                builder.AddAttribute(68, "Valor", TipoTemperatura);
                builder.AddAttribute(69, "ValorChanged", EventCallback.Factory.Create<eTipoDatoSerie?>(this, valor => TipoTemperatura = valor));
                builder.CloseComponent();
                builder.OpenComponent<DatosSerie>(70);
                builder.AddAttribute(71, "XdElemento", Elemento);
                // Casts to the same nullable type that the diffuse block passes as TipoDatoSerie.
                builder.AddAttribute(72, "TipoDatoSerie", (eTipoDatoSerie?)Conducc.TipoTemperatura);
                builder.AddAttribute(73, "TipoValor", eTipoValor.Temperatura);
                builder.AddAttribute(74, "TipoValor2", (int?)1);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(75, "<div class=\"row\"><div class=\"col\"><p></p></div></div>");

                AgregarTitulo(builder, 76, TX.ContaminacionDifusa);
                builder.OpenElement(77, "div");
                builder.AddAttribute(78, "class", "row");
                // When this switch is off, the type selector, pollutant selector and series below
                // are hidden. Conducc.TipoContaminacionDifusa keeps whatever value it had.
                AgregarInterruptor(builder, 79, TX.SimulaContaminacionDifusa, Conducc.SimulaContaminacionDifusa, valor => Conducc.SimulaContaminacionDifusa = valor);
                builder.CloseElement();
                builder.AddMarkupContent(80, "<div class=\"row\"><div class=\"col\"></div></div>");

                if (Conducc.SimulaContaminacionDifusa)
                {
                    builder.OpenElement(81, "div");
                    builder.AddAttribute(82, "class", "row");
                    builder.OpenElement(83, "div");
                    builder.AddAttribute(84, "class", "col");
                    builder.OpenComponent<TipoDatoSerie>(85);
                    builder.AddAttribute(86, "EsCalidad", true);
                    builder.AddAttribute(87, "Valor", Conducc.TipoContaminacionDifusa);
                    builder.AddAttribute(88, "ValorChanged", EventCallback.Factory.Create<eTipoDatoSerie?>(this, valor => Conducc.TipoContaminacionDifusa = valor));
                    builder.CloseComponent();
                    builder.OpenComponent<SeleccionContaminante>(89);
                    // Choosing a pollutant updates tipoValor2ContDifusa. The re-render then passes
                    // it as TipoValor2, so DatosSerie shows that pollutant's series.
                    builder.AddAttribute(90, "Valor", tipoValor2ContDifusa);
                    builder.AddAttribute(91, "ValorChanged", EventCallback.Factory.Create<int?>(this, valor => tipoValor2ContDifusa = valor));
                    builder.CloseComponent();
                    builder.OpenComponent<DatosSerie>(92);
                    builder.AddAttribute(93, "XdElemento", Elemento);
                    builder.AddAttribute(94, "TipoDatoSerie", Conducc.TipoContaminacionDifusa);
                    builder.AddAttribute(95, "TipoValor", eTipoValor.ContaminacionDifusa);
                    builder.AddAttribute(96, "TipoValor2", tipoValor2ContDifusa);
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            #endregion

            builder.CloseElement();

            // Rendered after the closing of the main row, whether or not Simulacion is on.
            builder.OpenElement(100, "div");
            builder.OpenElement(101, "div");
            builder.OpenComponent<VistaRevisionDatos>(102);
            builder.AddAttribute(103, "Elemento", Elemento);
            builder.AddAttribute(104, "CodModelo", ECodModelo.Calidad);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Chooses a label by Conducc.TipoHidraulico. For any other value it returns null, and
        /// AgregarFilaNumerica then leaves the label column empty.
        /// </summary>
        private string EtiquetaSegunCalculo(string etiquetaManning, string etiquetaPotencial)
        {
            switch (Conducc.TipoHidraulico)
            {
                case eTipoCalculoHidraulico.Manning:
                    return etiquetaManning;
                case eTipoCalculoHidraulico.Potencial:
                    return etiquetaPotencial;
                default:
                    return null;
            }
        }

        /// <summary>
        /// OpenRegion starts a separate sequence space, so inner numbers 0 to 5 do not collide with
        /// the caller's numbers or with other calls of this helper. Each call site passes its own
        /// outer sequence.
        /// </summary>
        private void AgregarTitulo(RenderTreeBuilder builder, int sequence, string titulo)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col");
            builder.OpenElement(4, "p");
            builder.AddContent(5, titulo);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a switch inside a column. valor is the current state and alCambiar stores the
        /// new one. Creating the EventCallback with this as receiver makes the component re-render
        /// after a toggle, which shows or hides the dependent content.
        /// </summary>
        private void AgregarInterruptor(RenderTreeBuilder builder, int sequence, string etiqueta, bool valor, Action<bool> alCambiar)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col");
            builder.OpenComponent<AcimutSwitch>(2);
            builder.AddAttribute(3, "label", etiqueta);
            builder.AddAttribute(4, "Value", valor);
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, alCambiar));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders a label and a positive-decimal input in one row. Value, ValueChanged and
        /// ValueExpression form the by-hand equivalent of a two-way binding. Indented rows get a
        /// col-3 spacer and a col-6 label; normal rows get a col-8 label.
        /// </summary>
        private void AgregarFilaNumerica(RenderTreeBuilder builder, int sequence, string etiqueta, double valor, Action<double> alCambiar, Expression<Func<double>> expresion, bool sangrada = false)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            if (sangrada)
            {
                // Sequence 2 is emitted only for indented rows. Inside the region, the other
                // numbers keep their positions either way.
                builder.AddMarkupContent(2, "<div class=\"col-3\"><p></p></div>");
            }
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", sangrada ? "col-6" : "col-8");
            if (etiqueta != null)
            {
                builder.OpenElement(5, "span");
                builder.AddContent(6, etiqueta);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "col");
            builder.OpenComponent<InputDecimalPositive<double>>(9);
            builder.AddAttribute(10, "Value", valor);
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<double>(this, alCambiar));
            builder.AddAttribute(12, "ValueExpression", expresion);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

    }
}
