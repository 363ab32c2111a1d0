/*
 * Edits, for one alarm indicator and one mixed-type group, the series records whose elements are
 * summed into the indicator. The records live in the scenario's shared XDIAElementos list. They
 * are picked by indicator code and by GrupoEnTipoMixto matching Indice, and SeriesElementos holds
 * a filtered copy that is reloaded after every change in count. Changing the count, the type or
 * the months writes straight into those shared records. The hand-built render tree shows one
 * dropdown per record, and its list depends on the chosen type. New own data series are added to
 * the scenario's element list and then edited in a dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MiraRa.Compartido.Proyecto;
using MiraRa.Compartido.XD;
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Radzen;
using Radzen.Blazor;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    /// <summary>
    /// The markup is built by hand in BuildRenderTree, so every value change re-renders through the
    /// property setters below.
    /// </summary>
    public class FichaIndicadorCurvaGenerica : ComponentBase
    {
        [Parameter] public XDIndicAlarma Datos { get; set; }
        [Parameter] public XDElemento Elemento { get; set; }
        /// <summary>
        /// A null Indice selects the records whose GrupoEnTipoMixto is also null, because the
        /// nullable comparison treats two nulls as equal.
        /// </summary>
        [Parameter] public int? Indice { get; set; } = default;
        /// <summary>
        /// This is a list snapshot, not a live view: records added to or removed from the scenario
        /// list show up here only after the Where query runs again.
        /// </summary>
        private List<XD_IAElementos> SeriesElementos;
        private XD_IAElementos SerieElementos { get; set; }
        [Inject] DialogService dialogo {get; set;}
        private eTipoSerieEnIndicAlarma _TipoElemento;
        [Inject] Proyecto proyecto{ get; set; }
        /// <summary>
        /// Setting the type rewrites TipoElemento on every loaded record, so all series of the
        /// group always share one type. For that reason SeriesElementos must already be loaded
        /// before this setter runs.
        /// </summary>
        public eTipoSerieEnIndicAlarma TipoElemento
        {
            get { return _TipoElemento; }
            set { _TipoElemento = value; SeriesElementos.ForEach(s => s.TipoElemento = _TipoElemento); }
        }
        private int _NumSeries;
        /// <summary>
        /// Growing the count adds the numbers after the old count; for example, going from 2 to 4
        /// adds series 3 and 4. Shrinking or keeping the count removes the records numbered above
        /// the new value in this indicator and group; going from 4 to 2 drops 3 and 4, and an equal
        /// value removes nothing from a 1..n numbering.
        /// </summary>
        public int NumSeries
        {
            get => _NumSeries;
            set
            {
                if (_NumSeries < value)
                {
                    for (int i = _NumSeries + 1; i <= value; i++)
                        AgregarSerie(i);
                }
                else
                {
                    proyecto.Escenario.XDIAElementos.RemoveAll(o => o.NumSerie > value && o.CodIndicador == Datos.CodIndicador && o.GrupoEnTipoMixto == Indice);
                }
                SeriesElementos = proyecto.Escenario.XDIAElementos.Where(o => o.CodIndicador == Datos.CodIndicador && o.GrupoEnTipoMixto == Indice).ToList();
                _NumSeries = value;
                // Calling OnInitialized again reloads the list, takes the count from the records
                // actually stored and reapplies the first record's type to all of them, including
                // the new ones.
                OnInitialized();
            }
        }
        /// <summary>
        /// The group always ends up with at least one series, because an empty query creates series
        /// 1 before the count and type are read.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            SeriesElementos = proyecto.Escenario.XDIAElementos.Where(o => o.CodIndicador == Datos.CodIndicador && o.GrupoEnTipoMixto == Indice).ToList();
            if (SeriesElementos.Any() == false)
            {
                AgregarSerie(1);
                // The query runs again because AgregarSerie added the new record to the scenario
                // list and not to this snapshot.
                SeriesElementos = proyecto.Escenario.XDIAElementos.Where(o => o.CodIndicador == Datos.CodIndicador && o.GrupoEnTipoMixto == Indice).ToList();
            }
            _NumSeries = SeriesElementos.Count();
            _MesesAcumulaAportaciones = SeriesElementos[0].MesesAcumula ?? 1;
            // The first record's type becomes the group type, and the setter pushes it onto every
            // record.
            TipoElemento = SeriesElementos.Where(o => o.GrupoEnTipoMixto == Indice).FirstOrDefault()!.TipoElemento;
        }
        private void AgregarSerie(int numSerie)
        {
            // The new record is added only when the Listas.XDIAElementos check finds no record
            // with this number for the indicator and group. The new record takes the current
            // TipoElemento, so it matches the series already there.
            if (Listas.XDIAElementos.Any(o => o.CodIndicador == Datos.CodIndicador && o.NumSerie == numSerie && o.GrupoEnTipoMixto == Indice) == false)
            {
                SerieElementos = new XD_IAElementos { CodIndicador = Datos.CodIndicador, NumSerie = numSerie, TipoElemento = TipoElemento, GrupoEnTipoMixto = Indice };
                proyecto.Escenario.XDIAElementos.Add(SerieElementos);
            }
        }
        /// <summary>
        /// The months value is read from the first series on initialization, 1 when unset, and
        /// changes only through the public setter.
        /// </summary>
        int _MesesAcumulaAportaciones { get; set; } = 1;
        public int MesesAcumulaAportaciones
        {
            get { return _MesesAcumulaAportaciones; }
            // Nothing happens when the value is the same. Otherwise the value is copied into
            // MesesAcumula on every loaded series, so all series of the group accumulate the same
            // number of months.
            set { if (value != _MesesAcumulaAportaciones) { foreach (var serie in SeriesElementos) serie.MesesAcumula = value; _MesesAcumulaAportaciones = value; } }
        }
        /// <summary>
        /// The own data series offered in the dropdowns are the elements of type SerieXD_IA in
        /// Listas.ListaElementos, and the query runs again on each access.
        /// </summary>
        List<XDElemento> SeriesPropias => Listas.ListaElementos.Where(o => o.CodTipoElem == eTipoElemento.SerieXD_IA).ToList();
        async Task btnAddAsync()
        {
            var elem = new XDElemento();
            // The new code is one above the highest existing code; with codes up to 7 it gets 8.
            elem.CodElemento = (proyecto.Escenario.ListaElementos?.Max(o => o.CodElemento) ?? 0) + 1;
            elem.CodTipoElem = eTipoElemento.SerieXD_IA;
            // NumUser counts only own data series, so its numbering is separate from CodElemento;
            // with existing NumUser values 1 and 2 the new one is 3.
            elem.NumUser = (proyecto.Escenario.ListaElementos?.Where(o => o.CodTipoElem == eTipoElemento.SerieXD_IA)?.Max(o => o.NumUser) ?? 0) + 1;
            elem.NomElem = $"Serie datos Indicador {Elemento.NomElem} n{elem.NumUser}";

            // The element joins the scenario before the dialog opens, so the dialog edits an
            // element that is already stored and the element stays even when the dialog is closed
            // without changes.
            proyecto.Escenario.ListaElementos.Add(elem);
            var parameters = new Dictionary<string, object>(){ {"Elemento",elem} };
            await dialogo.OpenAsync<Aportacion.FichaAportacion>(elem.NomElem, parameters, new DialogOptions() { Resizable = true, Draggable = false, Width = "700px", Height = "800px" });
            // Re-renders once the dialog has closed so that the form shows the state after the
            // edit.
            await InvokeAsync(() => StateHasChanged());
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-auto");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row etiqueta");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "col-auto");
            builder.OpenElement(6, "label");
            builder.AddContent(7, Textos.TX.Nseries);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "col");
            // Min 1 keeps the count editor at one series or more, which matches the single series
            // that OnInitialized always guarantees.
            builder.OpenComponent<InputIntegerUpDown<int>>(10);
            builder.AddAttribute(11, "Min", (decimal?)1);
            builder.AddAttribute(12, "Value", NumSeries);
            builder.AddAttribute(13, "ValueChanged", EventCallback.Factory.Create<int>(this, valor => NumSeries = valor));
            builder.AddAttribute(14, "ValueExpression", (Expression<Func<int>>)(() => NumSeries));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(15, "<div class=\"col-6\"></div>");
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "row");
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "col-auto etiqueta");
            builder.OpenElement(20, "label");
            builder.AddContent(21, Textos.TX.Tiposerietemporal);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "col");
            builder.OpenComponent<RadzenDropDown<eTipoSerieEnIndicAlarma>>(24);
            // Only reservoir, intermediate inflow and own data series types are offered out of the
            // full TiposSerie list.
            builder.AddAttribute(25, "Data", TipoSerieEnIndicAlarma.TiposSerie.Where(o => o.Tipo == eTipoSerieEnIndicAlarma.Embalse || o.Tipo == eTipoSerieEnIndicAlarma.AportacionIntermedia || o.Tipo == eTipoSerieEnIndicAlarma.SerieXD_IA));
            builder.AddAttribute(26, "AllowClear", false);
            builder.AddAttribute(27, "Placeholder", "Tipo serie temporal");
            builder.AddAttribute(28, "TextProperty", "Descripcion");
            builder.AddAttribute(29, "ValueProperty", "Tipo");
            builder.AddAttribute(30, "Value", TipoElemento);
            builder.AddAttribute(31, "ValueChanged", EventCallback.Factory.Create<eTipoSerieEnIndicAlarma>(this, valor => TipoElemento = valor));
            builder.AddAttribute(32, "ValueExpression", (Expression<Func<eTipoSerieEnIndicAlarma>>)(() => TipoElemento));
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            // The months field appears only for intermediate inflows, but the value set here is
            // stored on the records whatever their type.
            if (TipoElemento == eTipoSerieEnIndicAlarma.AportacionIntermedia)
            {
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "row mt-2");
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "col mt-1 mb-1");
                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "class", "row");
                builder.AddMarkupContent(39, "<div class=\"col-auto etiqueta\"></div>");
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "col-auto etiqueta");
                builder.OpenElement(42, "label");
                builder.AddContent(43, Textos.TX.Mesesacumulaaportacion);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "col");
                builder.OpenComponent<InputDecimal<int>>(46);
                builder.AddAttribute(47, "Value", MesesAcumulaAportaciones);
                builder.AddAttribute(48, "ValueChanged", EventCallback.Factory.Create<int>(this, valor => MesesAcumulaAportaciones = valor));
                builder.AddAttribute(49, "ValueExpression", (Expression<Func<int>>)(() => MesesAcumulaAportaciones));
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(50, "div");
            builder.AddAttribute(51, "class", "col-auto");
            builder.OpenElement(52, "div");
            builder.AddAttribute(53, "class", "col-auto");
            builder.OpenElement(54, "p");
            builder.AddContent(55, Textos.TX.Seleccioneseriessumanindicador);
            builder.CloseElement();
            // One row per loaded record, numbered by its NumSerie; the sequence numbers repeat on
            // every pass of the loop, so rows are matched by position when the tree is diffed.
            foreach (var data in SeriesElementos)
            {
                builder.OpenElement(56, "div");
                builder.AddAttribute(57, "class", "row");
                builder.OpenElement(58, "div");
                builder.AddAttribute(59, "class", "col-auto etiqueta");
                builder.OpenElement(60, "h5");
                builder.AddContent(61, "Nº ");
                builder.AddContent(62, data.NumSerie);
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(63, "div");
                builder.AddAttribute(64, "class", "col");
                switch (data.TipoElemento)
                {
                    case eTipoSerieEnIndicAlarma.Embalse:
                        // Each case opens its own region, so the sequence numbers that
                        // SelectorElemento starts again from 0 don't clash with the numbers of
                        // this method.
                        builder.OpenRegion(65);
                        SelectorElemento(builder, data, proyecto.Escenario.ListaEmbalses(), "Seleccione embalse");
                        builder.CloseRegion();
                        break;
                    case eTipoSerieEnIndicAlarma.AportacionIntermedia:
                        builder.OpenRegion(66);
                        SelectorElemento(builder, data, proyecto.Escenario.ListaAportacionesIntermedias(), "Seleccione aportación");
                        builder.CloseRegion();
                        break;
                    case eTipoSerieEnIndicAlarma.SerieXD_IA:
                        builder.OpenRegion(67);
                        SelectorElemento(builder, data, SeriesPropias, Textos.TX.SeleccioneSerie);
                        builder.CloseRegion();
                        break;
                }
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            // The add button appears only for own data series, because only those elements are
            // created from this form.
            if (TipoElemento == eTipoSerieEnIndicAlarma.SerieXD_IA)
            {
                builder.OpenElement(68, "div");
                builder.AddAttribute(69, "class", "col-auto");
                builder.OpenComponent<RadzenButton>(70);
                builder.AddAttribute(71, "Text", Textos.TX.Anadir);
                builder.AddAttribute(72, "ButtonStyle", ButtonStyle.Secondary);
                builder.AddAttribute(73, "ButtonType", ButtonType.Button);
                builder.AddAttribute(74, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, btnAddAsync));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The elementos argument is typed as object so that any list can be passed in; each item
        /// must expose NomElem and CodElemento, because the dropdown reads those properties by
        /// name. A selection writes CodElementoSuma straight into that record of the shared
        /// scenario list.
        /// </summary>
        private void SelectorElemento(RenderTreeBuilder builder, XD_IAElementos data, object elementos, string placeholder)
        {
            builder.OpenComponent<RadzenDropDown<int>>(0);
            builder.AddAttribute(1, "Data", elementos);
            builder.AddAttribute(2, "AllowFiltering", true);
            builder.AddAttribute(3, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
            builder.AddAttribute(4, "TextProperty", "NomElem");
            builder.AddAttribute(5, "ValueProperty", "CodElemento");
            builder.AddAttribute(6, "Placeholder", placeholder);
            builder.AddAttribute(7, "Value", data.CodElementoSuma);
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<int>(this, valor => data.CodElementoSuma = valor));
            builder.AddAttribute(9, "ValueExpression", (Expression<Func<int>>)(() => data.CodElementoSuma));
            builder.CloseComponent();
        }
    }
}
