/*
 * Shows the scenario's elements in a sortable, filterable grid sorted by name, with a multi-select
 * drop-down that narrows the rows to chosen element types. The type selection is two-way: the
 * parent supplies values and is told through valuesChanged whenever the user changes it. DameDatos
 * rebuilds the shown list Datos from ListaElementos and that selection, and reloads the grid.
 * Clicks on rows are reported to the project. In the other direction, the project's selection and
 * save events make the grid select the matching row, with redraws marshalled through InvokeAsync.
 */
using MiraRa.CSV;
using MiraRa.Compartido;
using MiraRa.Compartido.Proyecto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Radzen;
using Radzen.Blazor;

namespace MiraRa.Webview.Pages.Componentes
{
    public class VerListaElementos : ComponentBase, IDisposable
    {
        [Inject]
        private Proyecto proyecto { get; set; }
        [Parameter]
        public List<XDElemento> ListaElementos { get; set; } 
        /// <summary>
        /// Selected type codes. Null or empty means no type filter.
        /// </summary>
        [Parameter]
        public IEnumerable<int>? values { get; set; }
        [Parameter]
        public EventCallback<IEnumerable<int>> valuesChanged { get; set; }
        /// <summary>
        /// Drop-down source. Each entry's Nombre is shown and its Tipo becomes a selected value.
        /// </summary>
        private List<TipoElemento> lista = Escenario.DameTipos();
        /// <summary>
        /// Filled by the component reference capture during the first render. Until then it is
        /// null, which is why every use checks it.
        /// </summary>
        RadzenDataGrid<XDElemento> grid;
        private List<XDElemento> Datos = new();
        protected override void OnInitialized()
        {
            base.OnInitialized();
            proyecto.ElementoSeleccionado += Proyecto_ElementoSeleccionado;
            proyecto.GuardarElemento += Proyecto_GuardarElemento;
            // Provisional only: OnParametersSet runs right after this and replaces Datos with the
            // filtered, sorted list.
            Datos = ListaElementos;
        }
        protected override void OnParametersSet()
        {
            // Runs on first load and on every parameter update from the parent, so a new
            // ListaElementos or values is reflected at once.
            DameDatos();
            base.OnParametersSet();
        }

        public void Dispose()
        {
            proyecto.ElementoSeleccionado -= Proyecto_ElementoSeleccionado;
            proyecto.GuardarElemento -= Proyecto_GuardarElemento;
        }

        /// <summary>
        /// Selects the saved element's row when the grid exists. Before the first render the
        /// handler only requests a redraw.
        /// </summary>
        private void Proyecto_GuardarElemento(XDElemento elemento)
        {
            if (grid!=null)
            {
                grid.SelectRow(elemento);
            }
            
            InvokeAsync(() => { StateHasChanged(); });
        }

        private void Proyecto_ElementoSeleccionado(int CodElem, eModo modo)
        {
            // Events with mode Ninguno are ignored. For any other mode, the element is looked up
            // by code in the project's scenario list and its row is selected. Unknown codes do
            // nothing.
            if (modo!=eModo.Ninguno)
            {
                var resul = proyecto.Escenario.ListaElementos.FirstOrDefault(o => o.CodElemento == CodElem);
                if (resul is not null)
                {
                    grid?.SelectRow(resul);
                    InvokeAsync(() => { StateHasChanged(); });
                }
            }
        }
        void rowSelect(XDElemento fila)
        {

        }
        void rowClick(DataGridRowMouseEventArgs<XDElemento> fila)
        {
            // Reports the clicked row's element code to the project as a selection.
            proyecto.OnElementoSeleccionado(fila.Data.CodElemento, eModo.Seleccion);
        }
        void OnTipoChange(object e)
        {
            // The multi-select drop-down sends a collection of Tipo values. Anything that is not
            // an IEnumerable<int> becomes null, which clears the filter.
            values = e as IEnumerable<Int32>;
            DameDatos();
            // Notifies the parent after the list has been rebuilt, so a bound parent keeps the
            // same selection.
            valuesChanged.InvokeAsync(values);
        }

        private void DameDatos()
        {
            var llista = values;
            // Example: values {2, 5} keeps only elements whose CodTipoElem is 2 or 5, ordered by
            // NomElem. Null or an empty set keeps every element, still ordered by name.
            if (llista == null || llista.Count() == 0)
            {
                Datos = ListaElementos.OrderBy(o => o.NomElem).ToList();
            }
            else
            {
                Datos = ListaElementos.Where(o => llista.Contains((int)o.CodTipoElem)).OrderBy(o => o.NomElem).ToList();
            }
            // Datos is a new list each time, so the grid is reloaded to pick it up.
            grid?.Reload();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Whether anything is drawn depends on the project's scenario list, not on the
            // ListaElementos parameter that feeds the rows.
            var elementos = proyecto.Escenario.ListaElementos;
            if (elementos != null && elementos.Count() > 0)
            {
                builder.OpenElement(0, "div");
                builder.AddAttribute(1, "class", "row");
                builder.OpenElement(2, "div");
                builder.AddAttribute(3, "class", "col");
                builder.OpenComponent<RadzenDropDown<int>>(4);
                builder.AddAttribute(5, "Value", values);
                builder.AddAttribute(6, "Data", lista);
                builder.AddAttribute(7, "TextProperty", "Nombre");
                builder.AddAttribute(8, "ValueProperty", "Tipo");
                builder.AddAttribute(9, "AllowSelectAll", false);
                builder.AddAttribute(10, "Change", EventCallback.Factory.Create<object>(this, OnTipoChange));
                builder.AddAttribute(11, "MaxSelectedLabels", 5);
                builder.AddAttribute(12, "Multiple", true);
                builder.AddAttribute(13, "AllowClear", true);
                builder.AddAttribute(14, "Placeholder", "Seleccione tipos");
                builder.AddAttribute(15, "Chips", true);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
                builder.OpenElement(16, "div");
                builder.AddAttribute(17, "class", "row");
                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "col");
                builder.OpenComponent<RadzenDataGrid<XDElemento>>(20);
                builder.AddAttribute(21, "Data", (IEnumerable<XDElemento>)Datos);
                builder.AddAttribute(22, "Density", Density.Compact);
                builder.AddAttribute(23, "FilterCaseSensitivity", FilterCaseSensitivity.CaseInsensitive);
                builder.AddAttribute(24, "FilterMode", FilterMode.Advanced);
                builder.AddAttribute(25, "RowSelect", EventCallback.Factory.Create<XDElemento>(this, rowSelect));
                builder.AddAttribute(26, "RowClick", EventCallback.Factory.Create<DataGridRowMouseEventArgs<XDElemento>>(this, rowClick));
                builder.AddAttribute(27, "AllowFiltering", true);
                builder.AddAttribute(28, "AllowSorting", true);
                builder.AddAttribute(29, "Columns", (RenderFragment)(columnas =>
                {
                    columnas.OpenComponent<RadzenDataGridColumn<XDElemento>>(30);
                    columnas.AddAttribute(31, "Property", "NomElem");
                    columnas.AddAttribute(32, "Title", "Elemento");
                    columnas.CloseComponent();
                }));
                // Stores the grid instance after rendering, giving the event handlers and
                // DameDatos something to select and reload.
                builder.AddComponentReferenceCapture(33, valor => { grid = (RadzenDataGrid<XDElemento>)valor; });
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                builder.AddMarkupContent(34, "<h6>Sin elementos</h6>");
            }
        }
    }
}
