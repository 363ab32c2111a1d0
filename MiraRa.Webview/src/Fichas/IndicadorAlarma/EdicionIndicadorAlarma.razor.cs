/*
 * Edits the shared proyecto.Escenario directly: the grid shows only the IndicadorAlarma elements
 * of ListaElementos, and every action changes that list or XDIndicadoresAlarma in place. After
 * each change, grid.Reload and StateHasChanged redraw the filtered rows. The grid reference is set
 * by the markup's @ref, so these handlers only work after the first render.
 */
using MiraRa.CSV;
using Microsoft.AspNetCore.Components;
using Radzen;
using Radzen.Blazor;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Textos;
using static MiraRa.Compartido.Proyecto.Proyecto;

namespace MiraRa.Webview.Pages.Fichas.IndicadorAlarma
{
    public partial class EdicionIndicadorAlarma
    {
        #region Fields

        RadzenDataGrid<XDElemento> grid;

        #endregion Fields

        #region Properties

        [Inject]
        DialogService dialogo { get; set; }

        [Inject]
        Compartido.Proyecto.Proyecto proyecto { get; set; }

        #endregion Properties

        #region Methods

        async Task btnEditarAsync(XDElemento current)
        {
            // FichaIndicadorAlarma receives this same element instance under the "Elemento" key.
            var parametros = new Dictionary<string, object> { { "Elemento", current } };
            var dialogResult = await dialogo.OpenAsync<FichaIndicadorAlarma>("Editar Indicador Estado", parametros,
                new DialogOptions { ShowClose = false, Height = "600px", Width = "1015px" });
            await grid.Reload();
            await InvokeAsync(StateHasChanged);
        }

        async Task btnEliminarAsync(XDElemento current)
        {
            string mensaje = "Está seguro que quiere eliminar el indicador: " + current.NomElem;

            bool? result = await dialogo.Confirm(mensaje, "Eliminar", new ConfirmOptions()
            { OkButtonText = "Sí", CancelButtonText = "No" });

            // The result is nullable, so only an explicit "Sí" deletes; "No" or closing the dialog
            // does nothing.
            if (result == true)
            {
                //Elimina el indicador
                proyecto.Escenario.ListaElementos.Remove(current);

                //Elimina todos los sistema de indicador
                proyecto.Escenario.XDIndicadoresAlarma.RemoveAll(o => o.CodIndicador == current.CodElemento);

                // Reloading after removal makes the grid drop the deleted row from its current
                // page.
                await grid.Reload();
                await InvokeAsync(StateHasChanged);
            }
        }

        async Task btnAddAsync()
        {
            XDElemento indicadorEstado = new();

            // CodElemento is taken from all elements, not only indicators, so it stays unique
            // across the whole list: codes 3 and 7 give 8.
            if (proyecto.Escenario.ListaElementos.Any())
                indicadorEstado.CodElemento = proyecto.Escenario.ListaElementos.Max(o => o.CodElemento) + 1;
            else
                indicadorEstado.CodElemento = 1;

            indicadorEstado.CodTipoElem = eTipoElemento.IndicadorAlarma;
            // NumUser counts only indicators; for existing indicators numbered 1 and 2 it gives 3
            // and the name "Indicador alarma nº 3".
            indicadorEstado.NumUser = (proyecto.Escenario.ListaElementos?.Where(o => o.CodTipoElem == eTipoElemento.IndicadorAlarma)?.Max(o => o.NumUser) ?? 0) + 1;
            indicadorEstado.NomElem = $"Indicador alarma nº {indicadorEstado.NumUser}";

            //Añadir a la lista de elementos
            proyecto.Escenario.ListaElementos.Add(indicadorEstado);

            // The element was added before the dialog opens, so it remains in the list however the
            // dialog is closed.
            var parametros = new Dictionary<string, object> { { "Elemento", indicadorEstado } };
            var dialogResult = await dialogo.OpenAsync<FichaIndicadorAlarma>("Nuevo Indicador Estado del Sistema", parametros,
                new DialogOptions { ShowClose = false, Height = "600px", Width = "1015px" });

            await grid.Reload();
            await InvokeAsync(StateHasChanged);
        }

        void RowSelect(XDElemento  fila)
        {
        }

        /// <summary>
        /// A double-click takes the same path as the Editar button.
        /// </summary>
        async Task RowDblClickAsync(DataGridRowMouseEventArgs<XDElemento> fila)
        {
            await btnEditarAsync(fila.Data);
        }

        #endregion Methods
    }
}
