/*
 * Builds the editing panel for one input series of an alarm indicator by writing the render tree
 * by hand, and binds every input straight to a property of Item, so each edit is stored as it
 * happens. The series type in Item.TipoElemento picks which source picker or own-data editor fills
 * the second row, and it also decides whether the standardisation switch and the UTE parameter row
 * appear. Each helper opens its own region, so its sequence numbers start again at zero without
 * clashing with the numbers in the main method. The parent must supply Item, Indicador and
 * Elemento before rendering, and the injected project provides the lists of scenario elements.
 * Every callback is created with this as its receiver, so the panel re-renders after each change,
 * and a new type choice redraws the matching fields at once.
 */
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using MiraRa.CSV;
using MiraRa.Webview.Pages.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public class FichaIAElementos : ComponentBase
    {
        /// <summary>
        /// Read during each render to get the scenario's element lists and the counts that decide
        /// whether the weighting row and the control parameter picker are shown.
        /// </summary>
        [Inject]
        Proyecto proyecto { get; set; }

        [Parameter]
        public XDElemento  Elemento { get; set; }
        [Parameter]
        public  XD_IAElementos  Item { get; set; }

        [Parameter]
        public XDIndicAlarma  Indicador { get; set; }

        /// <summary>
        /// Sequence numbers are constant literals and unique within this method, because Blazor
        /// matches frames between renders by them; a block that is skipped keeps its numbers for
        /// the next time it appears.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");

            // Tipo de serie y número
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "row");
            Etiqueta(builder, 3, Textos.TX.Tiposerietemporal);
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col");
            // Each entry of TiposSerie is shown by its Descripcion and stored by its Tipo.
            // Clearing is disabled because TipoElemento is a non-nullable enum, so there is no
            // empty value to store.
            builder.OpenComponent<RadzenDropDown<eTipoSerieEnIndicAlarma>>(6);
            builder.AddAttribute(7, "Data", (IEnumerable)MiraRa.Compartido.XD.TipoSerieEnIndicAlarma.TiposSerie);
            builder.AddAttribute(8, "AllowClear", false);
            builder.AddAttribute(9, "Placeholder", "Tipo serie temporal");
            builder.AddAttribute(10, "TextProperty", "Descripcion");
            builder.AddAttribute(11, "ValueProperty", "Tipo");
            builder.AddAttribute(12, "Value", (object)Item.TipoElemento);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<eTipoSerieEnIndicAlarma>(this, valor => { Item.TipoElemento = valor; }));
            // The expression tells the dropdown which model field it edits; the Blazor input
            // components use it as the field identity.
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<eTipoSerieEnIndicAlarma>>)(() => Item.TipoElemento));
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-auto");
            builder.OpenElement(17, "div");
            builder.AddMarkupContent(18, "Nº ");
            builder.AddContent(19, Item.NumSerie);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Origen de la serie según su tipo
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "row mt-2");
            // A type with no case here leaves this row empty.
            switch (Item.TipoElemento)
            {
                case eTipoSerieEnIndicAlarma.Aportacion:
                    Etiqueta(builder, 22, Textos.TX.Aportacion);
                    // All four element pickers write to the same Item.CodElementoSuma, so the
                    // selected code stays the same when the user switches between inflow,
                    // reservoir, indicator and aquifer.
                    DesplegableElemento(builder, 23, proyecto.Escenario.ListaAportacionesIntermedias(), "Seleccione aportación");
                    Etiqueta(builder, 24, Textos.TX.Mesesacumulaaportacion);
                    builder.OpenElement(25, "div");
                    builder.AddAttribute(26, "class", "col");
                    // The number of months is nullable, so the field can be left empty.
                    builder.OpenComponent<InputIntegerUpDown<int?>>(27);
                    builder.AddAttribute(28, "Value", Item.MesesAcumula);
                    builder.AddAttribute(29, "ValueChanged", EventCallback.Factory.Create<int?>(this, valor => { Item.MesesAcumula = valor; }));
                    builder.AddAttribute(30, "ValueExpression", (Expression<Func<int?>>)(() => Item.MesesAcumula));
                    builder.CloseComponent();
                    builder.CloseElement();
                    break;
                case eTipoSerieEnIndicAlarma.Embalse:
                    Etiqueta(builder, 31, Textos.TX.Embalse);
                    DesplegableElemento(builder, 32, proyecto.Escenario.ListaEmbalses(), "Seleccione embalse");
                    break;
                case eTipoSerieEnIndicAlarma.IndicadorEstado:
                    Etiqueta(builder, 33, Textos.TX.Indicadorestado);
                    // Unlike the other lists, this one receives the code of the indicator being
                    // edited.
                    DesplegableElemento(builder, 34, proyecto.Escenario.ListaIndicadoresAlarma(Indicador.CodIndicador), "Seleccione indicador");
                    break;
                case eTipoSerieEnIndicAlarma.Acuifero:
                    Etiqueta(builder, 35, Textos.TX.Acuifero);
                    DesplegableElemento(builder, 36, proyecto.Escenario.ListaAcuiferos(), "Seleccione acuífero");
                    // The control parameter picker appears only when more than one AcuifParCont
                    // entry belongs to the selected aquifer. For example, two entries whose
                    // CodElemento equals CodElementoSuma show the picker. With one or none the
                    // picker is hidden and CodParCont keeps whatever value it already had.
                    if (proyecto.Escenario.AcuifParCont.Count(o => o.CodElemento == Item.CodElementoSuma) > 1)
                    {
                        Etiqueta(builder, 37, "Parámetro control");
                        builder.OpenElement(38, "div");
                        builder.AddAttribute(39, "class", "col");
                        builder.OpenComponent<RadzenDropDown<int?>>(40);
                        builder.AddAttribute(41, "Data", (IEnumerable)proyecto.Escenario.AcuifParCont.Where(o => o.CodElemento == Item.CodElementoSuma).ToList());
                        builder.AddAttribute(42, "AllowClear", true);
                        builder.AddAttribute(43, "Placeholder", "Seleccione parámetro");
                        builder.AddAttribute(44, "TextProperty", "Nombre");
                        builder.AddAttribute(45, "ValueProperty", "CodParCont");
                        builder.AddAttribute(46, "Value", (object)Item.CodParCont);
                        builder.AddAttribute(47, "ValueChanged", EventCallback.Factory.Create<int?>(this, valor => { Item.CodParCont = valor; }));
                        builder.AddAttribute(48, "ValueExpression", (Expression<Func<int?>>)(() => Item.CodParCont));
                        builder.CloseComponent();
                        builder.CloseElement();
                    }
                    break;
                case eTipoSerieEnIndicAlarma.SeriePropia:
                    // Own data has no element picker. The user first chooses the data type, and
                    // that choice is passed to the series editor below, which has copy and paste
                    // turned on.
                    builder.OpenElement(49, "div");
                    builder.AddAttribute(50, "class", "col");
                    builder.OpenElement(51, "div");
                    builder.AddAttribute(52, "class", "mt-2");
                    builder.OpenComponent<TipoDatoSerie>(53);
                    builder.AddAttribute(54, "Size", ButtonSize.ExtraSmall);
                    builder.AddAttribute(55, "Valor", Item.TipoDatoSeriePropia);
                    builder.AddAttribute(56, "ValorChanged", EventCallback.Factory.Create<eTipoDatoSerie?>(this, valor => { Item.TipoDatoSeriePropia = valor; }));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.OpenElement(57, "div");
                    builder.AddAttribute(58, "class", "mt-2");
                    DatosDeSerie(builder, 59, true, Item.TipoDatoSeriePropia, eTipoValor.IASeriePropia);
                    builder.CloseElement();
                    builder.CloseElement();
                    break;
            }
            builder.CloseElement();

            // Ponderación, sólo si el indicador tiene varias series
            if (proyecto.Escenario.XDIAElementos.Count(o => o.CodIndicador == Indicador.CodIndicador) > 1)
            {
                // Weighting is shown only when more than one element row in the scenario shares
                // this indicator's code. The field is limited to the range 0 to 1, so a series
                // could carry 0.25 of the weight.
                builder.OpenElement(60, "div");
                builder.AddAttribute(61, "class", "row mt-2");
                Etiqueta(builder, 62, Textos.TX.Factorponderacionserie);
                CampoDecimal(builder, 63, Item.Ponderacion, valor => { Item.Ponderacion = valor; }, () => Item.Ponderacion, 0m, 1m);
                builder.CloseElement();
            }

            // The standardisation switch is hidden for state indicator series, so their Tipificar
            // value cannot be changed from this panel.
            if (Item.TipoElemento != eTipoSerieEnIndicAlarma.IndicadorEstado)
            {
                builder.OpenElement(64, "div");
                builder.AddAttribute(65, "class", "row mt-2");
                Etiqueta(builder, 66, Textos.TX.Tipificarestacionarizacion);
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "col");
                builder.OpenComponent<AcimutSwitch>(69);
                builder.AddAttribute(70, "value", Item.Tipificar);
                builder.AddAttribute(71, "valueChanged", EventCallback.Factory.Create<bool>(this, valor => { Item.Tipificar = valor; }));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }

            // This checks only the flag and not the type, so a state indicator series whose flag
            // is already true still shows the two monthly rows.
            if (Item.Tipificar)
            {
                // Mean and standard deviation are always edited as monthly series with copy and
                // paste turned off, and FilaSerieMensual fixes both settings.
                FilaSerieMensual(builder, 72, "row mt-2", Textos.TX.Seriemensualvaloresmedios, eTipoValor.IAMediaMensual);
                FilaSerieMensual(builder, 73, "row mt-2 mb-3", Textos.TX.Seriemensualdesviacionestandar, eTipoValor.IADesviacionMensual);
            }

            // The UTE mean, maximum and minimum are shown only for UTE indicators and never for
            // state indicator series. These three fields are passed no bounds.
            if (Indicador.TipoCalculo == eIATipoIndicador.UTE && Item.TipoElemento != eTipoSerieEnIndicAlarma.IndicadorEstado)
            {
                builder.OpenElement(74, "div");
                builder.AddAttribute(75, "class", "row mt-2");
                builder.OpenElement(76, "div");
                builder.AddAttribute(77, "class", "col-auto etiqueta");
                // The label is written out here rather than through Etiqueta because it puts the
                // "UTE. " prefix before the translated text.
                builder.OpenElement(78, "label");
                builder.AddContent(79, "UTE. ");
                builder.AddContent(80, Textos.TX.Parametromedia);
                builder.CloseElement();
                builder.CloseElement();
                CampoDecimal(builder, 81, Item.PESValorMedio, valor => { Item.PESValorMedio = valor; }, () => Item.PESValorMedio);
                Etiqueta(builder, 82, Textos.TX.Parametromaximo);
                CampoDecimal(builder, 83, Item.PESValorMaximo, valor => { Item.PESValorMaximo = valor; }, () => Item.PESValorMaximo);
                Etiqueta(builder, 84, Textos.TX.Parametrominimo);
                CampoDecimal(builder, 85, Item.PESValorMinimo, valor => { Item.PESValorMinimo = valor; }, () => Item.PESValorMinimo);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Draws one label column. The region lets callers pass any single sequence number.
        /// </summary>
        private static void Etiqueta(RenderTreeBuilder builder, int secuencia, string texto)
        {
            builder.OpenRegion(secuencia);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-auto etiqueta");
            builder.OpenElement(2, "label");
            builder.AddContent(3, texto);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Every item in datos must expose NomElem and CodElemento, because the dropdown reads both
        /// by property name. The selected value is always stored in Item.CodElementoSuma, whichever
        /// list is shown.
        /// </summary>
        private void DesplegableElemento(RenderTreeBuilder builder, int secuencia, IEnumerable datos, string textoVacio)
        {
            builder.OpenRegion(secuencia);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col");
            builder.OpenComponent<RadzenDropDown<int>>(2);
            builder.AddAttribute(3, "Data", datos);
            builder.AddAttribute(4, "AllowClear", true);
            builder.AddAttribute(5, "Placeholder", textoVacio);
            builder.AddAttribute(6, "TextProperty", "NomElem");
            builder.AddAttribute(7, "ValueProperty", "CodElemento");
            builder.AddAttribute(8, "Value", (object)Item.CodElementoSuma);
            builder.AddAttribute(9, "ValueChanged", EventCallback.Factory.Create<int>(this, valor => { Item.CodElementoSuma = valor; }));
            builder.AddAttribute(10, "ValueExpression", (Expression<Func<int>>)(() => Item.CodElementoSuma));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Min and Max are added only when a bound is given, so unbounded fields keep the
        /// component's own limits. The bounds are decimal while the edited value is a nullable
        /// double. The caller supplies the setter and the expression, so one helper can edit any of
        /// Item's double properties.
        /// </summary>
        private void CampoDecimal(RenderTreeBuilder builder, int secuencia, double? valor, Action<double?> asignar, Expression<Func<double?>> expresion, decimal? minimo = null, decimal? maximo = null)
        {
            builder.OpenRegion(secuencia);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col");
            builder.OpenComponent<InputDecimal<double?>>(2);
            if (minimo.HasValue)
                builder.AddAttribute(3, "Min", minimo);
            if (maximo.HasValue)
                builder.AddAttribute(4, "Max", maximo);
            builder.AddAttribute(5, "Value", valor);
            builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<double?>(this, asignar));
            builder.AddAttribute(7, "ValueExpression", expresion);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Hands the series editor the current Elemento and the value type. The selected element
        /// code goes in TipoValor2 as a nullable int, so the editor receives the series of this
        /// element for that value type.
        /// </summary>
        private void DatosDeSerie(RenderTreeBuilder builder, int secuencia, bool copiarPegar, eTipoDatoSerie? tipoDato, eTipoValor tipoValor)
        {
            builder.OpenRegion(secuencia);
            builder.OpenComponent<DatosSerie>(0);
            builder.AddAttribute(1, "XdElemento", Elemento);
            builder.AddAttribute(2, "CopiarPegar", copiarPegar);
            builder.AddAttribute(3, "TipoDatoSerie", tipoDato);
            builder.AddAttribute(4, "TipoValor", tipoValor);
            builder.AddAttribute(5, "TipoValor2", (int?)Item.CodElementoSuma);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Wraps a label and a monthly series editor in one row with the given CSS class. The type
        /// is fixed to monthly and copy and paste is off.
        /// </summary>
        private void FilaSerieMensual(RenderTreeBuilder builder, int secuencia, string clase, string texto, eTipoValor tipoValor)
        {
            builder.OpenRegion(secuencia);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", clase);
            Etiqueta(builder, 2, texto);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col");
            DatosDeSerie(builder, 5, false, eTipoDatoSerie.Mensual, tipoValor);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }
    }
}
