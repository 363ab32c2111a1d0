/*
 * Builds the water-quality data sheet for one reservoir element and writes every edit straight
 * into shared records held in the static Listas collections. OnInitialized runs first. It finds or
 * creates the Q_Emb record, the Q_OD record when the contaminant list holds code 2, and one Q_Arb
 * per contaminant with code 10 or more, so rendering can dereference them. BuildRenderTree then
 * lays out a left column of rate constants and initial quality and a right column of temperature,
 * partial-results and sediment-flux inputs, with a data review view below. Each input's change
 * callback assigns the new value to the matching record field, and the sheet then re-renders.
 */
#pragma warning disable 1591

namespace MiraRa.Webview.Pages.Calidad.Fichas
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.JSInterop;
    using MiraRa.CSV;
    using MiraRa.CSV.aqtcal;
    using Radzen;
    using Radzen.Blazor;
    using BlazorLeaflet;
    using MiraRa.Webview;
    using MiraRa.Webview.Pages;
    using MiraRa.Webview.Pages.Componentes;
    public class FichaCalidadEmbalse : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Contaminant code passed as TipoValor2 to the initial-concentration series. It starts as
        /// the first contaminant in list order with a code above 1, stays null if there is none,
        /// and afterwards changes only through its SeleccionContaminante.
        /// </summary>
        private int? tipoValor2VIni;
        /// <summary>
        /// Same starting value as tipoValor2VIni, but held separately, so the sediment-flux series
        /// can show a different contaminant from the initial-concentration series.
        /// </summary>
        private int? tipoValor2FlujoSedimentos;

        [Inject]
        public MiraRa.Compartido.Proyecto.Proyecto proyecto { get; set; }

        /// <summary>
        /// CodElemento of this element keys every record lookup. The lookups run only in
        /// OnInitialized, so they follow the element present at first initialization; a later
        /// different Elemento does not repeat them.
        /// </summary>
        [Parameter]
        public XDElemento Elemento { get; set; }

        /// <summary>
        /// Never null after OnInitialized, because a missing record is created before the lookup.
        /// </summary>
        private Q_Emb Emb { get; set; }

        /// <summary>
        /// Stays null unless SimulaOD was true during OnInitialized. BuildRenderTree reads it only
        /// inside its own SimulaOD check.
        /// </summary>
        private Q_OD OD { get; set; }

        /// <summary>
        /// Count captured once in OnInitialized. Rendering tests this value rather than the live
        /// count, so the first-order section appears exactly when Q_Arbs was built.
        /// </summary>
        private int NumContArbitrarios { get; set; }

        /// <summary>
        /// One record per contaminant with code 10 or more, in the order those contaminants appear
        /// in Listas.QContaminantes. The render loop uses the same order.
        /// </summary>
        private List<Q_Arb> Q_Arbs { get; set; }

        /// <summary>
        /// The getter lifts the stored value to nullable so it fits the TipoDatoSerie binding. The
        /// setter unwraps with .Value, so it expects the selector to report an actual choice.
        /// </summary>
        private eTipoDatoSerie? TipoTemperatura
        {
            get { return Emb.TipoTemperatura; }
            set { Emb.TipoTemperatura = value.Value; }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Find-or-create keeps one Q_Emb per element, so reopening the sheet edits the same
            // record instead of adding another.
            if (!Listas.QEmbalses.Any(o => o.CodElemento == Elemento.CodElemento))
            {
                Q_Emb c = new Q_Emb { CodElemento = Elemento.CodElemento };
                Listas.QEmbalses.Add(c);
            }
            // A match always exists after the step above. If the list already held duplicates for
            // this element, the first one is edited.
            Emb = Listas.QEmbalses.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            // Q_OD records are created only for projects whose contaminant list contains code 2,
            // so opening the sheet adds none otherwise.
            if (SimulaOD)
            {
                if (!Listas.QOD.Any(o => o.CodElemento == Elemento.CodElemento))
                {
                    Q_OD od = new Q_OD { CodElemento = Elemento.CodElemento };
                    Listas.QOD.Add(od);
                }
                OD = Listas.QOD.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            }
            NumContArbitrarios = NumeroContaminantesArbitrarios;
            if (NumContArbitrarios > 0)
            {
                Q_Arbs = new List<Q_Arb>();
                // Example: contaminants with codes 10 and 12, and a Q_Arb only for 10. A record
                // for 12 is added, and Q_Arbs becomes [record 10, record 12].
                foreach (var item in Listas.QContaminantes.Where(o => o.CodContaminante >= 10))
                {
                    if (!Listas.QArb.Any(o => o.CodElemento == Elemento.CodElemento && o.CodContaminante == item.CodContaminante))
                    {
                        Q_Arb i = new Q_Arb { CodElemento = Elemento.CodElemento, CodContaminante = item.CodContaminante };
                        Listas.QArb.Add(i);
                    }
                    // The lookup cannot miss, because the record was added just above when absent.
                    Q_Arbs.Add(Listas.QArb.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento && o.CodContaminante == item.CodContaminante));
                }
            }
            // Example: codes listed as 1, 4, 2 give 4, the first code above 1 in list order, not
            // the smallest. With only code 1 listed, both selector fields stay null.
            if (Listas.QContaminantes.Any(o => o.CodContaminante > 1))
            {
                tipoValor2VIni = Listas.QContaminantes.FirstOrDefault(o => o.CodContaminante > 1).CodContaminante;
                tipoValor2FlujoSedimentos = tipoValor2VIni;
            }
        }

        /// <summary>
        /// Queried afresh on every read. OnInitialized and BuildRenderTree each evaluate it against
        /// the current contaminant list.
        /// </summary>
        public static bool SimulaOD
        {
            get { return Listas.QContaminantes.Any(o => o.CodContaminante == 2); }
        }

        public static bool SimulaN
        {
            get { return Listas.QContaminantes.Any(o => o.CodContaminante == 4); }
        }

        public static int NumeroContaminantesArbitrarios
        {
            get { return Listas.QContaminantes.Count(o => o.CodContaminante >= 10); }
        }

        /// <summary>
        /// Called only with codes taken from Q_Arbs, which came from this same list, so the lookup
        /// finds a match.
        /// </summary>
        private static string NombreContaminante(int codContaminante)
        {
            return Listas.QContaminantes.FirstOrDefault(o => o.CodContaminante == codContaminante).NombreContaminante;
        }

        /// <summary>
        /// Uses sequence numbers sequence to sequence+3. The change callback is bound to this
        /// component, so the sheet re-renders after each edit. The expression is passed through as
        /// the input's ValueExpression.
        /// </summary>
        private void AddInputDecimal(RenderTreeBuilder __builder, int sequence, double valor, Action<double> alCambiar, Expression<Func<double>> expresion)
        {
            __builder.OpenComponent<global::MiraRa.Webview.Clases.InputDecimalPositive<double>>(sequence);
            __builder.AddAttribute(sequence + 1, "Value", valor);
            __builder.AddAttribute(sequence + 2, "ValueChanged", EventCallback.Factory.Create<double>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, alCambiar, valor)));
            __builder.AddAttribute(sequence + 3, "ValueExpression", expresion);
            __builder.CloseComponent();
        }

        /// <summary>
        /// One labelled parameter row: the label and units in a col-9 span, then the numeric input
        /// in a col. It occupies sequence to sequence+13. Example: sequence 11 ends at 24, which is
        /// why the caller's next number is 25.
        /// </summary>
        private void AddFilaParametro(RenderTreeBuilder __builder, int sequence, string etiqueta, string unidades, string sangria, double valor, Action<double> alCambiar, Expression<Func<double>> expresion)
        {
            __builder.OpenElement(sequence, "div");
            __builder.AddAttribute(sequence + 1, "class", "row");
            __builder.OpenElement(sequence + 2, "div");
            __builder.AddAttribute(sequence + 3, "class", "col-9");
            __builder.OpenElement(sequence + 4, "span");
            // Label and units are added as two separate text pieces inside the same span.
            __builder.AddContent(sequence + 5, etiqueta);
            __builder.AddContent(sequence + 6, unidades);
            __builder.CloseElement();
            __builder.CloseElement();
            // Added as raw markup, not escaped text. Callers pass only whitespace here.
            __builder.AddMarkupContent(sequence + 7, sangria);
            __builder.OpenElement(sequence + 8, "div");
            __builder.AddAttribute(sequence + 9, "class", "col");
            AddInputDecimal(__builder, sequence + 10, valor, alCambiar, expresion);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Same 14-number footprint as AddFilaParametro, but with a blank col-3 indent and a col-6
        /// label and no units text, for rows under a contaminant name.
        /// </summary>
        private void AddFilaContaminante(RenderTreeBuilder __builder, int sequence, string etiqueta, double valor, Action<double> alCambiar, Expression<Func<double>> expresion)
        {
            __builder.OpenElement(sequence, "div");
            __builder.AddAttribute(sequence + 1, "class", "row");
            __builder.AddMarkupContent(sequence + 2, "<div class=\"col-3\"><p></p></div>\r\n                    ");
            __builder.OpenElement(sequence + 3, "div");
            __builder.AddAttribute(sequence + 4, "class", "col-6");
            __builder.OpenElement(sequence + 5, "span");
            __builder.AddContent(sequence + 6, etiqueta);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(sequence + 7, "\r\n                    ");
            __builder.OpenElement(sequence + 8, "div");
            __builder.AddAttribute(sequence + 9, "class", "col");
            AddInputDecimal(__builder, sequence + 10, valor, alCambiar, expresion);
            __builder.CloseElement();
            __builder.CloseElement();
        }

        /// <summary>
        /// Sequence numbers are fixed literals tied to position in the layout, and each helper call
        /// leaves room for its 14 numbers. Renumbering a block means shifting every later literal
        /// so that no two positions share a number.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "row");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "col-5");
            // Shows the oxygen and organic-matter constants only when code 2 is present. OD was
            // created in OnInitialized under the same check.
            if (SimulaOD)
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "class", "row");
                __builder.OpenElement(6, "div");
                __builder.AddAttribute(7, "class", "col");
                __builder.OpenElement(8, "p");
                __builder.AddContent(9, Textos.TX.Simulación_del_Oxígeno_disuelto_y_Materia_Orgánica);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(10, "\r\n            ");
                // Each row binds one Q_OD field: the lambda writes the edited value, and the
                // expression reads it back. Here sequence 11 runs to 24, and 25 is the separator
                // below.
                AddFilaParametro(__builder, 11, Textos.TX.CtteReaireacionMO, " [1/d]", "\r\n                ", OD.Ka, valor => OD.Ka = valor, () => OD.Ka);
                __builder.AddMarkupContent(25, "\r\n            ");
                AddFilaParametro(__builder, 26, Textos.TX.CtteDegradacionMO, "  [1/d]", "\r\n                ", OD.Kd, valor => OD.Kd = valor, () => OD.Kd);
                __builder.AddMarkupContent(40, "\r\n            ");
                AddFilaParametro(__builder, 41, Textos.TX.CtteSedimentacionMO, "  [m/d]", "\r\n                ", OD.Vsd, valor => OD.Vsd = valor, () => OD.Vsd);
                // The nitrogen constants appear only when both code 2 and code 4 are present,
                // because this block is nested in the oxygen block and also writes to OD.
                if (SimulaN)
                {
                    __builder.OpenElement(55, "div");
                    __builder.AddAttribute(56, "class", "row");
                    __builder.OpenElement(57, "div");
                    __builder.AddAttribute(58, "class", "col");
                    __builder.OpenElement(59, "p");
                    __builder.AddContent(60, Textos.TX.Ciclo_del_nitrógeno);
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(61, "\r\n                ");
                    AddFilaParametro(__builder, 62, Textos.TX.CtteDegradacionNO, "  [1/d]", "\r\n                    ", OD.Knorg, valor => OD.Knorg = valor, () => OD.Knorg);
                    __builder.AddMarkupContent(76, "\r\n                ");
                    AddFilaParametro(__builder, 77, Textos.TX.VelocSedimentacionNO, "  [m/d]", "\r\n                    ", OD.VsNorg, valor => OD.VsNorg = valor, () => OD.VsNorg);
                    __builder.AddMarkupContent(91, "\r\n                ");
                    AddFilaParametro(__builder, 92, Textos.TX.CttNitrifAmonio, "  [1/d]", "\r\n                    ", OD.Knh4, valor => OD.Knh4 = valor, () => OD.Knh4);
                    __builder.AddMarkupContent(106, "\r\n                ");
                    AddFilaParametro(__builder, 107, Textos.TX.CttNitratos, "  [1/d]", "\r\n                    ", OD.Kno3, valor => OD.Kno3 = valor, () => OD.Kno3);
                }
            }
            // Tests the count captured at initialization, which guarantees that Q_Arbs is not null
            // inside this block.
            if (NumContArbitrarios > 0)
            {
                __builder.OpenElement(121, "div");
                __builder.AddAttribute(122, "class", "row");
                __builder.OpenElement(123, "div");
                __builder.AddAttribute(124, "class", "col");
                __builder.OpenElement(125, "p");
                __builder.AddContent(126, Textos.TX.Contaminantes_con_dinámica_de_primer_orden);
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                // Every iteration reuses sequence numbers 127 to 163. Each iteration's lambdas
                // capture that iteration's q, so each input writes to its own contaminant record.
                foreach (var q in Q_Arbs)
                {
                    __builder.OpenElement(127, "div");
                    __builder.AddAttribute(128, "class", "row");
                    __builder.AddMarkupContent(129, "<div class=\"col-2\"><p></p></div>\r\n                    ");
                    __builder.OpenElement(130, "div");
                    __builder.AddAttribute(131, "class", "col");
                    __builder.OpenElement(132, "p");
                    __builder.AddContent(133, NombreContaminante(q.CodContaminante));
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.CloseElement();
                    __builder.AddMarkupContent(134, "\r\n                ");
                    // Degradation row takes 135 to 148, the separator 149, and the settling row
                    // 150 to 163, so the next section starts at 164.
                    AddFilaContaminante(__builder, 135, Textos.TX.CtteDegradacion, q.CteDegr, valor => q.CteDegr = valor, () => q.CteDegr);
                    __builder.AddMarkupContent(149, "\r\n                ");
                    AddFilaContaminante(__builder, 150, Textos.TX.VelocSedimentacion, q.VelocSed, valor => q.VelocSed = valor, () => q.VelocSed);
                }
            }
            // Everything from here to the end of the left column renders whatever the contaminant
            // list holds.
            __builder.OpenElement(164, "div");
            __builder.AddAttribute(165, "class", "row");
            __builder.OpenElement(166, "div");
            __builder.AddAttribute(167, "class", "col");
            __builder.OpenElement(168, "p");
            __builder.AddContent(169, Textos.TX.CalidadInicial);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(170, "\r\n        ");
            __builder.OpenElement(171, "div");
            __builder.AddAttribute(172, "class", "row");
            __builder.OpenElement(173, "div");
            __builder.AddAttribute(174, "class", "col");
            // The series-type selector writes Emb.TipoConcentracionesIniciales. On the next render
            // the new value reaches the DatosSerie below as its TipoDatoSerie.
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.TipoDatoSerie>(175);
            __builder.AddAttribute(176, "EsCalidad", true);
            __builder.AddAttribute(177, "Valor", Emb.TipoConcentracionesIniciales);
            __builder.AddAttribute(178, "ValorChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::MiraRa.CSV.eTipoDatoSerie?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::MiraRa.CSV.eTipoDatoSerie?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Emb.TipoConcentracionesIniciales = __value, Emb.TipoConcentracionesIniciales))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(179, "\r\n                ");
            // Picks which contaminant's initial-concentration series DatosSerie shows. The choice
            // lives only in tipoValor2VIni.
            __builder.OpenComponent<SeleccionContaminante>(180);
            __builder.AddAttribute(181, "Valor", tipoValor2VIni);
            __builder.AddAttribute(182, "ValorChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<int?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => tipoValor2VIni = __value, tipoValor2VIni))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(183, "\r\n                ");
            // The series grid is identified by element, series type, value kind and contaminant
            // code. Changing either selector above re-renders it with new arguments.
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.DatosSerie>(184);
            __builder.AddAttribute(185, "XdElemento", Elemento);
            __builder.AddAttribute(186, "TipoDatoSerie", Emb.TipoConcentracionesIniciales);
            __builder.AddAttribute(187, "TipoValor", MiraRa.CSV.eTipoValor.ConcentracionesIniciales);
            __builder.AddAttribute(188, "TipoValor2", tipoValor2VIni);
            __builder.CloseComponent();
            // These three closes end the series row, the initial-quality row and the col-5 left
            // column, in that order.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(189, "\r\n\r\n\r\n    ");
            // The right column starts here and takes the remaining width.
            __builder.OpenElement(190, "div");
            __builder.AddAttribute(191, "class", "col");
            __builder.OpenElement(192, "div");
            __builder.AddAttribute(193, "class", "row");
            __builder.OpenElement(194, "div");
            __builder.AddAttribute(195, "class", "col");
            __builder.OpenElement(196, "p");
            __builder.AddContent(197, Textos.TX.DatosTemperatura);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(198, "\r\n        ");
            __builder.OpenElement(199, "div");
            __builder.AddAttribute(200, "class", "row");
            __builder.OpenElement(201, "div");
            __builder.AddAttribute(202, "class", "col");
            // Bound through TipoTemperatura, so the selected type is stored back into
            // Emb.TipoTemperatura.
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.TipoDatoSerie>(203);
            __builder.AddAttribute(204, "Valor", TipoTemperatura);
            __builder.AddAttribute(205, "ValorChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::MiraRa.CSV.eTipoDatoSerie?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::MiraRa.CSV.eTipoDatoSerie?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => TipoTemperatura = __value, TipoTemperatura))));
            __builder.CloseComponent();
            __builder.AddMarkupContent(206, "\r\n                ");
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.DatosSerie>(207);
            __builder.AddAttribute(208, "XdElemento", Elemento);
            // Cast to nullable to match the TipoDatoSerie parameter type used by the other
            // DatosSerie instances.
            __builder.AddAttribute(209, "TipoDatoSerie", (eTipoDatoSerie?)Emb.TipoTemperatura);
            __builder.AddAttribute(210, "TipoValor", MiraRa.CSV.eTipoValor.Temperatura);
            // Temperature uses a fixed TipoValor2 of 1 rather than a contaminant selector.
            __builder.AddAttribute(211, "TipoValor2", (int?)1);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(212, "\r\n\r\n        ");
            __builder.OpenElement(213, "div");
            __builder.AddAttribute(214, "class", "row");
            __builder.OpenElement(215, "div");
            __builder.AddAttribute(216, "class", "col");
            // Toggles Emb.ResultParciales directly; no other part of this sheet reads it.
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.AcimutSwitch>(217);
            __builder.AddAttribute(218, "label", Textos.TX.ResultParciales);
            __builder.AddAttribute(219, "Value", Emb.ResultParciales);
            __builder.AddAttribute(220, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Emb.ResultParciales = __value, Emb.ResultParciales));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(221, "\r\n\r\n        ");
            __builder.OpenElement(222, "div");
            __builder.AddAttribute(223, "class", "row");
            __builder.OpenElement(224, "div");
            __builder.AddAttribute(225, "class", "col");
            __builder.OpenElement(226, "p");
            __builder.AddContent(227, Textos.TX.FlujoSedimentos);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(228, "\r\n            ");
            __builder.OpenElement(229, "div");
            __builder.AddAttribute(230, "class", "row");
            __builder.OpenElement(231, "div");
            __builder.AddAttribute(232, "class", "col");
            // Turning this on makes the block below appear on the next render. Turning it off
            // hides the block but leaves Emb.TipoFlujoSedimentos and the selected contaminant
            // unchanged.
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.AcimutSwitch>(233);
            __builder.AddAttribute(234, "label", Textos.TX.SimulaFlujoSedimentos);
            __builder.AddAttribute(235, "Value", Emb.SimulaFlujoSedimentos);
            __builder.AddAttribute(236, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Emb.SimulaFlujoSedimentos = __value, Emb.SimulaFlujoSedimentos));
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
            if (Emb.SimulaFlujoSedimentos)
            {
                __builder.OpenElement(237, "div");
                __builder.AddAttribute(238, "class", "row");
                __builder.OpenElement(239, "div");
                __builder.AddAttribute(240, "class", "col");
                __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.TipoDatoSerie>(241);
                // Limits the sediment-flux series type to the two listed options instead of the
                // full set.
                __builder.AddAttribute(242, "Opciones", new List<int> { 1, 4 });
                __builder.AddAttribute(243, "Valor", Emb.TipoFlujoSedimentos);
                __builder.AddAttribute(244, "ValorChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<global::MiraRa.CSV.eTipoDatoSerie?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::MiraRa.CSV.eTipoDatoSerie?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => Emb.TipoFlujoSedimentos = __value, Emb.TipoFlujoSedimentos))));
                __builder.CloseComponent();
                __builder.AddMarkupContent(245, "\r\n                    ");
                // Reports into tipoValor2FlujoSedimentos, which is independent of the
                // initial-concentration selector even though both start with the same contaminant.
                __builder.OpenComponent<SeleccionContaminante>(246);
                __builder.AddAttribute(247, "Valor", tipoValor2FlujoSedimentos);
                __builder.AddAttribute(248, "ValorChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<int?>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<int?>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => tipoValor2FlujoSedimentos = __value, tipoValor2FlujoSedimentos))));
                __builder.CloseComponent();
                __builder.AddMarkupContent(249, "\r\n                    ");
                // Same series grid as for initial quality, but with the sediment-mass value kind,
                // so its data stays apart from the other series of this element.
                __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.DatosSerie>(250);
                __builder.AddAttribute(251, "XdElemento", Elemento);
                __builder.AddAttribute(252, "TipoDatoSerie", Emb.TipoFlujoSedimentos);
                __builder.AddAttribute(253, "TipoValor", MiraRa.CSV.eTipoValor.MasasSedimentos);
                __builder.AddAttribute(254, "TipoValor2", tipoValor2FlujoSedimentos);
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Closes the right column and then the outer row opened at sequence 0.
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(255, "\r\n");
            __builder.OpenElement(256, "div");
            __builder.OpenElement(257, "div");
            // Placed below both columns and given the quality model code, so the review covers
            // this element's quality data rather than another model's.
            __builder.OpenComponent<MiraRa.Webview.Pages.Componentes.VistaRevisionDatos>(258);
            __builder.AddAttribute(259, "Elemento", Elemento);
            __builder.AddAttribute(260, "CodModelo", ECodModelo.Calidad);
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
#pragma warning restore 1591
