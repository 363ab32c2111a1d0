/*
 * Renders and edits the withdrawal-point settings for one model element. On initialization it
 * finds the element's XD_DemandaToma record in the current scenario, or creates and adds one, so
 * the form always edits a record held in the project. It also works out what kind of element
 * receives the withdrawal. The render tree binds each input straight to that shared record, and
 * several sections appear only while a switch is on or a value is above zero. Every edit changes
 * project state at once; no save step is involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using MiraRa.Webview.Pages.Fichas.IndicadorAlarma;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;
namespace MiraRa.Webview.Pages.Fichas.Toma
{
    /// <summary>
    /// Clase que representa la ficha de una toma en la aplicación web.
    /// </summary>
    public class FichaToma : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element this component opens, so styles that
        /// select on this attribute apply to these elements and not to markup from other
        /// components.
        /// </summary>
        private const string AmbitoCss = "b-7dnbxaqtaj";

        /// <summary>
        /// Kind of the element at the end of the withdrawal, taken from the destination node. It
        /// only changes the label over the percentage input: efficiency for urban demand, return
        /// coefficient otherwise.
        /// </summary>
        private eTipoElemento TipoDemanda;

        [Microsoft.AspNetCore.Components.Inject]
        public Proyecto proyecto { get; set; }
        [Microsoft.AspNetCore.Components.Parameter]
        public XDElemento Elemento { get; set; }

        /// <summary>
        /// Record being edited. It is shared with the scenario's XdTomas list, so every
        /// ValueChanged callback below writes straight into project data.
        /// </summary>
        private XD_DemandaToma Datos { get; set; }

        /// <summary>
        /// One option in the application-criterion dropdown. The property names Valor and Nombre
        /// are passed to RadzenDropDown as strings, so renaming either one breaks that dropdown's
        /// text or value binding.
        /// </summary>
        private class Criterio
        {
           public  eIAAplicaToma Valor { get; set; }
           public string Nombre { get; set; }
        }
        private IEnumerable<Criterio> Criterios; 

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Looks up the record by element code. If the list held duplicates, only the first one
            // would be edited.
            Datos = proyecto.Escenario.XdTomas.FirstOrDefault(o => o.CodElemento == Elemento.CodElemento);
            // When no record exists yet, opening the form creates an empty one and adds it to the
            // scenario. Merely viewing the form therefore leaves a record behind.
            if (Datos == null)
            {
                Datos = new XD_DemandaToma()
                {
                    CodElemento = Elemento.CodElemento
                };
                proyecto.Escenario.XdTomas.Add(Datos);
            }

            // NudoDestino is matched against the codes of all scenario elements. If no node
            // matches, the kind falls back to DEMANDA, which shows the return-coefficient label.
            var nudo=proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == Elemento.NudoDestino);
            TipoDemanda=(nudo == null) ?eTipoElemento.DEMANDA: nudo.CodTipoElem;

            // Fixed choices for the operating-rule criterion: monthly or annual application.
            Criterios = new List<Criterio>()
            {
                new() {Valor=eIAAplicaToma.Mensual, Nombre="Toma Mensual" },
                new(){Valor=eIAAplicaToma.Anual,Nombre="Toma Anual" }
            };
            StateHasChanged();
        }

        /// <summary>
        /// Builds a two-column layout, left for supply capacity and right for returns and
        /// management rules, with the data review panel below it. Every OpenElement or
        /// OpenComponent must be matched by its Close call in the same nested order. Sequence
        /// numbers must stay fixed for each source position, because Blazor uses them to match
        /// frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Columna izquierda: capacidad de suministro
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.AddAttribute(2, AmbitoCss);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col");
            builder.AddAttribute(5, AmbitoCss);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");
            builder.AddAttribute(8, AmbitoCss);
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "col");
            builder.AddAttribute(11, AmbitoCss);
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, AmbitoCss);
            builder.AddContent(14, Textos.TX.Capacidadsuministro);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            // Literal whitespace between sibling elements; it only affects spacing between inline
            // content.
            builder.AddMarkupContent(16, "\r\n        ");

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "row mb-2");
            builder.AddAttribute(19, AmbitoCss);
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "col-auto");
            builder.AddAttribute(22, AmbitoCss);
            builder.OpenElement(23, "label");
            builder.AddAttribute(24, AmbitoCss);
            builder.AddContent(25, Textos.TX.Limitaasignacion);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(27, "\r\n            ");
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "col");
            builder.AddAttribute(30, AmbitoCss);
            // Switch that turns the allocation limit on or off. It controls both the series inputs
            // below and the operating-rule section in the right column.
            builder.OpenComponent<AcimutSwitch>(31);
            builder.AddAttribute(32, "Value", Datos.LimitaAsignacion);
            // The callback is created with this component as receiver, so Blazor re-renders the
            // form after the change. That re-render makes the dependent sections show or hide
            // right away.
            builder.AddAttribute(33, "ValueChanged", EventCallback.Factory.Create<bool>(this, valor => Datos.LimitaAsignacion = valor));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(34, "\r\n        ");

            builder.OpenElement(35, "div");
            builder.AddAttribute(36, "class", "row mb-2");
            builder.AddAttribute(37, AmbitoCss);
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "col");
            builder.AddAttribute(40, AmbitoCss);
            // Turning the switch off only hides these inputs. TipoDatoAsignacionToma and the
            // stored series keep their values.
            if (Datos.LimitaAsignacion)
            {
                builder.OpenElement(41, "label");
                builder.AddAttribute(42, "class", "mb-1");
                builder.AddAttribute(43, AmbitoCss);
                builder.AddContent(44, Textos.TX.Límiteasignacionportoma);
                builder.AddContent(45, " [");
                builder.AddContent(46, Textos.TX.m3s);
                builder.AddContent(47, "]");
                builder.CloseElement();
                builder.AddMarkupContent(48, "\r\n                    ");
                // Chooses how the allocation-limit series is given, in m3/s. The choice is also
                // passed to DatosSerie below, so switching type changes the series editor on the
                // next render.
                builder.OpenComponent<TipoDatoSerie>(49);
                builder.AddAttribute(50, "Size", ButtonSize.Small);
                builder.AddAttribute(51, "Valor", Datos.TipoDatoAsignacionToma);
                builder.AddAttribute(52, "ValorChanged", EventCallback.Factory.Create<eTipoDatoSerie?>(this, valor => Datos.TipoDatoAsignacionToma = valor));
                builder.CloseComponent();
                builder.AddMarkupContent(53, "\r\n                    ");
                // Series editor for this element, limited to the allocation-limit-per-withdrawal
                // value kind.
                builder.OpenComponent<DatosSerie>(54);
                builder.AddAttribute(55, "XdElemento", Elemento);
                builder.AddAttribute(56, "TipoDatoSerie", Datos.TipoDatoAsignacionToma);
                builder.AddAttribute(57, "TipoValor", eTipoValor.LimiteAsignacionToma);
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            // Closes the left column opened at the start; the right column that follows is its
            // sibling in the same row.
            builder.CloseElement();
            builder.AddMarkupContent(58, "\r\n    ");

            // Columna derecha: retornos y reglas de gestión
            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "col");
            builder.AddAttribute(61, AmbitoCss);

            builder.OpenElement(62, "div");
            builder.AddAttribute(63, "class", "row");
            builder.AddAttribute(64, AmbitoCss);
            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "col");
            builder.AddAttribute(67, AmbitoCss);
            builder.OpenElement(68, "h5");
            builder.AddAttribute(69, AmbitoCss);
            builder.AddContent(70, Textos.TX.ControlRetornos);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(71, "\r\n        ");

            builder.OpenElement(72, "div");
            builder.AddAttribute(73, "class", "row");
            builder.AddAttribute(74, AmbitoCss);
            builder.OpenElement(75, "div");
            builder.AddAttribute(76, "class", "col");
            builder.AddAttribute(77, AmbitoCss);
            // Each branch uses its own sequence numbers so the diff treats the two labels as
            // different frames. Only an urban-demand destination shows the efficiency label.
            if (TipoDemanda == eTipoElemento.DEMANDA_URBANA)
            {
                builder.OpenElement(78, "label");
                builder.AddAttribute(79, AmbitoCss);
                builder.AddContent(80, Textos.TX.Eficienciadistribucion);
                builder.CloseElement();
            }
            else
            {
                builder.OpenElement(82, "label");
                builder.AddAttribute(83, AmbitoCss);
                builder.AddContent(84, Textos.TX.Coeficienteretorno);
                builder.CloseElement();
            }
            // One field holds either the return coefficient or the distribution efficiency,
            // depending on TipoDemanda, so its meaning shifts when the destination changes.
            builder.OpenComponent<InputPercentage<decimal?>>(86);
            builder.AddAttribute(87, "Value", Datos.CoefRetornoEfDistribucion);
            builder.AddAttribute(88, "ValueChanged", EventCallback.Factory.Create<decimal?>(this, valor => Datos.CoefRetornoEfDistribucion = valor));
            // Gives the component the bound property as an expression, alongside Value and
            // ValueChanged.
            builder.AddAttribute(89, "ValueExpression", (Expression<Func<decimal?>>)(() => Datos.CoefRetornoEfDistribucion));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(90, "\r\n            ");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "col");
            builder.AddAttribute(93, AmbitoCss);
            // The lifted comparison on decimal? is false for null, so the return-element picker
            // shows only for a positive value. For example, 0.25 shows it, while 0 or an empty
            // field hides it. CodElemRetorno keeps any earlier choice while hidden.
            if (Datos.CoefRetornoEfDistribucion > 0)
            {
                builder.OpenElement(94, "label");
                builder.AddAttribute(95, AmbitoCss);
                builder.AddContent(96, Textos.TX.Elementoretorno);
                builder.CloseElement();
                builder.AddMarkupContent(98, "\r\n                    ");
                // Lists the scenario's return elements, showing NomElem and storing CodElemento.
                // Those items must expose properties with exactly these names.
                builder.OpenComponent<RadzenDropDown<int?>>(99);
                builder.AddAttribute(100, "Data", (System.Collections.IEnumerable)proyecto.Escenario.ListaRetornos());
                // Clearing the selection sets CodElemRetorno to null.
                builder.AddAttribute(101, "AllowClear", true);
                builder.AddAttribute(102, "AllowFiltering", true);
                builder.AddAttribute(103, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                builder.AddAttribute(104, "TextProperty", "NomElem");
                builder.AddAttribute(105, "ValueProperty", "CodElemento");
                builder.AddAttribute(106, "Placeholder", "Seleccione Retorno");
                builder.AddAttribute(107, "Value", (object)Datos.CodElemRetorno);
                builder.AddAttribute(108, "ValueChanged", EventCallback.Factory.Create<int?>(this, valor => Datos.CodElemRetorno = valor));
                builder.AddAttribute(109, "ValueExpression", (Expression<Func<int?>>)(() => Datos.CodElemRetorno));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(110, "\r\n        ");

            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "row mt-3");
            builder.AddAttribute(113, AmbitoCss);
            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "col");
            builder.AddAttribute(116, AmbitoCss);
            builder.OpenElement(117, "h5");
            builder.AddAttribute(118, AmbitoCss);
            builder.AddContent(119, Textos.TX.Reglasgestion);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(120, "\r\n        ");

            builder.OpenElement(121, "div");
            builder.AddAttribute(122, "class", "row");
            builder.AddAttribute(123, AmbitoCss);
            builder.OpenElement(124, "div");
            builder.AddAttribute(125, "class", "col");
            builder.AddAttribute(126, AmbitoCss);
            builder.OpenElement(127, "div");
            builder.AddAttribute(128, "class", "row");
            builder.AddAttribute(129, AmbitoCss);
            builder.OpenElement(130, "div");
            builder.AddAttribute(131, "class", "col");
            builder.AddAttribute(132, AmbitoCss);
            builder.OpenElement(133, "p");
            builder.AddAttribute(134, AmbitoCss);
            builder.AddContent(135, Textos.TX.Nprioridad);
            builder.CloseElement();
            builder.AddMarkupContent(137, "\r\n                        ");
            // Priority is a non-nullable int, so the input always holds a number.
            builder.OpenComponent<InputDecimal<int>>(138);
            builder.AddAttribute(139, "Value", Datos.Prioridad);
            builder.AddAttribute(140, "ValueChanged", EventCallback.Factory.Create<int>(this, valor => Datos.Prioridad = valor));
            builder.AddAttribute(141, "ValueExpression", (Expression<Func<int>>)(() => Datos.Prioridad));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            // The operating-rule picker is shown only while the allocation limit is on, the same
            // switch that controls the left column's series inputs.
            if (Datos.LimitaAsignacion)
            {
                builder.OpenElement(142, "div");
                builder.AddAttribute(143, "class", "row mt-2");
                builder.AddAttribute(144, AmbitoCss);
                builder.OpenElement(145, "div");
                builder.AddAttribute(146, "class", "col");
                builder.AddAttribute(147, AmbitoCss);
                builder.OpenElement(148, "label");
                builder.AddAttribute(149, AmbitoCss);
                builder.AddContent(150, Textos.TX.Reglaoperacionrevisionasignaciones);
                builder.CloseElement();
                builder.AddMarkupContent(152, "\r\n                            ");
                // The selected restriction indicator's id is stored in ReglaOperacionID.
                builder.OpenComponent<SelectorIndicRestriccion>(153);
                builder.AddAttribute(154, "Valor", Datos.ReglaOperacionID);
                builder.AddAttribute(155, "ValorChanged", EventCallback.Factory.Create<int?>(this, valor => Datos.ReglaOperacionID = valor));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                // Same lifted-comparison rule as above: a null or zero id hides the criterion
                // dropdown. ReglaOperacionOpcion keeps its value when hidden.
                if (Datos.ReglaOperacionID > 0)
                {
                    builder.OpenElement(156, "div");
                    builder.AddAttribute(157, "class", "row mt-2");
                    builder.AddAttribute(158, AmbitoCss);
                    builder.OpenElement(159, "div");
                    builder.AddAttribute(160, "class", "col");
                    builder.AddAttribute(161, AmbitoCss);
                    builder.OpenElement(162, "label");
                    builder.AddAttribute(163, AmbitoCss);
                    builder.AddContent(164, Textos.TX.Criterioaplicacion);
                    builder.CloseElement();
                    builder.AddMarkupContent(165, "\r\n                            ");
                    // Binds to the Criterios list built in OnInitialized. Clearing the dropdown
                    // sets ReglaOperacionOpcion to null.
                    builder.OpenComponent<RadzenDropDown<eIAAplicaToma?>>(166);
                    builder.AddAttribute(167, "Data", (System.Collections.IEnumerable)Criterios);
                    builder.AddAttribute(168, "AllowClear", true);
                    builder.AddAttribute(169, "TextProperty", "Nombre");
                    builder.AddAttribute(170, "ValueProperty", "Valor");
                    builder.AddAttribute(171, "Placeholder", Textos.TX.SeleccioneCriteriooperacion);
                    builder.AddAttribute(172, "Value", (object)Datos.ReglaOperacionOpcion);
                    builder.AddAttribute(173, "ValueChanged", EventCallback.Factory.Create<eIAAplicaToma?>(this, valor => Datos.ReglaOperacionOpcion = valor));
                    builder.AddAttribute(174, "ValueExpression", (Expression<Func<eIAAplicaToma?>>)(() => Datos.ReglaOperacionOpcion));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();
                }
            }
            // Closes the priority and rules column; the annual-allocation column opened next sits
            // beside it in the same row.
            builder.CloseElement();
            builder.AddMarkupContent(175, "\r\n            ");

            builder.OpenElement(176, "div");
            builder.AddAttribute(177, "class", "col");
            builder.AddAttribute(178, AmbitoCss);
            builder.OpenElement(179, "div");
            builder.AddAttribute(180, "class", "row");
            builder.AddAttribute(181, AmbitoCss);
            builder.OpenElement(182, "div");
            builder.AddAttribute(183, "class", "col");
            builder.AddAttribute(184, AmbitoCss);
            builder.OpenElement(185, "div");
            builder.AddAttribute(186, "class", "row mb-2");
            builder.AddAttribute(187, AmbitoCss);
            builder.OpenElement(188, "div");
            builder.AddAttribute(189, "class", "col-auto");
            builder.AddAttribute(190, AmbitoCss);
            builder.OpenElement(191, "label");
            builder.AddAttribute(192, AmbitoCss);
            builder.AddContent(193, Textos.TX.LimitaDotacionanual);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(194, "\r\n                                ");
            builder.OpenElement(195, "div");
            builder.AddAttribute(196, "class", "col");
            builder.AddAttribute(197, AmbitoCss);
            // Separate from the allocation-limit switch; it controls only the annual maximum
            // supply input.
            builder.OpenComponent<AcimutSwitch>(198);
            builder.AddAttribute(199, "Value", Datos.LimitaDotacionAnual);
            builder.AddAttribute(200, "ValueChanged", EventCallback.Factory.Create<bool>(this, valor => Datos.LimitaDotacionAnual = valor));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
            if (Datos.LimitaDotacionAnual)
            {
                builder.OpenElement(201, "div");
                builder.AddAttribute(202, AmbitoCss);
                builder.AddContent(203, Textos.TX.SuministroAnualmaximo);
                builder.AddContent(204, " [");
                builder.AddContent(205, Textos.TX.hm3);
                builder.AddContent(206, "]");
                builder.CloseElement();
                builder.AddMarkupContent(207, "\r\n                                ");
                // Annual maximum supply, in hm3, stored as a nullable float. Hiding the input
                // keeps the last value in DotacionAnual.
                builder.OpenComponent<InputDecimal<float?>>(208);
                builder.AddAttribute(209, "Value", Datos.DotacionAnual);
                builder.AddAttribute(210, "ValueChanged", EventCallback.Factory.Create<float?>(this, valor => Datos.DotacionAnual = valor));
                builder.AddAttribute(211, "ValueExpression", (Expression<Func<float?>>)(() => Datos.DotacionAnual));
                builder.CloseComponent();
            }
            // Closes, in order: the inner column, row and column of the annual-allocation block,
            // the rules row, the right column, and the outer two-column row.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(212, "\r\n");

            // Revisión de datos del elemento
            builder.OpenElement(213, "div");
            builder.AddAttribute(214, AmbitoCss);
            builder.OpenElement(215, "div");
            builder.AddAttribute(216, AmbitoCss);
            builder.OpenComponent<VistaRevisionDatos>(217);
            builder.AddAttribute(218, "Elemento", Elemento);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
